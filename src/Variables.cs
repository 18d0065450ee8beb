/*
 * Holds game-wide state in static fields that other scripts read directly, filled once in Awake.
 * In normal mode Awake loads level, world, social and character-menu flags from PlayerPrefs,
 * writes default level unlocks back for keys not yet saved, then clears the menu, pause and zoom
 * flags. In debug mode it unlocks every level and world, marks all menus shown, grants coins,
 * maxes points and stars in GeneralSettings and clears the same flags. The arrays are allocated
 * here, so Awake must run before scripts that read them.
 */
using UnityEngine;

[System.Serializable]
public class Words
{
    public System.Collections.Generic.List<string> xml;
}

public class Variables : MonoBehaviour
{

    public static bool testLocalLevelsStatic;
    public static bool testLanguagesStatic;

    /// <summary>
    /// One entry per level or world, index i for number i + 1; 1 means unlocked and 0 locked,
    /// matching the ints stored in PlayerPrefs.
    /// </summary>
    public static int[] isLevelUnlocked;
    public static int[] isWorldUnlocked;

    public static bool worldsOn;
    public static bool mainMenuOn;
    public static bool settingsOn;
    public static bool startGame;
    public static bool starsInfoInHighScoreOn;
    public static bool pauseOn;
    public static bool penaltyPauseOn;
    public static bool settingsWorlds;
    public static bool settingsLevels;
    public static bool successLogInMenuFromSettings;
    public static bool firstRun;

    public static bool isLevelImageLoaded;

    public static bool isZooming;
    public static bool isMovingZoomedImage;
    public static bool isZoomedIn;
    public static bool isLoadingFromGame;

    public static bool isTablet;

    public static readonly string tutorialSceneString = "Tutotial";
    public static readonly string menuSceneString = "Menu";
    public static readonly string loadingSceneString = "Loading";

    public static bool isInternetOn;
    public static bool isCrossPromoVisible;

    /// <summary>
    /// Per-world 0/1 flags indexed by world number minus one, loaded from keys built from the
    /// GeneralSettings prefixes.
    /// </summary>
    public static int[] isCharacterMenuShown1x;
    public static int[] isCharacterMenuShown2x;
    public static int[] isCharacterMenuShown3x;


    // For horisontal scroll
    public static bool startHorizontalScroll;

    //Testing on mobile device
    [Header("Dodati Level u Build Settings Pre Cekiranja")]

    public bool testLocalLevels;

    /// <summary>
    /// Set in the Inspector; selects which branch of Awake runs, so a debug build never reads saved
    /// unlocks.
    /// </summary>
    public bool isDebugMode;

    public bool testLanguages;

    //SocialNetwork
    public static bool sugestOtherGames;

    public static int isFBShare;

    public static int isFBPageLiked;
    public static int isTwitterPageLiked;
    public static int isInstagramPageLiked;

