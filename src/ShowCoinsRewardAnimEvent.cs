using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animation events for the coins reward card. One shows the card through HighScoreMenu, and the
/// other plays the points-won sound, stopping it first so it starts over.
/// </summary>
public class ShowCoinsRewardAnimEvent : MonoBehaviour 
{
    public HighScoreMenu highScoreScript;

    //animation
    public void PlayCoinsReward()
    {
        this.highScoreScript.ShowCoinsRewardCard();
    }

    public void ShowFinishMenuCardSound()
    {
        if (SoundManager.Instance.soundFinishMenuPointsWon.isPlaying)
        {
            SoundManager.Instance.soundFinishMenuPointsWon.Stop();
            SoundManager.Instance.SoundFinishMenuPointsWon();
        }
        else
        {
            SoundManager.Instance.SoundFinishMenuPointsWon();
        }
    }
}
