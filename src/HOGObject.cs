using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A findable item that takes one of its PossiblePoints as parent, glows and sparks when tapped,
/// and fades out when hidden. Reset always returns it to its original parent, deactivated.
/// </summary>
public class HOGObject : MonoBehaviour
{
	#region PUBLIC ATTRIBUTES

	public bool IsAlwaysRequired;						//is necessary in every game?
	public bool IsBig;									//is a big object(like a truck)?

	public float touchableAnimationTime = 2f;			//time to apply the touched animation

	public List<Transform> PossiblePoints;				//list of possible points for current item

	#endregion

	#region PRIVATE ATTRIBUTES

	[HideInInspector]
	public bool isActive;								//if is placed on a point
	[HideInInspector]
	public bool haveBeenPicked;							//if has been picked by user
	
	private bool triggerTouch = false;					//if have been tapped by user

	private float hideTime = 8f;						//value for hide animation
	private float counterTouchableAnimationTime = 0;	//to check touch animation

	private Transform originalParent;					//original parent for maintain organization

	//for shifter
	private float touchHUE_origin = 360f;				
	private float touchSaturation_origin = 1f;			
	private float touchBrightness_origin = 1f;			

	private float touchSaturation_current;			
	private float touchBrightness_current;			

	private float touchHUE_target = 316f;				
	private float touchSaturation_target = 4.66f;		
	private float touchBrightness_target = 1.24f;

	//helper
	private EasySprite_HSV hueShifter;
	private bool isHiding = false;
	private float currentHideTime = 0f;
	private float currentAlpha = 1f;

	#endregion
	#region CALLBACKS

	public Action<HOGObject> touchEnded;
	#endregion

	//-------------------------------------------------------------------
	void Awake()
	{
		originalParent = gameObject.transform.parent;
		
		hueShifter = GetComponent<EasySprite_HSV>();	
		
		hueShifter._HueShift = touchHUE_origin;
		touchSaturation_current = hueShifter._Saturation = touchSaturation_origin;
		touchBrightness_current = hueShifter._ValueBrightness = touchBrightness_origin;
	}
	//----------------------------------------------
	public void Enable(bool enable)
	{
		gameObject.SetActive(enable);
		if(!enable){
			Reset();
		}
	}
	//----------------------------------------------
	//Indico que he sido tocado
	public void Touched(Vector3 _targetSparks) 
	{
		ParticleManager.Instance.LaunchParticle("Particle_Touch_HiddenGame", transform.position, false, true, "Default");
		
		LaunchSpark(_targetSparks);

		//trigger and reset animation
		counterTouchableAnimationTime = 0;
		triggerTouch = true;

		//turn off collider
		collider2D.enabled = false;
		haveBeenPicked = true;
	}
	//-------------------------------------------------------------------
	public void LaunchSpark(Vector3 target)
	{
		GameObject sparkParticle = ParticleManager.Instance.LaunchParticle("Particle_Spark_HiddenGame01", transform.position, false, false, "Particles");
		Debug.Log("Target: " + target);
		sparkParticle.GetComponent<MoveParticle>().Move(transform.position,target);
	}
	//-------------------------------------------------------------------
	// Update is called once per frame
	void Update () 
	{
		if(isHiding)
		{
			// Progress over hideTime seconds, but Lerp starts from the already faded alpha each
			// frame, so the fade speeds up and ends below 0.1 well before 8 seconds.
			currentHideTime += Time.deltaTime/(hideTime);
			currentAlpha = Mathf.Lerp(currentAlpha, 0f, currentHideTime);
			hueShifter._Alpha = currentAlpha;
			// Alpha never exactly reaches zero through Lerp, so 0.1 is treated as gone.
			if(currentAlpha<0.1f){
				Reset();
			}
		}
		// The fade and the touch glow can run in the same frame, because the fade does not return
		// early.
		if(!triggerTouch) return;

		//Increase time
		counterTouchableAnimationTime += Time.deltaTime / touchableAnimationTime;

		touchBrightness_current = Mathf.Lerp(touchBrightness_current, touchBrightness_target, counterTouchableAnimationTime);
		touchSaturation_current = Mathf.Lerp(touchSaturation_current, touchSaturation_target, counterTouchableAnimationTime);
	
		SetShifterValues(touchHUE_target,touchBrightness_current,touchSaturation_current);

		//turn off trigger and notify when the animation is over
		if(counterTouchableAnimationTime >= touchableAnimationTime) 
		{
			triggerTouch = false;
			counterTouchableAnimationTime = 0;
			if(touchEnded!=null)
				touchEnded(this);
		}
	}
	//-------------------------------------------------------------------
	//change position and active state
	public bool Positionate()
	{
		gameObject.SetActive(true);
		collider2D.enabled = true;
		haveBeenPicked = false;
		// The index comes from the level difficulty and must be below PossiblePoints.Count, or
		// this throws.
		Transform pivot = PossiblePoints[HOGLevelController.Instance.currentPositionsForDifficult];
		
		//if we found a point that does not have an image on it
		if(pivot.childCount == 0)
		{
			//change the parent
			gameObject.transform.parent = pivot;
			gameObject.transform.rotation = pivot.rotation;
			gameObject.transform.localScale = Vector3.one;
			//set the objects local position to the zero vector, (0,0,0)
			gameObject.transform.localPosition = Vector3.zero;
			//activate this object
			isActive = true;
		}
		else
		{
			gameObject.SetActive(false);
			return false;
		}
		return true;
	}
	//-------------------------------------------------------------------
	public void Hide()
	{
		currentAlpha = hueShifter._Alpha;
		currentHideTime = 0f;
		isHiding = true;
	}

	//-------------------------------------------------------------------
	//Reset values
	public void Reset()
	{
		isHiding = false;
		// Alpha is restored before deactivating, so the next Positionate shows it fully opaque.
		hueShifter._Alpha = 1;

		gameObject.SetActive(false);
		SetShifterValues(touchHUE_origin,touchBrightness_origin,touchSaturation_origin);
		transform.parent = originalParent;
	}

	//-------------------------------------------------------------------
	private void SetShifterValues(float hue, float brigthness, float saturation)
	{
		hueShifter._HueShift = hue;
		hueShifter._ValueBrightness = brigthness;
		hueShifter._Saturation = saturation;		
	}

}
