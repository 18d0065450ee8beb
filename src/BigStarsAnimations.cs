/*
 * Groups five Animation component references in one serializable class; it only stores them and
 * runs no code.
 */
using UnityEngine;

/// <summary>
/// Big stars objects.
/// </summary>
[System.Serializable]
public class BigStarsAnimations
{
    public Animation bigStar1AnimationHolder;
    public Animation bigStar2AnimationHolder;
    public Animation bigStar3AnimationHolder;
    public Animation bigStar4AnimationHolder;
    public Animation bigStar5AnimationHolder;
}
