/*
 * Deactivates the parent object, which hides this object along with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeAnimEvent : MonoBehaviour {

    public void DisableFadeTransitionHolder()
    {
        this.transform.parent.gameObject.SetActive(false);
    }
}
