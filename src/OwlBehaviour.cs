/*
 * Raises an animation-ended event for this object, with the configured name, when DoTransform is
 * called.
 */
using UnityEngine;

public class OwlBehaviour : MonoBehaviour 
{
	public string animationtrigger;

	void DoTransform()
	{
		EventManager.TriggerOnAnimationEnded(new AnimationEventArgs(){sender = this.gameObject, animationName = animationtrigger});
	}
}
