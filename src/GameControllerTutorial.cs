/*
 * Declares the serializable groups of scene references that the tutorial controller exposes in the
 * Inspector. Fields marked HideInInspector stay serialized but are not shown there.
 */
using UnityEngine;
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
