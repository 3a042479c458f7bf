/*
 * Sends each OnTouchSelbevelAnimation event to analytics as an animation-played event with its
 * name. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class SelbevelAnimationsAnalytics : MonoBehaviour {

	// Use this for initialization
	void Start () {
		EventManager.OnTouchSelbevelAnimation+= HandleOnTouchSelbevelAnimation;
	}

	void OnDestroy () {
		Unsubscriber ();
	}

	void Unsubscriber ()
	{
		EventManager.OnTouchSelbevelAnimation -= HandleOnTouchSelbevelAnimation;
	}
	
	void HandleOnTouchSelbevelAnimation (AnimationEventArgs obj)
	{
		Singleton<SingletonAnalyticsManager>.Instance.TrackAnimationPlayed (obj.animationName);
		if (obj == null)
			Debug.LogError ("OnAnimationStarted: Is null");
	}
}
