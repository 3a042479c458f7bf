using System;
using System.Collections.Generic;

/// <summary>
/// One pet animation set up in the inspector: a touch on a body part with an input type, in a
/// state and pose, fires triggerName (or sets it as a bool when isBool) and plays animationName.
/// The priority lists give its weight per mission index in each world.
/// </summary>
[Serializable]
public class SelbevelPetAnimationData
{
	public string animationName;
	public string triggerName;
	public SelbevelParts part;
	public InputType inputType;
	public MovingAroundController.MovingAroundState activatedState;
	public Pose activeOnPose;
	public Pose moveToPose;
	public bool isBool;
	public bool exclusiveBool;
	public bool disabled;
	public string subscribeToEndOfAnim;
	public List<int> priorityInMissionsLevel1;
	public List<int> priorityInMissionsLevel2;
	public CameraBehaviourData cameraBehaviour;
}
