/*
 * Restarts the object's TweenAlpha from 0.95 to full opacity on LabelPatcher calls; Start must run
 * first.
 */
using UnityEngine;

public class LabelAlphaPatcher : MonoBehaviour 
{
	private UILabel label;
	private TweenAlpha tAlpha;
	public Animator anim;

	void Start()
	{
		label = gameObject.GetComponent<UILabel>();
		tAlpha = gameObject.GetComponent<TweenAlpha>();
	}

	public void LabelPatcher()
	{
		tAlpha.from = 0.95f;
		tAlpha.to = 1f;
		tAlpha.enabled = true;
	}
}
