using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animation events for the stars info card. One shows the card through HighScoreMenu, and the
/// other plays the coins-reward sound, stopping it first so it starts over.
/// </summary>
public class ShowStarsInfoAnimEvent : MonoBehaviour 
{
    public HighScoreMenu highScoreScript;

    //animation
    public void PlayStarsInfo()
    {
        this.highScoreScript.ShowStarsInfoCard();
    }

    public void ShowFinishMenuCardSound()
    {
        if (SoundManager.Instance.soundFinishMenuCoinsReward.isPlaying)
        {
            SoundManager.Instance.soundFinishMenuCoinsReward.Stop();
            SoundManager.Instance.SoundFinishMenuCoinsReward();
        }
        else
        {
            SoundManager.Instance.SoundFinishMenuCoinsReward();
        }
    }
}
