/*
 * Serializable combo data. The hidden flags track each multiplier and whether a combo is active,
 * and the visible field is the comboFull image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Combos 
{
    [HideInInspector]
    public bool combo2x, combo3x, combo4x, combo5x, combo6x;
    [HideInInspector]
    public bool isCombo;
    public Image comboFull;
}
