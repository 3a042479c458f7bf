/*
 * Plays a one-shot outline pulse when its object is tapped. Each frame it writes the curve value
 * times maxTouchableOutline into the material's _Outline float, until touchableAnimationTime has
 * passed. The tap handler is added in Start and removed in OnDestroy.
 */
using UnityEngine;

public class OutlineSprite : MonoBehaviour 
{
	[Space(10)]
	[Header("Outline")]
	public Renderer touchableGameObject;
	public float touchableAnimationTime = 1.0f;

	[Range(0f,1f)]
	public float maxTouchableOutline = 0.035f;
	public AnimationCurve touchableCurveAnimation;

	private float currentOutline = 0;

	private bool triggerTouch = false;
	private float counterTouchableAnimationTime = 0f;

	void Start ()
	{
		InputManager.Instance.Tap += HandleTap;

		if (touchableGameObject != null)
		{
			// The outline starts at zero; the fallback branch below does not reset it.
			touchableGameObject.material.SetFloat("_Outline", 0);
			currentOutline = 0;
			counterTouchableAnimationTime = 0f;
		}
		else
		{
			touchableGameObject = renderer;
			Debug.LogWarning("Did you set renderer with Outline Shader material?");
		}
	}

	void OnDestroy()
	{
		if (InputManager.Instance != null) InputManager.Instance.Tap -= HandleTap;
	}
	
	private void HandleTap (InputEventArgs obj)
	{
		Debug.Log("outlineeeeerrr 1");
		if (obj.gesture.Selection != this.gameObject)
			return;
		
		// A tap during a running pulse leaves the counter as it is, so the pulse does not restart.
		triggerTouch = true;
		Debug.Log("outlineeeeerrr");
	}
	
	void Update ()
	{
		if (triggerTouch)
		{
			counterTouchableAnimationTime += Time.deltaTime;	
			currentOutline = touchableCurveAnimation.Evaluate(counterTouchableAnimationTime/touchableAnimationTime)*maxTouchableOutline;
			
			touchableGameObject.material.SetFloat("_Outline", currentOutline);
			
			// On the last frame the curve may be sampled slightly past 1 before the pulse stops.
			if (counterTouchableAnimationTime >= touchableAnimationTime)
			{
				triggerTouch = false;
				counterTouchableAnimationTime = 0f;
			}
		}
	}
}
