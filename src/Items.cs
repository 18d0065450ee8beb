/*
 * Groups three item animation holder objects so they can be edited as one serialized field.
 */
using System;
using UnityEngine;

[Serializable]
public class Items 
{
    public GameObject item1AnimHolder;
    public GameObject item2AnimHolder;
    public GameObject item3AnimHolder;
}
