/*
 * Holds the game's shared state in static fields, loads it from PlayerPrefs at startup and writes
 * it back when progress changes. The first GeneralSettings to wake becomes the persistent
 * singleton: it sets frame rate and screen options, calls InitializeVariables and then loads the
 * "Menu" scene. InitializeVariables reads saved values into per-level and per-world arrays, using
 * the key prefixes declared here plus a 1-based index. It writes defaults for missing keys and
 * builds the star point thresholds. It also starts a coroutine that fetches two remote version
 * files into the "FromNet" fields. UnlockLevel and SetCoins update the arrays and the saved prefs
 * together, so the two stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = System.Random;

public class GeneralSettings : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance that survives Awake; static methods such as ResetPlayerPrefs reach
    /// the scene object through it.
    /// </summary>
    public static GeneralSettings Instance;
    public static readonly string remindMeLaterString = "remindMeLater";
    public static readonly string rateUsOneShownString = "rateUsOneShown";
    public static readonly string rateUsTwoShownString = "rateUsTwoShown";
    public static readonly string rateUsThreeShownString = "rateUsThreeShown";
    public static string choosenLanguage;
    public static readonly string levelString = "level";
    public static readonly string worldString = "world";
    public static readonly string numberOfUnlockedLevelInWorldString = "numberOfUnlockedLevelInWorld";

    public static readonly string isAdsRemovedString = "isAdsRemovedInt";
    public static readonly string coinsString = "coins";
    public static readonly string numberOfAppStartsString = "numberOfAppStarts";

    public static int currentWorld;
    public static int currentLevel;
    public static int pointsSum;
    /// <summary>
    /// Indexed by world from 0, but saved under a 1-based key, so world 0 is read from
    /// "numberOfUnlockedLevelInWorld1"; unsaved worlds default to 1.
    /// </summary>
    public static int[] numberOfUnlockedLevelsInWorld;

    public static int[] gameNumberInLevel;
    public static readonly string gameNumberString = "gameNumberInLevel";
    public static int[] starsWonInLevel;
    public static readonly string starsWonInLevelString = "starsWonLevel";
    public static int[] starsInWorld;
    public static int[] points;
    public static readonly string pointsInLevelString = "pointsInLevel";

    public static int[] highScoreInLevel;
    public static readonly string highScoreInLevelString = "highScoreInLevel";
    /// <summary>
    /// Kept as floats, unlike the other per-level arrays, so they are read and written with
    /// GetFloat and SetFloat.
    /// </summary>
    public static float[] fillAmountForStarsByLevel;
    public static readonly string fillAmountForStarsInLevelString = "fillAmountForStarsInLevel";

    public static int coins;

    /// <summary>
    /// Score thresholds for stars one to five in each level, built in code by InitializeVariables
    /// and never loaded from prefs.
    /// </summary>
    public static int[] pointsForFirstStarInLevel;
    public static int[] pointsForSecondStarInLevel;
    public static int[] pointsForThirdStarInLevel;
    public static int[] pointsForFourthStarInLevel;
    public static int[] pointsForFifthStarInLevel;

    /// <summary>
    /// Sets the length of every per-level array; UnlockLevel maps level i to world i / 10, so these
    /// counts assume ten levels per world.
    /// </summary>
    public static int numberOfLevels = 40;
    public static int numberOfWorlds = 4;
    public static readonly string starsInWorldString = "starsInWorld";
    public static readonly string isCharacterMenuShown1xString = "isCharacterMenuShown1x";
    public static readonly string isCharacterMenuShown2xString = "isCharacterMenuShown2x";
    public static readonly string isCharacterMenuShown3xString = "isCharacterMenuShown3x";
    public static readonly string isTutorialString = "isTutorial";
    public static int gamesInSession = 0;
    public static int numberOfAppStarts = 0;
    public static int isGameRated;
    public static int isTutorial;

    /// <summary>
    /// Locally saved version markers, one character each, read from prefs in InitializeVariables
    /// with "0" when unsaved.
    /// </summary>
    public static char currentCrossPromoVersion = '0';
    public static char currentCrossPromoJSONVersion = '0';
    public static char currentjsonVersion = '0';
    public static char currentscenesVersion = '0';
    public static readonly string currentScenesVersionString = "CurrentScenesVersion";
    public static readonly string currentJsonVersionString = "CurrentJsonVersion";
    public static readonly string currentCrossPromoVersionString = "CurrentCrossPromoVersion";
    public static readonly string currentCrossPromoJSONVersionString = "CurrentCrossPromoJSONVersion";
    /// <summary>
    /// Turns true once DownloadVersionsFile has tried both requests, whether or not they succeeded.
    /// </summary>
    public static bool versionsFileDownloaded;

    public static readonly string showNotificationsString = "showNotificationsInt";
    public static readonly string unlockedLevelString = "unlockedLevel";

    public static readonly string GameName = "FairyTaleStories";
    public static readonly string version = "1.0.0";
    public static readonly string testURL = "https://www.google.com/";
    private static readonly string Platform = "Android";
    private static readonly string CP = "cp.unity3d";
    public static readonly string versionsDownloadLinkCrossPromo =
        $"http://cdn.lanredor.example/Unity5_6/versionsCP";

    public static readonly string assetBundleCrossPromo =
        $"http://cdn.lanredor.example/Unity5_6/{CP}";

    public static readonly string crossPromoJsonURL =
        $"http://cdn.lanredor.example/cross_promotion_hidden_objects.json";

    public static readonly string linkAndAdsOrderJsonURL =
       $"http://cdn.lanredor.example/Unity5_6/{GameName}/{Platform}/{version}/link_and_ads_order2.json";

    public static readonly string versionsDownloadLink =
        $"http://cdn.lanredor.example/Unity5_6/{GameName}/{Platform}/{version}/versions";
    public static readonly string levelDownloadURL =
        $"http://cdn.lanredor.example/Unity5_6/{GameName}/{Platform}/{version}/Level%20";

    public static readonly string gameOneNativeInfo = "com.lanredor.HiddenObjectEnchantedCastle";
    public static readonly string gameTwoNativeInfo = "com.lanredor.FindTheDifferenceRooms";
    public static readonly string gameThreeNativeInfo = "com.lanredor.HiddenObjectHouseCleaning";
    public static readonly string gameFourNativeInfo = "com.lanredor.HiddenObjectMessyKitchen";
    public static readonly string nativeAdPlacementID = "YOUR_FACEBOOK_NATIVE_AD_PLACEMENT_ID";

    public static System.Collections.Generic.List<string> keysToRepeat = new System.Collections.Generic.List<string>();
    public static System.Collections.Generic.List<string> keysToNotRepeat = new System.Collections.Generic.List<string>();
    /// <summary>
    /// '*' means "no value from the network", both before the download finishes and after a failed
    /// request.
    /// </summary>
    public static char crossPromoVersionFromNet = '*';
    public static char crossPromoJSONVersionFromNet = '*';

    public static char jsonVersionFromNet = '*';

    public static char scenesVersionFromNet = '*';
    public static bool isTimeAttack = false;
    public static bool privacy = true;
    /// <summary>
    /// OnApplicationPause sets this back to true on each pause, so setting it to false suppresses
    /// only the next splash reload.
    /// </summary>
    public static bool showSplash = true;
    /// <summary>
    /// Saves prefs, keeps only one instance alive across scenes, and then always switches to the
    /// "Menu" scene.
    /// </summary>
    private void Awake()
    {
        PlayerPrefs.Save();
        if (nativeAdPlacementID == "YOUR_FACEBOOK_NATIVE_AD_PLACEMENT_ID")
            Debug.LogError($"Nezaboravi da setujes id za Facebook Native AD", gameObject);
        // A second copy, for example from reloading the startup scene, is destroyed at once so
        // state is not initialized twice.
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            System.GC.Collect();
            Application.targetFrameRate = 45;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Screen.fullScreen = false;
            InitializeVariables();
        }

        PlayerPrefs.Save();
        // Runs in both branches, so the startup scene always hands over to the menu.
        SceneManager.LoadScene("Menu");
    }
    /// <summary>
    /// Makes two requests in sequence: the game's versions file, which fills the scene and JSON
    /// markers, then the cross-promotion one. Each reads only the first two characters of the
    /// response, for example "34" gives '3' and '4'.
    /// </summary>
    private static IEnumerator DownloadVersionsFile()
    {
        var www = new WWW(versionsDownloadLink);
        while (!www.isDone)
        {
            yield return null;
        }
        yield return www;
        {
            if (www.error == null)
            {
                var versionsFromNet = www.text.ToCharArray();
                scenesVersionFromNet = versionsFromNet[0];
                jsonVersionFromNet = versionsFromNet[1];
            }
            else
            {
                scenesVersionFromNet = '*';
                jsonVersionFromNet = '*';
            }
            // Reuses the same variable, so only this second request is disposed at the end.
            www = new WWW(versionsDownloadLinkCrossPromo);
            while (!www.isDone)
            {
                yield return null;
            }
            yield return www;
            if (www.error == null)
            {
                var versionsFromNet = www.text.ToCharArray();

                crossPromoVersionFromNet = versionsFromNet[0];
                crossPromoJSONVersionFromNet = versionsFromNet[1];
            }
            else
            {
                crossPromoVersionFromNet = '*';
                crossPromoJSONVersionFromNet = '*';
            }
        }
        // Set after both requests, so code waiting on this flag sees the final markers even when
        // both requests failed.
        versionsFileDownloaded = true;
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Saves the notification setting on quit; when notifications are on, it first calls
    /// BannerAndInterstital to send one.
    /// </summary>
    private void OnApplicationQuit()
    {
        PlayerPrefs.SetInt(showNotificationsString, showNotificationsInt);
        if (showNotifications)
        {
            BannerAndInterstital.Instance.SendNotificationToUser();
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only a pause (pauseStatus true) after the first run goes further; resuming and first-run
    /// pauses are ignored.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (Variables.firstRun || !pauseStatus)
        {
            return;
        }
        if (showSplash)
            StartCoroutine(WaitForSplash(0.6f));
        // Re-arms the splash for the next pause after one skipped reload.
        showSplash = true;
    }
    /// <summary>
    /// Waits s seconds, then reloads build scene 0 in single mode, replacing all open scenes.
    /// </summary>
    static IEnumerator WaitForSplash(float s)
    {
        yield return new WaitForSeconds(s);
        SceneManager.LoadScene(0, LoadSceneMode.Single);
    }
    /// <summary>
    /// Called once from Awake. For every per-level and per-world value, it reads the key built from
    /// the prefix plus the 1-based index, and on a missing key it stores the default right away.
    /// </summary>
    public void InitializeVariables()
    {
        numberOfAppStarts = PlayerPrefs.GetInt(numberOfAppStartsString, 0);  //ukupan br starta
        // Defaults to 1 when the key has never been saved.
        isGameRated = PlayerPrefs.GetInt(remindMeLaterString, 1);  //0 ocena; 1 remind me latter

        currentWorld = PlayerPrefs.GetInt(worldString, 0);
        currentLevel = PlayerPrefs.GetInt(levelString, 0);

        showNotificationsInt = PlayerPrefs.GetInt(showNotificationsString, 1);
        showNotifications = showNotificationsInt == 1 ? true : false;
        isAdsRemovedInt = PlayerPrefs.GetInt(isAdsRemovedString, 0);
        isAdsRemoved = !(isAdsRemovedInt == 0);


        // Only the first character of each saved string is kept, matching the one-character
        // markers that DownloadVersionsFile fetches.
        currentscenesVersion = PlayerPrefs.GetString(currentScenesVersionString, "0")[0];
        currentjsonVersion = PlayerPrefs.GetString(currentJsonVersionString, "0")[0];

        currentCrossPromoVersion = PlayerPrefs.GetString(currentCrossPromoVersionString, "0")[0];
        currentCrossPromoJSONVersion = PlayerPrefs.GetString(currentCrossPromoJSONVersionString, "0")[0];

        // A new player starts with 250 coins.
        coins = PlayerPrefs.GetInt(coinsString, 250);

        // Starts the download without waiting for it; the FromNet fields stay '*' until it
        // finishes.
        StartCoroutine(DownloadVersionsFile());



        // The isTutorial key is used as the first-run marker: without it, the start count resets
        // to 1, otherwise it goes up by one and is saved.
        if (!PlayerPrefs.HasKey(isTutorialString))
        {
            numberOfAppStarts = 1;
            PlayerPrefs.SetInt(numberOfAppStartsString, numberOfAppStarts);
            isTutorial = 0;
        }
        else
        {
            numberOfAppStarts++;
            PlayerPrefs.SetInt(numberOfAppStartsString, numberOfAppStarts);
            isTutorial = PlayerPrefs.GetInt(isTutorialString);
        }

        numberOfUnlockedLevelsInWorld = new int[numberOfWorlds];

        for (var i = 0; i < numberOfWorlds; i++)
        {
            // For example, i = 2 reads "numberOfUnlockedLevelInWorld3", defaulting to 1 so each
            // world starts with one level open.
            numberOfUnlockedLevelsInWorld[i] = PlayerPrefs.GetInt(numberOfUnlockedLevelInWorldString + (i + 1), 1);
        }

        gameNumberInLevel = new int[numberOfLevels];

        for (var i = 0; i < numberOfLevels; i++)
        {
            // Missing entries are written with their default so the key exists on later starts.
            if (PlayerPrefs.HasKey(gameNumberString + (i + 1)))
            {
                gameNumberInLevel[i] = PlayerPrefs.GetInt(gameNumberString + (i + 1));
            }
            else
            {
                gameNumberInLevel[i] = 1;
                PlayerPrefs.SetInt(gameNumberString + (i + 1), gameNumberInLevel[i]);
            }
        }

        starsWonInLevel = new int[numberOfLevels];

        for (var i = 0; i < numberOfLevels; i++)
        {
            if (PlayerPrefs.HasKey(starsWonInLevelString + (i + 1)))
            {
                starsWonInLevel[i] = PlayerPrefs.GetInt(starsWonInLevelString + (i + 1));
            }
            else
            {
                starsWonInLevel[i] = 0;
                PlayerPrefs.SetInt(starsWonInLevelString + (i + 1), starsWonInLevel[i]);
            }
        }

        points = new int[numberOfLevels];
        for (var i = 0; i < numberOfLevels; i++)
        {
            if (PlayerPrefs.HasKey(pointsInLevelString + (i + 1)))
            {
                points[i] = PlayerPrefs.GetInt(pointsInLevelString + (i + 1));
            }
            else
            {
                points[i] = 0;
                PlayerPrefs.SetInt(pointsInLevelString + (i + 1), points[i]);
            }
        }

        highScoreInLevel = new int[numberOfLevels];
        for (var i = 0; i < numberOfLevels; i++)
        {
            if (PlayerPrefs.HasKey(highScoreInLevelString + (i + 1)))
            {
                highScoreInLevel[i] = PlayerPrefs.GetInt(highScoreInLevelString + (i + 1));
            }
            else
            {
                highScoreInLevel[i] = 0;
                PlayerPrefs.SetInt(highScoreInLevelString + (i + 1), highScoreInLevel[i]);
            }
        }

        fillAmountForStarsByLevel = new float[numberOfLevels];
        for (var i = 0; i < numberOfLevels; i++)
        {
            if (PlayerPrefs.HasKey(fillAmountForStarsInLevelString + (i + 1)))
            {
                fillAmountForStarsByLevel[i] = PlayerPrefs.GetFloat(fillAmountForStarsInLevelString + (i + 1));
            }
            else
            {
                fillAmountForStarsByLevel[i] = 0;
                PlayerPrefs.SetFloat(fillAmountForStarsInLevelString + (i + 1), fillAmountForStarsByLevel[i]);
            }
        }

        starsInWorld = new int[numberOfWorlds];
        for (var i = 0; i < numberOfWorlds; i++)
        {
            starsInWorld[i] = PlayerPrefs.GetInt(starsInWorldString + (i + 1), 0);
        }


        pointsForFirstStarInLevel = new int[numberOfLevels];
        pointsForSecondStarInLevel = new int[numberOfLevels];
        pointsForThirdStarInLevel = new int[numberOfLevels];
        pointsForFourthStarInLevel = new int[numberOfLevels];
        pointsForFifthStarInLevel = new int[numberOfLevels];

        // Even levels get thresholds by position within their group of ten: index 14 has 14 % 10
        // == 4, so its first star needs 120000 and its fifth 3000000. Indices 0, 10, 20 and 30
        // share the lowest tier.
        for (var i = 0; i < numberOfLevels; i++)
        {
            if (i % 10 == 0)
            {
                pointsForFirstStarInLevel[i] = 40000;
                pointsForSecondStarInLevel[i] = 200000;
                pointsForThirdStarInLevel[i] = 450000;
                pointsForFourthStarInLevel[i] = 800000;
                pointsForFifthStarInLevel[i] = 1300000;
            }
            if (i % 10 == 2)
            {
                pointsForFirstStarInLevel[i] = 80000;
                pointsForSecondStarInLevel[i] = 350000;
                pointsForThirdStarInLevel[i] = 760000;
                pointsForFourthStarInLevel[i] = 1310000;
                pointsForFifthStarInLevel[i] = 2000000;
            }
            if (i % 10 == 4)
            {
                pointsForFirstStarInLevel[i] = 120000;
                pointsForSecondStarInLevel[i] = 525000;
                pointsForThirdStarInLevel[i] = 1140000;
                pointsForFourthStarInLevel[i] = 1965000;
                pointsForFifthStarInLevel[i] = 3000000;
            }
            if (i % 10 == 6)
            {
                pointsForFirstStarInLevel[i] = 160000;
                pointsForSecondStarInLevel[i] = 700000;
                pointsForThirdStarInLevel[i] = 1520000;
                pointsForFourthStarInLevel[i] = 2620000;
                pointsForFifthStarInLevel[i] = 4000000;
            }
            if (i % 10 == 8)
            {
                pointsForFirstStarInLevel[i] = 200000;
                pointsForSecondStarInLevel[i] = 875000;
                pointsForThirdStarInLevel[i] = 1900000;
                pointsForFourthStarInLevel[i] = 3275000;
                pointsForFifthStarInLevel[i] = 5000000;
            }

            // Every odd index gets the same flat thresholds, 500000 to 2500000 in steps of 500000;
            // for example, index 15 needs 500000 for its first star.
            if (i % 2 != 0)
            {
                pointsForFirstStarInLevel[i] = 500000;
                pointsForSecondStarInLevel[i] = 1000000;
                pointsForThirdStarInLevel[i] = 1500000;
                pointsForFourthStarInLevel[i] = 2000000;
                pointsForFifthStarInLevel[i] = 2500000;
            }
        }
    }

    /// <summary>
    /// Marks every level from index 0 to level as fully completed: one game, five stars, full star
    /// fill and fixed scores. It updates the static arrays, Variables and prefs together, then
    /// saves and reloads the menu. It also sets the isTutorial key, which InitializeVariables
    /// treats as a returning player.
    /// </summary>
    public static void UnlockLevel(int level)
    {
        isGameRated = 0;
        PlayerPrefs.SetInt(isTutorialString, 1);
        for (var i = 0; i <= level; i++)
        {
            gameNumberInLevel[i] = 1;
            starsWonInLevel[i] = 5;
            points[i] = 5000000;
            highScoreInLevel[i] = 210000;
            fillAmountForStarsByLevel[i] = 1;
            // Level i belongs to world i / 10 at position i % 10; for example, i = 23 leaves world
            // 2 with 4 unlocked levels. Later levels in the same world overwrite the count.
            numberOfUnlockedLevelsInWorld[i / 10] = i % 10 + 1;
            Variables.isWorldUnlocked[i / 10] = 1;
            Variables.isLevelUnlocked[i] = 1;


            PlayerPrefs.SetInt(gameNumberString + (i + 1), 1);
            PlayerPrefs.SetInt(starsWonInLevelString + (i + 1), 5);
            PlayerPrefs.SetInt(pointsInLevelString + (i + 1), 5000000);
            PlayerPrefs.SetInt(highScoreInLevelString + (i + 1), 210000);
            PlayerPrefs.SetFloat(fillAmountForStarsInLevelString + (i + 1), 1f);
            PlayerPrefs.SetInt(numberOfUnlockedLevelInWorldString + (i / 10 + 1), i % 10 + 1);

            PlayerPrefs.SetInt(unlockedLevelString + (i + 1), 1);
        }
        // Saves before loading the menu, so the menu reads the unlocked state from disk.
        PlayerPrefs.Save();
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Passes the last level index, so all levels in every world are unlocked.
    /// </summary>
    public static void UnlockAll()
    {
        UnlockLevel(numberOfLevels - 1);
    }

    /// <summary>
    /// Updates the saved value and the static copy together and saves at once; the parameter
    /// shadows the field, so the field is written through the class name.
    /// </summary>
    public static void SetCoins(int coins)
    {
        PlayerPrefs.SetInt(coinsString, coins);
        GeneralSettings.coins = coins;
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Wipes all saved prefs and destroys the persistent object; Unity treats a destroyed object as
    /// false, so the next Awake can set a new Instance.
    /// </summary>
    public static void ResetPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        Destroy(Instance.gameObject);
        SceneManager.LoadScene(1);
    }

    /*ads */
    public static int coinsForHint = 50;
    public static int coinsAddedOnEndOfLevel=20;
    public static string smallCoinsPackPrice;
    public static string mediumCoinsPackPrice;
    public static string largeCoinsPackPrice;
    /// <summary>
    /// Loaded from the int flag below: any non-zero saved value means ads are removed.
    /// </summary>
    public static bool isAdsRemoved;
    public static bool isInAppBought;
    public static int isAdsRemovedInt;
    public static bool crossPromoQuitMenuActive = false;

    /// <summary>
    /// Saved as 1 or 0; showNotifications is true only for 1, and the int form is what
    /// OnApplicationQuit writes back.
    /// </summary>
    public static int showNotificationsInt;
    public static bool showNotifications;

    public static int[] chosenCrossPromoGames;

    /*links */
    public static readonly string enPrivacyPolicy = "http://lanredor.example/en/privacy-policy/";
    public static readonly string dePrivacyPolicy = "http://lanredor.example/de/datenschutzerklarung/";
    public static readonly string esPrivacyPolicy = "http://lanredor.example/es/politica-de-privacidad/";
    public static readonly string ptPrivacyPolicy = "http://lanredor.example/pt/politica-de-privacidade/";
    public static readonly string ruPrivacyPolicy =
        "http://lanredor.example/ru/%D0%BF%D0%BE%D0%BB%D0%B8%D1%82%D0%B8%D0%BA%D0%B0-%D0%BA%D0%BE%D0%BD%D1%84%D0%B8%D0%B4%D0%B5%D0%BD%D1%86%D0%B8%D0%B0%D0%BB%D1%8C%D0%BD%D0%BE%D1%81%D1%82%D0%B8/";
    public static readonly string frPrivacyPolicy = "http://lanredor.example/fr/politique-de-confidentialite/";
    public static readonly string srPrivacyPolicy = "http://lanredor.example/rs/pravila-o-privatnosti/";
}
