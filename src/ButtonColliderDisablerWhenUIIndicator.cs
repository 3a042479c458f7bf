/*
 * Freezes this button while a UI indicator highlights some other button, by turning off its
 * Animator and collider on indicator-in and turning both back on at indicator-out.
 */
using UnityEngine;

public class ButtonColliderDisablerWhenUIIndicator : MonoBehaviour 
{
	Animator anim;

	BoxCollider col;

	void Awake()
	{
		anim = gameObject.GetComponent<Animator>();
		col = gameObject.GetComponent<BoxCollider>();
	}

	void Start () 
	{
		EventManager.OnButtonIndicatorIn += HandleOnButtonIndicatorIn;
		EventManager.OnButtonIndicatorOut += HandleOnButtonIndicatorOut;
	}

	void OnDestroy()
	{
		Unsubscriber();
	}

	void Unsubscriber()
	{
		EventManager.OnButtonIndicatorIn -= HandleOnButtonIndicatorIn;
		EventManager.OnButtonIndicatorOut -= HandleOnButtonIndicatorOut;
	}

	void HandleOnButtonIndicatorIn (GameObject obj)
	{
		// The highlighted button itself stays interactive.
		if(gameObject == obj) 
		{
			return;
		}

		anim.enabled = false;
		collider.enabled = false;
	}

	void HandleOnButtonIndicatorOut ()
	{
		anim.enabled = true;
		collider.enabled = true;
	}
}
