/*
 * Animation events for the loading screen. ShowStartButton restarts this object's Animator at
 * ShowStartBtnAnimation, and ShowStartButtonSound plays its sound. The Animator is cached in
 * Start.
 */
using UnityEngine;

public class LoadingAnimEvent : MonoBehaviour 
{
    Animator loadingAnimator;

    int showStartBtnStateHash;

    void Start() 
    {
        this.loadingAnimator = GetComponent<Animator>();     

        this.showStartBtnStateHash = Animator.StringToHash("Base Layer.ShowStartBtnAnimation");
    }

    public void ShowStartButton()
    {
        this.loadingAnimator.Play(this.showStartBtnStateHash, -1, 0f);
    }

    public void ShowStartButtonSound()
    {
        SoundManager.Instance.SoundShowStartButton();
    }
}
