/*
 * Drives the transition from the current step to a target mini game: the agent walks to a target
 * point while the main camera eases toward that mini game's camera pose. InitController builds
 * per-step lookup tables from named scene objects and parks the camera at the MovingAround pose,
 * and SetNextStep records the target. Launch picks the target transforms, subscribes to the
 * agent-done event and enters the start state. Update then advances the camera each frame until
 * the blend is complete and the agent is done. Stop unsubscribes and releases unused assets.
 */
using UnityEngine;
using System.Collections.Generic;


public class MovingToMiniGameController : AbstractMGController {

	public enum MovingToMiniGameState  {start}
	
	protected MovingToMiniGameState currentState;
	protected Agent myAgent;
	/// <summary>
	/// Fraction of the blend covered per second; a value of 0.5 makes the camera take two seconds.
	/// </summary>
	public float transitionSpeed = 0.5f;
	
	/// <summary>
	/// Filled by LoadTransformData. A value is null when the named scene object is absent.
	/// </summary>
	protected Dictionary<PetLevelManager.PetGameStep , Transform > selbevelTransforms;
	protected Dictionary<PetLevelManager.PetGameStep , Transform > cameraTransforms;
	protected PetLevelManager.PetGameStep miniGame;
	protected Transform SelbevelTransform;
	protected Transform CameraTransform;
	private PetLevelManager.PetGameStep myLastState;

	/// <summary>
	/// Set by the agent-done event, or directly by PrepareTransition. The transition ends only when
	/// this flag is true and the camera blend is complete.
	/// </summary>
	private bool agentIsDone = false;
	private CameraController controller;
	protected Vector3 cameraDirectionMovement;
	protected Vector3 cameraOriginPos;
	protected Quaternion cameraOriginRot;
	protected float cameraOriginFov;
	protected float toDistance;
	public AnimationCurve movementCurve;
	#region publics

	public MovingToMiniGameState MovingToMiniGameCurrentState {
		get {
			return currentState;
		}
	}
	#endregion

	/// <summary>
	/// Entering start captures the camera origin and sends the agent off. It must therefore run
	/// after Launch has set SelbevelTransform and CameraTransform.
	/// </summary>
	private void SetState(MovingToMiniGameState  _state){

		if(PetLevelManager.Instance.logStates)
			Debug.Log("Change State of "+gameObject.name+" to "+_state);

		currentState = _state;

		switch(currentState){
			case MovingToMiniGameState.start :
			{
				PrepareTransition();
			}
				break;
		}

	}

	public void SetNextStep(PetLevelManager.PetGameStep nextStep){
		if (PetLevelManager.Instance.logStates)
			Debug.Log ("Set minigame as " + nextStep.ToString ());
		miniGame = nextStep;

	}

	private Transform getTransformForObject(string name){
		GameObject go = GameObject.Find(name);
		if(go == null)
			return null;
		return go.transform;
	}
	
