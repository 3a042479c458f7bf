/*
 * Hides this button with its Hide animation when it is clicked and turns off its collider so it
 * takes no more clicks. Clicks are ignored while the penalization UI is active.
 */
using UnityEngine;


public class BackBtnColliderDisabler : MonoBehaviour
{
	private Animator anim;

	#region MonoBehaviour functions
	private void Start ()
	{
		anim = gameObject.GetComponent<Animator> ();
		InputManager.Instance.UIClick += HandleUIClick;
	}

	void HandleUIClick (UIInputEventArgs obj)
	{
		if (obj.sender == gameObject) {
			if (HOGControllerUI.Instance.penalizationUI.activeSelf)
				return;

			anim.SetTrigger ("Hide");

			gameObject.GetComponent<BoxCollider> ().enabled = false;
		}
	}
		
	void OnDestroy ()
	{
		// Unsubscribes so the input manager holds no handler for this destroyed object.
		if (InputManager.Instance != null)
			InputManager.Instance.UIClick -= HandleUIClick;
	}

	#endregion
}
