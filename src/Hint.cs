/*
 * Groups the hint button and object, two configurable timing values and a lost-coins Animator. The
 * hidden fields keep the on/off flag and two int state values out of the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Hint 
{
    public Button btnHint;
    public GameObject hint;
    public float hintInactivityTime;
    public float hintDisableTime;
    [HideInInspector]
    public bool hintOn;
    public Animator lostCoinsAnimator;
    [HideInInspector]
    public int lostCoinsState;
    [HideInInspector]
    public int buyCoinsState;
}
