/*
 * Groups three scene script references so that one serialized field holds them all.
 */
using System;
using UnityEngine;

[Serializable]
public class Scripts
{
    public CameraZoom cameraZoomScript;
    public HighScoreMenu highScoreScript;
    public PenaltyPauseMenu penaltyPauseMenuScript;
}
