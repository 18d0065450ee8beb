/*
 * Downloads the files the game keeps on its server (level bundles, the cross-promotion bundle and JSON) into the
 * cache when the version read from the net differs from the saved one or the file is not cached yet, saves the new
 * version, and loads the bundles when asked. CheckAsset runs as a coroutine; GetCheckingDone tells when it is over
 * and downloadingProgress reaches 1 once the file is in the cache.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Lanredor.Network;

public class AssetsController : MonoBehaviour
{
    public static AssetsController Instance;

    public AssetBundle bundleForSceneHolders;
    public float downloadingProgress;

    private AssetBundle crossPromoBundle;
    private bool checkingDone = true;
    private bool isNetworkReachable = true;

    private static string BundlesPath
    {
        get { return Application.temporaryCachePath + "/Bundles/"; }
    }

    private void Awake()
    {
        if (Instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        NetworkInformations.Instance.SetObserver(this);
    }

    public void SetNetworkCheckDone(bool reachable)
    {
        isNetworkReachable = reachable;
    }

    public bool GetCheckingDone()
    {
        return checkingDone;
    }

    public AssetBundle getAssetBundle()
    {
        return crossPromoBundle;
    }

    public bool CheckIfCrosspromoCashed()
    {
        return File.Exists(BundlesPath + FileName(Enums.TypeOfFilesForDownload.CROSSPROMO_AB, 0)) &&
               File.Exists(BundlesPath + FileName(Enums.TypeOfFilesForDownload.CROSSPROMO_JSON, 0));
    }

    public string GetJSONFileAsString(Enums.TypeOfFilesForDownload type)
    {
        string path = BundlesPath + FileName(type, 0);
        return File.Exists(path) ? File.ReadAllText(path) : "false";
    }

    public void UnloadSceneAssetBundle()
    {
        if (bundleForSceneHolders != null)
        {
            bundleForSceneHolders.Unload(true);
            bundleForSceneHolders = null;
        }
    }

    private static string Url(Enums.TypeOfFilesForDownload type, int number)
    {
        switch (type)
        {
            case Enums.TypeOfFilesForDownload.CROSSPROMO_JSON: return GeneralSettings.crossPromoJsonURL;
            case Enums.TypeOfFilesForDownload.CROSSPROMO_AB: return GeneralSettings.assetBundleCrossPromo;
            case Enums.TypeOfFilesForDownload.ADS_JSON: return GeneralSettings.linkAndAdsOrderJsonURL;
            default: return GeneralSettings.levelDownloadURL + number;
        }
    }

    private static string FileName(Enums.TypeOfFilesForDownload type, int number)
    {
        return type == Enums.TypeOfFilesForDownload.SCENE ? "Level " + number + ".unity3d" : Path.GetFileName(Url(type, number));
    }

    /// <summary>
    /// Downloads the file when the net's version differs from the saved one or it is not cached, then loads it
    /// (bundles only) when load is set. A failed download tells the Loading scene to show its no-net or error text.
    /// </summary>
    public IEnumerator CheckAsset(bool load, Enums.TypeOfFilesForDownload type, int number)
    {
        checkingDone = false;
        downloadingProgress = 0;
        string path = BundlesPath + FileName(type, number);
        string url = Url(type, number);
        string versionKey;
        char netVersion;
        switch (type)
        {
            case Enums.TypeOfFilesForDownload.CROSSPROMO_JSON:
                versionKey = GeneralSettings.currentCrossPromoJSONVersionString;
                netVersion = GeneralSettings.crossPromoJSONVersionFromNet;
                break;
            case Enums.TypeOfFilesForDownload.CROSSPROMO_AB:
                versionKey = GeneralSettings.currentCrossPromoVersionString;
                netVersion = GeneralSettings.crossPromoVersionFromNet;
                break;
            case Enums.TypeOfFilesForDownload.ADS_JSON:
                versionKey = GeneralSettings.currentJsonVersionString;
                netVersion = GeneralSettings.jsonVersionFromNet;
                break;
            default:
                versionKey = GeneralSettings.currentScenesVersionString;
                netVersion = GeneralSettings.scenesVersionFromNet;
                break;
        }
        char savedVersion = PlayerPrefs.GetString(versionKey, "0")[0];

        // A version of '*' means the versions file could not be read, and an unreachable network means no download:
        // then only the cached file can serve.
        if (netVersion != '*' && isNetworkReachable && (netVersion != savedVersion || !File.Exists(path)))
        {
            var www = new WWW(url);
            while (!www.isDone)
            {
                downloadingProgress = www.progress * 0.99f;
                yield return null;
            }

            if (www.error == null)
            {
                Directory.CreateDirectory(BundlesPath);
                File.WriteAllBytes(path, www.bytes);
                PlayerPrefs.SetString(versionKey, netVersion.ToString());
                PlayerPrefs.Save();
            }
            else
            {
                Debug.Log("Download of " + url + " failed: " + www.error);
                var loading = FindObjectOfType<LoadingController>();
                if (loading != null)
                {
                    loading.TurnOnErrorWhileDownloadingText();
                }
            }
            www.Dispose();
        }
        else if (!File.Exists(path))
        {
            var loading = FindObjectOfType<LoadingController>();
            if (loading != null)
            {
                loading.TurnOnNetText();
            }
        }

        if (File.Exists(path))
        {
            if (load && type == Enums.TypeOfFilesForDownload.CROSSPROMO_AB)
            {
                if (crossPromoBundle != null)
                {
                    crossPromoBundle.Unload(true);
                }
                crossPromoBundle = AssetBundle.LoadFromFile(path);
            }
            else if (load && type == Enums.TypeOfFilesForDownload.SCENE)
            {
                UnloadSceneAssetBundle();
                bundleForSceneHolders = AssetBundle.LoadFromFile(path);
            }
            downloadingProgress = 1;
        }
        checkingDone = true;
    }
}
