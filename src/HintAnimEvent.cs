/*
 * Plays the hint sound through SoundManager's shared instance.
 */
using UnityEngine;

public class HintAnimEvent : MonoBehaviour 
{
    public void HintSound()
    {
        SoundManager.Instance.SoundHint();
    }
}
