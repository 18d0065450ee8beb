/*
 * Declares the serializable groups of scene references that the tutorial controller exposes in the
 * Inspector. Fields marked HideInInspector stay serialized but are not shown there.
 * GameControllerTutorial leads the player through Enums.TutorialPhases in order; the tutorial menu
 * opens at each phase change and CloseTutorialMenu, its button's handler, starts the phase.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[System.Serializable]
public class ItemsTutorial
{
    public GameObject item1AnimHolder;
    public GameObject item2AnimHolder;
    public GameObject item3AnimHolder;
}
[System.Serializable]
public class CombosTutorial
{
    [HideInInspector]
    public bool combo2x, combo3x, combo4x, combo5x, combo6x, isCombo;
    public Image comboFull;
}
[System.Serializable]
public class MenusTutorial
{
    public GameObject gamePlayMenu, highScoreMenu, pauseMenu;
}
[System.Serializable]
public class HintTutorial
{
    public Button btnHint;
    public GameObject hint;
    [HideInInspector]
    public bool hintOn;
    public Animator lostCoinsAnimator;
    [HideInInspector]
    public int lostCoinsState;
}
[System.Serializable]
public class BingoTutorial
{
    public GameObject bingo;
    [HideInInspector]
    public Text bingoMultiplierText;
    [HideInInspector]
    public Animator bingoAnimator;
    [HideInInspector]
    public int bingoStateHash;
}
[System.Serializable]
public class FirstOtherRunElements
{
    [HideInInspector]
    public int cutoutCircleZoomInStateHash;
    /// <summary>
    /// CameraZoomTutorial ignores input while this menu is active and shows it to finish each zoom
    /// or pan step.
    /// </summary>
    public GameObject tutorialMenu;
    public GameObject blackBackground;
}

public class GameControllerTutorial : MonoBehaviour
{
    public GameObject[] hiddenObjectsInThisGame;
    public MenuManager menuManager;
    public ItemsTutorial items;
    public CombosTutorial combos;
    public MenusTutorial menus;
    public HintTutorial hints;
    public BingoTutorial bingos;
    public FirstOtherRunElements firstOtherRunElements;

    [HideInInspector]
    public TextExtender item1text, item2text, item3text;
    [HideInInspector]
    public int pointsSum, numberOfHiddenObjects;
    [HideInInspector]
    public Dictionary<string, string> hiddenObjectsDictionary;

    private const int pointsPerObject = 1000;
    private Enums.TutorialPhases tutorialPhase = Enums.TutorialPhases.HIDDEN_OBJECTS;
    private CameraZoomTutorial cameraZoomScript;

    void Awake()
    {
        cameraZoomScript = Camera.main.GetComponent<CameraZoomTutorial>();
        GeneralSettings.pointsSum = pointsSum = 0;
        numberOfHiddenObjects = (int)Enums.NumberOfHiddenObjectsInGame.HO_GAME_TUTORIAL;
        item1text = items.item1AnimHolder.transform.GetChild(0).GetChild(0).GetComponent<TextExtender>();
        item2text = items.item2AnimHolder.transform.GetChild(0).GetChild(0).GetComponent<TextExtender>();
        item3text = items.item3AnimHolder.transform.GetChild(0).GetChild(0).GetComponent<TextExtender>();
        bingos.bingoMultiplierText = bingos.bingo.transform.GetChild(0).GetChild(6).GetComponent<Text>();
        bingos.bingoAnimator = bingos.bingo.transform.GetChild(0).GetComponent<Animator>();
        bingos.bingoStateHash = Animator.StringToHash("Base Layer.Bingo2Animation");
        hints.lostCoinsState = Animator.StringToHash("Base Layer.LoseCoins");
        firstOtherRunElements.cutoutCircleZoomInStateHash = Animator.StringToHash("Base Layer.CutoutCircleZoomIn");

        hiddenObjectsDictionary = new Dictionary<string, string>();
        foreach (GameObject obj in hiddenObjectsInThisGame)
        {
            obj.GetComponent<Collider2D>().enabled = false;
            hiddenObjectsDictionary.Add(obj.GetComponent<HiddenObject>().hiddenObjectName, obj.GetComponent<HiddenObject>().translatedWord);
        }
        SetAndRemoveText(item1text, items.item1AnimHolder);
        SetAndRemoveText(item2text, items.item2AnimHolder);
        SetAndRemoveText(item3text, items.item3AnimHolder);
        ResetCombo();

        Variables.startGame = false;
        SoundManager.Instance.BackgroundMenuMusicStop();
        SoundManager.Instance.BackgroundMusicPlay();
    }

    void Start()
    {
        ShowTutorialMenu();
    }

    void Update()
    {
        if (Variables.startGame)
        {
            ComboByTime();
            if (Input.GetMouseButtonUp(0) && !cameraZoomScript.enabled && !EventSystem.current.IsPointerOverGameObject())
                FindObject();
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (Variables.startGame)
                PauseGame();
            else if (Variables.pauseOn)
                ResumeGame();
        }
    }

    void ShowTutorialMenu()
    {
        Variables.startGame = false;
        firstOtherRunElements.blackBackground.SetActive(true);
        firstOtherRunElements.blackBackground.GetComponent<Animator>().Play(firstOtherRunElements.cutoutCircleZoomInStateHash, -1, 0.0f);
        menuManager.ShowMenu(firstOtherRunElements.tutorialMenu);
    }

    /// <summary>
    /// The tutorial menu's button. Closing the menu that ended a camera step disables
    /// CameraZoomTutorial, which moves its phase on; it is enabled again for the next camera step.
    /// </summary>
    public void CloseTutorialMenu()
    {
        if (!firstOtherRunElements.tutorialMenu.GetComponent<Menu>().IsOpen)
            return;
        firstOtherRunElements.blackBackground.SetActive(false);
        menuManager.ShowMenu(menus.gamePlayMenu);
        if (cameraZoomScript.enabled)
        {
            cameraZoomScript.enabled = false;
            tutorialPhase++;
        }
        cameraZoomScript.enabled = tutorialPhase >= Enums.TutorialPhases.ZOOM_IN && tutorialPhase <= Enums.TutorialPhases.ZOOM_OUT;
        Variables.startGame = true;
        SoundManager.Instance.SoundClickPlay();
    }

    void FindObject()
    {
        Transform hit = GameControllerBaseClass.RaycastFunct2D(Input.mousePosition);
        if (hit == null)
            return;
        HiddenObject hiddenObject = hit.GetComponent<HiddenObject>();
        if (hiddenObject == null)
        {
            WrongAnswer();
            return;
        }
        hiddenObject.ObjectFound();
        SoundManager.Instance.SoundCorrectPlay();
        DisableHint();
        AddScore();
        numberOfHiddenObjects--;
        FillCombo();
        ChangeObjectInList(hiddenObject.translatedWord);

        if (numberOfHiddenObjects <= 0)
        {
            Variables.startGame = false;
            menuManager.ShowMenu(menus.highScoreMenu);
        }
        else if (tutorialPhase == Enums.TutorialPhases.HINT ||
            (tutorialPhase == Enums.TutorialPhases.HIDDEN_OBJECTS && numberOfHiddenObjects == (int)Enums.NumberOfHiddenObjectsInGame.HO_GAME_TUTORIAL / 2))
        {
            tutorialPhase++;
            ShowTutorialMenu();
        }
    }

    void ChangeObjectInList(string value)
    {
        if (item1text.text.Equals(value))
            SetAndRemoveText(item1text, items.item1AnimHolder);
        else if (item2text.text.Equals(value))
            SetAndRemoveText(item2text, items.item2AnimHolder);
        else if (item3text.text.Equals(value))
            SetAndRemoveText(item3text, items.item3AnimHolder);
    }

    void SetAndRemoveText(TextExtender itemText, GameObject itemAnimationHolder)
    {
        if (hiddenObjectsDictionary.Count > 0)
        {
            itemText.text = hiddenObjectsDictionary.First().Value;
            itemAnimationHolder.GetComponent<Animation>().Play("ItemsAnimation");
        }
        else
        {
            itemText.text = string.Empty;
            itemAnimationHolder.GetComponent<Animation>().Play("ItemsDisapearAnimation");
        }
        EnableCollider();
    }

    void EnableCollider()
    {
        if (hiddenObjectsDictionary.Count <= 0)
            return;
        foreach (var obj in hiddenObjectsInThisGame)
        {
            if (hiddenObjectsDictionary.First().Key.Equals(obj.GetComponent<HiddenObject>().hiddenObjectName))
            {
                obj.GetComponent<Collider2D>().enabled = true;
                break;
            }
        }
        hiddenObjectsDictionary.Remove(hiddenObjectsDictionary.First().Key);
    }

    int Multiplier()
    {
        return combos.combo6x ? 6 : combos.combo5x ? 5 : combos.combo4x ? 4 : combos.combo3x ? 3 : combos.combo2x ? 2 : 1;
    }

    void AddScore()
    {
        int multiplier = Multiplier();
        pointsSum += multiplier * pointsPerObject;
        GeneralSettings.pointsSum = pointsSum;
        if (multiplier > 1)
        {
            bingos.bingoMultiplierText.text = "x" + multiplier;
            bingos.bingo.SetActive(true);
            bingos.bingoAnimator.Play(bingos.bingoStateHash, -1, 0.0f);
        }
    }

    // Each find within the combo time raises the multiplier by one, up to 6x.
    void FillCombo()
    {
        combos.isCombo = true;
        if (numberOfHiddenObjects <= 0)
            return;
        int multiplier = Multiplier();
        combos.comboFull.fillAmount = 1.0f;
        combos.combo2x = multiplier == 1;
        combos.combo3x = multiplier == 2;
        combos.combo4x = multiplier == 3;
        combos.combo5x = multiplier == 4;
        combos.combo6x = multiplier >= 5;
    }

    void ComboByTime()
    {
        if (combos.comboFull.fillAmount <= 0.0f)
            return;
        combos.comboFull.fillAmount -= 0.33333334f * Time.deltaTime;
        if (combos.comboFull.fillAmount <= 0.0f)
            ResetCombo();
    }

    void ResetCombo()
    {
        combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = combos.isCombo = false;
        combos.comboFull.fillAmount = 0.0f;
    }

    void WrongAnswer()
    {
        GameObject obj = WrongAnswerObjectPooler.instance.GetPooledObject();
        if (obj == null)
            return;
        Vector3 vector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        obj.transform.position = new Vector3(vector.x, vector.y, obj.transform.position.z);
        obj.SetActive(true);
        SoundManager.Instance.SoundWrongPlay();
        ResetCombo();
        DisableHint();
    }

    public void Hint()
    {
        if (!hints.hintOn && GeneralSettings.coins >= GeneralSettings.coinsForHint)
        {
            foreach (GameObject item in hiddenObjectsInThisGame)
            {
                if (item.GetComponent<Collider2D>().enabled)
                {
                    hints.hintOn = true;
                    Transform hintPos = item.transform.Find("AnimationHolder/Pivot");
                    hints.hint.transform.position = hintPos != null ? hintPos.position : item.transform.position;
                    hints.hint.SetActive(true);
                    hints.btnHint.interactable = false;
                    hints.lostCoinsAnimator.Play(hints.lostCoinsState, -1, 0.0f);
                    GeneralSettings.coins -= GeneralSettings.coinsForHint;
                    PlayerPrefs.SetInt("coins", GeneralSettings.coins);
                    break;
                }
            }
        }
        ResetCombo();
        SoundManager.Instance.SoundClickPlay();
    }

    void DisableHint()
    {
        hints.hintOn = false;
        hints.hint.SetActive(false);
        hints.btnHint.interactable = true;
    }

    public void PauseGame()
    {
        if (firstOtherRunElements.tutorialMenu.activeInHierarchy)
            return;
        SoundManager.Instance.BackgroundMusicStop();
        SoundManager.Instance.BackgroundMenuMusicPlay();
        SoundManager.Instance.SoundClickPlay();
        menuManager.ShowMenu(menus.pauseMenu);
        Variables.startGame = false;
        Variables.pauseOn = true;
    }

    public void ResumeGame()
    {
        SoundManager.Instance.BackgroundMenuMusicStop();
        SoundManager.Instance.BackgroundMusicPlay();
        SoundManager.Instance.SoundClickPlay();
        menuManager.ShowMenu(menus.gamePlayMenu);
        Variables.startGame = true;
        Variables.pauseOn = false;
    }
}
