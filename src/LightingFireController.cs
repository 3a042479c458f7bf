/*
 * Runs the fire-lighting minigame as a state machine whose progress value drives the other views.
 * Launch resets progress and stage and enters getReady, and the end of the countdown moves to
 * smoking. Each blow in smoking raises the stage, grants snacks and returns to tapping, where
 * spark events push progress up while Update lets it drain. The third blow lights the fire and a
 * second later sets win; a timeout while tapping or smoking loses unless a tutorial group is
 * running. Every SetState call passes the new state to the visual setup and the UI controller.
 */
using System;
using UnityEngine;

public class LightingFireController : AbstractMGController {

	public enum LightingFireState { getReady, tapping, smoking, lighted, win, lose, back };

	//Game progress
	protected LightingFireState currentState;
	/// <summary>
	/// Fill level from 0 to 1: stage 1 taps within 0.125–0.447, stage 2 within 0.544–0.873, and 1
	/// means lit.
	/// </summary>
	protected float currentProgress;
	/// <summary>
	/// Number of successful blows so far, 0 to 3.
	/// </summary>
	protected int currentStage;

	//UI and subcontroller references
	public AudioClip LogroOne;
	public AudioClip LogroTwo;
	public AudioClip LogroThree;
	private FireSoundController fireSound;
	
	//State vars
	private bool isTutorial;
	
	//aux game variables
	private LightingFireParameters parameters;
	private MiniGamesDifficulty diff;

	public LightingFireState LightingFireCurrentState {
		get { return currentState; }
	}

	public float CurrentProgress {
		get { return currentProgress; }
	}
	
	public int CurrentStage {
		get { return currentStage; }
	}

	// Use this for initialization
	void Awake () {
		isTutorial = false;
	}

	/// <summary>
	/// Must be found before Launch, since getReady switches the fire sound off.
	/// </summary>
	void OnEnable()
	{
		if(fireSound == null)
		{
			fireSound = GameObject.Find("Particle_Fire")
				.GetComponent<FireSoundController>();
		}
	}

	private void SetState(LightingFireState _state) {
		if(PetLevelManager.Instance.logStates) {
			Debug.Log("Change State of " + this.gameObject.name + " to " + _state);
		}
		currentState = _state;

		switch(currentState) {
		case LightingFireState.getReady:
			Singleton<SingletonAnalyticsManager>.Instance.TrackMinigameStarted("LightingFire");
			// Subscribed here and removed on entering tapping, so the countdown moves the game to
			// smoking once per run.
			EventManager.OnCountDownFinished += HandleOnCountDownFinished;
			fireSound.SoundOnOff(false);
			break;
		case LightingFireState.tapping:
			EventManager.OnCountDownFinished -= HandleOnCountDownFinished;
			EventManager.OnSparkAction += HandleOnSparkAction;
			EventManager.OnBlow -= HandleOnBlow;

			// Each tapping stage starts at the lower bound of its band, which Update also uses as
			// its floor.
			if(currentStage == 1) {
				currentProgress = 0.125f;
			}else if(currentStage == 2) {
                currentProgress = 0.544f;
			}
			break;
		case LightingFireState.smoking:
			EventManager.OnSparkAction -= HandleOnSparkAction;
			EventManager.OnBlow += HandleOnBlow;

			// Sets progress to the top of the band just left; at stage 0, reached from the
			// countdown, progress stays 0.
			if(currentStage == 1) {
                currentProgress = 0.447f;
			}else if(currentStage == 2) {
                currentProgress = 0.873f;
			}
			break;
		case LightingFireState.lighted:
			EventManager.OnSparkAction -= HandleOnSparkAction;
			EventManager.OnBlow -= HandleOnBlow;
			currentProgress = 1f;
			// Win follows one second after the fire lights; Unsubscriber cancels it if the game
			// stops first.
			SelbevelUtils.Instance.Invoke(this, Win, 1f);
			fireSound.SoundOnOff(true);
			break;
		case LightingFireState.win:
			break;
		case LightingFireState.lose:
			Singleton<SingletonAnalyticsManager>.Instance.TrackMinigameFailed("LightingFire");
			break;
		case LightingFireState.back:
			break;
		default:
			break;
		}

		PetLevelManager.Instance.lightingFireGameState.VisualSetUp.SetState(currentState);
		PetLevelManager.Instance.lightingFireGameState.UIController.SetState(currentState);
	}

