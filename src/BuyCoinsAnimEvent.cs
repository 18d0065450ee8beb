/*
 * PlayEmptyState restarts buyCoinsAnimator at the BuyHintsEmpty state from time zero. The hash is
 * computed in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCoinsAnimEvent : MonoBehaviour 
{
    public Animator buyCoinsAnimator;

    int buyCoinsEmptyStateHash;
	
	void Start () 
    {
        this.buyCoinsEmptyStateHash = Animator.StringToHash("Base Layer.BuyHintsEmpty");
	}
	
    public void PlayEmptyState()
    {
        this.buyCoinsAnimator.Play(this.buyCoinsEmptyStateHash, -1, 0f);
    }
}
