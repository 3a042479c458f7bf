/*
 * Moves and animates the character and the sandbox for the horseshoe minigame. InitController
 * finds the scene objects by name or type and hides the sandbox. Launch shows the sandbox, blocks
 * the character's input and subscribes to hold and release events, and Stop reverses this. In
 * between, hold events feed a pressure value to the animator, a release plays the throw animation,
 * and SetState places or animates the character for each controller state.
 */
using UnityEngine;

public class HorseshoeVisualSetUp : AbstractMGVisualSetUp {
	private HorseshoeParameters Params;

	#region KidAni
	public SelbevelAnimatorController animatorController;
	#endregion

	#region SANDBOX
	public SandBoxBehaviour sandbox;
	#endregion
	#region Essentials
	public Transform HorseshoeCameraTransform;
	public Transform HorseshoeSelbevelTransform;
	#endregion

	#region VARS
	private float power;
	#endregion

	#region Initialize methods
	public override void InitController() {
		// GameObject.Find returns null when no object has this name, so both markers must exist in
		// the scene before InitController runs.
		HorseshoeCameraTransform = GameObject.Find("HorseshoeCameraTransform").transform;
		HorseshoeSelbevelTransform = GameObject.Find("HorseshoeSelbevelTransform").transform;
		#region KidAni
		animatorController = GameObject.FindObjectOfType<SelbevelAnimatorController>();
		#endregion
		sandbox = GameObject.FindObjectOfType<SandBoxBehaviour>();
		sandbox.Disable();
	}
	#endregion
	
	public override void Launch(PetLevelManager.PetGameStep lastState) {
		#region KidAni
		EventManager.OnHoldHorseshoe += HandleOnHoldHorseshoe;
		EventManager.OnReleaseHorseshoe += HandleOnReleaseHorseshoe;
		SelbevelCollidersReference.Instance.agent.DisableInput();
		#endregion

		#region SANDBOX
		sandbox.Appear();
		#endregion
	}

	#region KidAni
	private void HandleOnReleaseHorseshoe(Vector3 throwDirection) {
		// Resets the pressure to zero before the throw animation starts.
		animatorController.SetAnimationFloat("HorseshoePressure", 0f);
		ThrowHorseshoe();
	}
	
	private void HandleOnHoldHorseshoe(Vector3 throwDirection) {
		// Scales the drag to a 768-pixel-high screen and maps 600 such pixels to full pressure.
		// Example: a 300-pixel drag on a 1536-pixel screen gives 300 × 0.5 / 600 = 0.25, while a
		// 900-pixel drag on a 768-pixel screen gives 1.5, clamped to 1.
		power = Mathf.Clamp01((throwDirection.magnitude*(768f/Screen.height) / 600));
		animatorController.SetAnimationFloat("HorseshoePressure", power);
	}
	#endregion

	public override void Stop(PetLevelManager.PetGameStep nextState) {
		#region KidAni
		EventManager.OnHoldHorseshoe -= HandleOnHoldHorseshoe;
		EventManager.OnReleaseHorseshoe -= HandleOnReleaseHorseshoe;
		SelbevelCollidersReference.Instance.animController.SetAnimationBool("HorseshoeMinigame", false, "Sentarse", true);
		#endregion

		#region SANDBOX
		sandbox.Disappear();
		#endregion
	}

	#region KidAni
	public void PickHorseshoe() {
		SelbevelCollidersReference.Instance.animController.DoAnimation("PickHshoe", "Coge OTRA Herradura");
	}

	private void ThrowHorseshoe() {
		SelbevelCollidersReference.Instance.animController.DoAnimation("ThrowHshoe", "Tira Herradura");
	}
	#endregion

	public void SetState(HorseshoeController.HorseshoeState _state) {
		switch(_state) {
		case HorseshoeController.HorseshoeState.getReady:
			// Turns the character toward a point 100 units ahead along the marker's forward
			// direction, then moves it onto the marker.
			SelbevelCollidersReference.Instance.rotator.SetLookAt(HorseshoeSelbevelTransform.position+HorseshoeSelbevelTransform.forward*100, 6f, string.Empty);
			SelbevelCollidersReference.Instance.positionator.SetPosition(HorseshoeSelbevelTransform.position, 10f, string.Empty);
			break;
		case HorseshoeController.HorseshoeState.throwing:
			#region KidAni
			SelbevelCollidersReference.Instance.animController.SetAnimationBool("HorseshoeMinigame", true, "Sentarse", true);
			#endregion
			break;
		case HorseshoeController.HorseshoeState.win:
			#region KidAni
			SelbevelCollidersReference.Instance.animController.DoAnimation("WinHshoe", "Ganar");
			SelbevelCollidersReference.Instance.animController.SetAnimationBool("HorseshoeMinigame", false, "Sentarse", true);
			#endregion
			break;
		case HorseshoeController.HorseshoeState.gameover:
			#region KidAni
			SelbevelCollidersReference.Instance.animController.DoAnimation("LoseHshoe", "Perder");
			SelbevelCollidersReference.Instance.animController.SetAnimationBool("HorseshoeMinigame", false, "Sentarse", true);
			#endregion
			break;
		case HorseshoeController.HorseshoeState.back:
			break;
		default:
			Debug.Log("WTF???????????");
			break;
		}
	}
}