	private void Win() {
		SetState(LightingFireState.win);
	}
	
	#region event subscription
	private void HandleOnCountDownFinished(EventManagerArgs obj) {
		SetState(LightingFireState.smoking);
	}
	
	/// <summary>
	/// Each spark adds 0.05. Without drain, stage 1 needs seven taps from 0.125 (0.475 ≥ 0.44,
	/// while six reach only 0.425), and stage 2 needs seven from 0.544 (0.894 ≥ 0.87).
	/// </summary>
	private void HandleOnSparkAction(EventManagerArgs obj) {
		if(currentState != LightingFireState.tapping) {
			return;
		}

		currentProgress += 0.05f;
		
		if(((currentProgress >= 0.44f) && (currentStage == 1)) || ((currentProgress >= 0.87f) && (currentStage == 2))) {
			SetState(LightingFireState.smoking);
		}
	}
	
	private void HandleOnBlow(EventManagerArgs obj) {
		OnBlow();
	}
	#endregion
	
	/// <summary>
	/// Blows count only in smoking; stages 1, 2 and 3 play their sound and grant 2, 4 and 6 snacks,
	/// and the third blow lights the fire instead of going back to tapping.
	/// </summary>
	private void OnBlow() {
		if(currentState == LightingFireState.smoking) {
			currentStage++;
			switch(currentStage) {
				case 1:
					SoundManager.Instance.playSfx(LogroOne, 1f, false);

					//Add snacks
					EventManager.TriggerOnSetSnack(SelbevelCollidersReference.Instance.myTransform.position, 2, true);
					break;
				case 2:
				   SoundManager.Instance.playSfx(LogroTwo, 1f, false);
                    //Add snacks
					EventManager.TriggerOnSetSnack(SelbevelCollidersReference.Instance.myTransform.position, 4, true);
					break;
				case 3:
					SoundManager.Instance.playSfx(LogroThree, 1f, false);
					//Add snacks
                    EventManager.TriggerOnSetSnack(SelbevelCollidersReference.Instance.myTransform.position, 6, true);
					break;
				default:
					break;
             }

			if(currentStage == 3) {
				SetState(LightingFireState.lighted);
			}else {
				SetState(LightingFireState.tapping);
			}
		}
	}

	/// <summary>
	/// A difficulty set on the game manager overrides the mission index. In world 1, missions below
	/// 57 are Easy, 57 to 85 Normal and above 85 Hard, so mission 60 is Normal; every other world
	/// is Normal.
	/// </summary>
	private MiniGamesDifficulty getDifficultyByMissionIndex(int missionIndex) {
		if((Singleton<GameManager>.Instance.CurrentDifficult != MiniGamesDifficulty.None)) {
			return Singleton<GameManager>.Instance.CurrentDifficult;
		}

		if(Singleton<GameManager>.Instance.actualScene.worldIndex == 1){
			if(missionIndex < 57) {
				return MiniGamesDifficulty.Easy;
			}else {
				if(missionIndex >= 57 && missionIndex <= 85) {
					return MiniGamesDifficulty.Normal;
				}else {
					return MiniGamesDifficulty.Hard;
				}
			}
		}else {
			return MiniGamesDifficulty.Normal;
		}
	}

	#region Other Methods
	/// <summary>
	/// Reward for the difficulty chosen in Launch: 10, 30 or 60, and 30 for anything else.
	/// </summary>
	public int getReward() {
		switch(diff) {
		case MiniGamesDifficulty.Easy:
			return 10;
		case MiniGamesDifficulty.Normal:
			return 30;
		case MiniGamesDifficulty.Hard:
			return 60;
		default:
			return 30;
		}
	}
	
