/*
 * Groups five finish big star GameObject references in one serializable class, with no behaviour
 * of its own.
 */
using UnityEngine;

/// <summary>
/// Big star menu.
/// </summary>
[System.Serializable]
public class BigStars
{
    public GameObject finishBigStar1;
    public GameObject finishBigStar2;
    public GameObject finishBigStar3;
    public GameObject finishBigStar4;
    public GameObject finishBigStar5;
}
