/*
 * Makes a lightning flash by turning fog on with the flash colour and driving the fog start
 * distance along flashCurve for duration seconds. The fog settings saved at the start are then
 * restored. A random clip from sounds plays, and the flash event is raised when asked. The
 * component disables itself after each flash, and Flash enables it again.
 */
using UnityEngine;

public class RenderFlash : MonoBehaviour 
{
	public Color color;

	[Range(0f, 500f)]
	public float intensity;

	[Range(0f, 1f)]
	public float duration;

	public AudioClip[] sounds;

	public AnimationCurve flashCurve;
	
	protected float currentTime;
	protected bool originalFogEnabled;
	protected Color originalFogColor;
	protected float originalFogStart;

	protected bool isFlashing = false;

	public bool test;
	
	void Start () 
	{
	}
	
	public void Flash(bool launchTrigger = false)
	{

		enabled 				= true;
		isFlashing 				= true;
		currentTime 			= 0f;
		originalFogEnabled 		= RenderSettings.fog;
		originalFogColor 		= RenderSettings.fogColor;
		originalFogStart		= RenderSettings.fogStartDistance;
		RenderSettings.fog 		= true;
		RenderSettings.fogColor	= color;

		// Any index can be picked, and a null slot just plays no sound.
		int sound = Random.Range(0, sounds.Length);
		if (sounds[sound] != null)
			SoundManager.Instance.playSfx(sounds[sound]);

		if (launchTrigger)
			EventManager.TriggerOnFlash();

	}

	void Update () 
	{
		if (isFlashing)
		{
			currentTime += Time.deltaTime;

			// The start distance is the curve value times minus intensity, so a curve value of 1
			// with intensity 100 gives -100.
			RenderSettings.fogStartDistance = flashCurve.Evaluate(currentTime/duration)*-intensity;

			if (currentTime >= duration)
			{
				isFlashing = false;
				ResetValues();
				enabled = false;
			}
		}
	}

	private void ResetValues()
	{
		RenderSettings.fog 					= originalFogEnabled;
		RenderSettings.fogColor 			= originalFogColor;
		RenderSettings.fogStartDistance 	= originalFogStart;
	}
}
