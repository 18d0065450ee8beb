/*
 * Keeps a reusable set of wrong-answer markers under one canvas. Start creates pooledAmount hidden
 * copies. GetPooledObject hands out the first one not active in the hierarchy; when all are busy
 * it adds a new copy if willGrow is set, otherwise it returns null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WrongAnswerObjectPooler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the pool; the list itself exists only after Start.
    /// </summary>
    public static WrongAnswerObjectPooler instance;
    public Canvas canvas;
    public int pooledAmount = 1;
    public bool willGrow = true;
    public GameObject pooledObject;
    List<GameObject> pooledObjects;

    private void OnValidate()
    {
        if (string.IsNullOrEmpty(gameObject.scene.name)) return;
    }
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(pooledObject);
            obj.transform.SetParent(canvas.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            // The first sibling draws first, so markers sit behind the canvas's other elements.
            obj.transform.SetAsFirstSibling();
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }
    public GameObject GetPooledObject()
    {
        foreach (GameObject item in pooledObjects)
        {
            if (!item.activeInHierarchy)
            {
                // The object comes back still inactive; the caller activates and places it.
                return item;
            }
        }
        if (willGrow)
        {
            GameObject obj = Instantiate(pooledObject);
            obj.transform.SetParent(canvas.transform);
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            obj.transform.SetAsFirstSibling();
            pooledObjects.Add(obj);
            return obj;
        }
        return null;
    }
}
