/*
 * Groups the scene's menu and screen root objects into one serialized field, so code can reach
 * each screen through a single reference.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Menus
{
    public GameObject gamePlay;
    public GameObject highScore;
    public GameObject pause;
    public GameObject penaltyPause;
    public GameObject holdReady;
    public GameObject videoForCoins;
    public GameObject inApp;
    public GameObject character;
}
