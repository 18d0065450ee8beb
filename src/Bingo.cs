/*
 * Groups the bingo object with an int state hash that is kept out of the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class Bingo 
{
    public GameObject bingo;
    [HideInInspector]
    public int bingoStateHash;
}
