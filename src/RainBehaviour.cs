/*
 * Cycles the level between calm and rain on two timers and fades fog, drop particles and rain
 * audio between the two looks. Awake copies the particle systems from LevelConfig and zeroes the
 * drop cap, or disables the component when rain is off. When a phase runs out, Update flips
 * IsRaining, which raises the rain event, and SetActiveRain starts a transition and starts or
 * stops repeating thunder. StopTransitioning applies the final values and, on calm, hides the rain
 * particles and fades the rain sound. A level transition start forces calm, its end disables the
 * component, and starting to move around enables it again.
 */
using UnityEngine;

public class RainBehaviour : MonoBehaviour 
{
	protected ParticleSystem[]	particles;
	protected ParticleSystem 	dropParticle;
	
	public int maxDrop;
	
	public float rainDuration			= 5f;
	public float calmDuration			= 5f;
	public float transitionLength		= 1.5f;

	public Color calmFogColor;
	public Color rainFogColor;

	public float calmFogStart;
	public float rainFogStart;

	private float currentTransition;
	public bool isRaining;
	
	
	public RenderFlash 	flash;
	public EnvironmentActorController.ScaryLevel thunderScaryLevel = EnvironmentActorController.ScaryLevel.Scary;
	public float		thunderFrequency = 12f;
	
	public AudioClip	RainSound;
	[Range(0,1)]
	public float		rainVolume;
	public AudioClip[]	ThunderSounds;
	
	public bool 	IsRaining 
	{
		get
		{ 
			return isRaining;
		}

		set
		{
			// Setting through the property raises OnRain, while writing isRaining directly would
			// not.
			isRaining = value;
			EventManager.TriggerOnRain(value);
		}
	}

	public bool isTransitioning;
	private float timer;

	void Awake()
	{
		if (!LevelConfig.Instance.rainEnabled)
		{
			enabled = false;
			return;
		}

		particles  = new ParticleSystem[LevelConfig.Instance.rainParticles.Length];
		for (int i = 0; i < LevelConfig.Instance.rainParticles.Length; i++)
		{
			particles[i] = LevelConfig.Instance.rainParticles[i];
		}
		dropParticle = LevelConfig.Instance.dropParticle;

		// The configured cap is saved as the full-rain target before it is zeroed.
		maxDrop = dropParticle.maxParticles;

		dropParticle.maxParticles = 0;
	}
	
	void Start () 
	{
		dropParticle.gameObject.SetActive(true);
		EventManager.OnStartMovingAround += HandleOnStartMovingAround;
		EventManager.OnTransitionStart += HandleOnTransitionStart;
		EventManager.OnTransitionEnded += HandleOnTransitionEnded;
	}

	void OnDestroy()
	{
		EventManager.OnStartMovingAround -= HandleOnStartMovingAround;
		EventManager.OnTransitionStart -= HandleOnTransitionStart;
		EventManager.OnTransitionEnded -= HandleOnTransitionEnded;
	}

	private void HandleOnStartMovingAround (PetLevelManagerEventArgs obj)
	{
		enabled = true;
	}

	private void HandleOnTransitionStart (PetLevelManagerEventArgs obj)
	{
		enabled 						= true;
		timer 							= 0f;
		// Forcing calm also starts a calm transition, which fades any rain out.
		IsRaining						= false;
		SetActiveRain(false);
	}
	
	private void HandleOnTransitionEnded (PetLevelManagerEventArgs obj)
	{	
		enabled = false;
		// Ending the level transition applies the end values at once.
		StopTransitioning();
	}

	void Thunder()
	{
		flash.Flash(true);
		// Reseeds the global Random from the clock before it picks a thunder sound.
		Random.seed = (int)System.DateTime.Now.Ticks;
		SoundManager.Instance.playSfx(ThunderSounds[Random.Range(0, ThunderSounds.Length)]);

		ScaryEventArgs eventArgs = new ScaryEventArgs(this.gameObject, thunderScaryLevel);
		EventManager.TriggerOnScare(eventArgs);
	}
	
	void  Update ()
	{
		timer += Time.deltaTime;
		
		if (IsRaining)
		{
			// Phases last rainDuration and then calmDuration, so with both defaults at 5 the
			// weather flips just after every 5 seconds.
			if (timer > rainDuration)
			{
				timer 		= 0f;
				IsRaining 	= false;
				SetActiveRain(false);
			}
		}
		else
		{
			if (timer > calmDuration)
			{
				timer 		= 0f;
				IsRaining 	= true;
				SetActiveRain(true);
			}
		}

		if (isTransitioning)
		{
			currentTransition += Time.deltaTime;
			// Lerping from the current value with a growing t eases the fog toward the target and
			// reaches it when t hits 1.
			RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, isRaining?rainFogColor:calmFogColor, currentTransition/transitionLength);
			RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, isRaining?rainFogStart:calmFogStart, currentTransition/transitionLength);

			if (IsRaining)
				dropParticle.maxParticles = Mathf.FloorToInt(Mathf.Lerp(0, maxDrop, currentTransition/transitionLength));
			else
				dropParticle.maxParticles = Mathf.FloorToInt(Mathf.Lerp(maxDrop, 0, currentTransition/transitionLength));

			if (currentTransition/transitionLength >= 1.0f)
				StopTransitioning();



		}
		
	}
	
	private void SetActiveRain(bool rain)
	{
		StartTransitioning();

		if (rain)
		{
			// The first thunder comes after thunderFrequency seconds, then another every
			// thunderFrequency seconds while it rains.
			InvokeRepeating("Thunder", thunderFrequency, thunderFrequency);
		}
		else
		{
			CancelInvoke("Thunder");
		}
	}

	private void StartTransitioning()
	{
		isTransitioning = true;
		currentTransition = 0f;
		
		// IsRaining must already hold the new phase here, so callers set it before SetActiveRain.
		if (IsRaining)
		{
			SoundManager.Instance.playSfx(RainSound, rainVolume, true);
			foreach (ParticleSystem p in particles)
			{
				p.gameObject.SetActive(true);
			}
		}
	}

	private void StopTransitioning()
	{
		isTransitioning = false;
		
		if(!IsRaining)
		{
			foreach (ParticleSystem p in particles)
			{
				p.gameObject.SetActive(false);
			}
			
			if(SoundManager.Instance.SfxIsPlaying(RainSound))
			{
				
				// The rain source's volume and pitch fade to zero over one second instead of
				// stopping at once.
				iTween.AudioTo(SoundManager.Instance.gameObject,iTween.Hash ("name", "RainFade", "audiosource", 
				                    												 SoundManager.Instance.getPlayingSfxSource(RainSound), 
				                    												 "volume", 0, 
				                    												 "pitch", 0, 
				                    												 "time", 1, 
				                    												 "delay", 0, 
				                    												 "easetype", iTween.EaseType.linear, 
				                    												 "looptype", iTween.LoopType.none));
			}

			RenderSettings.fogColor = calmFogColor;
			RenderSettings.fogStartDistance = calmFogStart;

			dropParticle.maxParticles = 0;

		}
		else
		{
			RenderSettings.fogColor = rainFogColor;
			RenderSettings.fogStartDistance = rainFogStart;

			dropParticle.maxParticles = maxDrop;
		}
	}
	
}
