/*
 * Runs one hidden-object round: Awake loads and spawns the level's scene-holder asset bundle,
 * links the spawned level script back to this controller, resets the score and starts a coroutine
 * that waits for the opening menus to close before it shows gameplay and starts a clock. Even
 * levels count elapsed time upward; odd levels and the test-language mode count down instead.
 * Update drives hint expiry, the hint-button nudge on level 0, the two-second wrong-answer window
 * and the five-mistake penalty pause. Public methods called from elsewhere add score, step the
 * combo multiplier, swap found items out of the three list slots, and handle hints, pauses and
 * video rewards. State is shared through the static Variables and GeneralSettings fields, chiefly
 * Variables.startGame, which both clock loops and Update test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class GameControllerBaseClass : MonoBehaviour
                                            
{
    /// <summary>
    /// Filled by Reset from the children of the "HiddenObjects"-tagged container, then replaced in
    /// SceneHolderSetUp by the spawned bundle's list; hints, pausing and EnableCollider scan it for
    /// Collider2D state, so every entry needs a Collider2D.
    /// </summary>
    public GameObject[] hiddenObjectsInThisGame;
    public MenuManager menuManager;
    public Text timeText;
    [HideInInspector]
    public Text bingoMultiplierText;
    [HideInInspector]
    public Animator bingoAnimator;
    public GameObject game;

    
    public Scripts scripts;

    public Items items;

	/// <summary>
	/// AddScore tests the multiplier flags from 2x upward and uses the first one that is set.
	/// </summary>
	public Combos combos;


    [HideInInspector]
    public TextExtender item1text;
    [HideInInspector]
    public TextExtender item2text;
    [HideInInspector]
    public TextExtender item3text;
        

    public Menus menus;

    public Hint hints;
        
    
    public Bingo bingos;

    /// <summary>
    /// Running score for this round, copied into GeneralSettings.pointsSum after every AddScore.
    /// </summary>
    [HideInInspector]
    public int pointsSum;
    /// <summary>
    /// Zeroed in Awake; while it is zero or below, FillCombo sets isCombo and does nothing else.
    /// </summary>
    [HideInInspector]
    public int numberOfHiddenObjects;

    [HideInInspector]
    public Dictionary<string, string> hiddenObjectsDictionary;

    /// <summary>
    /// Seconds left in the window opened by WrongAnswer; each new mistake resets it to 2, so
    /// mistakes only add up while they come less than two seconds apart.
    /// </summary>
    [HideInInspector]
    public float timerForWrongAnswers;
    /// <summary>
    /// Mistakes counted in the current window; Update pauses with a penalty once this reaches 5.
    /// </summary>
    [HideInInspector]
    public int numberOfWrongAnswers;
    /// <summary>
    /// Looked up by tag in Awake; when no such object exists it stays null and
    /// StartDownloadingNextLevel skips the download check.
    /// </summary>
    GameObject assetController;

    /// <summary>
    /// Seconds left on the countdown clock; Awake sets 30, or 3000 in test-language mode, and
    /// CountdownTimer lowers it by one per second.
    /// </summary>
    public int TimeInt { get; private set; }

    private void OnValidate()
    {
        if (string.IsNullOrEmpty(this.gameObject.scene.name))
            return;
    }

    /// <summary>
    /// Editor callback that fills the inspector references by walking fixed child indices under the
    /// "Canvas"-tagged object, so reordering the canvas children points these fields at the wrong
    /// objects; it needs the Canvas and HiddenObjects tags present in the scene.
    /// </summary>
    private void Reset()
    {
        GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
        
        menuManager = canvas.GetComponent<MenuManager>();
        timeText = canvas.transform.GetChild(2).GetChild(5).GetComponent<TextExtender>();
        // The game root sits four levels above the HiddenObjects container; Awake later replaces
        // this with the spawned bundle clone.
        game = GameObject.FindGameObjectWithTag("HiddenObjects").transform.parent.parent.parent.gameObject;
        scripts.highScoreScript = canvas.transform.GetChild(3).GetComponent<HighScoreMenu>();
        scripts.penaltyPauseMenuScript = canvas.transform.GetChild(5).GetComponent<PenaltyPauseMenu>();
        scripts.cameraZoomScript = Camera.main.GetComponent<CameraZoom>();
        items.item1AnimHolder = canvas.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).gameObject;
        items.item2AnimHolder = canvas.transform.GetChild(2).GetChild(0).GetChild(1).GetChild(0).gameObject;
        items.item3AnimHolder = canvas.transform.GetChild(2).GetChild(0).GetChild(2).GetChild(0).gameObject;

        combos.comboFull = canvas.transform.GetChild(2).transform.GetChild(3).GetChild(1).GetComponent<Image>();
        menus.gamePlay = canvas.transform.GetChild(2).gameObject;
        menus.highScore = canvas.transform.GetChild(3).gameObject;
        menus.pause = canvas.transform.GetChild(4).gameObject;
        menus.penaltyPause = canvas.transform.GetChild(5).gameObject;
        menus.holdReady = canvas.transform.GetChild(6).gameObject;
        menus.videoForCoins = canvas.transform.GetChild(8).gameObject;
        menus.inApp = canvas.transform.GetChild(7).gameObject;
        menus.character = canvas.transform.GetChild(12).gameObject;
        hints.hint = canvas.transform.GetChild(11).gameObject;
        hints.btnHint = canvas.transform.GetChild(2).transform.GetChild(2).GetComponent<Button>();
        hints.lostCoinsAnimator = canvas.transform.GetChild(2).transform.GetChild(4).GetChild(0).GetComponent<Animator>();
        bingos.bingo = canvas.transform.GetChild(10).gameObject;

        // Rebuilds the hidden object list in child order from the tagged container.
        GameObject objForHidden = GameObject.FindGameObjectWithTag("HiddenObjects");
        hiddenObjectsInThisGame = new GameObject[objForHidden.transform.childCount];
        for (int i = 0, length = objForHidden.transform.childCount; i < length; i++)
        {
            hiddenObjectsInThisGame[i] = objForHidden.transform.GetChild(i).gameObject;
        }



    }

    /// <summary>
    /// Unity entry point; SceneHolderSetUp runs first so game and hiddenObjectsInThisGame refer to
    /// the spawned level before anything else uses them, and items and bingos must already be
    /// assigned because the text lookups below dereference them.
    /// </summary>
    protected void Awake()
    {
        SceneHolderSetUp();

        assetController = GameObject.FindGameObjectWithTag("AssetsController");

        PlayerPrefs.SetInt(GeneralSettings.levelString, GeneralSettings.currentLevel);

        // Chained assignment zeroes the static score, this round's score and the object count
        // together.
        GeneralSettings.pointsSum = pointsSum = numberOfHiddenObjects = 0;
        item1text = items.item1AnimHolder.transform.GetChild(0).GetChild(0).GetComponent<TextExtender>();
        item2text = items.item2AnimHolder.transform.GetChild(0).GetChild(0).GetComponent<TextExtender>();
        item3text = items.item3AnimHolder.transform.GetChild(0).GetChild(0).GetComponent<TextExtender>();
        bingoMultiplierText = bingos.bingo.transform.GetChild(0).GetChild(6).GetComponent<Text>();
        bingoAnimator = bingos.bingo.transform.GetChild(0).GetComponent<Animator>();
        numberOfWrongAnswers = 0;
        bingos.bingoStateHash = Animator.StringToHash("Base Layer.Bingo2Animation");

        // Fixes the countdown start before any clock runs, so CountdownTimer begins from 30 (or
        // 3000 in test mode).
        TimeInt = Variables.testLanguagesStatic ? 3000 : 30;
        hints.hintDisableTime = 1.5f;
        hints.hintInactivityTime = 10.0f;
        // The state hashes let lostCoinsAnimator.Play jump straight to a state by id, as Hint
        // does.
        hints.lostCoinsState = Animator.StringToHash("Base Layer.LoseCoins");
        hints.buyCoinsState = Animator.StringToHash("Base Layer.BuyHints");

        if (!game.activeSelf)
            game.SetActive(true);
        // Swaps menu music for game music; the level's own AudioSource plays only when musicOnOff
        // is 1.
        SoundManager.Instance.BackgroundMenuMusicStop();
        SoundManager.Instance.BackgroundMusicPlay();
        if (SoundManager.Instance.musicOnOff == 1 && GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Play();
        }

        StartDownloadingNextLevel();


        // The clock and gameplay menu start in a coroutine so they can wait for the character and
        // hold-ready menus to close.
        StartCoroutine(StartGameWrapper());

    }

 
    /// <summary>
    /// Unloading the previous scene-holder bundle with true also unloads objects loaded from it,
    /// and frees the slot before the next bundle is loaded.
    /// </summary>
    private void SceneHolderSetUp()
    {
        if (AssetsController.Instance.bundleForSceneHolders != null)
        {
            AssetsController.Instance.bundleForSceneHolders.Unload(true);

        }

        AssetsController.Instance.bundleForSceneHolders =
            AssetBundle.LoadFromFile("jar:file://" + Application.dataPath + "!/assets/SceneHolder" + ((GeneralSettings.currentLevel / 2) + 1) + ".unity3d");
        var mainAsset = AssetsController.Instance.bundleForSceneHolders.LoadAsset("SceneHolder" +
            ((GeneralSettings.currentLevel / 2) + 1)) as GameObject;

        GameObject clone = Instantiate(mainAsset, HelperClass.vec3_zero, Quaternion.identity);

        // The local array shadows the field; its elements are copied into a new array so this
        // controller holds its own array.
        GameObject[] hiddenObjectsInThisGame = clone.GetComponent<BundleImporter>().hiddenObjectsInThisGame;
        this.hiddenObjectsInThisGame = new GameObject[hiddenObjectsInThisGame.Length];
        for (int i = 0; i < hiddenObjectsInThisGame.Length; i++)
        {
            this.hiddenObjectsInThisGame[i] = hiddenObjectsInThisGame[i];
        }
        game = clone.gameObject;
        // The level script on child 1/0 gets back-references to this controller and to the
        // HighScoreMenu found by name under the Canvas.
        clone.transform.GetChild(1).GetChild(0).GetComponent<LevelXGameXBaseClass>().gameController = this;
        clone.transform.GetChild(1).GetChild(0).GetComponent<LevelXGameXBaseClass>().highScoreScript =
            GameObject.FindGameObjectWithTag("Canvas").transform.Find("HighScoreMenu").GetComponent<HighScoreMenu>();
        // The camera zoom needs the new background (child 0) assigned before SetCameraZoom sizes
        // the view.
        Camera.main.GetComponent<CameraZoom>().background = clone.transform.GetChild(0).gameObject;
        Camera.main.GetComponent<CameraZoom>().SetCameraZoom();
        
    }
    /// <summary>
    /// Asks AssetsController to check the following scene holder only from holder 5 upward and only
    /// online: level 8 gives holder 5 and checks holder 6, while level 7 gives holder 4 and
    /// returns.
    /// </summary>
    void StartDownloadingNextLevel()
    {
        int sceneHolder = (GeneralSettings.currentLevel / 2) + 1;
		if (sceneHolder < 5 ||  Variables.isInternetOn == false)
		{
			return;
		}
		if (assetController != null)
		{
            StartCoroutine(assetController.GetComponent<AssetsController>().CheckAsset(false, Enums.TypeOfFilesForDownload.SCENE, sceneHolder+1));
		}
	}

	/// <summary>
	/// Polls once per frame until the character menu is inactive and the hold-ready Menu is closed,
	/// then starts play; startGame is set before StartGame because both clock loops exit as soon as
	/// it is false.
	/// </summary>
	IEnumerator StartGameWrapper()
	{
        while (menus.character.activeSelf || menus.holdReady.GetComponent<Menu>().IsOpen)
        {
            yield return null;
        }


        menuManager.ShowMenu(menus.gamePlay);

        
        Variables.startGame = true;

        combos.comboFull.fillAmount = 0.0f;
        combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
       
        
        // Clears the clock counters so the count-up starts from 00:00.
        playTime = 0;
        seconds = 0;
        minutes = 0;

        StartGame();
    }

    /// <summary>
    /// Even levels outside test mode get the count-up clock; otherwise the countdown runs, and
    /// minutes is still 0 from the wrapper, so the label first reads 00:30.
    /// </summary>
    void StartGame()
    {

        if (GeneralSettings.currentLevel % 2 == 0 && !Variables.testLanguagesStatic)
            timer = StartCoroutine(Playtimer());
        else
        {
            timeText.text = string.Format("{0:00}:{1:00}", minutes, 30);
            timer = StartCoroutine(CountdownTimer());
        }

        // Forces a garbage collection once at the start of play.
        System.GC.Collect();
    }

    /// <summary>
    /// The gameplay checks run only while startGame is true, but the Escape check sits outside that
    /// block so Escape can also resume a paused game.
    /// </summary>
    void Update()
    {
        if (Variables.startGame)
        {
            // The hint-button nudge only runs on level 0.
            if (GeneralSettings.currentLevel == 0)
            {
                HintBtnInactivity();
            }

            if (hints.hintOn)
            {
                // An active hint hides itself after hintDisableTime (1.5 s) has counted down.
                hints.hintDisableTime -= Time.deltaTime;
                if (hints.hintDisableTime <= 0.0f)
                    DisableHint();
            }
            if (isWrongAnswer == true)
            {
                timerForWrongAnswers -= Time.deltaTime;

            }
            // With no window open the timer stays at 0, so this branch keeps the mistake count at
            // zero every frame until WrongAnswer sets the timer to 2 again.
            if (timerForWrongAnswers <= 0.0f)
            {
                timerForWrongAnswers = 0.0f;
                numberOfWrongAnswers = 0;
                isWrongAnswer = false;

            }

            // Checked after the window update, so the fifth mistake within the window triggers the
            // pause this frame.
            PauseGameOnFiveWrongAnswers();


        }
        // Escape is ignored while the character menu is active in the hierarchy.
        if (Input.GetKeyUp(KeyCode.Escape) && !menus.character.activeInHierarchy)
        {
            PauseGameOnBackspace();
        }
    }

    /// <summary>
    /// Toggles pause on Escape; on the in-app purchase menu it instead shows the videoForCoins menu
    /// through the MenuManager on that menu's parent Canvas.
    /// </summary>
    void PauseGameOnBackspace()
    {
        if (menuManager.CurrentMenu.name != "InAppMenu")
        {
            if (Variables.startGame)
                PauseGame();
            else if (Variables.pauseOn)
                ResumeGame();
        }
        else
        {
            Canvas canvas = menus.videoForCoins.transform.parent.GetComponent<Canvas>();
            canvas.GetComponent<MenuManager>().ShowMenu(menus.videoForCoins);
        }
    }

    /// <summary>
    /// playTime counts elapsed seconds for the count-up clock; timer holds the running clock
    /// coroutine so PauseGame and BuyCoins can stop it, and waitForPauseMenu lets ResumeGame cancel
    /// the pending hide.
    /// </summary>
    int playTime;
    int minutes, seconds;
    Coroutine timer, waitForPauseMenu;
    /// <summary>
    /// Adds one second per scaled-time second and shows minutes and seconds with hours dropped:
    /// after 3725 s, seconds is 5 and minutes is 62 % 60 = 2, so the label reads 02:05.
    /// </summary>
    IEnumerator Playtimer()
    {
        while (Variables.startGame)
        {
            yield return new WaitForSeconds(1.0f);
            playTime++;
            seconds = playTime % 60;
            minutes = playTime / 60 % 60;
            timeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }

    }
    /// <summary>
    /// From 5 seconds left down to 1 it plays the clock tick before decrementing, e.g. 30 becomes
    /// 29 and shows 00:29; once at 0 it keeps writing the zero label and plays the stop and end
    /// sounds each further second while startGame stays true.
    /// </summary>
    IEnumerator CountdownTimer()
    {
        while (Variables.startGame)
        {
            yield return new WaitForSeconds(1.0f);
            if (TimeInt > 0)
            {
                if (TimeInt <= 5 && TimeInt > 0)
                {

                    SoundManager.Instance.ClockPlay();
                }
                TimeInt--;
                seconds = TimeInt % 60;
                minutes = (TimeInt / 60) % 60;
                timeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
            }
            else
            {
                timeText.text = string.Format("{0:00}:{1:00}", minutes, TimeInt);
                SoundManager.Instance.ClockPlayStop();
                SoundManager.Instance.ClockEndPlay();
            }
        }
    }

    /// <summary>
    /// Counts idle time down from 10 s while no hint is shown and coins cover a hint; once below
    /// zero it plays the button animation and sound and restarts at 10, and an active hint or too
    /// few coins keep it held at 10.
    /// </summary>
    void HintBtnInactivity()
    {
        if ((hints.hintInactivityTime >= 0.0f && hints.hintOn == false) && GeneralSettings.coins >= GeneralSettings.coinsForHint)
        {
            hints.hintInactivityTime -= Time.deltaTime;
        }
        else if (hints.hintOn == false && GeneralSettings.coins >= GeneralSettings.coinsForHint)
        {
            hints.btnHint.transform.GetChild(0).GetComponent<Animation>().Play();
            SoundManager.Instance.SoundHintInactivity();

            hints.hintInactivityTime = 10.0f;
        }
        else if (hints.hintOn || GeneralSettings.coins < GeneralSettings.coinsForHint) hints.hintInactivityTime = 10.0f;

    }

    /// <summary>
    /// Hides the hint, then waits until layer 0 of the pause menu's Animator reaches normalizedTime
    /// 1 before hiding the level, stopping every coroutine on this behaviour (the clock included)
    /// and clearing the combo.
    /// </summary>
    IEnumerator WaitForAnimation(Animator animator)
    {
        DisableHint();
        AnimatorStateInfo animatorStateInfo;
        do
        {
            yield return null;
            animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
        } while (animatorStateInfo.normalizedTime < 1.0f);
        game.SetActive(false);
        StopAllCoroutines();
        ResetCombo();

    }

    /// <summary>
    /// Returns without pausing when no hidden object has an enabled collider; otherwise swaps to
    /// menu music, shows the pause menu, clears startGame, stops the clock and hides the level once
    /// the pause animation ends.
    /// </summary>
    public void PauseGame()
    {
        if (CheckForACtiveHO() == false)
            return;

        SoundManager.Instance.BackgroundMusicStop();
        SoundManager.Instance.BackgroundMenuMusicPlay();
        SoundManager.Instance.SoundClickPlay();
        if (SoundManager.Instance.musicOnOff == 1 && GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Stop();
        }
        menuManager.ShowMenu(menus.pause);
        menus.gamePlay.SetActive(false);
        Variables.startGame = false;
        Variables.pauseOn = true;
        StopCoroutine(timer);
        waitForPauseMenu = StartCoroutine(WaitForAnimation(menus.pause.GetComponent<Animator>()));
    }

    /// <summary>
    /// True when at least one hidden object still has its collider enabled; an empty list gives
    /// false.
    /// </summary>
    private bool CheckForACtiveHO()
    {
        bool isActive = false;
        foreach (GameObject item in hiddenObjectsInThisGame)
        {
            if (item.GetComponent<Collider2D>().enabled)
                isActive = true;
        }
        return isActive;
    }

    /// <summary>
    /// Restores game music and the gameplay menu and cancels a pending WaitForAnimation so the
    /// level is not hidden after resuming; the clock restarts only once the pause menus have
    /// closed, and a level that was already hidden is shown again with the next-level check rerun.
    /// </summary>
    public void ResumeGame()
    {
        SoundManager.Instance.BackgroundMenuMusicStop();
        SoundManager.Instance.BackgroundMusicPlay();
        SoundManager.Instance.SoundClickPlay();
        if (SoundManager.Instance.musicOnOff == 1 && GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Play();
        }
        menuManager.ShowMenu(menus.gamePlay);
        if (waitForPauseMenu != null)
            StopCoroutine(waitForPauseMenu);
        StartCoroutine(WaitForPauseMenuToClose());

        if (!game.activeSelf)
        {
            game.SetActive(true);
            StartDownloadingNextLevel();
        }

    }

    /// <summary>
    /// The do-while waits at least one frame, then until both pause and penalty pause are inactive;
    /// the clocks resume from the current playTime or TimeInt because neither is reset here.
    /// </summary>
    IEnumerator WaitForPauseMenuToClose()
    {
        do
        {
            yield return null;
        } while (menus.pause.activeSelf || menus.penaltyPause.activeSelf);

        Variables.startGame = true;
        Variables.pauseOn = false;
        if (GeneralSettings.currentLevel % 2 == 0 && !Variables.testLanguagesStatic)
            timer = StartCoroutine(Playtimer());
        else
            timer = StartCoroutine(CountdownTimer());


    }

    /// <summary>
    /// Only the first slot whose text equals value is refilled; when no slot matches, nothing
    /// changes and no collider is enabled.
    /// </summary>
    public void ChangeObjectInList(string key, string value)
    {
        if (item1text.text.Equals(value))
        {
            SetAndRemoveText(item1text, items.item1AnimHolder);
        }
        else if (item2text.text.Equals(value))
        {
            SetAndRemoveText(item2text, items.item2AnimHolder);
        }
        else if (item3text.text.Equals(value))
        {
            SetAndRemoveText(item3text, items.item3AnimHolder);
        }

    }

    /// <summary>
    /// Reads the next queued text before EnableCollider removes that entry, so the slot and the
    /// newly enabled object refer to the same item; an empty queue blanks the slot and plays the
    /// disappear animation.
    /// </summary>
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

    /// <summary>
    /// Enables the collider of the first object whose hiddenObjectName equals the first queued key,
    /// then drops that key whether or not a match was found; levels can override this.
    /// </summary>
    public virtual void EnableCollider()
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

    /// <summary>
    /// Example: 100 points with combo3x set adds 300; with no flag set it adds 100.
    /// </summary>
    public void AddScore(int pointsPerObject)
    {
        if (combos.combo2x)
            pointsSum += (2 * pointsPerObject);
        else if (combos.combo3x)
            pointsSum += (3 * pointsPerObject);
        else if (combos.combo4x)
            pointsSum += (4 * pointsPerObject);
        else if (combos.combo5x)
            pointsSum += (5 * pointsPerObject);
        else if (combos.combo6x)
            pointsSum += (6 * pointsPerObject);
        else
            pointsSum += pointsPerObject;

        GeneralSettings.pointsSum = pointsSum;
    }

    /// <summary>
    /// Each call refills the bar to 1 and steps the multiplier up one: an empty bar starts 2x, a
    /// partly drained bar moves 2x to 3x and so on up to 6x, where it stays; while the bar is still
    /// exactly full, a further call changes nothing.
    /// </summary>
    public void FillCombo()
    {
        combos.isCombo = true;
        if (numberOfHiddenObjects <= 0)
            return;
        // Image clamps fillAmount to 0–1, so a fully drained bar reads 0 here.
        if (Mathf.Approximately(combos.comboFull.fillAmount, 0.0f))
        {
            combos.comboFull.fillAmount = 1.0f;
            combos.combo2x = true;
        }
        else if (combos.comboFull.fillAmount < 1.0f && combos.combo2x)
        {
            combos.comboFull.fillAmount = 1.0f;
            combos.combo2x = false;
            combos.combo3x = true;

        }
        else if (combos.comboFull.fillAmount < 1.0f && combos.combo3x)
        {
            combos.comboFull.fillAmount = 1.0f;
            combos.combo2x = combos.combo3x = false;
            combos.combo4x = true;

        }
        else if (combos.comboFull.fillAmount < 1.0f && combos.combo4x)
        {
            combos.comboFull.fillAmount = 1.0f;
            combos.combo2x = combos.combo3x = combos.combo4x = false;
            combos.combo5x = true;

        }
        else if (combos.comboFull.fillAmount < 1.0f && combos.combo5x)
        {
            combos.comboFull.fillAmount = 1.0f;
            combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = false;
            combos.combo6x = true;

        }
        else if (combos.comboFull.fillAmount < 1.0f && combos.combo6x)
        {
            combos.comboFull.fillAmount = 1.0f;
            combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = false;
            combos.combo6x = true;

        }
    }

    /// <summary>
    /// Drains the bar by a third per second of Time.deltaTime, so a full bar empties in 3 seconds
    /// and then all multiplier flags clear; flags below the active one are cleared as it runs, and
    /// with no flag set isCombo is cleared.
    /// </summary>
    public void ComboByTime()
    {
        if (combos.combo2x)
        {
            combos.comboFull.fillAmount -= 0.33333334f * Time.deltaTime;
            if (combos.comboFull.fillAmount <= 0.0f)
                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
        }
        else if (combos.combo3x)
        {
            combos.combo2x = false;
            combos.comboFull.fillAmount -= 0.33333334f * Time.deltaTime;
            if (combos.comboFull.fillAmount <= 0.0f)
                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
        }
        else if (combos.combo4x)
        {
            combos.combo2x = combos.combo3x = false;
            combos.comboFull.fillAmount -= 0.33333334f * Time.deltaTime;
            if (combos.comboFull.fillAmount <= 0.0f)
                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
        }
        else if (combos.combo5x)
        {
            combos.combo2x = combos.combo3x = combos.combo4x = false;
            combos.comboFull.fillAmount -= 0.33333334f * Time.deltaTime;
            if (combos.comboFull.fillAmount <= 0.0f)
                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
        }
        else if (combos.combo6x)
        {
            combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = false;
            combos.comboFull.fillAmount -= 0.33333334f * Time.deltaTime;
            if (combos.comboFull.fillAmount <= 0.0f)
                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
        }
        else
            combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.isCombo = false;

    }

    /// <summary>
    /// True while the two-second wrong-answer window is running.
    /// </summary>
    bool isWrongAnswer;

    /// <summary>
    /// Starts or restarts the two-second window and counts the mistake, then places a pooled marker
    /// under the pointer; if the pool returns null the method returns early, so no sound plays and
    /// the combo and hint are left as they are.
    /// </summary>
    public void WrongAnswer()
    {
        isWrongAnswer = true;
        timerForWrongAnswers = 2.0f;
        if (timerForWrongAnswers >= 0.0f)
        {
            numberOfWrongAnswers++;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);


        // The ray origin gives the world x and y under the pointer; the marker keeps its own z.
        Vector3 vector = ray.origin;

       
            GameObject obj;

            
                obj = WrongAnswerObjectPooler.instance.GetPooledObject();

            


            if (obj == null)
                return;
            obj.transform.position = new Vector3(vector.x, vector.y, obj.transform.position.z);
            obj.transform.rotation = transform.rotation;
        obj.SetActive(true);

        SoundManager.Instance.SoundWrongPlay();
       
        ResetCombo();
        DisableHint();
    }

    /// <summary>
    /// Does nothing when no mistakes are counted; otherwise closes the window and hides every
    /// active object tagged WrongAnswer.
    /// </summary>
    public void ResetWrongAnswers()
    {
        if (numberOfWrongAnswers <= 0)
            return;
        numberOfWrongAnswers = 0;
        timerForWrongAnswers = 0.0f;
        isWrongAnswer = false;

		GameObject[] objectList = GameObject.FindGameObjectsWithTag ("WrongAnswer");
		if (objectList == null)
			return;
		foreach(GameObject item in objectList)
			item.SetActive (false);
		
	}

    /// <summary>
    /// The counters are cleared before pausing so this fires once per five mistakes; the normal
    /// pause menu is then swapped for the penalty pause, and Start is invoked again on its script
    /// through SendMessage.
    /// </summary>
    void PauseGameOnFiveWrongAnswers()
    {
        if (numberOfWrongAnswers < 5)
            return;
        numberOfWrongAnswers = 0;
        timerForWrongAnswers = 0.0f;
        isWrongAnswer = false;
        PauseGame();
        if (menus.pause.activeSelf)
            menus.pause.SetActive(false);
        menuManager.ShowMenu(menus.penaltyPause);
        scripts.penaltyPauseMenuScript.SendMessage("Start");
    }

    void ResetCombo()
    {
        combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
        combos.comboFull.fillAmount = 0.0f;
    }

    /// <summary>
    /// With no hint showing and enough coins, it zooms out first when zoomed in, passing
    /// HintTheObject as the callback, replays the lost-coins animation from its start and updates
    /// the daily hint counter; with too few coins it opens the purchase menu, and the combo is
    /// reset in every case.
    /// </summary>
    public void Hint()
    {
        GeneralSettings.isInAppBought = false;
        if (!hints.hintOn)
        {
            if (GeneralSettings.coins >= GeneralSettings.coinsForHint)
            {
                if (Variables.isZoomedIn)
                {
                    scripts.cameraZoomScript.StartZoomingOut(HintTheObject);
                }
                else
                {
                    HintTheObject();
                }

                hints.lostCoinsAnimator.Play(hints.lostCoinsState, -1, 0.0f);
                // Only the day of the month is compared: stored 14 on the 14th raises the count
                // from 3 to 4, while any other day resets it to 1.
                int day = PlayerPrefs.GetInt("dayInMonth", 0);
                if (day != DateTime.Now.Day)
                {
                    PlayerPrefs.SetInt("dayInMonth", DateTime.Now.Day);
                    PlayerPrefs.SetInt("hints", 1);
                }
                else
                {
                   int hints = SendHintEvent(PlayerPrefs.GetInt("hints", 1));
                    PlayerPrefs.SetInt("hints", hints);
                }
                PlayerPrefs.Save();
            }
            else
            {
                BuyCoins();
            }
        }
        ResetCombo();
        SoundManager.Instance.SoundClickPlay();
    }

    /// <summary>
    /// Returns hints plus one and notifies the Android activity when the new count is 10, 20, 30 or
    /// 50; exceptions from that call are logged so the hint still completes.
    /// </summary>
    public int SendHintEvent(int hints)
    {
        hints++;
        if (hints == 10 ||
            hints == 20||
            hints == 30||
            hints == 50)
            //send event
        {
              try
                {

                AndroidNativeFunctions.currentActivity.Call("SendHintEvent", hints);
                }
                catch (Exception e)
                {
                    Debug.Log("Error Contacting Android for Hint Event!, e.Message: " + e.Message);
                }
        }
        return hints;
    }

    /// <summary>
    /// Marks only the first object whose collider is enabled, at its AnimationHolder/Pivot child
    /// when present or else at the object itself, charges coins outside test mode, saves the
    /// balance and disables the button; with no enabled object nothing is charged.
    /// </summary>
    void HintTheObject()
    {
        int length = hiddenObjectsInThisGame.Length;
        if (length == 0)
            return;
        for (int i = 0; i < length; i++)
        {
            if (hiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled)
            {
                hints.hintOn = true;
                Transform hintPos = hiddenObjectsInThisGame[i].transform.Find("AnimationHolder/Pivot");
                hints.hint.transform.position = hintPos != null ? hintPos.position : hiddenObjectsInThisGame[i].transform.position;
                hints.hint.transform.rotation = hiddenObjectsInThisGame[i].transform.rotation;
                hints.hint.SetActive(true);
                if (!Variables.testLanguagesStatic)
                    GeneralSettings.coins -= GeneralSettings.coinsForHint;
                PlayerPrefs.SetInt("coins", GeneralSettings.coins);


                if (hints.hint.activeInHierarchy)
                    DisableBtnHint();
                break;
            }
        }
    }

    /// <summary>
    /// Restores the hint timers to the same 1.5 s and 10 s that Awake sets, hides active objects
    /// tagged Hint and re-enables the button.
    /// </summary>
    public void DisableHint()
    {
        hints.hintOn = false;
        hints.hintDisableTime = 1.5f;
        hints.hintInactivityTime = 10.0f;
        GameObject[] listOfHints = GameObject.FindGameObjectsWithTag("Hint");
        if (listOfHints == null)
            return;
        foreach (GameObject item in listOfHints)
            item.SetActive(false);
        EnableBtnHint();
    }

    void EnableBtnHint()
    {
        hints.btnHint.interactable = true;
    }
    void DisableBtnHint()
    {
        hints.btnHint.interactable = false;
    }

    /// <summary>
    /// Pauses like PauseGame but opens the in-app menu; the hide coroutine is started by name.
    /// </summary>
    void BuyCoins()
    {
        menuManager.ShowMenu(menus.inApp);
        Variables.startGame = false;
        Variables.pauseOn = true;
        StopCoroutine(timer);
        StartCoroutine("DisableGameXObject");
        ResetCombo();
        DisableHint();
        SoundManager.Instance.BackgroundMusicStop();
        SoundManager.Instance.BackgroundMenuMusicPlay();
        SoundManager.Instance.SoundClickPlay();
        if (SoundManager.Instance.musicOnOff == 1)
        {
            if (GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().Stop();
            }
        }
    }

    /// <summary>
    /// Waits until layer 0 of the videoForCoins menu's Animator reaches normalizedTime 1, then
    /// hides the level.
    /// </summary>
    IEnumerator DisableGameXObject()
    {
        AnimatorStateInfo animatorStateInfo;
        do
        {
            yield return null;
            animatorStateInfo = menus.videoForCoins.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        } while (animatorStateInfo.normalizedTime < 1.0f);
        game.SetActive(false);

    }

    /// <summary>
    /// Converts a screen point to world space and casts a zero-length 2D ray, which hits the
    /// collider containing that point; it returns that transform, or null when nothing is there.
    /// </summary>
    public static Transform RaycastFunct2D(Vector3 v)
    {
        v = Camera.main.ScreenToWorldPoint(v);


        RaycastHit2D hit2D = Physics2D.Raycast(v, Vector2.zero);

        return hit2D.collider != null ? hit2D.transform : null;
    }

    /// <summary>
    /// Plays the rewarded video only when show is true, but in both cases resumes play: music,
    /// flags, level visibility, a fresh clock from the current time values and the gameplay menu,
    /// then reports the choice.
    /// </summary>
    public void ShowVideo(bool show)
    {
        if (show)
            BannerAndInterstital.Instance.ShowVideo();
        SoundManager.Instance.BackgroundMenuMusicStop();
        SoundManager.Instance.BackgroundMusicPlay();
        if (SoundManager.Instance.musicOnOff == 1 && GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Play();
        }
        SoundManager.Instance.SoundClickPlay();
        Variables.startGame = true;
        Variables.pauseOn = false;
        if (!game.activeSelf)
            game.SetActive(true);
        if (GeneralSettings.currentLevel % 2 == 0 && !Variables.testLanguagesStatic)
            timer = StartCoroutine(Playtimer());
        else
            timer = StartCoroutine(CountdownTimer());
        menuManager.ShowMenu(menus.gamePlay);
        SendVideoEvent(show);
    }

    /// <summary>
    /// Passes the video choice to the Android activity; exceptions are logged.
    /// </summary>
    private void SendVideoEvent(bool ifYes)
    {
        try
        {
            AndroidNativeFunctions.currentActivity.Call("SendVideoEvent", ifYes);
        }
        catch (Exception ex)
        {
            Debug.Log("Error Contacting Android for Video Event!, e.Message: " + ex.Message);
        }
    }
}
