/*
 * Plays the scene-side effects of the fire-lighting minigame: moving and animating the pet and
 * running the campfire's smoke and fire particles. InitController finds the campfire, the named
 * transforms and the pet's animator, and Launch stops both particle systems. SetState is expected
 * to be called with each game state and swaps the spark and blow handlers, which play the
 * stone-smash and blow animations. Stop removes both handlers and ends the fire animation.
 */
using UnityEngine;

public class LightingFireVisualSetUp : AbstractMGVisualSetUp {
	
	protected ParticleSystem 	sparks;
	protected ParticleSystem 	smoke;
	protected ParticleSystem	fire;
	
	protected Transform 				lightingFireCameraTransform;
	protected Transform 				lightingFireSelbevelTransform;
	
	protected SelbevelAnimatorController	animatorController;	
	
	/// <summary>
	/// Source of the smoke and fire particle systems, located by InitController.
	/// </summary>
	private CampFire campfire;
	
// ************************************************************************************************** Class methods
	
	public void SetState(LightingFireController.LightingFireState _state){
		
		switch(_state){
		case LightingFireController.LightingFireState.getReady:
			
			// Moves the pet to the minigame spot with a 2.0 duration argument and turns it to face
			// the main camera.
			SelbevelCollidersReference.Instance.positionator.SetPosition(this.lightingFireSelbevelTransform.position, 2.0f, string.Empty);
			SelbevelCollidersReference.Instance.agent.LookAtPoint(Camera.main.transform.position);
			
			EventManager.OnBlow 		-= this.HandleOnBlow;
			
			this.animatorController.SetAnimationBool("Fire", true, string.Empty, true);
			
			break;
		case LightingFireController.LightingFireState.tapping:
						
			// During tapping, each spark plays the stone-smash animation.
			EventManager.OnSparkAction 	+= this.HandleOnSparkAction;
			EventManager.OnBlow 		-= this.HandleOnBlow;
			
			break;
		case LightingFireController.LightingFireState.smoking:
			
			SelbevelCollidersReference.Instance.rotator.SetLookAt(Camera.main.transform.position, 2.0f, string.Empty);	
			
			EventManager.OnSparkAction 	-= this.HandleOnSparkAction;
			// Smoking swaps spark handling for blow handling, starts the smoke and raises a
			// call-attention event on the fire object.
			EventManager.OnBlow 		+= this.HandleOnBlow;
			
			this.smoke.gameObject.SetActive(true);
			
			this.smoke.Play(true);
			
			EventManager.TriggerOnCallAtention(new EventManagerArgs(){sender = fire.gameObject});
			
			break;
		case LightingFireController.LightingFireState.lighted:	
			
			EventManager.OnSparkAction 	-= this.HandleOnSparkAction;
			EventManager.OnBlow			-= this.HandleOnBlow;
			
			// The fire only becomes visible once the state is lighted.
			this.fire.gameObject.SetActive(true);
			
			this.fire.Play(true);
				
			break;
		case LightingFireController.LightingFireState.win:
			
			// Win and lose both end the Fire animation state started in getReady.
			this.animatorController.SetAnimationBool("Fire", false, string.Empty, true);
			
			break;
		case LightingFireController.LightingFireState.lose:
			
			this.animatorController.SetAnimationBool("Fire", false, string.Empty, true);
			
			break;
		case LightingFireController.LightingFireState.back:
		
			break;
		}
	}
	
	void HandleOnBlow (EventManagerArgs obj)
	{
		this.animatorController.DoAnimation("Blow", "Hoguera - Soplar");
	}
	
	/// <summary>
	/// Needs a CampFire, a SelbevelAnimatorController and the two named transforms in the scene; if
	/// any is missing, this fails here or on first use.
	/// </summary>
	public override void InitController()
	{
		this.campfire 				= GameObject.FindObjectOfType<CampFire>();
		this.smoke					= campfire.smoke;
		this.fire					= campfire.fire;
		
		Debug.Log(campfire.name);
		
		this.lightingFireCameraTransform	 = GameObject.Find("LightingFireCameraTransform").transform;
		this.lightingFireSelbevelTransform	 = GameObject.Find("LightingFireSelbevelTransform").transform;
		
		this.animatorController				 = GameObject.FindObjectOfType<SelbevelAnimatorController>();
	}
	
	public override void Launch(PetLevelManager.PetGameStep lastState){
		
		// Both effects start stopped, so only SetState makes them visible.
		this.fire.Stop(true);
		this.smoke.Stop();
		
	}
	
	public override void Stop(PetLevelManager.PetGameStep nextState){
		
		EventManager.OnSparkAction	-= this.HandleOnSparkAction;
		EventManager.OnBlow			-= this.HandleOnBlow;
		
		this.animatorController.SetAnimationBool("Fire", false, string.Empty, true);
		
		this.smoke.Stop();
		
	}
	
	private void HandleOnSparkAction (EventManagerArgs obj)
	{
		this.animatorController.DoAnimation("StoneSmash", "Hoguera - Choque piedras");
	}
}
