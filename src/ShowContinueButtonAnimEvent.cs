using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animation events that activate HighScoreMenu's continue button and play the next-star sound. The
/// sound is stopped first if it is already playing, so it starts over.
/// </summary>
public class ShowContinueButtonAnimEvent : MonoBehaviour 
{
    public HighScoreMenu highScoreScript;

    //animation
    public void ShowContinueButton()
    {
        this.highScoreScript.btnContinue.SetActive(true);
    }

    public void ShowFinishMenuCardSound()
    {
        if (SoundManager.Instance.soundFinishMenuNextStar.isPlaying)
        {
            SoundManager.Instance.soundFinishMenuNextStar.Stop();
            SoundManager.Instance.SoundFinishMenuNextStar();
        }
        else
        {
            SoundManager.Instance.SoundFinishMenuNextStar();
        }
    }
}
