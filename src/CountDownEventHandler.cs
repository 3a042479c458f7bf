using UnityEngine;

/// <summary>
/// Plays soundIn every time it is enabled. EndCount fires the finished event first, then plays
/// soundOut, then disables the object.
/// </summary>
public class CountDownEventHandler : MonoBehaviour {

	[Tooltip("Object to be disabled at the end")]
	public GameObject disableObject;
	[Tooltip("Fx that will sound at the end")]
	public AudioClip soundIn, soundOut;

	//Event triggers when we enable countdown
	void OnEnable () {
		//If sound in is defined, sound it
		if (soundIn != null)
			SoundManager.Instance.playSfx(soundIn);
	}

	//Event triggers when countdown animation ends
	public void EndCount () {
		//Event that countdown has ended
		EventManager.TriggerOnCountDownFinished();
		//If sound out is defined, sound it
		if (soundOut != null)
			SoundManager.Instance.playSfx(soundOut);
		//If disable object is setted, disable it
		if (disableObject != null) disableObject.SetActive(false);
	}
}
