/*
 * Turns a tap on its own game object into a request to the pet level manager. While the pet is
 * moving around, it first sends the optional message to the receiver and then passes itself to
 * LaunchInteractiveObject. In the touch-object step, a tap can instead play the configured object
 * animation. The tap handler is added in Start and removed in OnDestroy.
 */
using UnityEngine;

public class InteractiveObject : MonoBehaviour {

	public bool 			isBool;
	public string 			triggerName;
	public string 			endAnimation;
	public Transform 		selbevelTransform;
	public Transform 		cameraTransform;

	public enum StopMethod {ByAnimationEnd, ByTime, ByTap, BySelbevelAnimationEnd};
	
	public StopMethod		stopMethod = StopMethod.ByAnimationEnd;
	public float 			stopTime;
	public float 			backToMovingTime;
	public bool 			disableAtEnd;
	public bool 			handleTapAlways;

	public enum TriggerObjectAnimMethod {None, ByReach, ByTap};
	public TriggerObjectAnimMethod objectAnimationMethod = TriggerObjectAnimMethod.None;
	public string 			objectTriggerAnim;
	public string 			objectNameAnim;
	public AnimatorController objectAnimatorController;

	public string 			message;
	public GameObject 		receiver;

	public bool 			adjustRotationByAgent;
	
	void Start ()
	{
		InputManager.Instance.Tap += HandleTap;
	}

	/// <summary>
	/// The two step checks are separate ifs, and each one reads CurrentGameStep again.
	/// </summary>
	public void LaunchThisInteractiveObject(bool inmediate = false, bool calledByTap = false)
	{
		// A locked environment blocks every launch unless handleTapAlways is set.
		if (SelbevelUtils.Instance.isEnvironmentLocked() && !handleTapAlways)
			return;

		if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround)
		{
			// The message goes out before the manager is told, and only when both a receiver and a
			// message name are set.
			if (receiver != null && !string.IsNullOrEmpty(message))
				receiver.SendMessage(message);

			PetLevelManager.Instance.LaunchInteractiveObject(this, inmediate);
		}

		// The object animation plays only for real taps with the ByTap method, never for direct
		// calls that leave calledByTap false.
		if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.TouchObject &&
		    objectAnimationMethod == TriggerObjectAnimMethod.ByTap && calledByTap)
		{
			objectAnimatorController.DoAnimation(objectTriggerAnim, objectNameAnim);
		}
	}

	private void HandleTap (InputEventArgs obj)
	{
		// Every subscriber receives every Tap event, so each one filters by the selected object.
		if (obj.gesture.Selection != this.gameObject)
			return;

		LaunchThisInteractiveObject(false, true);
	}
	
	void OnDestroy()
	{
		// The null check covers the input manager being gone when this object is destroyed.
		if (InputManager.Instance != null) InputManager.Instance.Tap -= HandleTap;
	}
}
