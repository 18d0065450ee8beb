/*
 * Animation events for the logo screen. One plays the logo sound, and the other restarts this
 * object's Animator in MainMenuClosed. Both are set up in Awake.
 */
using UnityEngine;

public class LogoAnimationAnimEvent : MonoBehaviour
{
    Animator animator;

    int closeStateHash;

    int randomRange;

    void Awake() 
    {
        this.animator = GetComponent<Animator>();

        this.closeStateHash = Animator.StringToHash("Base Layer.MainMenuClosed");
    }

    public void PlayLogoSound()
    {
        SoundManager.Instance.SoundLogoPlay();
    }

    //Bind--To
    public void CloseLogoMenu()
    {
        this.animator.Play(this.closeStateHash, -1, 0f);
    }
}
