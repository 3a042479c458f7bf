/*
 * Passes the finished animation's name and this GameObject, as sender, to EventManager's
 * animation-ended event.
 */
using UnityEngine;

public class AnimationEventLauncher : MonoBehaviour {

	public void AnimationFinished(string animationName)
	{
		Debug.Log("Lanzado animation finished from "+gameObject.name);

		AnimationEventArgs args = new AnimationEventArgs();
		args.animationName = animationName;
		args.sender = gameObject;
		EventManager.TriggerOnAnimationEnded(args);
	}
}
