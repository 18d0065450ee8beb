/*
 * Animation events for the start menu. One plays the countdown sound, and Hide closes the parent's
 * Menu by setting IsOpen to false.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartMenuAnimEvent : MonoBehaviour
{
    public void StartAnimationSound()
    {
        SoundManager.Instance.SoundReadyGoCountdown();
    }

    public void Hide()
    {
        this.transform.parent.GetComponent<Menu>().IsOpen = false;
    }
}