	/// <summary>
	/// Rebuilds both tables from scratch on each call, so repeated calls never hit duplicate-key
	/// errors from Add. Steps not listed here, such as TouchObject and NotSet, have no entry.
	/// </summary>
	private void LoadTransformData() {
		//Selbevel transforms
		selbevelTransforms = new Dictionary<PetLevelManager.PetGameStep, Transform>();

		selbevelTransforms.Add(PetLevelManager.PetGameStep.BarrelsMG, getTransformForObject("BarrelsSelbevelTransform"));
		selbevelTransforms.Add(PetLevelManager.PetGameStep.LightingFireMG, getTransformForObject("LightingFireSelbevelTransform"));
		selbevelTransforms.Add(PetLevelManager.PetGameStep.WhackAGhostMG, getTransformForObject("WhackAGhostSelbevelTransform"));
		selbevelTransforms.Add(PetLevelManager.PetGameStep.FindingSelbevelMG, getTransformForObject("FindingSelbevelSelbevelTransform"));
		selbevelTransforms.Add(PetLevelManager.PetGameStep.MovingAround, getTransformForObject("MovingAroundSelbevelTransform"));
		selbevelTransforms.Add(PetLevelManager.PetGameStep.Costume, getTransformForObject("CostumeSelbevelTransform"));
		selbevelTransforms.Add(PetLevelManager.PetGameStep.ShootingMG, getTransformForObject("ShootingSelbevelTransform"));
		selbevelTransforms.Add(PetLevelManager.PetGameStep.CactusMG, getTransformForObject("CactusSelbevelTransform"));
		selbevelTransforms.Add(PetLevelManager.PetGameStep.PumpWaterMG, getTransformForObject("PumpSelbevelTransform"));
		selbevelTransforms.Add(PetLevelManager.PetGameStep.HorseshoeMG, getTransformForObject("HorseshoeSelbevelTransform"));
		
		//Camera transforms
		
		cameraTransforms = new Dictionary<PetLevelManager.PetGameStep, Transform>();
		cameraTransforms.Add(PetLevelManager.PetGameStep.BarrelsMG, getTransformForObject("BarrelsCameraTransform"));
		cameraTransforms.Add(PetLevelManager.PetGameStep.LightingFireMG, getTransformForObject("LightingFireCameraTransform"));
		cameraTransforms.Add(PetLevelManager.PetGameStep.WhackAGhostMG, getTransformForObject("WhackAGhostCameraTransform"));
		cameraTransforms.Add(PetLevelManager.PetGameStep.FindingSelbevelMG, getTransformForObject("FindingSelbevelCameraTransform"));
		cameraTransforms.Add(PetLevelManager.PetGameStep.MovingAround, getTransformForObject("MovingAroundCameraTransform"));	
		cameraTransforms.Add(PetLevelManager.PetGameStep.Costume, getTransformForObject("CostumeCameraTransform"));
		cameraTransforms.Add(PetLevelManager.PetGameStep.ShootingMG, getTransformForObject("ShootingCameraTransform"));
		cameraTransforms.Add(PetLevelManager.PetGameStep.CactusMG, getTransformForObject("CactusCameraTransform"));
		cameraTransforms.Add(PetLevelManager.PetGameStep.PumpWaterMG, getTransformForObject("PumpCameraTransform"));
		cameraTransforms.Add(PetLevelManager.PetGameStep.HorseshoeMG, getTransformForObject("HorseshoeCameraTransform"));
	}

	/// <summary>
	/// The indexer throws KeyNotFoundException for a step that has no entry.
	/// </summary>
	public Transform GetCameraTransformForState(PetLevelManager.PetGameStep state) {
		return cameraTransforms [state];
	}
	
	public Transform GetSelbevelTransformForState(PetLevelManager.PetGameStep state) {
		return selbevelTransforms [state];
	}

	#region AbstractMGController implementation
	public override void InitController () {

		myAgent = SelbevelCollidersReference.Instance.GetComponent<Agent>();
		LoadTransformData ();
		// Needs LoadTransformData to run first, because it reads the MovingAround camera entry.
		Camera.main.transform.position = cameraTransforms [PetLevelManager.PetGameStep.MovingAround].position;
		Camera.main.transform.rotation = cameraTransforms [PetLevelManager.PetGameStep.MovingAround].rotation;
	}
	
	public override void Launch (PetLevelManager.PetGameStep lastState) {

		if (miniGame == PetLevelManager.PetGameStep.NotSet)
			Debug.LogError("Siguiente minijuego no seteado. Setear antes de lanzar");

		if(PetLevelManager.Instance.isMinigameOnThisWorld(lastState)){
			EventManager.TriggerOnExitMinigame(null);
		}
		myLastState = lastState;

		// The handler is added here and removed in Stop, so each Launch needs a matching Stop or a
		// second handler is attached.
		EventManager.OnAgentDone += HandleOnAgentDone;
		agentIsDone = false;
		myAgent.DisableInput();

		myAgent.SetCenterEnabled(false);

		PetLevelManagerEventArgs eventArgs = new PetLevelManagerEventArgs();
		eventArgs.nextStep = miniGame;

		// TouchObject takes its poses from its own state. MovingAround targets the agent's current
		// transform, so the agent stays where it is unless PrepareTransition picks another point.
		// Every other step reads both tables.
		if(miniGame == PetLevelManager.PetGameStep.TouchObject){
			SelbevelTransform = PetLevelManager.Instance.touchObjectState.getSelbevelTransform();
			CameraTransform = PetLevelManager.Instance.touchObjectState.getCameraTransform ();
		}
		else if(miniGame == PetLevelManager.PetGameStep.MovingAround){
			SelbevelTransform = SelbevelCollidersReference.Instance.myTransform;
			CameraTransform = cameraTransforms[miniGame];
		}else{
			SelbevelTransform = selbevelTransforms[miniGame];
			CameraTransform = cameraTransforms[miniGame];
		}

		EventManager.TriggerOnTransitionStart(eventArgs);
		SetState (MovingToMiniGameState.start);
	}
	
