/*
 * Clicking this object fires the parent Animator's "HideButtons" trigger and disables its
 * BoxCollider, so it ignores any later clicks.
 */
using UnityEngine;

public class DisableColliderOnClick : MonoBehaviour {

	Animator anim;
	
	void Start () {
		anim = transform.parent.gameObject.GetComponent<Animator>();
		InputManager.Instance.UIClick += HandleUIClick;
	}

	void HandleUIClick (UIInputEventArgs obj)
	{
		if (obj.sender == gameObject)
		{
			anim.SetTrigger("HideButtons");
			gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}

	void OnDestroy () {
		if (InputManager.Instance)
			InputManager.Instance.UIClick -= HandleUIClick;
	}
}
