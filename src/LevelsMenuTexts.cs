/*
 * Fills the in-level menu labels with localized strings after reloading the language data. When
 * isTutorial is 0, only the pause, result and dialogue tap/skip labels are filled. In the other
 * case, the video prompt, penalty pause and ready/go labels are filled as well. Most labels are
 * given their text through TextOnEnable; tap/skip and ready/go use Set.
 */
using UnityEngine;

public class LevelsMenuTexts : MonoBehaviour
{
    public TextExtender videoTitle;
    public  TextExtender videoYes, videoNo;
    public TextExtender pauseMenuTitle;
    public  TextExtender resumeBtn, quitBtn;
    public TextExtender penaltyPauseTitle;
    public TextExtender penaltyContinue;
    public TextExtender continueBtn;
    public TextExtender ready, go;
    public TextExtender highScore, pointsWon, coinsReward, pointsToNextStar, pts;
    public TextExtender tapToContinueText, skipText;

    // Use this for initialization
    private void Start()
    {
        SetLanguageInLelves();
    }

    private void SetLanguageInLelves()
    {
        // Reloads the language data first so every assignment below reads current strings.
        LanguageManager.RefreshJSON();
        if (GeneralSettings.isTutorial == 0)
        {
            // In this branch the video, penalty and ready/go fields are not touched, so those
            // references may be left empty.
            pauseMenuTitle.TextOnEnable = LanguageManager.pauseMenuTitle;
            resumeBtn.TextOnEnable = LanguageManager.resumeBtn;
            quitBtn.TextOnEnable = LanguageManager.quitBtn;
            continueBtn.TextOnEnable = LanguageManager.continueBtn;
            highScore.TextOnEnable = LanguageManager.highScore;
            pointsWon.TextOnEnable = LanguageManager.pointsWon;
            coinsReward.TextOnEnable = LanguageManager.coinsReward;
            pointsToNextStar.TextOnEnable = LanguageManager.pointsToNextStar;
            pts.TextOnEnable = LanguageManager.pts;
            tapToContinueText.Set(LanguageManager.tapToContinueText);
            skipText.Set(LanguageManager.skipText);
        }
        else
        {
            videoTitle.TextOnEnable = LanguageManager.videoTitle;
            // The video prompt reuses the quit yes/no strings.
            videoYes.TextOnEnable = LanguageManager.quitYes;
            videoNo.TextOnEnable = LanguageManager.quitNo;
            pauseMenuTitle.TextOnEnable = LanguageManager.pauseMenuTitle;
            resumeBtn.TextOnEnable = LanguageManager.resumeBtn;
            quitBtn.TextOnEnable = LanguageManager.quitBtn;
            // The penalty menu reuses the regular pause title and continue strings.
            penaltyPauseTitle.TextOnEnable = LanguageManager.pauseMenuTitle;
            penaltyContinue.TextOnEnable = LanguageManager.continueBtn;
            continueBtn.TextOnEnable = LanguageManager.continueBtn;
            ready.Set(LanguageManager.ready);
            go.Set(LanguageManager.go);
            highScore.TextOnEnable = LanguageManager.highScore;
            pointsWon.TextOnEnable = LanguageManager.pointsWon;
            coinsReward.TextOnEnable = LanguageManager.coinsReward;
            pointsToNextStar.TextOnEnable = LanguageManager.pointsToNextStar;
            pts.TextOnEnable = LanguageManager.pts;
        }
    }
}
