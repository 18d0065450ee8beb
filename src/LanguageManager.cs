/*
 * Holds every text of the game in the chosen language. One instance lives in the persistent
 * managers' scene and restores the saved language; the texts are static and RefreshJSON fills
 * them from Resources/Languages/<code>.json, whose keys are the names of the static strings below.
 */
using System.Collections.Generic;
using System.Reflection;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All texts are public static strings filled by reflection, so a field's name is its JSON key:
/// renaming a field means renaming that key in every language file.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager Instance;
    /// <summary>
    /// These codes are stored and compared with their underscore; RefreshJSON strips it to find the
    /// resource, so "_en" loads Resources/Languages/en.
    /// </summary>
    public const string ArabicString = "_ar";
    public const string EnglishString = "_en";
    public const string ThaiString = "_th";
    public const string HindiString = "_hi";
    public const string ChoosenLanguageString = "choosenLanguage";
    /// <summary>
    /// English is only the default before Awake reads the saved choice.
    /// </summary>
    public static string choosenLanguage = EnglishString;
    /// <summary>
    /// One inner list per level, in the order of the file's LevelsCharacterSentences array; it is
    /// rebuilt on each RefreshJSON.
    /// </summary>
    public static List<List<string>> LevelsCharacterSentences = new List<List<string>>();

    public static string hiddenObject, GameName, startButton, freeSimilarGames, playBtn, worldLabel, levelLabel,
        unlockNextLevel, unlockNextLevelSingular, unlockNextWorld, locked, pointsToNextStar, youWonAllStars,
        selectYourLanguage, rateBtn, rateThisApp, thanksForRating, remindLater, wiFiNetworkText, wifiNetworkBtn,
        MORESIMILARGAMES, settings, languageBtn, notificationsONBtn, notificationsOFFBtn, supportText, subjectText,
        privacyPolicyText, privacyPolicyDescriptionText, emailDescription, describeText, submitText, cancelText,
        quitYes, quitNo, videoTitle, CrossPromoGameOne, CrossPromoGameTwo, CrossPromoGameThree, CrossPromoGameFour,
        playNow, pauseMenuTitle, resumeBtn, quitBtn, continueBtn, highScore, pointsWon, coinsReward, pts,
        tapToContinueText, skipText, ready, go, VideoNotAvailable, characterMenuShow1_2Plural,
        characterMenuShow1_2Singular, characterMenuShow3, characterMenuMoreSimilarGames, quitGame,
        characterMenuEndGame, loading, downloading, regularText1, regularText2, timeAttackText1, turnOnNetText1,
        turnOnNetText2, errorText1, errorText2;

    public static string lngEnglishUS, lngChinese, lngFrench, lngGerman, lngItalian, lngSpanish, lngPortuguese,
        lngRussian, lngJapanese, lngKorean, lngArabic, lngHindi, lngThai, lngTurkish, lngPolish, lngDutch, lngSwedish,
        lngDanish, lngNorwegian, lngFinnish, lngGreek, lngIndonesian, lngMalay, lngVietnamese, lngSerbian, lngSlovak;

    /// <summary>
    /// Titles of the exit cross-promotion games in the chosen language; MenuController picks at most 11.
    /// </summary>
    public string[] chosenGamesNames = new string[11];

    private void Awake()
    {
        // A second copy, for example from reloading the managers' scene, is destroyed so the first
        // instance and its loaded texts stay.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            // The saved code must name an existing resource, since RefreshJSON runs right after
            // with it.
            choosenLanguage = PlayerPrefs.GetString(ChoosenLanguageString, EnglishString);
            RefreshJSON();
        }
    }

    public static void RefreshJSON()
    {
        // Resources.Load gives null for a missing file, and then reading .text throws; JSON.Parse
        // throws FormatException on malformed text.
        JSONNode json = JSON.Parse(Resources.Load<TextAsset>("Languages/" + choosenLanguage.Replace("_", string.Empty)).text);
        // The public static fields also include the constants, Instance, LevelsCharacterSentences
        // and choosenLanguage, which the filter below sorts out.
        foreach (FieldInfo field in typeof(LanguageManager).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            // Const strings are skipped because they cannot be set. Keys missing from the file
            // leave the field holding its previous language's text. choosenLanguage passes this
            // filter too, so a key of that name in the file would replace it.
            if (field.FieldType == typeof(string) && !field.IsLiteral && json[field.Name] != null)
            {
                // The string conversion gives the node's Value, so an object or array under a
                // text's key yields an empty string.
                field.SetValue(null, (string)json[field.Name]);
            }
        }

        LevelsCharacterSentences.Clear();
        // The file must contain this array: the indexer gives null for a missing key, and
        // levels.Count would then throw.
        JSONNode levels = json["LevelsCharacterSentences"];
        for (int i = 0; i < levels.Count; i++)
        {
            List<string> sentences = new List<string>();
            for (int j = 0; j < levels[i].Count; j++)
            {
                sentences.Add(levels[i][j]);
            }
            LevelsCharacterSentences.Add(sentences);
        }
    }

    /// <summary>
    /// Breaks each line of the text at spaces into rows that fit size.x, a glyph taken as about
    /// half the font size wide.
    /// </summary>
    public static string SplitRowsManuely(string text, Vector2 size, Text textComponent)
    {
        // Row width in characters. For example, size.x 300 and fontSize 20 give 300 / 10 = 30; Max
        // keeps at least 1 for very narrow boxes.
        int rowLength = Mathf.Max(1, (int)(size.x / (textComponent.fontSize * 0.5f)));
        List<string> rows = new List<string>();
        foreach (string line in text.Split('\n'))
        {
            string row = string.Empty;
            foreach (string word in line.Split(' '))
            {
                // A word longer than a whole row is never split. It goes on its own row, because
                // the first word of a row is always taken. With rowLength 10, "hello big world"
                // gives "hello big" (9) and then "world", since 9 + 1 + 5 = 15 > 10.
                if (row.Length > 0 && row.Length + 1 + word.Length > rowLength)
                {
                    rows.Add(row);
                    row = word;
                }
                else
                {
                    row = row.Length == 0 ? word : row + " " + word;
                }
            }
            // The last row is added even when empty, so blank lines in the text survive as empty
            // rows.
            rows.Add(row);
        }
        return string.Join("\n", rows);
    }
}
