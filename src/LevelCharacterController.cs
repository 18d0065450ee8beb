/*
 * Shows a character's dialogue before even-numbered levels, typing each sentence in the frame one
 * character at a time. The level index is currentLevel / 2, and dialogue runs only when
 * gameNumberInLevel for the level equals 1. Otherwise Start switches straight to the holdReady
 * menu. Next either completes the sentence being typed or starts the next one, and it closes the
 * menu through the animator once the sentences run out. Arabic sentences are wrapped into rows,
 * passed through ArabicFixer, right-aligned and revealed from the right end of each row.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelCharacterController : MonoBehaviour
{
    public TextExtender frameText;
    public GameObject holdReady;
    /// <summary>
    /// Full text of the current sentence, so Next can show it at once when typing is skipped.
    /// </summary>
    private string loremIspum = string.Empty;
    private int level;
    public ParticleSystem magicParticle;

    public MenuManager menuManager;
    /// <summary>
    /// Index of the next sentence to show from the level's list.
    /// </summary>
    private int sentanceIndex;
    public GameObject skipText;
    public GameObject tapToContinueText;
    private Coroutine writeText;
    /// <summary>
    /// True only while AnimateText is typing; Next reads it to choose between skipping and
    /// advancing.
    /// </summary>
    private bool writingText;

    /// <summary>
    /// Editor callback that wires references from fixed child indices, so it depends on this exact
    /// hierarchy layout.
    /// </summary>
    private void Reset()
    {
        menuManager = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<MenuManager>();
        frameText = transform.GetChild(2).GetChild(0).GetComponent<TextExtender>();
        tapToContinueText = transform.GetChild(2).GetChild(1).gameObject;
        skipText = transform.GetChild(2).GetChild(2).gameObject;
        holdReady = transform.parent.transform.GetChild (6).gameObject;
    }


    void Start ()
    {
        if (magicParticle != null)
        {
            magicParticle.gameObject.SetActive (true);
            magicParticle.Play (true);
        }

        // Odd levels never show dialogue; for example, currentLevel 6 reads sentence list 3.
        if (GeneralSettings.currentLevel % 2 == 0)
        {
            level = GeneralSettings.currentLevel / 2;
            // Checks that the level has a sentence list and that a sentence remains before
            // indexing, so missing data falls through to the ready menu.
            if (LanguageManager.LevelsCharacterSentences.Count >= level + 1 && LanguageManager.LevelsCharacterSentences[level].Count > sentanceIndex && (GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel] == 1))
            {
                loremIspum = LanguageManager.LevelsCharacterSentences[level][sentanceIndex];

                if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                {
                    // Rows are split to fit the frame's rect before ArabicFixer runs, and
                    // AnimateText later splits on those newlines.
                    loremIspum = LanguageManager.SplitRowsManuely(loremIspum, frameText.GetComponent<RectTransform>().rect.size, frameText);
                    loremIspum = ArabicSupport.ArabicFixer.Fix(loremIspum);

                    skipText.transform.GetComponent<TextExtender>().Set(LanguageManager.skipText);
                    tapToContinueText.GetComponent<TextExtender>().Set(LanguageManager.tapToContinueText);
                }
                writeText = StartCoroutine(AnimateText(loremIspum));
                sentanceIndex++;
            }
            else
            {
                menuManager.EnableObject(holdReady);
                menuManager.CurrentMenu = holdReady.GetComponent<Menu>();

                menuManager.DisableObject(gameObject);
            }
        }
        else
        {
            menuManager.EnableObject(holdReady);
            menuManager.CurrentMenu = holdReady.GetComponent<Menu>();

            menuManager.DisableObject(gameObject);
        }
    }

    public void Next()
    {
        // The first tap during typing stops the coroutine and shows the whole sentence.
        if (writingText)
        {
            StopCoroutine(writeText);
            writingText = false;

            skipText.SetActive(false);
            tapToContinueText.SetActive(true);

            frameText.text = loremIspum;
        }
        else
        {
            // Advances only after typing has finished and the tap prompt is showing.
            if (tapToContinueText.activeSelf)
            {
                tapToContinueText.SetActive(false);

                if (LanguageManager.LevelsCharacterSentences[level].Count > sentanceIndex)
                {
                    loremIspum = LanguageManager.LevelsCharacterSentences[level][sentanceIndex];

                    if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
                    {
                        loremIspum = LanguageManager.SplitRowsManuely(loremIspum, frameText.GetComponent<RectTransform>().rect.size, frameText);
                        loremIspum = ArabicSupport.ArabicFixer.Fix(loremIspum);
                    }
                    writeText = StartCoroutine(AnimateText(loremIspum));
                    sentanceIndex++;
                }
                else
                {
                    CloseCharacterMenu();
                }
            }
        }
    }

    private IEnumerator AnimateText(string strComplete)
    {
        writingText = true;

        skipText.SetActive(true);

        string str = string.Empty;
        var waitTime = 0.02f;
        if (LanguageManager.choosenLanguage == LanguageManager.ArabicString)
        {
            frameText.alignment = TextAnchor.UpperRight;

           
            // Each row is revealed separately. For a row of three characters, it shows the last
            // one, then the last two, then all three, so the text grows from the right.
            string[] strCompleteSplite = strComplete.Split('\n');
            

            foreach (var row in strCompleteSplite)
            {
                for (var j = 1; j < row.Length + 1; j++)
                {
                    frameText.text =  str + row.Substring(row.Length - j, j);
                    yield return new WaitForSeconds(waitTime);
                }
                // Each finished row, including the last, gets a newline before the next row
                // starts.
                str = frameText.text + System.Environment.NewLine;
                frameText.text = str;
            }
        }
        else
        {
            for (var i = 0; i < strComplete.Length; i++)
            {
                str = str + strComplete[i];
                frameText.text = str;
                // The 0.02 s wait gives at most about 50 characters per second, fewer if frames
                // take longer.
                yield return new WaitForSeconds(waitTime);
            }
        }

        skipText.SetActive(false);
        tapToContinueText.SetActive(true);

        writingText = false;
    }

    public void CloseCharacterMenu()
    {
        // Also enables CameraZoom on the main camera when the dialogue closes.
        GetComponent<Animator>().SetBool("IsOpen", false);
        Camera.main.GetComponent<CameraZoom>().enabled = true;
    }
}
