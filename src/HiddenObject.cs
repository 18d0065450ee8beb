/*
 * Makes a scene object clickable as a find: its collider is turned off and its child animation
 * plays, the first time the object is found.
 */
using UnityEngine;
using UnityEngine.UI;


public class HiddenObject : MonoBehaviour
{
    public string hiddenObjectName;
    public string translatedWord;

    private Collider2D objectCollider2D;
    private Animation objectAnimation;

    void OnValidate()
    {
        if (string.IsNullOrEmpty(gameObject.scene.name))
        {
            return;
        }

        var objectTransform = transform.GetChild(0);
    }

    //Start is called before the first frame update
    private void Start()
    {
        objectCollider2D = GetComponent<Collider2D>();
        objectAnimation = GetComponentInChildren<Animation>();

    }

    /// <summary>
    /// Returns early once the collider is off, so repeated calls play the animation only once.
    /// </summary>
    public void ObjectFound()
    {
        if (!objectCollider2D.enabled)
            return;
        Debug.Log("Collider disabled");
        objectCollider2D.enabled = false;
        objectAnimation.Play();
        
    }
}
