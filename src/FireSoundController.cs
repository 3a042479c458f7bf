/*
 * Fades this object's sound to full volume or silence over half a second, following camera
 * visibility or an explicit switch.
 */
using UnityEngine;

public class FireSoundController : MonoBehaviour 
{
	void OnBecameVisible ()
	{
		TweenVolume.Begin(gameObject, 0.5f, 1);
	}
	
	void OnBecameInvisible ()
	{
		TweenVolume.Begin(gameObject, 0.5f, 0);
	}

	public void SoundOnOff(bool decider)
	{
		if(decider)
			TweenVolume.Begin(gameObject, 0.5f, 1);
		else
			TweenVolume.Begin(gameObject, 0.5f, 0);
	}
}
