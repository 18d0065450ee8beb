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
    private bool networkCheckDone;
    private bool isNetworkReachable;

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
        networkCheckDone = true;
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

    private static string FileName(Enums.TypeOfFilesForDownload type, int number)
    {
        switch (type)
        {
            case Enums.TypeOfFilesForDownload.CROSSPROMO_JSON: return Path.GetFileName(GeneralSettings.crossPromoJsonURL);
            case Enums.TypeOfFilesForDownload.CROSSPROMO_AB: return Path.GetFileName(GeneralSettings.assetBundleCrossPromo);
            case Enums.TypeOfFilesForDownload.ADS_JSON: return Path.GetFileName(GeneralSettings.linkAndAdsOrderJsonURL);
            default: return "Level " + number + ".unity3d";
        }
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
        string url;
        string versionKey;
        char savedVersion;
        char netVersion;
        switch (type)
        {
            case Enums.TypeOfFilesForDownload.CROSSPROMO_JSON:
                url = GeneralSettings.crossPromoJsonURL;
                versionKey = GeneralSettings.currentCrossPromoJSONVersionString;
                savedVersion = GeneralSettings.currentCrossPromoJSONVersion;
                netVersion = GeneralSettings.crossPromoJSONVersionFromNet;
                break;
            case Enums.TypeOfFilesForDownload.CROSSPROMO_AB:
                url = GeneralSettings.assetBundleCrossPromo;
                versionKey = GeneralSettings.currentCrossPromoVersionString;
                savedVersion = GeneralSettings.currentCrossPromoVersion;
                netVersion = GeneralSettings.crossPromoVersionFromNet;
                break;
            case Enums.TypeOfFilesForDownload.ADS_JSON:
                url = GeneralSettings.linkAndAdsOrderJsonURL;
                versionKey = GeneralSettings.currentJsonVersionString;
                savedVersion = GeneralSettings.currentjsonVersion;
                netVersion = GeneralSettings.jsonVersionFromNet;
                break;
            default:
                url = GeneralSettings.levelDownloadURL + number;
                versionKey = GeneralSettings.currentScenesVersionString;
                savedVersion = GeneralSettings.currentscenesVersion;
                netVersion = GeneralSettings.scenesVersionFromNet;
                break;
        }

        // A version of '*' means the versions file could not be read: only the cached file can serve.
        if (netVersion != '*' && (netVersion != savedVersion || !File.Exists(path)))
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
                SaveVersion(type, netVersion);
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

    private static void SaveVersion(Enums.TypeOfFilesForDownload type, char version)
    {
        switch (type)
        {
            case Enums.TypeOfFilesForDownload.CROSSPROMO_JSON: GeneralSettings.currentCrossPromoJSONVersion = version; break;
            case Enums.TypeOfFilesForDownload.CROSSPROMO_AB: GeneralSettings.currentCrossPromoVersion = version; break;
            case Enums.TypeOfFilesForDownload.ADS_JSON: GeneralSettings.currentjsonVersion = version; break;
            default: GeneralSettings.currentscenesVersion = version; break;
        }
    }
}
