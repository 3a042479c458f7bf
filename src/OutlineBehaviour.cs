/*
 * Animates a rim-colour outline on one material of a renderer by lerping the shader colour
 * property from black to the material's original colour. A tap plays a one-shot touch curve scaled
 * by maxTouchableOutline. Until the first tap, an idle curve loops with a random phase. A second
 * effect drives the material's _Blend float along lerpMaterialsCurve, started by a matching
 * animation-ended event or, for objects without animations, by the tap. Outside the moving, touch
 * and moving-to-minigame steps, the outline is held at zero when disabledOnMinigames is set.
 */
using UnityEngine;

public class OutlineBehaviour : MonoBehaviour 
{
	[Space(10)]
	[Header("Tap Outline")]
	public Renderer touchableGameObject;
	public string shaderOutlineColorProperty = "_RimColor";

	public int materialIndex;
	public float touchableAnimationTime = 1.0f;

	[Range(0f,1f)]
	public float maxTouchableOutline = 0.035f;
	public AnimationCurve touchableCurveAnimation;
	public AnimationCurve idleCurveAnimation;

	[Header("Idle Outline")]
	[Space(10)]
	public bool idleOutlineEnabled = true;
	public float idleAnimationTime = 5f;
	protected float maxIdleOutline = 1f;

	private bool hasBeenTouched = false;
	private float currentOutline = 0;

	private bool triggerTouch = false;
	private float counterTouchableAnimationTime = 0f;

	private float counterIdleAnimationTime = 0f;

	public bool disabledOnMinigames = true;

	//Lerp Materials
	[Space(10)]
	public bool hasAnimations = true;
	public bool lerpMaterialsEnabled = false;
	public float lerpMaterialsAnimationTime = 1.0f;
	public AnimationCurve lerpMaterialsCurve;
	protected float counterLerpMaterialsAnimationTime = 0f;
	protected bool triggerLerpMaterial = false;
	public string animationName;

	private Color originalOutlineColor;

	void Start ()
	{
		InputManager.Instance.Tap += HandleTap;
		EventManager.OnTransitionStart += HandleOnTransitionStart;
		EventManager.OnAnimationEnded += HandleOnAnimationEnded;

		if (touchableGameObject != null)
		{
			// The colour read here is what the material shows at full outline, and an alpha of
			// zero is logged as an error.
			originalOutlineColor = touchableGameObject.materials[materialIndex].GetColor(shaderOutlineColorProperty);

			if ( originalOutlineColor.a == 0 )
			{
				Debug.LogError("no COLOR en "+this.gameObject.name);
			}

			SetOutlineValue(0f);

			currentOutline = 0;
			counterTouchableAnimationTime = 0f;
		}
		else
		{
			// In this fallback branch the outline is not reset to zero.
			touchableGameObject = renderer;
			originalOutlineColor = touchableGameObject.materials[materialIndex].GetColor(shaderOutlineColorProperty);
			Debug.LogWarning("Did you set renderer with Outline Shader material?");
		}

		if (idleOutlineEnabled)
			counterIdleAnimationTime = Random.Range(0f, idleAnimationTime);
	}

	private void HandleOnAnimationEnded (AnimationEventArgs obj)
	{
		// Only an ended animation from this object with the configured name starts the blend, and
		// only if lerpMaterialsEnabled is set.
		if (obj.sender == this.gameObject && obj.animationName == animationName)
			triggerLerpMaterial = lerpMaterialsEnabled;
	}

	private void HandleOnTransitionStart (PetLevelManagerEventArgs obj)
	{
		SetOutlineValue(0f);
	}

	void OnDestroy()
	{
		if (InputManager.Instance != null) InputManager.Instance.Tap -= HandleTap;
		EventManager.OnTransitionStart -= HandleOnTransitionStart;
		EventManager.OnAnimationEnded -= HandleOnAnimationEnded;
	}

	private void LerpMaterials(float value)
	{
		// The value is clamped to 0..1 before it is written to _Blend.
		if (value < 0)
			value = 0;

		else if (value > 1)
			value = 1;

		touchableGameObject.materials[materialIndex].SetFloat("_Blend", value);
	}

	private void SetOutlineValue(float value)
	{
		// Only negative values are clamped here; Color.Lerp clamps values above 1 itself.
		if (value < 0)
			value = 0;

		touchableGameObject.materials[materialIndex].SetColor(shaderOutlineColorProperty, 
		                                                      Color.Lerp(Color.black, originalOutlineColor, value));
	}
	
	private void HandleTap (InputEventArgs obj)
	{
		if (obj.gesture.Selection != this.gameObject)
			return;

		if (SelbevelUtils.Instance.isEnvironmentLocked())
			return;

		triggerTouch = true;
		counterIdleAnimationTime = 0f;
		// hasBeenTouched is never cleared, so the idle pulse does not come back after the first
		// tap.
		hasBeenTouched = true;

		// if !hasAnims, trigger lerp materials from tap
		if (!hasAnimations && lerpMaterialsEnabled)
			triggerLerpMaterial = lerpMaterialsEnabled;
	}

	void Update ()
	{
		// With disabledOnMinigames false, the outline keeps animating in every step.
		if ( PetLevelManager.Instance.CurrentGameStep != PetLevelManager.PetGameStep.MovingAround && 
		     PetLevelManager.Instance.CurrentGameStep != PetLevelManager.PetGameStep.TouchObject &&
		     PetLevelManager.Instance.CurrentGameStep != PetLevelManager.PetGameStep.MovingToMG &&
		     disabledOnMinigames)
		{
			SetOutlineValue(0f);
			return;
		}

		// Lerp material animation
		if (triggerLerpMaterial)
		{
			counterLerpMaterialsAnimationTime += Time.deltaTime;
			// Progress is elapsed time over duration, so 0.5 s of a 1 s animation evaluates the
			// curve at 0.5.
			LerpMaterials(lerpMaterialsCurve.Evaluate(counterLerpMaterialsAnimationTime/lerpMaterialsAnimationTime));

			if (counterLerpMaterialsAnimationTime >= lerpMaterialsAnimationTime)
			{
				counterLerpMaterialsAnimationTime = 0f;
				triggerLerpMaterial = false;
			}
		}

		// Touchbale animation
		if (triggerTouch)
		{
			counterTouchableAnimationTime += Time.deltaTime;	
			// The amount is the curve value times maxTouchableOutline, so a curve value of 1 with
			// the default 0.035 goes 3.5% of the way from black to the original colour.
			currentOutline = touchableCurveAnimation.Evaluate(counterTouchableAnimationTime/touchableAnimationTime)*maxTouchableOutline;
			SetOutlineValue(currentOutline);
			
			if (counterTouchableAnimationTime >= touchableAnimationTime)
			{
				triggerTouch = false;
				counterTouchableAnimationTime = 0f;
			}
		}

		// Idle animation
		else if (idleOutlineEnabled && !hasBeenTouched)
		{
			counterIdleAnimationTime += Time.deltaTime;

			if (counterIdleAnimationTime >= idleAnimationTime)
				counterIdleAnimationTime -= idleAnimationTime;

			// maxIdleOutline is 1, so the idle pulse reaches the full original colour when the
			// curve reaches 1.
			currentOutline = idleCurveAnimation.Evaluate(counterIdleAnimationTime/idleAnimationTime)*maxIdleOutline;
			SetOutlineValue(currentOutline);
		}
	}
}
