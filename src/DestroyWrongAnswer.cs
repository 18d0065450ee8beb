/*
 * Hides a wrong-answer marker 0.35 seconds after each enable, so the pool can hand it out again.
 */
using UnityEngine;

public class DestroyWrongAnswer : MonoBehaviour
{
    void OnEnable()
    {
        Invoke("Destroy", 0.35f);
    }
    void Destroy()
    {
        gameObject.SetActive(false);
    }
    void OnDisable()
    {
        CancelInvoke();
    }
}