	public void CompleteMission() {
		if(Singleton<MissionManager>.Instance.CurrentMission.Type == MissionType.Game && Singleton<MissionManager>.Instance.CurrentMission.MissionGameType == GameType.Fire){
			Singleton<MissionManager>.Instance.CompleteMission(null);
		}
	}
	#endregion
	
	#region Main logic
	public override void InitController() {
		parameters = PetLevelManager.Instance.lightingFireGameState.Parameters;
	}
	
	public override void Launch(PetLevelManager.PetGameStep lastState) {
		// getReady runs before the difficulty and parameters are set, and progress and stage are
		// reset only afterwards.
		SetState(LightingFireState.getReady);
		
		EventManager.OnTimeOut += HandleOnTimeOut;
		
		diff = getDifficultyByMissionIndex(Singleton<MissionManager>.Instance.CurrentMissionIndex);
		
		if(diff == MiniGamesDifficulty.Easy) {
			parameters.currentDifficulty = parameters.difficultyEasy;
			parameters.currentTime = parameters.easyTime;
		}else if(diff == MiniGamesDifficulty.Normal) {
			parameters.currentDifficulty = parameters.difficultyNormal;
			parameters.currentTime = parameters.normalTime;
		}else if(diff == MiniGamesDifficulty.Hard) {
			parameters.currentDifficulty = parameters.difficultyHard;
			parameters.currentTime = parameters.hardTime;
		}
		
		currentProgress = 0.0f;
		currentStage = 0;

		Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
		Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;
	}

	private void HandleOnTimeOut(EventManagerArgs obj) {
		if(currentState == LightingFireState.tapping || currentState ==  LightingFireState.smoking) {
			if(!isTutorial){
				SetState(LightingFireState.lose);
			}
		}
	}

	private void HandleOnStartGroupTutorialEvent(int obj) {
		isTutorial = true;
	}
	
	/// <summary>
	/// Finishing a tutorial group wins the game directly, whatever the current state.
	/// </summary>
	private void HandleOnFinishGroupTutorialEvent(int obj) {
		isTutorial = false;
		Win();
	}

	public override void Stop(PetLevelManager.PetGameStep nextState) {
		Unsubscriber();
	}

	#region unsubscribers
	private void OnDestroy() {
		Unsubscriber();
	}

	private void Unsubscriber() {

		EventManager.OnSparkAction -= HandleOnSparkAction;
		EventManager.OnBlow -= HandleOnBlow;
		EventManager.OnCountDownFinished -= HandleOnCountDownFinished;
		EventManager.OnTimeOut -= HandleOnTimeOut;

		if(Singleton<TutorialManager>.Instance != null){
			Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
			Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
		}

		if(SelbevelUtils.Instance != null){
			SelbevelUtils.Instance.CancelInvoke(this, Win);
		}
	}
	#endregion
	#endregion
	
	/// <summary>
	/// Nothing advances while the game is paused with timeScale 0.
	/// </summary>
	private void Update() {
		if(Time.timeScale == 0) {
			return;
		}

		switch(LightingFireCurrentState) {
		case LightingFireState.getReady:
			break;
		case LightingFireState.tapping:
			if(currentProgress > 0.0f){
				if(CurrentStage <= 2) {
					// Progress drains by currentDifficulty per second and is clamped to the
					// current band, so it never falls below the stage start. At Normal (0.2), one
					// idle second costs four sparks' worth.
					currentProgress -= Time.deltaTime * parameters.currentDifficulty;
					
					if(CurrentStage < 2){
						currentProgress = Mathf.Clamp(currentProgress, 0.125f, 0.447f);
					}else if(CurrentStage == 2) {
						currentProgress = Mathf.Clamp(currentProgress, 0.544f, 0.873f);
					}
				}
			}
			break;
		case LightingFireState.smoking:
			// The B key triggers the same blow handling as the blow event.
			if(Input.GetKeyDown(KeyCode.B)){
				HandleOnBlow(null);
			}
			break;
		case LightingFireState.lighted:
			break;
		case LightingFireState.win:
			break;
		case LightingFireState.lose:
			break;
		case LightingFireState.back:
			break;
		default:
			break;
		}
	}
}
