/*
 * Runs the loading screen. It fades in, localizes its labels, picks a scene from shared flags and
 * drives a progress bar in fixed scripted steps. Scene activation is held back until the fade-out
 * finishes. Levels above 9 come from a downloaded bundle: older cached bundles are deleted, the
 * asset check is awaited, the download is started, and its progress fills the first half of the
 * bar before the Level scene load begins. TurnOnNetText and TurnOnErrorWhileDownloadingText swap
 * the info panels.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class LoadingController : MonoBehaviour
{
    private const string assetsControllerString = "AssetsController";
    public Animator fadeAnim;
    public GameObject regularObjects;
    public GameObject timeAttackObjects;
    public GameObject turnOnNetTextObjects;
    public GameObject errorWhileDownloadingTextObjects;
    public Image loadingFill;
    public TextExtender loadingText;
    public TextExtender regularText1, regularText2;
    public TextExtender timeAttackText1, timeAttackText2;
    public TextExtender turnOnNetText1, turnOnNetText2;
    public TextExtender errorText1, errorText2;
    private AssetsController assetController;
    private AsyncOperation asyncOperation;
    private bool errorBool;
    private float errorTimer;
    private string fadeIn;
    private string fadeOut;
    private float previousProgress = 0;
    private int numberOfSceneToLoad;
    private bool startLevel11to15 = false;

    private void OnValidate()
    {
        if (string.IsNullOrEmpty(gameObject.scene.name))
        {
            return;
        }
    }

    private void Awake()
    {
        // Ads are requested here only on the first app start before any game has been played in
        // the session.
        if (GeneralSettings.gamesInSession == 0 && GeneralSettings.numberOfAppStarts == 1)
        {
            BannerAndInterstital.Instance.LoadAds ();
        }

        assetController = GameObject.FindGameObjectWithTag (assetsControllerString).GetComponent<AssetsController>();
        fadeIn = "FadeIn";
        fadeOut = "FadeOut";

        // Reactivates the fade object if it was left disabled, so the fade-in trigger takes
        // effect.
        if (!fadeAnim.transform.parent.gameObject.activeInHierarchy)
        {
            fadeAnim.transform.parent.gameObject.SetActive (true);
        }
        fadeAnim.SetTrigger (fadeIn);

        loadingText.Set (LanguageManager.loading + "... ");
        regularText1.Set (LanguageManager.regularText1);
        regularText2.Set (LanguageManager.regularText2);
        timeAttackText1.Set (LanguageManager.timeAttackText1);
        timeAttackText2.Set (LanguageManager.regularText2);
        turnOnNetText1.Set (LanguageManager.turnOnNetText1);
        turnOnNetText2.Set (LanguageManager.turnOnNetText2);
        errorText1.Set (LanguageManager.errorText1);
        errorText2.Set (LanguageManager.errorText2);
    }

    private void Start()
    {
        // Collects garbage after the loading coroutine starts, so memory released by the previous
        // scene is reclaimed.
        StartCoroutine(Loading());
        System.GC.Collect();
    }

    /// <summary>
    /// An operation set while a download is running is used by the check before the Level load
    /// instead of a new load being started.
    /// </summary>
    public void SetAsyncOperation(AsyncOperation operation)
    {
        asyncOperation = operation;
    }

    private IEnumerator Loading()
    {
        // Gives the fade-in a second before any loading starts.
        yield return new WaitForSeconds(1);

        if (!Variables.isLoadingFromGame)
        {
            if (GeneralSettings.isTutorial == 0)
            {
                startLevel11to15 = false;
                asyncOperation = SceneManager.LoadSceneAsync("Tutorial");
            }
            else
            {
                // Even levels show the regular panel and odd levels the time-attack panel.
                // numberOfSceneToLoad is currentLevel / 2 + 1, so level 7 gives 4.
                if (GeneralSettings.currentLevel <= 9)
                {
                    startLevel11to15 = false;
                    if (GeneralSettings.currentLevel % 2 == 0) { regularObjects.SetActive(true); } else { timeAttackObjects.SetActive(true); }
                    numberOfSceneToLoad = GeneralSettings.currentLevel / 2 + 1;
                    asyncOperation = SceneManager.LoadSceneAsync("Level");
                }
                else
                {
                    startLevel11to15 = true;
                    if (GeneralSettings.currentLevel % 2 == 0) { regularObjects.SetActive(true); } else { timeAttackObjects.SetActive(true); }
                    numberOfSceneToLoad = GeneralSettings.currentLevel / 2 + 1;

                    // Keeps only the four bundle numbers just below the one being loaded:
                    // currentLevel 24 gives 13, which deletes bundles 6 to 8, while currentLevel
                    // 10 gives 6 and deletes nothing.
                    if (numberOfSceneToLoad >= 10)
                    {
                        DeleteAllLevelsUnder(numberOfSceneToLoad - 4);
                    }

                    // Waits for the asset controller to report that its check is done before
                    // requesting the scene bundle.
                    while (assetController.GetCheckingDone() == false)
                    {
                        yield return null;
                    }

                    StartCoroutine(assetController.CheckAsset(true, Enums.TypeOfFilesForDownload.SCENE, GeneralSettings.currentLevel / 2 + 1));

                    // Leaves the operation null so the Level scene load is started only after the
                    // download finishes.
                    asyncOperation = null;
                }

            }
        }
        else
        {
            Variables.isLoadingFromGame = false;
            assetController.UnloadSceneAssetBundle ();
            asyncOperation = SceneManager.LoadSceneAsync(Variables.menuSceneString);
        }

        if (asyncOperation != null)
        {
            // Holding activation lets the new scene load in the background without replacing this
            // one until the fade has run.
            asyncOperation.allowSceneActivation = false;
        }

        if (startLevel11to15)
        {
            // Loops until the reported progress is exactly 1, mapping download progress onto the
            // first half of the bar; a progress of 0.6 shows a fill of 0.3 and 30%.
            while (assetController.downloadingProgress != 1)
            {
                loadingFill.fillAmount = assetController.downloadingProgress / 2;
                loadingText.Set(string.Format(LanguageManager.downloading + "... " + (assetController.downloadingProgress / 2 * 100).ToString("F0") + "%"));
                yield return null;
            }
        }

        // Non-download paths still have an empty bar, so it is animated to 45% in 0.05 steps, one
        // per frame. After a download the bar is already filled, so this step is skipped.
        if (Mathf.Approximately(loadingFill.fillAmount, 0))
        {
            for (var progress = 0.0f; progress < 0.5f; progress += 0.05f)
            {
                loadingFill.fillAmount = progress;
                loadingText.Set(string.Format(LanguageManager.loading + "... " + (progress * 100).ToString("F0") + "%"));
                yield return null;
            }
        }


        // After a download the bar continues from 50% toward 90%.
        if (startLevel11to15)
        {
            for (var progress = 0.5f; progress <= 0.9f; progress += 0.05f)
            {
                loadingFill.fillAmount = progress;
                loadingText.Set(string.Format(LanguageManager.loading + "... " + (progress * 100).ToString("F0") + "%"));
                yield return null;
            }
        }


        // The operation is null only on the download path, where the Level scene can be loaded now
        // that the bundle is in place.
        if (asyncOperation == null)
        {
            asyncOperation = SceneManager.LoadSceneAsync("Level");
            asyncOperation.allowSceneActivation = false;
        }

        // Finishes the bar in 0.02 steps; the bar only counts frames and never reads the
        // operation's real progress.
        for (var progress = 0.9f; progress < 1.0f; progress += 0.02f)
        {
            loadingFill.fillAmount = progress;
            loadingText.Set(string.Format(LanguageManager.loading + "... " + (progress * 100).ToString("F0") + "%"));
            yield return null;
        }

        startLevel11to15 = false;
        loadingText.Set(string.Format(LanguageManager.loading + "... 100%"));

        yield return new WaitForSeconds(0.5f);
        fadeAnim.transform.parent.gameObject.SetActive(true);
        fadeAnim.SetTrigger(fadeOut);

        yield return new WaitForSeconds(1.0f);

        // Activating only after the fade-out swaps scenes behind a fully faded screen.
        asyncOperation.allowSceneActivation = true;
    }

    public void TurnOnErrorWhileDownloadingText()
    {
        regularObjects.SetActive(false);
        timeAttackObjects.SetActive(false);
        turnOnNetTextObjects.SetActive(false);
        errorWhileDownloadingTextObjects.SetActive(true);
    }

    public void TurnOnNetText()
    {
        regularObjects.SetActive(false);
        timeAttackObjects.SetActive(false);
        errorWhileDownloadingTextObjects.SetActive(false);
        turnOnNetTextObjects.SetActive(true);
    }

    // For back to menu
    public void LoadBackToMenu()
    {
        StartCoroutine("LoadBackToMenuCoroutinue");
    }

    /// <summary>
    /// Returns to the menu with the same hold-then-activate pattern as Loading, but without the
    /// progress bar.
    /// </summary>
    private IEnumerator LoadBackToMenuCoroutinue()
    {
        asyncOperation = SceneManager.LoadSceneAsync(Variables.menuSceneString);

        if (asyncOperation != null)
        {
            asyncOperation.allowSceneActivation = false;
        }

        fadeAnim.transform.parent.gameObject.SetActive(true);
        fadeAnim.SetTrigger(fadeOut);

        yield return new WaitForSeconds(1.0f);

        asyncOperation.allowSceneActivation = true;
    }

    private void OnDisable()
    {
        System.GC.Collect();
    }

    /// <summary>
    /// Deletes one cached bundle file under the temporary cache path; a missing file is skipped.
    /// </summary>
    private static void DeleteLevel (int level)
    {
        if (System.IO.File.Exists (Application.temporaryCachePath + "/Bundles/Level " + level + ".unity3d"))
        {
            System.IO.File.Delete (Application.temporaryCachePath + "/Bundles/Level " + level + ".unity3d");
        }
    }

    /// <summary>
    /// Deletes bundle numbers from 6 up to, but not including, level; numbers below 6 are never
    /// touched.
    /// </summary>
    private static void DeleteAllLevelsUnder (int level)
    {
        for (var i = 6; i < level; i++)
        {
            DeleteLevel (i);
        }
    }
}
