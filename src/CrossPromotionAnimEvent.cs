/*
 * Animation-event targets for the cross-promotion menu. DisableLoading fires a trigger on the
 * separate loadingAnimator, and CloseCrossMenu restarts this object's own Animator in
 * MainMenuClosed. Both values are set in Start.
 */
using System;
using UnityEngine;

public class CrossPromotionAnimEvent : MonoBehaviour 
{
    public Animator loadingAnimator;

    Animator crossPromoAnimator;
    
    int closeStateHash;
    int showStartBtnStateHash;
    int hideLoadingTriggerHash;

    void OnValidate()
    {
        if (String.IsNullOrEmpty(this.gameObject.scene.name))
            return;

    }

    void Start() 
    {
        this.crossPromoAnimator = GetComponent<Animator>();

        this.closeStateHash = Animator.StringToHash("Base Layer.MainMenuClosed");
        this.hideLoadingTriggerHash = Animator.StringToHash("HideLoading");
    }
        
    //Bind--To
    public void DisableLoading()
    {
        // Here the hash is used as a trigger parameter, not a state, so loadingAnimator needs a
        // trigger named HideLoading.
        this.loadingAnimator.SetTrigger(this.hideLoadingTriggerHash);
    }

    //Bind--To
    public void CloseCrossMenu()
    {
        this.crossPromoAnimator.Play(this.closeStateHash, -1, 0f);
    }

}
