/*
 * Runs the end-of-level results screen. Once active, it switches to the finish music and shows the
 * stars already earned for the current level, using that level's saved fill fraction. After that,
 * a chain of public steps called from outside reveals the high score, points, coin and star cards.
 * When FillStarsInStarsInfoCard raises the shared Variables.starsInfoInHighScoreOn flag, Update
 * moves the star bar frame by frame toward the fraction the level's points earn, awarding a star
 * at each fifth, and then shows the next-star card. Results sit in GeneralSettings arrays indexed
 * by currentLevel, and ContinueBtn persists them through SetPlayerPrefs before loading the Loading
 * scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HighScoreMenu : MonoBehaviour {

    // Reference to Big Stars in Finish Menu
    public BigStars bigStars;
    // Reference to Big Stars animations in Finish Menu
    public BigStarsAnimations bigStarsAnims;
    // Big Stars background
    public Image finishStars;
    // Reference to pointsWon text
    public TextExtender pointsWonText, pointsToNextStarFinish;
    // Reference to continue level button
    public GameObject btnContinue;

    // Reference to high score animation holder in Finish Menu
    public GameObject highScoreAnimHolder;
    // Reference to main level information holder
    public GameObject pointsWonAnimHolder;
    // Reference to main level coins reward holder
    public GameObject coinsRewardAnimHolder;
    // Reference to level stars information holder
    public GameObject starsInfoAnimHolder;
    // Reference to next star information holder
    public GameObject nextStarsAnimHolder;

    // New fill amount used for filling stars in finish menu
    private float newFillAmount;

    // Bool because invoke next stars information
    private bool invokeNextStar;

    // Bool if interstital is fired in game
    private bool isInterstitialFired;

    private void OnValidate()
    {
    }

    private void Awake()
    {
        // Resetting both guards per instance means each results screen schedules the next-star
        // card at most once and counts toward the interstitial rule at most once.
        invokeNextStar = isInterstitialFired = false;
    }

    void Start()
    {
        // The coroutine is given this component's own GameObject, so it watches its own active
        // state.
        StartCoroutine(HisghScoreMenuStart(gameObject));
    }

    IEnumerator HisghScoreMenuStart(GameObject highScoreMenu)
    {
        // Polls once per frame, so the setup below runs only after the menu object itself is
        // active.
        while (!highScoreMenu.activeSelf)
        {
            yield return null;
        }

        // Both the gameplay and menu background tracks are stopped before the finish track starts,
        // so only the finish track plays.
        SoundManager.Instance.BackgroundMusicStop();
        SoundManager.Instance.BackgroundMenuMusicStop();
        SoundManager.Instance.FinishMenuMusicPlay();

        // Cleared here so Update does not start filling the bar until FillStarsInStarsInfoCard
        // sets the flag again.
        Variables.starsInfoInHighScoreOn = false;

        // The bar starts from the fill saved for this level, so stars won in earlier plays appear
        // at once and only the new gain is animated later. Each star covers one fifth of the bar:
        // a saved fill of 0.45 shows stars 1 and 2 here.
        finishStars.fillAmount = GeneralSettings.fillAmountForStarsByLevel[GeneralSettings.currentLevel];
        // These stars appear without animation or sound, and because FillStarsInFinishMenu checks
        // activeInHierarchy, a star switched on here is never awarded again.
        if (finishStars.fillAmount >= 0.2f)
        {
            bigStars.finishBigStar1.SetActive(true);
        }
        if (finishStars.fillAmount >= 0.4f)
        {
            bigStars.finishBigStar2.SetActive(true);
        }
        if (finishStars.fillAmount >= 0.6f)
        {
            bigStars.finishBigStar3.SetActive(true);
        }
        if (finishStars.fillAmount >= 0.8f)
        {
            bigStars.finishBigStar4.SetActive(true);
        }
        if (finishStars.fillAmount >= 1f)
        {
            bigStars.finishBigStar5.SetActive(true);
        }
    }
    void Update()
    {
        // If stars information is on, starts Filling Stars in Finish Menu
        if (Variables.starsInfoInHighScoreOn)
        {
            // Runs every frame while the flag is set, and each call advances the bar by one
            // frame's worth.
            FillStarsInFinishMenu();
        }
    }
    // Set variables if holder is close
    public void FinishHolderInHighScoreMenu()
    {
        // Clears the shared gameplay and pause flags before the results are judged;
        // starsInfoInHighScoreOn is cleared too, so the bar waits for its own trigger.
        Variables.penaltyPauseOn = false;
        Variables.pauseOn = false;
        Variables.startGame = false;
        Variables.starsInfoInHighScoreOn = false;
        CheckHighScore();
    }
    // Checks if High Score was reached
    private void CheckHighScore()
    {
        // Compares this game's total, pointsSum, with the stored best for the level, and a tie is
        // not a new record. On a new record the best is overwritten in memory only and the points
        // card is not opened from this branch.
        if (GeneralSettings.pointsSum > GeneralSettings.highScoreInLevel[GeneralSettings.currentLevel])
        {
            highScoreAnimHolder.SetActive(true);
            GeneralSettings.highScoreInLevel[GeneralSettings.currentLevel] = GeneralSettings.pointsSum;
        }
        else
        {
            highScoreAnimHolder.SetActive(false);
            ShowPointsWonCard();
        }
        // The crowd sound plays in both branches; ContinueBtn is where it is stopped.
        SoundManager.Instance.SoundPeopleInFinishMenu();
    }
    // Shows level points information holder
    public void ShowPointsWonCard()
    {
        // The "##,#" custom format writes no digits for zero, so zero is spelled out here to avoid
        // an empty number.
        if (GeneralSettings.pointsSum == 0)
        {
            pointsWonText.TextOnEnable = LanguageManager.pointsWon + "0";
        }
        else
        {
            // Group separators follow the current culture; for example 12345 becomes "12,345"
            // where the separator is a comma.
            pointsWonText.TextOnEnable =
                LanguageManager.pointsWon +
                GeneralSettings.pointsSum.ToString("##,#");
        }
        // Uses the level's accumulated points, not this game's pointsSum. Thresholds are tested in
        // order with strict less-than, so the first one not yet reached is named: with thresholds
        // 1000 and 3000 and 2500 points, the text ends in "500". A score equal to a threshold
        // counts as reaching it, so the difference shown is never zero.
        if (GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel])
        {
            pointsToNextStarFinish.TextOnEnable =
                LanguageManager.pointsToNextStar +
                (GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel] -
                GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
        }
        else if (GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel])
        {
            pointsToNextStarFinish.TextOnEnable =
                LanguageManager.pointsToNextStar +
                (GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel] -
                GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
        }
        else if (GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel])
        {
            pointsToNextStarFinish.TextOnEnable =
                LanguageManager.pointsToNextStar +
                (GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel] -
                GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
        }
        else if (GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel])
        {
            pointsToNextStarFinish.TextOnEnable =
                LanguageManager.pointsToNextStar +
                (GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel] -
                GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
        }
        else if (GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel])
        {
            pointsToNextStarFinish.TextOnEnable =
                LanguageManager.pointsToNextStar +
                (GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel] -
                GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
        }
        else
        {
            // Reached once the points meet or exceed the fifth threshold.
            pointsToNextStarFinish.TextOnEnable = LanguageManager.youWonAllStars;
        }
        pointsWonAnimHolder.SetActive(true);
    }
    // Shows coins reward holder
    public void ShowCoinsRewardCard()
    {
        // Each Show method only activates its holder; the order of the cards is decided by
        // whatever calls these methods.
        coinsRewardAnimHolder.SetActive(true);
    }
    // Shows level stars information holder
    public void ShowStarsInfoCard()
    {
        starsInfoAnimHolder.SetActive(true);
    }
    // Fills stars in level stars information card
    public void FillStarsInStarsInfoCard()
    {
        // Starts the per-frame fill in Update; within this class only Start and
        // FinishHolderInHighScoreMenu clear the flag again.
        Variables.starsInfoInHighScoreOn = true;
    }
    // Activates next start information holder
    public void ShowNextStarInfo()
    {
        // Reached both through the one-second Invoke in FillStarsInFinishMenu and by direct calls
        // once all five stars are won.
        nextStarsAnimHolder.SetActive(true);
    }
    // Sets PlayerPrefs
    public void SetPlayerPrefs()
    {
        // The world's star total is set to zero here rather than recomputed.
        GeneralSettings.starsInWorld[GeneralSettings.currentWorld] = 0;
        // Each key is a base name plus the one-based level number, so level index 0 is stored
        // under suffix 1. Five values are written for the current level: star count, bar fill,
        // game number, best score and points.
        PlayerPrefs.SetInt(GeneralSettings.starsWonInLevelString + (GeneralSettings.currentLevel + 1), GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel]);
        PlayerPrefs.SetFloat(GeneralSettings.fillAmountForStarsInLevelString + (GeneralSettings.currentLevel + 1), GeneralSettings.fillAmountForStarsByLevel[GeneralSettings.currentLevel]);
        PlayerPrefs.SetInt(GeneralSettings.gameNumberString + (GeneralSettings.currentLevel + 1), GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel]);
        PlayerPrefs.SetInt(GeneralSettings.highScoreInLevelString + (GeneralSettings.currentLevel + 1), GeneralSettings.highScoreInLevel[GeneralSettings.currentLevel]);
        PlayerPrefs.SetInt(GeneralSettings.pointsInLevelString + (GeneralSettings.currentLevel + 1), GeneralSettings.points[GeneralSettings.currentLevel]);
        // Writes the pending preferences to disk before ContinueBtn changes scene.
        PlayerPrefs.Save();
    }
    // Fills finish menu stars and plays star animations
    private void FillStarsInFinishMenu()
    {
        // First Star animation holder start to play
        if (GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel])
        {
            // The bar is split into five bands of 0.2, one per star. The first band's target is
            // points over the first threshold, scaled to 0.2, so 500 of 1000 points gives 0.1.
            newFillAmount = ((float)GeneralSettings.points[GeneralSettings.currentLevel] / (float)GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel]) * 0.2f;

            // The bar grows 0.1 per second, so going from 0 to 0.3 takes about three seconds. Once
            // the bar passes the target, the else branch ends the animation.
            if (finishStars.fillAmount <= newFillAmount)
            {
                finishStars.fillAmount += 0.1f * Time.deltaTime;
                // The star checks form an else-if chain, so at most one star is awarded per frame,
                // and activeInHierarchy keeps a star already shown from being awarded again.
                if (finishStars.fillAmount >= 0.2f && !bigStars.finishBigStar1.activeInHierarchy)
                {
                    bigStars.finishBigStar1.SetActive(true);
                    bigStarsAnims.bigStar1AnimationHolder.Play();
                    // starsWonInLevel is set to the star's number rather than incremented, so it
                    // holds the highest star reached.
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;
                    SoundManager.Instance.SoundWinStarPlay();
                }
            }
            else
            {
                // This branch runs every frame after the target is reached, so the flag lets the
                // delayed card be scheduled only once.
                if (invokeNextStar) return;
                Invoke("ShowNextStarInfo", 1.0f);
                // Flips from false to true; only Awake sets it back.
                invokeNextStar = !invokeNextStar;
            }
        }
        // Second Star animation holder start to play
        else if (GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel])
        {
            // Each later band adds 0.2 for every star already passed. With thresholds 1000 and
            // 3000 and 2000 points: (2000-1000)/(3000-1000)*0.2+0.2 = 0.3.
            newFillAmount = (((float)(GeneralSettings.points[GeneralSettings.currentLevel]) - (float)GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel]) / ((float)GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel]) * 0.2f) + 0.2f;

            if (finishStars.fillAmount <= newFillAmount)
            {
                finishStars.fillAmount += 0.1f * Time.deltaTime;
                // Lower stars are still checked in higher bands because the bar may start below
                // them when the saved fill was lower.
                if (finishStars.fillAmount >= 0.2f && !bigStars.finishBigStar1.activeInHierarchy)
                {
                    bigStars.finishBigStar1.SetActive(true);
                    bigStarsAnims.bigStar1AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;
                    SoundManager.Instance.SoundWinStarPlay();
                }
                else if (finishStars.fillAmount >= 0.4f && !bigStars.finishBigStar2.activeInHierarchy)
                {
                    bigStars.finishBigStar2.SetActive(true);
                    bigStarsAnims.bigStar2AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;
                    SoundManager.Instance.SoundWinStarPlay();
                }
            }
            else
            {
                if (invokeNextStar) return;
                Invoke("ShowNextStarInfo", 1.0f);
                invokeNextStar = !invokeNextStar;
            }
        }
        // Third Star animation holder start to play
        else if (GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel])
        {
            // Third band, base 0.4: thresholds 3000 and 5000 with 4000 points give 0.5.
            newFillAmount = (((float)GeneralSettings.points[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel]) / ((float)GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel]) * 0.2f) + 0.4f;

            if (finishStars.fillAmount <= newFillAmount)
            {
                finishStars.fillAmount += 0.1f * Time.deltaTime;
                if (finishStars.fillAmount >= 0.2f && !bigStars.finishBigStar1.activeInHierarchy)
                {
                    bigStars.finishBigStar1.SetActive(true);
                    bigStarsAnims.bigStar1AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;
                    SoundManager.Instance.SoundWinStarPlay();
                }
                else if (finishStars.fillAmount >= 0.4f && !bigStars.finishBigStar2.activeInHierarchy)
                {
                    bigStars.finishBigStar2.SetActive(true);
                    bigStarsAnims.bigStar2AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;
                    SoundManager.Instance.SoundWinStarPlay();
                }
                else if (finishStars.fillAmount >= 0.6f && !bigStars.finishBigStar3.activeInHierarchy)
                {
                    bigStars.finishBigStar3.SetActive(true);
                    bigStarsAnims.bigStar3AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 3;
                    SoundManager.Instance.SoundWinStarPlay();
                }
            }
            else
            {
                if (invokeNextStar) return;
                Invoke("ShowNextStarInfo", 1.0f);
                invokeNextStar = !invokeNextStar;
            }
        }
        // Fourth Star animation holder start to play 
        else if (GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel])
        {
            // Fourth band, base 0.6, built the same way from the third and fourth thresholds.
            newFillAmount = (((float)GeneralSettings.points[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel]) / ((float)GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel]) * 0.2f) + 0.6f;

            if (finishStars.fillAmount <= newFillAmount)
            {
                finishStars.fillAmount += 0.1f * Time.deltaTime;
                if (finishStars.fillAmount >= 0.2f && !bigStars.finishBigStar1.activeInHierarchy)
                {
                    bigStars.finishBigStar1.SetActive(true);
                    bigStarsAnims.bigStar1AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;
                    SoundManager.Instance.SoundWinStarPlay();
                }
                else if (finishStars.fillAmount >= 0.4f && !bigStars.finishBigStar2.activeInHierarchy)
                {
                    bigStars.finishBigStar2.SetActive(true);
                    bigStarsAnims.bigStar2AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;
                    SoundManager.Instance.SoundWinStarPlay();
                }
                else if (finishStars.fillAmount >= 0.6f && !bigStars.finishBigStar3.activeInHierarchy)
                {
                    bigStars.finishBigStar3.SetActive(true);
                    bigStarsAnims.bigStar3AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 3;
                    SoundManager.Instance.SoundWinStarPlay();
                }
                else if (finishStars.fillAmount >= 0.8f && !bigStars.finishBigStar4.activeInHierarchy)
                {
                    bigStars.finishBigStar4.SetActive(true);
                    bigStarsAnims.bigStar4AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 4;
                    SoundManager.Instance.SoundWinStarPlay();
                }
            }
            else
            {
                if (invokeNextStar) return;
                Invoke("ShowNextStarInfo", 1.0f);
                invokeNextStar = !invokeNextStar;
            }
        }
        // Fifth Star animation holder start to play
        else if (GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel])
        {
            // Fifth band, base 0.8, so points equal to the fifth threshold give a target of
            // exactly 1, a full bar.
            newFillAmount = (((float)GeneralSettings.points[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel]) / ((float)GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel]) * 0.2f) + 0.8f;

            // Strict less-than lets the else branch be reached when the target is 1, because
            // Image.fillAmount is clamped to 1 and could never exceed it.
            if (finishStars.fillAmount < newFillAmount)
            {
                finishStars.fillAmount += 0.1f * Time.deltaTime;
                if (finishStars.fillAmount >= 0.2f && !bigStars.finishBigStar1.activeInHierarchy)
                {
                    bigStars.finishBigStar1.SetActive(true);
                    bigStarsAnims.bigStar1AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;
                    SoundManager.Instance.SoundWinStarPlay();
                }
                else if (finishStars.fillAmount >= 0.4f && !bigStars.finishBigStar2.activeInHierarchy)
                {
                    bigStars.finishBigStar2.SetActive(true);
                    bigStarsAnims.bigStar2AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;
                    SoundManager.Instance.SoundWinStarPlay();
                }
                else if (finishStars.fillAmount >= 0.6f && !bigStars.finishBigStar3.activeInHierarchy)
                {
                    bigStars.finishBigStar3.SetActive(true);
                    bigStarsAnims.bigStar3AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 3;
                    SoundManager.Instance.SoundWinStarPlay();
                }
                else if (finishStars.fillAmount >= 0.8f && !bigStars.finishBigStar4.activeInHierarchy)
                {
                    bigStars.finishBigStar4.SetActive(true);
                    bigStarsAnims.bigStar4AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 4;
                    SoundManager.Instance.SoundWinStarPlay();
                }
                else if (finishStars.fillAmount >= 1f && !bigStars.finishBigStar5.activeInHierarchy)
                {
                    bigStars.finishBigStar5.SetActive(true);
                    bigStarsAnims.bigStar5AnimationHolder.Play();
                    GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 5;
                    SoundManager.Instance.SoundWinStarPlay();
                }
            }
            else
            {
                if (invokeNextStar) return;
                Invoke("ShowNextStarInfo", 1.0f);
                invokeNextStar = !invokeNextStar;
            }
        }
        else if (GeneralSettings.points[GeneralSettings.currentLevel] > GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel])
        {
            // Points beyond the fifth threshold have no target: the bar fills until it is clamped
            // at 1, and the checks below award any star not yet shown.
            finishStars.fillAmount += 0.1f * Time.deltaTime;
            if (finishStars.fillAmount >= 0.2f && !bigStars.finishBigStar1.activeInHierarchy)
            {
                bigStars.finishBigStar1.SetActive(true);
                bigStarsAnims.bigStar1AnimationHolder.Play();
                GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;
                SoundManager.Instance.SoundWinStarPlay();
            }
            else if (finishStars.fillAmount >= 0.4f && !bigStars.finishBigStar2.activeInHierarchy)
            {
                bigStars.finishBigStar2.SetActive(true);
                bigStarsAnims.bigStar2AnimationHolder.Play();
                GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;
                SoundManager.Instance.SoundWinStarPlay();
            }
            else if (finishStars.fillAmount >= 0.6f && !bigStars.finishBigStar3.activeInHierarchy)
            {
                bigStars.finishBigStar3.SetActive(true);
                bigStarsAnims.bigStar3AnimationHolder.Play();
                GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 3;
                SoundManager.Instance.SoundWinStarPlay();
            }
            else if (finishStars.fillAmount >= 0.8f && !bigStars.finishBigStar4.activeInHierarchy)
            {
                bigStars.finishBigStar4.SetActive(true);
                bigStarsAnims.bigStar4AnimationHolder.Play();
                GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 4;
                SoundManager.Instance.SoundWinStarPlay();
            }
            else if (finishStars.fillAmount >= 1f && !bigStars.finishBigStar5.activeInHierarchy)
            {
                bigStars.finishBigStar5.SetActive(true);
                bigStarsAnims.bigStar5AnimationHolder.Play();
                GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 5;
                SoundManager.Instance.SoundWinStarPlay();
                // With all five stars the next-star card is shown at once, without the one-second
                // delay.
                ShowNextStarInfo();
            }
            else if (GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] == 5)
            {
                // After the fifth star, every later frame takes this branch and calls
                // ShowNextStarInfo again, which only activates the same holder again.
                ShowNextStarInfo();
            }
        }
        // The current fill is copied back every frame, so SetPlayerPrefs saves whatever point the
        // animation had reached when Continue was pressed.
        GeneralSettings.fillAmountForStarsByLevel[GeneralSettings.currentLevel] = finishStars.fillAmount;
    }
    // Continue Button
    public void ContinueBtn()
    {
        Variables.firstRun = false;
        // Hiding the button stops further clicks from running this method again while the scene
        // loads.
        btnContinue.SetActive(false);
        SoundManager.Instance.soundPeopleInFinishMenu.Stop();
        SoundManager.Instance.SoundClickPlay();

        // Progress is saved before the interstitial check and the scene change.
        SetPlayerPrefs();

        if (!isInterstitialFired)
        {
            isInterstitialFired = true;
            GeneralSettings.gamesInSession++;
            // The interstitial shows on the 3rd, 5th, 7th and every later odd game of the session:
            // counts 3 and 5 pass, while 4 fails the odd test.
            if (GeneralSettings.gamesInSession >= 3 && GeneralSettings.gamesInSession % 2 == 1)
            {
                BannerAndInterstital.Instance.ShowInterstitial();
            }
        }
        Variables.isLoadingFromGame = true;
        // The first completion sets the tutorial flag to 1 and persists it at once with its own
        // Save.
        if (GeneralSettings.isTutorial == 0)
        {
            GeneralSettings.isTutorial = 1;
            PlayerPrefs.SetInt(GeneralSettings.isTutorialString, GeneralSettings.isTutorial);
            PlayerPrefs.Save();
        }

        SceneManager.LoadScene("Loading");
    }

    void OnDisable()
    {
        // Cancels a ShowNextStarInfo that is still waiting on its one-second Invoke.
        CancelInvoke();
        // Forces a full garbage collection each time this menu is disabled.
        System.GC.Collect();
    }
}
