/*
 * Animation events for the finish screen's stars card. One asks HighScoreMenu to fill the stars,
 * and the other plays the stars-won sound, stopping it first if it is playing so it starts over.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillingTheStarsAnimEvent : MonoBehaviour 
{
    public HighScoreMenu highScoreScript;

    //animation
    public void FillTheStars()
    {
        this.highScoreScript.FillStarsInStarsInfoCard();
    }

    public void ShowFinishMenuCardSound()
    {
        if (SoundManager.Instance.soundFinishMenuStarsWon.isPlaying)
        {
            SoundManager.Instance.soundFinishMenuStarsWon.Stop();
            SoundManager.Instance.SoundFinishMenuStarsWon();
        }
        else
        {
            SoundManager.Instance.SoundFinishMenuStarsWon();
        }
    }
}
