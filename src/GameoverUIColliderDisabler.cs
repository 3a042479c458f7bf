/*
 * When this object is clicked, it fires the parent Animator's "Lose_Out" trigger and disables its
 * own BoxCollider to block further clicks.
 */
using UnityEngine;

public class GameoverUIColliderDisabler : MonoBehaviour {

	Animator anim;
	
	void Start () {
		anim = transform.parent.gameObject.GetComponent<Animator>();
		InputManager.Instance.UIClick += HandleUIClick;
	}

	void HandleUIClick (UIInputEventArgs obj)
	{
		if (obj.sender == gameObject)
		{
			anim.SetTrigger("Lose_Out");
			gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}

	void OnDestroy () {
		if (InputManager.Instance)
			InputManager.Instance.UIClick -= HandleUIClick;
	}
}
