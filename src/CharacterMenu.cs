/*
 * Runs a character dialog whose text depends on CharacterMenuPhases: OnEnable picks and localizes
 * the phase's message, then AnimateText types it into frameText, and SkipText can show it at once.
 * Once the text is complete, the next button becomes usable, or in SHOW_4 the yes/no buttons
 * appear instead. CloseCharacterMenu restores the menus for the phase and deactivates the object,
 * so OnDisable moves SHOW_1 to SHOW_2 and SHOW_2 to SHOW_3 for the next opening. QuitGameButton
 * handles the SHOW_4 answer, using the asset bundle and the cross promo flag in GeneralSettings.
 */
using System.Collections;
using Lanredor.MenuScene;
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

/// <summary>
/// CharacterMenu functionality. 
/// </summary>
public class CharacterMenu : MonoBehaviour
{
    #region Public
    #region Public Controller
    /// <summary>
    /// Must be set before the object is enabled, because OnEnable reads it to choose the text;
    /// OnDisable advances only SHOW_1 and SHOW_2.
    /// </summary>
    public Enums.CharacterMenuPhases CharacterMenuPhases { get; set; }
    #endregion
    #region Public GameObject
    public GameObject blackBackground;
    #endregion
    #region Public Script
    public TextExtender frameText;
    public MenuController gameControllerMenu;
    public ParticleSystem magicParticle;
    public MenuManager menuManager;
    public Button nextStepInTutorialButton;
    public GameObject skipText;
    public GameObject TapToContinueText;
    public GameObject yesNoButtons;
    #endregion
    #endregion

    #region Private
    #region Private String
    /// <summary>
    /// Full message of the current phase, kept so that SkipText can put the whole text into
    /// frameText at once.
    /// </summary>
    string loremIspum = string.Empty;
    #endregion
    #endregion

    void OnValidate()
    {
        if (string.IsNullOrEmpty(gameObject.scene.name))
        {
            return;
        }
    }

    void OnEnable()
    {
        // The first child of skipText is expected to carry the TextExtender that shows the skip
        // label.
        skipText.transform.GetChild(0).GetComponent<TextExtender>().Set(LanguageManager.skipText);
        TapToContinueText.GetComponent<TextExtender>().Set(LanguageManager.tapToContinueText);

        blackBackground.SetActive(true);
        TapToContinueText.SetActive(false);
        // The next button stays locked until AnimateText or SkipText has finished the message.
        nextStepInTutorialButton.interactable = false;

        if (magicParticle != null)
        {
            magicParticle.gameObject.SetActive(true);
            magicParticle.Play();
        }

        switch (CharacterMenuPhases)
        {
            case Enums.CharacterMenuPhases.SHOW_1:
                {
                    // The count shown is the stars still needed to reach 40: at 39 stars the
                    // singular text is used; otherwise each "2" in the plural template becomes the
                    // count, so 35 stars gives 5.
                    loremIspum = (GeneralSettings.starsInWorld[GeneralSettings.currentWorld] == 39) ? LanguageManager.characterMenuShow1_2Singular : LanguageManager.characterMenuShow1_2Plural.Replace("2", (40 - GeneralSettings.starsInWorld[GeneralSettings.currentWorld]).ToString());

                    //Arabic
                    if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                    {
                        // Arabic text goes through SplitRowsManuely with the frame's rect size,
                        // then through ArabicFixer; each phase repeats this block.
                        loremIspum = LanguageManager.SplitRowsManuely(loremIspum, frameText.GetComponent<RectTransform>().rect.size, frameText);
                        loremIspum = ArabicFixer.Fix(loremIspum);
                    }
                    break;
                }
            case Enums.CharacterMenuPhases.SHOW_2:
                {
                    loremIspum = (GeneralSettings.starsInWorld[GeneralSettings.currentWorld] == 39) ? LanguageManager.characterMenuShow1_2Singular : LanguageManager.characterMenuShow1_2Plural.Replace("2", (40 - GeneralSettings.starsInWorld[GeneralSettings.currentWorld]).ToString());

                    //Arabic
                    if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                    {
                        loremIspum = LanguageManager.SplitRowsManuely(loremIspum, frameText.GetComponent<RectTransform>().rect.size, frameText);
                        loremIspum = ArabicFixer.Fix(loremIspum);
                    }
                    break;
                }
            case Enums.CharacterMenuPhases.SHOW_3:
                {
                    loremIspum = LanguageManager.characterMenuShow3.Replace("35", "40");

                    //Arabic
                    if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                    {
                        loremIspum = LanguageManager.SplitRowsManuely(loremIspum, frameText.GetComponent<RectTransform>().rect.size, frameText);
                        loremIspum = ArabicFixer.Fix(loremIspum);
                    }
                    break;
                }
            case Enums.CharacterMenuPhases.SHOW_4:
                {
                    // The more-games text needs a loaded asset bundle and an unset cross promo
                    // quit flag; once QuitGameButton sets that flag, the next SHOW_4 shows the
                    // quit text.
                    if (AssetsController.Instance.getAssetBundle() != null && !GeneralSettings.crossPromoQuitMenuActive)
                    {
                        loremIspum = LanguageManager.characterMenuMoreSimilarGames;
                    }
                    else
                    {
                        loremIspum = LanguageManager.quitGame;
                    }

                    //Arabic
                    if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                    {
                        loremIspum = LanguageManager.SplitRowsManuely(loremIspum, frameText.GetComponent<RectTransform>().rect.size, frameText);
                        loremIspum = ArabicFixer.Fix(loremIspum);
                    }
                    break;
                }
            case Enums.CharacterMenuPhases.SHOW_5:
                {
                    loremIspum = LanguageManager.characterMenuEndGame;
                    if (AssetsController.Instance.getAssetBundle() != null)
                    {
                        // Find returns null if the cross promo menu has no child named BackButton,
                        // and this line then throws.
                        gameControllerMenu.menus.crosPromo.transform.Find("BackButton").gameObject.SetActive(true);
                    }
                    //Arabic
                    if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                    {
                        loremIspum = LanguageManager.SplitRowsManuely(loremIspum, frameText.GetComponent<RectTransform>().rect.size, frameText);
                        loremIspum = ArabicFixer.Fix(loremIspum);
                    }
                    break;
                }
        }

        // The typing effect restarts on each enable; Unity halts the coroutine if the object is
        // deactivated.
        StartCoroutine(AnimateText(loremIspum));
    }