    void Awake()
    {

        // Copies Inspector values into statics so other scripts can read them without a reference
        // to this component.
        testLocalLevelsStatic = testLocalLevels;
        testLanguagesStatic = testLanguages;

        if (isDebugMode == false)
        {

            isLoadingFromGame = false;

            isLevelUnlocked = new int[GeneralSettings.numberOfLevels];

            for (int i = 0; i < GeneralSettings.numberOfLevels; i++)
            {

                if (PlayerPrefs.HasKey(GeneralSettings.unlockedLevelString + (i + 1)) == true)
                {
                    isLevelUnlocked[i] = PlayerPrefs.GetInt(GeneralSettings.unlockedLevelString + (i + 1));
                }
                else
                {
                    // With no saved value, every tenth index is unlocked: levels 1, 11, 21 and so
                    // on, the first of each ten-level block that the debug branch uses for worlds.
                    if (i % 10 == 0)
                    {
                        isLevelUnlocked[i] = 1;
                    }
                    else
                    {
                        isLevelUnlocked[i] = 0;
                    }



                    // Writing the default back means the key exists next launch, so later reads
                    // take the saved branch.
                    PlayerPrefs.SetInt(GeneralSettings.unlockedLevelString + (i + 1), isLevelUnlocked[i]);
                }
            }

            isWorldUnlocked = new int[GeneralSettings.numberOfWorlds];
            for (int i = 0; i < GeneralSettings.numberOfWorlds; i++)
            {
                if (i == 0)
                {
                    // World 1 defaults to unlocked and the rest to locked; unlike levels, these
                    // defaults are not written back.
                    isWorldUnlocked[i] = PlayerPrefs.GetInt("world" + (i + 1) + "Unlocked", 1);
                }
                else
                {
                    isWorldUnlocked[i] = PlayerPrefs.GetInt("world" + (i + 1) + "Unlocked", 0);
                }
            }

            // Social flags default to 0 when never saved.
            isFBShare = PlayerPrefs.GetInt("isFBShare", 0);

            isFBPageLiked = PlayerPrefs.GetInt("isFBPageLiked", 0);
            isTwitterPageLiked = PlayerPrefs.GetInt("isTwitterPageLiked", 0);
            isInstagramPageLiked = PlayerPrefs.GetInt("isInstagramPageLiked", 0);

            isCharacterMenuShown1x = new int[GeneralSettings.numberOfWorlds];
            for (int i = 0; i < GeneralSettings.numberOfWorlds - 1; i++)
            {
                isCharacterMenuShown1x[i] = PlayerPrefs.GetInt(GeneralSettings.isCharacterMenuShown1xString + (i + 1), 0);
            }

            isCharacterMenuShown2x = new int[GeneralSettings.numberOfWorlds];
            for (int i = 0; i < GeneralSettings.numberOfWorlds - 1; i++)
            {
                isCharacterMenuShown2x[i] = PlayerPrefs.GetInt(GeneralSettings.isCharacterMenuShown2xString + (i + 1), 0);
            }

            isCharacterMenuShown3x = new int[GeneralSettings.numberOfWorlds];
            for (int i = 0; i < GeneralSettings.numberOfWorlds - 1; i++)
            {
                isCharacterMenuShown3x[i] = PlayerPrefs.GetInt(GeneralSettings.isCharacterMenuShown3xString + (i + 1), 0);
            }

            // Flushes the default level keys written above to disk.
            PlayerPrefs.Save();

            // Clear the menu, pause, zoom and loading flags so a fresh scene starts with no UI
            // state left over in the statics; firstRun is the only one set true.
            penaltyPauseOn = false;
            pauseOn = false;
            starsInfoInHighScoreOn = false;
            startGame = false;
            settingsOn = false;
            mainMenuOn = false;
            worldsOn = false;

            isCrossPromoVisible = false;
            isInternetOn = false;
            isZoomedIn = false;
            isMovingZoomedImage = false;
            isZooming = false;
            isLevelImageLoaded = false;
            settingsLevels = false;
            settingsWorlds = false;
            firstRun = true;
            isTablet = false;

        }
        else
        {

            gameObject.AddComponent<HUDFPS>();
            gameObject.AddComponent<MyLog>();

            // Debug unlock values live only in memory and are not saved to PlayerPrefs, so a later
            // normal run sees the real progress.
            isLevelUnlocked = new int[GeneralSettings.numberOfLevels];
            for (int i = 0; i < GeneralSettings.numberOfLevels; i++)
            {
                isLevelUnlocked[i] = 1;
            }

            isWorldUnlocked = new int[GeneralSettings.numberOfWorlds];
            for (int i = 0; i < GeneralSettings.numberOfWorlds; i++)
            {
                isWorldUnlocked[i] = 1;
            }


            isCharacterMenuShown1x = new int[GeneralSettings.numberOfWorlds];
            for (int i = 0; i < GeneralSettings.numberOfWorlds - 1; i++)
            {
                isCharacterMenuShown1x[i] = 1;
            }

            isCharacterMenuShown2x = new int[GeneralSettings.numberOfWorlds];
            for (int i = 0; i < GeneralSettings.numberOfWorlds - 1; i++)
            {
                isCharacterMenuShown2x[i] = 1;
            }

            isCharacterMenuShown3x = new int[GeneralSettings.numberOfWorlds];
            for (int i = 0; i < GeneralSettings.numberOfWorlds - 1; i++)
            {
                isCharacterMenuShown3x[i] = 1;
            }

            // Coins are the one debug value persisted, overwriting any saved balance with 10000.
            PlayerPrefs.SetInt(GeneralSettings.coinsString, 10000);

            PlayerPrefs.Save();

            // Gives each level the fifth-star point threshold, so GeneralSettings must already
            // hold arrays of at least numberOfLevels entries.
            for (int i = 0; i < GeneralSettings.numberOfLevels; i++)
            {
                GeneralSettings.points[i] = GeneralSettings.pointsForFifthStarInLevel[i];
            }

            //Show all stars
            for (int i = 0; i < GeneralSettings.numberOfLevels; i++)
            {

                // Five stars with fill 1.0 pair with the fifth-star points set above.
                GeneralSettings.starsWonInLevel[i] = 5;

                GeneralSettings.fillAmountForStarsByLevel[i] = 1.0F;
            }

            // Every world but the last gets 10 levels; the last gets the remainder, or 10 when it
            // divides evenly. With 45 levels and 5 worlds: 10, 10, 10, 10, 5; with 40 levels the
            // last is 10.
            for (int i = 0; i < GeneralSettings.numberOfWorlds; i++)
            {

                if (i < GeneralSettings.numberOfWorlds - 1)
                {
                    GeneralSettings.numberOfUnlockedLevelsInWorld[i] = 10;
                }
                else
                {

                    if (GeneralSettings.numberOfLevels % 10 != 0)
                    {
                        GeneralSettings.numberOfUnlockedLevelsInWorld[i] = GeneralSettings.numberOfLevels % 10;
                    }
                    else
                    {
                        GeneralSettings.numberOfUnlockedLevelsInWorld[i] = 10;
                    }
                }

            }

            // Same flag reset as the normal branch, except isLoadingFromGame is left as it was and
            // social flags are not loaded.
            penaltyPauseOn = false;
            pauseOn = false;
            starsInfoInHighScoreOn = false;

            startGame = false;
            settingsOn = false;
            mainMenuOn = false;
            worldsOn = false;

            isCrossPromoVisible = false;
            isInternetOn = false;
            isZoomedIn = false;
            isMovingZoomedImage = false;
            isZooming = false;
            isLevelImageLoaded = false;
            settingsLevels = false;
            settingsWorlds = false;
            firstRun = true;
            isTablet = false;
        }
    }
}
