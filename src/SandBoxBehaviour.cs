/*
 * Shows and hides an object with two scale tweens, keeping only the tween in use enabled; Disable
 * rewinds both so the next Appear starts from the beginning.
 */
using UnityEngine;

public class SandBoxBehaviour : MonoBehaviour {

	public TweenScale appear;
	public TweenScale disappear; 

	public void Disable()
	{
		gameObject.SetActive(false);
		appear.enabled = false;
		disappear.enabled = false;
		appear.ResetToBeginning();
		disappear.ResetToBeginning();
	}
	
	public void Appear()
	{
		gameObject.SetActive(true);
		appear.enabled = true;
		disappear.enabled = false;
		appear.Play();
	}
	
	public void Disappear()
	{ 
		disappear.enabled = true;
		appear.enabled = false;
		disappear.Play();
	}
}
