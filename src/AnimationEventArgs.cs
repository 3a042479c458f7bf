using UnityEngine;

/// <summary>
/// Carries the trigger, animation, position, input type and selbevelCollider for an animation event.
/// </summary>
public class AnimationEventArgs : EventManagerArgs
{
    public string triggerName;
    public string animationName;
    public Vector3 position;
    public InputType inputType;
    public Collider selbevelCollider;
}
