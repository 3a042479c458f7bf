/*
 * Handles the whack-a-ghost minigame's visuals. InitController finds scene objects and saves the
 * current colour lookup texture. Launch swaps in the dark texture and turns off the pet's input.
 * SetState plays animations and sounds for each controller state, and Update slides the pet toward
 * its minigame spot during getReady. Stop restores the texture, clears the Ghosts animation flag,
 * cancels a pending SetBoolGhostsTrue and turns off the flash.
 */
using UnityEngine;
using System.Collections;

public class WhackAGhostVisualSetUp : AbstractMGVisualSetUp {
	
	private WhackAGhostParameters Params;
	
	public Agent actorAgent;
	public SelbevelAnimatorController animatorController;
	public AmplifyColorEffect amplifyColor;
	public Transform whackAGhostCameraTransform;
	public Transform whackAGhostSelbevelTransform;
	public Texture2D darkGradient;
	/// <summary>
	/// Saved by InitController so that Stop can restore it, so InitController must run before Stop.
	/// </summary>
	protected Texture2D normalGradient;
	
	protected RenderFlash flash;

	public AudioClip[] ggghostsSounds;
	public AudioClip scaredRunaway;
	
	void Update () {
		switch (PetLevelManager.Instance.whackAGhostGameState.Controller.WhackAGhostCurrentState) {
		case WhackAGhostController.WhackAGhostState.getReady:
			// Each frame moves a deltaTime*10 share of the remaining distance, about one sixth at
			// 60 fps, then snaps the result onto the nav mesh.
			SelbevelCollidersReference.Instance.myTransform.position = 
				SelbevelUtils.Instance.RayCastToNavMesh(Vector3.Lerp(SelbevelCollidersReference.Instance.myTransform.position, whackAGhostSelbevelTransform.position, Time.deltaTime*10f));
			break;
		case WhackAGhostController.WhackAGhostState.ghostsComing:
			break;
		case WhackAGhostController.WhackAGhostState.win:
			break;
		case WhackAGhostController.WhackAGhostState.gameover:
			break;
		case WhackAGhostController.WhackAGhostState.back:
			break;
		default:
			Debug.Log("WTF???????????");
			break;
		}
	}
	
	public override void InitController(){
		whackAGhostCameraTransform = GameObject.Find("WhackAGhostCameraTransform").transform;
		whackAGhostSelbevelTransform = GameObject.Find("WhackAGhostSelbevelTransform").transform;
		actorAgent = SelbevelCollidersReference.Instance.GetComponent<Agent>();
		amplifyColor = FindObjectOfType<AmplifyColorEffect>();
		normalGradient = amplifyColor.LutTexture;
		animatorController = FindObjectOfType<SelbevelAnimatorController>();
		flash = FindObjectOfType<RenderFlash>();
	}
	
	public override void Launch(PetLevelManager.PetGameStep lastState) {
		amplifyColor.LutTexture = darkGradient;
		actorAgent.DisableInput();
	}

	public override void Stop(PetLevelManager.PetGameStep nextState) {
		amplifyColor.LutTexture = normalGradient;
		animatorController.SetAnimationBool("Ghosts", false, string.Empty, true);
		// Cancels the Ghosts flag set scheduled 2 seconds after getReady, so it cannot turn the
		// flag back on after the game ends.
		SelbevelUtils.Instance.CancelInvoke(this, SetBoolGhostsTrue);
		flash.Flash(false);
	}
	
	void SetBoolGhostsTrue() {
		animatorController.SetAnimationBool("Ghosts", true, string.Empty, true);
	}
	
	public void SetState(WhackAGhostController.WhackAGhostState _state){
		switch (_state){
		case WhackAGhostController.WhackAGhostState.getReady:
			flash.Flash(false);
			SelbevelCollidersReference.Instance.agent.LookAtPoint(Camera.main.transform.position);
			// The Ghosts animation flag turns on 2 seconds after getReady starts.
			SelbevelUtils.Instance.Invoke(this, SetBoolGhostsTrue, 2);
			break;
		case WhackAGhostController.WhackAGhostState.ghostsComing:
			SelbevelCollidersReference.Instance.rotator.SetLookAt(Camera.main.transform.position, 5);
			// The integer form of Random.Range excludes its upper bound, so any clip in the array
			// can be picked.
			SoundManager.Instance.playSfx(ggghostsSounds[UnityEngine.Random.Range(0, ggghostsSounds.Length)]);
			break;
		case WhackAGhostController.WhackAGhostState.win:
			animatorController.DoAnimation("Win Ghosts","Fantasmas - Win");
			animatorController.SetAnimationBool("Ghosts", false, string.Empty, true);
			break;
		case WhackAGhostController.WhackAGhostState.gameover:
			animatorController.DoAnimation("Lose Ghosts","Fantasmas - Lose");
			StartCoroutine(playDelayed(scaredRunaway));
			break;
		case WhackAGhostController.WhackAGhostState.back:
			break;
		default:
			Debug.Log("WTF???????????");
			break;
		}
	}

	/// <summary>
	/// Waits half a second after the lose animation starts before playing the runaway sound.
	/// </summary>
	IEnumerator playDelayed(AudioClip clip)
	{
		yield return new WaitForSeconds(.5f);
		SoundManager.Instance.playSfx(scaredRunaway);
	}

}
