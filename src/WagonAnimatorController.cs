/*
 * Controls a mine wagon. It picks one of four variants from the current mission index and copies
 * that variant's animation and trigger names onto the interactive object. It also sets the
 * animator "Option" int, and WagonOut plays the matching sound. It also plays explosion and spark
 * particles, raises the mine explosion event, and hides itself when a transition leads to the
 * CactusMG step.
 */
using UnityEngine;


public class WagonAnimatorController : AnimatorController 
{
	public InteractiveObject myInteractiveObject;
	public AudioClip diamondSound, tntSound, minerSound, spookySound;
	public string[] animations;
	public string[] selbevelTriggers;
	public string[] selbevelAnimations;
	
	
	/// <summary>
	/// The chosen variant, from 0 to 3. It stays 0 until ConfigureInteractiveObject runs, so
	/// WagonOut plays the diamond sound by default.
	/// </summary>
	protected int index = 0;
	
	/// <summary>
	/// Alternation flag for ordinary missions. Because it starts false, the first result is 2.
	/// </summary>
	protected bool oscilator = false;
	/// <summary>
	/// Cycle counter for missions 90 and above, kept between 0 and 3.
	/// </summary>
	protected int oscilator2ForTest = 0;
	
	public ParticleSystem explosion;
	public ParticleSystem[] sparks;
	
	private void Start()
	{
		EventManager.OnTransitionStart += HandleOnTransitionStart;	
	}

	void HandleOnTransitionStart (PetLevelManagerEventArgs obj)
	{
		if(obj.nextStep == PetLevelManager.PetGameStep.CactusMG)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
		}
	}
	
	void OnDestroy ()
	{
		EventManager.OnTransitionStart -= HandleOnTransitionStart;
	}
	
	
	
	private void Explosion()
	{
		explosion.Play(true);
		
		// Passes this wagon as the event source. VultureAnimatorController listens for this event.
		ShakeEventArgs mmm = new ShakeEventArgs(this.gameObject, 0.0025f, 0.08f);
		
		EventManager.TriggerOnMineExplosion(mmm);
	}
	
	private void Sparks()
	{	
		foreach (ParticleSystem sparkingParticle in sparks) {
			sparkingParticle.Play(true);
		}
		
		

	}
	
	private void StopSparks()
	{
		foreach (ParticleSystem sparkingParticle in sparks) {
			sparkingParticle.Stop(true);
		}

	}
	
	
	private void ConfigureInteractiveObject()
	{
		// Missions 20, 76, 65 and 87 map to 1, 3, 2 and 2. Missions of 90 and above cycle 0, 1, 2,
		// 3 and repeat. Every other mission alternates 2, 0, 2 and so on.
		if(Singleton<MissionManager>.Instance.CurrentMissionIndex == 20)
		{
			index = 1;
		}
		else if(Singleton<MissionManager>.Instance.CurrentMissionIndex == 76)
		{
			index = 3;
		}
		else if(Singleton<MissionManager>.Instance.CurrentMissionIndex == 65)
		{
			index = 2;	
		}else if(Singleton<MissionManager>.Instance.CurrentMissionIndex == 87)
		{
			index = 2;	
		}
		else if(Singleton<MissionManager>.Instance.CurrentMissionIndex >= 90)
		{
			switch(oscilator2ForTest){
			case 0:
				index = oscilator2ForTest;
				oscilator2ForTest++;
				break;
			case 1:
				index = oscilator2ForTest;
				oscilator2ForTest++;
				break;
			case 2:
				index = oscilator2ForTest;
				oscilator2ForTest++;
				break;
			case 3:
				index = oscilator2ForTest;
				oscilator2ForTest = 0;
				break;
			default:
				Debug.Log("ERROR: Indice de animacion mina fuera de rango");
				break;
			}
		}
		else
		{
			if(oscilator)
			{
				index = 0;
				oscilator = !oscilator;
			}
			else
			{
				index = 2;
				oscilator = !oscilator;
			}
		}
		
		// animations, selbevelAnimations and selbevelTriggers must each hold at least four entries,
		// since index reaches 3.
		myInteractiveObject.objectNameAnim = animations[index];
		// Must match the "Move" trigger that WagonOut fires.
		myInteractiveObject.objectTriggerAnim = "Move";
		
		myInteractiveObject.endAnimation = selbevelAnimations[index];
		myInteractiveObject.triggerName = selbevelTriggers[index];
		
		SetAnimationInt("Option",index);
	}
	
	public void SetRandomAnim()
	{
		ConfigureInteractiveObject();
	}
	
	public void WagonOut()
	{
		DoAnimation("Move", string.Empty);
		
		// Picks the sound from the index set by the last call to ConfigureInteractiveObject.
		if(index == 0)
		{
			SoundManager.Instance.playSfx(diamondSound);
		}
		else if(index == 1)
		{
			SoundManager.Instance.playSfx(minerSound);
		}
		else if(index == 2)
		{
			SoundManager.Instance.playSfx(tntSound);
		}
		else if(index == 3)
		{
			SoundManager.Instance.playSfx(spookySound);
		}
	}
	
	
}
