/*
 * Hides its object five seconds after each enable; disabling it earlier cancels that pending hide.
 */
using UnityEngine;

public class DestroyHint : MonoBehaviour
{
    void OnEnable()
    {
        Invoke("Destroy", 5f);
    }
    public void Destroy()
    {
        gameObject.SetActive(false);
    }
    void OnDisable()
    {
        CancelInvoke();
    }
}
