/*
 * Serializable settings for moving toward an offset over curve-timed forward and return phases,
 * plus an optional zoom.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraBehaviourData
{
    public bool activateMovement;
    public Vector3 toOffsetPosition;
    public float animationTime;
    public AnimationCurve movementSpeed;
    public float backFromAnimationTime;
    public AnimationCurve backMovementSpeed;


    public bool activateZoom;
    public SelbevelParts zoomTo;
}