    void OnDisable()
    {
        // Also runs when CloseCharacterMenu deactivates the object, after its phase checks, so the
        // next enable shows the following phase; SHOW_3, SHOW_4 and SHOW_5 are left as they are.
        switch (CharacterMenuPhases)
        {
            case Enums.CharacterMenuPhases.SHOW_1: { CharacterMenuPhases = Enums.CharacterMenuPhases.SHOW_2; break; }
            case Enums.CharacterMenuPhases.SHOW_2: { CharacterMenuPhases = Enums.CharacterMenuPhases.SHOW_3; break; }
        }
        if (magicParticle != null)
        {
            magicParticle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Corutine for lorem ispum text.
    /// </summary>
    /// <param name="strComplete">Lorem ispum.</param>
    private IEnumerator AnimateText(string strComplete, Transform fo = null)
    {
        skipText.SetActive(true);

        string str = string.Empty;

        if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
        {
            frameText.alignment = TextAnchor.UpperRight;
            string[] strCompleteSplite = strComplete.Split('\n');

            foreach (string item in strCompleteSplite)
            {
                // Each row is revealed from its end: for a row "abc" the frame shows "c", "bc",
                // then "abc", one step every 0.02 s, with the earlier rows kept in front from str.
                for (int i = 1; i < item.Length + 1; i++)
                {
                    frameText.text = str + item.Substring(item.Length - i, i);
                    yield return new WaitForSeconds(0.02f);
                }
                // The finished row plus a newline becomes the prefix for the next row.
                str = frameText.text;
                str += global::System.Environment.NewLine;
                frameText.text = str;
            }
        }
        else
        {
            // Other languages gain one character every 0.02 s, about 50 per second, so a
            // 100-character message takes about 2 seconds.
            for (int i = 0; i < strComplete.Length; i++)
            {
                str += strComplete[i];
                frameText.text = str;
                yield return new WaitForSeconds(0.02f);
            }
        }

        // This is the same end state that SkipText sets: skip hidden, tap prompt shown and the
        // next button enabled.
        skipText.SetActive(false);
        TapToContinueText.SetActive(true);
        nextStepInTutorialButton.interactable = true;

        // In SHOW_4 the yes/no buttons replace the tap prompt and the next button.
        if (CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_4)
        {
            nextStepInTutorialButton.interactable = false;
            TapToContinueText.SetActive(false);
            yesNoButtons.SetActive(true);
        }
    }

    public void SkipText()
    {
        // Stops the typing coroutine, and any other coroutine on this component, before the full
        // text is written.
        StopAllCoroutines();
        skipText.SetActive(false);
        TapToContinueText.SetActive(true);
        nextStepInTutorialButton.interactable = true;
        frameText.text = loremIspum;

        if (CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_4)
        {
            nextStepInTutorialButton.interactable = false;
            TapToContinueText.SetActive(false);
            yesNoButtons.SetActive(true);
        }
    }

    public void CloseCharacterMenu()
    {
        // These checks run before the deactivation below, so they see the phase shown now. SHOW_3
        // with the world menu hidden makes the current world's level menu current, shows the world
        // menu and enables the settings sub menu.
        if (CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_3 && !gameControllerMenu.menus.world.activeInHierarchy)
        {
            menuManager.CurrentMenu = gameControllerMenu.worlds[GeneralSettings.currentWorld].levelMenu.GetComponent<Menu>();
            menuManager.ShowMenu(gameControllerMenu.menus.world);
            gameControllerMenu.menus.settingsSub.GetComponent<SettingsCoinsSubMenu>().RemoveBackButton(false);
            menuManager.EnableObject(gameControllerMenu.menus.settingsSub);
        }
        else if (CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_3 && gameControllerMenu.menus.world.activeInHierarchy)
        {
            menuManager.CurrentMenu = gameControllerMenu.menus.world.GetComponent<Menu>();
            gameControllerMenu.menus.settingsSub.GetComponent<SettingsCoinsSubMenu>().RemoveBackButton(false);
            menuManager.EnableObject(gameControllerMenu.menus.settingsSub);
        }
        else if (CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_1 || CharacterMenuPhases == Enums.CharacterMenuPhases.SHOW_2)
        {
            menuManager.CurrentMenu = gameControllerMenu.worlds[GeneralSettings.currentWorld].levelMenu.GetComponent<Menu>();
            menuManager.EnableObject(gameControllerMenu.menus.settingsSub);
        }

        blackBackground.SetActive(false);
        // Deactivating the object triggers OnDisable, which advances SHOW_1 or SHOW_2 and hides
        // the particle.
        gameObject.SetActive(false);
    }

    public void QuitGameButton(int yesNo)
    {
        // Without an asset bundle the answer is swapped: 1 becomes 0 and, with the flag unset,
        // quits the application, while 0 becomes 1 and returns to the world menu.
        if (AssetsController.Instance.getAssetBundle() == null)
        {
            yesNo = (yesNo == 0) ? 1 : 0;
        }

        if (yesNo == 0)
        {
            if (GeneralSettings.crossPromoQuitMenuActive)
            {
                menuManager.ShowMenu(gameControllerMenu.menus.world);
                menuManager.EnableObject(gameControllerMenu.menus.settingsSub);
                menuManager.DisableObject(gameControllerMenu.menus.crosPromo);
                GeneralSettings.crossPromoQuitMenuActive = false;
            }
            else
            {
                Application.Quit();
            }
        }
        else
        {
            CloseCharacterMenu();
            if (AssetsController.Instance.getAssetBundle() == null)
            {
                menuManager.ShowMenu(gameControllerMenu.menus.world);
                menuManager.EnableObject(gameControllerMenu.menus.settingsSub);
            }
            else
            {
                // With a bundle, the first answer of 1 sets the flag, so the next SHOW_4 shows the
                // quit text; answering 1 again while the flag is set quits.
                if (!GeneralSettings.crossPromoQuitMenuActive)
                {
                    GeneralSettings.crossPromoQuitMenuActive = true;
                }
                else
                {
                    Application.Quit();
                }
            }
        }
        // The click sound plays on every path, including after Application.Quit has been
        // requested.
        SoundManager.Instance.SoundClickPlay();
    }
}