	public override void Stop (PetLevelManager.PetGameStep nextState) {
		agentIsDone = false;
		// The centre setting, turned off in Launch, is restored only when the next step is
		// MovingAround.
		if (nextState == PetLevelManager.PetGameStep.MovingAround) {
			myAgent.SetCenterEnabled (true);
		} 
		EventManager.OnAgentDone -= HandleOnAgentDone;


		// Mirrors the exit-minigame event raised in Launch.
		if (PetLevelManager.Instance.isMinigameOnThisWorld (nextState)) {
			EventManager.TriggerOnEnterMinigame (null);
		} 

		UnloadUnusedAssets ();
	}

	private void UnloadUnusedAssets(){
		Debug.Log ("UNLOAD UNUSED ASSETS");
		if (UIController.Instance != null && UIController.Instance.panel != null) {
			UIController.Instance.panel.Refresh();
		}

		Resources.UnloadUnusedAssets ();
	}
	#endregion

	void HandleOnAgentDone (EventManagerArgs obj)
	{

		Debug.Log ("AGentDoneeeeee");
		agentIsDone = true;
	}

	private void PrepareTransition(){

		cameraOriginPos = Camera.main.transform.position;
		cameraOriginRot = Camera.main.transform.rotation;

		cameraOriginFov = Camera.main.fieldOfView;
		toDistance = 0;
		controller = Camera.main.GetComponent<CameraController>();
		Debug.Log (miniGame.ToString ());
		// When coming back from CactusMG to MovingAround, the agent walks to the MovingAround
		// scene point instead of staying at its own transform. Otherwise it walks to the navmesh
		// point under SelbevelTransform. The exception is a transition from TouchObject or toward
		// FindingSelbevelMG: then the agent does not move and is marked done at once, so only the
		// camera decides when the transition ends.
		if(myLastState == PetLevelManager.PetGameStep.CactusMG && miniGame == PetLevelManager.PetGameStep.MovingAround) {
			myAgent.SetDestination(SelbevelUtils.Instance.RayCastToNavMesh(selbevelTransforms[miniGame].position), false);
		} else if(myLastState != PetLevelManager.PetGameStep.TouchObject && miniGame != PetLevelManager.PetGameStep.FindingSelbevelMG) {
			myAgent.SetDestination(SelbevelUtils.Instance.RayCastToNavMesh(SelbevelTransform.position), false);
		} else {
			agentIsDone = true;
		}
	}
	
	private void UpdateCameraTransitioning(){

		// Example: at 60 frames per second with a speed of 0.5, each frame adds about 0.0083. The
		// value reaches 0.5 after one second and clamps at 1 after two.
		toDistance += Time.deltaTime * transitionSpeed; 
		toDistance = Mathf.Clamp01(toDistance);

		Camera.main.transform.rotation = Quaternion.Lerp(cameraOriginRot,CameraTransform.rotation,toDistance);
		Camera.main.fieldOfView = Mathf.Lerp (cameraOriginFov, LevelConfig.Instance.defaultFov, toDistance) ;

		// After TouchObject or a mini game, the camera keeps its starting x and moves only in y
		// and z toward the target.
		if (myLastState != PetLevelManager.PetGameStep.TouchObject && !SelbevelUtils.Instance.isMiniGame(myLastState))
        {
			controller.SetTransformPosition(Vector3.Lerp(cameraOriginPos , CameraTransform.position, movementCurve.Evaluate(toDistance)));
		} else {
			controller.SetTransformPosition(Vector3.Lerp(cameraOriginPos, new Vector3(cameraOriginPos.x, CameraTransform.position.y, CameraTransform.position.z ), movementCurve.Evaluate(toDistance)));
		}
        
        // This event is raised on every frame for as long as both conditions hold.
        if (toDistance >= 1 && agentIsDone)
            EventManager.TriggerOnTransitionEnded(new PetLevelManagerEventArgs() { nextStep = miniGame });
	}
	
#region update
	void Update (){
		// The blend stops while time is paused. Because deltaTime is scaled, progress follows game
		// time.
		if(Time.timeScale == 0)
			return;

		// Reads the state through the level manager's movingToMGState controller, not through this
		// instance's own field.
		switch(PetLevelManager.Instance.movingToMGState.Controller.MovingToMiniGameCurrentState)
		{
			case MovingToMiniGameState.start:
			{
				UpdateCameraTransitioning();
			}
			break;
			
			default:
			{
				Debug.Log("WTF???????????");
			}
			break;
			
		}
	}
#endregion
}
