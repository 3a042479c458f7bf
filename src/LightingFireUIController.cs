/*
 * Runs the on-screen interface of a fire-lighting minigame and reads its progress, stage and
 * reward from the level manager's game-state controller instead of keeping them here.
 * InitController caches the controller, Launch builds the UI and subscribes to input, event and
 * tutorial callbacks, and SetState is expected to be called for every game state to switch widgets
 * and per-phase subscriptions. Tapping sends sparks, smoking asks for a swipe in a random
 * direction that sends a blow, and win or lose schedule an end screen after 2 s. Button clicks
 * record the next step, which is launched when a popup closes, and Stop or OnDestroy remove every
 * handler.
 */
using UnityEngine;

public class LightingFireUIController : AbstractMGUIController {
	
	/// <summary>
	/// Assigned only when InitializeUI creates the UI object, so every method that touches widgets
	/// depends on that path having run.
	/// </summary>
	protected LightingFireReferenceUI			lightingFireUI;
	private LightingFireController 				lightingFireController;
	private LightingFireVisualSetUp				lightingFireVisualSetUp;
	/// <summary>
	/// True from a tutorial group's start until its finish; while set, the lose state does not
	/// schedule the game-over screen.
	/// </summary>
	private bool								hasTutorial;
	
	/// <summary>
	/// Minimum seconds between taps that count; with 0.1, taps at 1.00 s and 1.05 s give one spark,
	/// and a tap at 1.12 s gives a second.
	/// </summary>
	[Range(0, 0.5f)]
	public float tapCoolDownTime = 0.1f;
	
	public enum SwipeDirection{ Up, Down, Right, Left, None }
	
	/// <summary>
	/// Picked at random on entering smoking; HandleDrag only answers swipes in this direction.
	/// </summary>
	private SwipeDirection currentDirection;
	/// <summary>
	/// Time.timeSinceLevelLoad of the last accepted tap; it starts at 0, so no tap counts during
	/// the first tapCoolDownTime seconds of the level.
	/// </summary>
	private float		   lastTapTime;
	/// <summary>
	/// Written by HandleUIClick and read by HandleOnPopUpClosed, so a button click must come before
	/// the popup-closed event.
	/// </summary>
	private PetLevelManager.PetGameStep _nextStep;
	
// ************************************************************************************************** Class methods
	
	void Awake(){
		hasTutorial = false;	
	}
	
	// Update is called once per frame
	void Update () {
		
		// A paused game (timeScale zero) skips the progress refresh.
		if(Time.timeScale == 0){return;}
		
		switch(lightingFireController.LightingFireCurrentState){
		case LightingFireController.LightingFireState.getReady:
						
			break;
		case LightingFireController.LightingFireState.tapping:
			
			// While tapping, the bar is polled every frame in addition to the refresh on each
			// spark.
			this.UpdateProgressbar(PetLevelManager.Instance.lightingFireGameState.Controller.CurrentProgress);
			
			break;
		case LightingFireController.LightingFireState.smoking:	
			
			break;
		case LightingFireController.LightingFireState.lighted:	
			
			break;
		case LightingFireController.LightingFireState.win:
			
			break;
		case LightingFireController.LightingFireState.back:
		
			break;

		}
		
	}
	
	/// <summary>
	/// Shows only the arrow for the given direction without hiding the others; None hides all four,
	/// and HandleOnAnimationEnded also hides an arrow after its swipe animation.
	/// </summary>
	private void ConfigureSwipeDirectionFromDirection(SwipeDirection dir){
		
		if(dir == SwipeDirection.Up){
			
			lightingFireUI.arrowUp.SetActive(true);
			
		}else if(dir == SwipeDirection.Down){
			
			lightingFireUI.arrowDown.SetActive(true);
			
		}else if(dir == SwipeDirection.Left){
			
			lightingFireUI.arrowLeft.SetActive(true);
			
		}else if(dir == SwipeDirection.Right){
			
			lightingFireUI.arrowRight.SetActive(true);
			
		}else{

			lightingFireUI.arrowUp.SetActive(false);
			lightingFireUI.arrowDown.SetActive(false);
			lightingFireUI.arrowLeft.SetActive(false);
			lightingFireUI.arrowRight.SetActive(false);
			
		}
	}

	/// <summary>
	/// Lights the first stage dots out of three, e.g. stage 2 turns on dots 0 and 1 and turns off
	/// dot 2; values outside 0 to 3 leave the dots as they were.
	/// </summary>
	private void ConfigureStageDots(int stage){
		
		Debug.Log("Configure dots "+stage);
		
		if(stage == 0){
			
			lightingFireUI.greenDots[0].SetActive(false);
			lightingFireUI.greenDots[1].SetActive(false);
			lightingFireUI.greenDots[2].SetActive(false);
			
		}else if(stage == 1){
			
			lightingFireUI.greenDots[0].SetActive(true);
			lightingFireUI.greenDots[1].SetActive(false);
			lightingFireUI.greenDots[2].SetActive(false);
			
		}else if(stage == 2){
			
			lightingFireUI.greenDots[0].SetActive(true);
			lightingFireUI.greenDots[1].SetActive(true);
			lightingFireUI.greenDots[2].SetActive(false);
			
		}else if(stage == 3){
			
			lightingFireUI.greenDots[0].SetActive(true);
			lightingFireUI.greenDots[1].SetActive(true);
			lightingFireUI.greenDots[2].SetActive(true);
						
		}
		
	}
	
	/// <summary>
	/// Update dereferences lightingFireController, so this must run before the first Update of an
	/// enabled instance.
	/// </summary>
	public override void InitController()
	{
		lightingFireController		 = PetLevelManager.Instance.lightingFireGameState.Controller;
		lightingFireVisualSetUp		 = PetLevelManager.Instance.lightingFireGameState.VisualSetUp; 
	}

	
	/// <summary>
	/// Creates the UI only while UIController holds none; the progress bar, win UI and back button
	/// start hidden until SetState shows them.
	/// </summary>
	private void InitializeUI(){

		if(UIController.Instance.lightingFireUI == null)
		{
			UIController.Instance.lightingFireUI = Instantiate(
				UIReferences.LoadUI(UIReferences.lightingFire)) as GameObject;
			
			UIController.Instance.AttachUI(UIController.Instance.lightingFireUI);
			
			lightingFireUI = UIController.Instance.lightingFireUI.GetComponent<LightingFireReferenceUI>();
			
			UIController.Instance.lightingFireUI.SetActive(true);
			
			lightingFireUI.progressBar.gameObject.SetActive(false);
			
			lightingFireUI.winUI.SetActive(false);
			lightingFireUI.backButton.SetActive(false);
			
		}	
	}
	
	private void DestroyUI(){
		// Once Unity completes the destroy, the stored reference compares equal to null, so the
		// next InitializeUI builds a fresh UI.
		Destroy(UIController.Instance.lightingFireUI);
	}
	
	/// <summary>
	/// Drag, OnBlow and OnCountDownFinished are not subscribed here; SetState adds and removes them
	/// per phase. Adding the same handler twice doubles its calls, so Launch expects a Stop in
	/// between.
	/// </summary>
	public override void Launch(PetLevelManager.PetGameStep lastState){
		
		this.InitializeUI();
		
		InputManager.Instance.UIClick 		+= this.HandleUIClick;
		InputManager.Instance.FingerDown  	+= this.HandleTap;
		EventManager.OnSparkAction	      	+= this.HandleOnSparkAction;
		EventManager.OnPopUpClosed			+= this.HandleOnPopUpClosed;
		EventManager.OnAnimationEnded		+= this.HandleOnAnimationEnded;
		Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent	+= this.HandleOnStartGroupTutorialEvent;
		Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent	+= this.HandleOnFinishGroupTutorialEvent;
		
		lightingFireUI.timerSprite.SetActive(false);
		// Empties the bar and puts the particle line at its left edge.
		this.UpdateProgressbar(0);
	}
	
	void HandleOnStartGroupTutorialEvent (int obj)
	{
		hasTutorial = true;
	}
	
	void HandleOnFinishGroupTutorialEvent (int obj)
	{
		hasTutorial = false;
		// Opens the win screen on every tutorial finish, whatever the game state.
		this.LaunchWinUI();
	}
	
	private void HandleOnAnimationEnded (AnimationEventArgs obj)
	{
		if(obj == null){return;}
		
		if(obj.sender == null){return;}
		
		// Only the four arrow objects are handled; any other sender is ignored.
		if(obj.sender != lightingFireUI.arrowDown && obj.sender != lightingFireUI.arrowUp && 
		   obj.sender != lightingFireUI.arrowLeft && obj.sender != lightingFireUI.arrowRight){return;}
		
		// This is the animation HandleDrag plays on a matching swipe, so the arrow hides once the
		// swipe feedback has finished.
		if(obj.animationName == "arrown_righ02")
			obj.sender.SetActive(false);
	}
	
	/// <summary>
	/// Subscribed only during smoking. A drag in progress whose current position lies past its
	/// start in currentDirection plays the arrow animation and fires OnBlow, e.g. for Up, start y
	/// 100 and current y 140 blows. Each drag update that meets the test fires another blow.
	/// </summary>
	private void HandleDrag (InputEventArgs obj)
	{
		
		if(currentDirection == SwipeDirection.Up){
			
			if(obj.gesture.State == GestureRecognitionState.InProgress){
				if(obj.gesture.StartPosition.y < obj.gesture.Position.y){
					lightingFireUI.arrowUpAnimator.DoAnimation("Ok", "arrown_righ02");
					
					EventManager.TriggerOnBlow(null);
				}	
			}
			
		}else if(currentDirection == SwipeDirection.Down){

			if(obj.gesture.State == GestureRecognitionState.InProgress){
				if(obj.gesture.StartPosition.y > obj.gesture.Position.y){
					lightingFireUI.arrowDownAnimator.DoAnimation("Ok", "arrown_righ02");
					
					EventManager.TriggerOnBlow(null);
				}	
			}
		}else if(currentDirection == SwipeDirection.Left){
			
			if(obj.gesture.State == GestureRecognitionState.InProgress){
				if(obj.gesture.StartPosition.x > obj.gesture.Position.x){
					lightingFireUI.arrowLeftAnimator.DoAnimation("Ok", "arrown_righ02");
					
					EventManager.TriggerOnBlow(null);
				}	
			}
			
		}else if(currentDirection == SwipeDirection.Right){
			
			if(obj.gesture.State == GestureRecognitionState.InProgress){
				if(obj.gesture.StartPosition.x < obj.gesture.Position.x){
					lightingFireUI.arrowRightAnimator.DoAnimation("Ok", "arrown_righ02");
					
					EventManager.TriggerOnBlow(null);
				}	
			}
			
		}

		
		
	}
	
	void HandleTap (InputFingerEventArgs obj)
	{
		if(obj == null){return;}
		
		// Counts a tap only while the controller is in tapping and the cooldown has passed; with a
		// cooldown of 0.1 and the last tap at 2.00 s, a tap at 2.08 s is dropped.
		if(PetLevelManager.Instance.lightingFireGameState.Controller.LightingFireCurrentState == LightingFireController.LightingFireState.tapping && 
			lastTapTime + tapCoolDownTime < Time.timeSinceLevelLoad){
			
			// The spark event reaches HandleOnSparkAction, which redraws the bar with the
			// controller's progress.
			EventManager.TriggerSparkAction(null);
			
			lastTapTime = Time.timeSinceLevelLoad;
		}
		
	}
	
	/// <summary>
	/// Each recognised button unsubscribes this handler so that only one click is acted on; an
	/// unknown button returns early and stays subscribed.
	/// </summary>
	private void HandleUIClick (UIInputEventArgs obj)
	{
		if(obj.sender.name == "QuitBtn"){
			
			InputManager.Instance.UIClick -= HandleUIClick;
			
			this._nextStep = PetLevelManager.PetGameStep.MovingAround;
			
		}else if(obj.sender.name == "ContinueBtn"){
			
			InputManager.Instance.UIClick -= HandleUIClick;
			
			// Continue completes the mission before recording the next step; Quit and Replay only
			// record a step.
			lightingFireController.CompleteMission();
			
			this._nextStep = PetLevelManager.PetGameStep.MovingAround;

		}else if(obj.sender.name == "ReplayBtn"){
			
			InputManager.Instance.UIClick -= HandleUIClick;
			
			this._nextStep = PetLevelManager.PetGameStep.LightingFireMG;
			
		}else if(obj.sender.name == "BackBtn"){
			
			InputManager.Instance.UIClick -= HandleUIClick;
			
			lightingFireUI.backButton.GetComponent<Animator>().SetTrigger("Hide");
			
			// Back does not wait for a popup and leaves for MovingAround 0.5 s after the Hide
			// trigger.
			SelbevelUtils.Instance.Invoke(this, this.BackButtonDelayer , 0.5f);
			
		}else{return;}
		
		// From a win or lose screen, a click plays that screen's exit and moves the UI to back,
		// which changes no widgets.
		if(PetLevelManager.Instance.lightingFireGameState.Controller.LightingFireCurrentState == LightingFireController.LightingFireState.win)
		{
			this.OutWinUI();
			SetState(LightingFireController.LightingFireState.back);
		}
		if(PetLevelManager.Instance.lightingFireGameState.Controller.LightingFireCurrentState == LightingFireController.LightingFireState.lose)
		{
			this.OutGameOverUI();
			SetState(LightingFireController.LightingFireState.back);
		}
				
	}
	
	
	private void HandleOnSparkAction (EventManagerArgs obj)
	{
		this.UpdateProgressbar(PetLevelManager.Instance.lightingFireGameState.Controller.CurrentProgress);
	}
	
	private void BackButtonDelayer(){
		PetLevelManager.Instance.LaunchMiniGameFromLauncher(PetLevelManager.PetGameStep.MovingAround);
	}
	
	/// <summary>
	/// Stops the timer before the UI that owns it is destroyed.
	/// </summary>
	public override void Stop(PetLevelManager.PetGameStep nextState){
		lightingFireUI.timer.StopTimer();
		this.Unsubscriber();
		this.DestroyUI();
	}
	
	void OnDestroy(){
		// EventManager's events are static, so handlers are removed again here to keep them from
		// calling a destroyed controller if Stop never ran.
		this.Unsubscriber();
	}

	/// <summary>
	/// Removing a handler that was never added has no effect in C#, so this can run in any phase
	/// and more than once; the singleton null checks cover teardown after they are gone.
	/// </summary>
	private void Unsubscriber(){
		EventManager.OnSparkAction    	  -= this.HandleOnSparkAction;
		EventManager.OnPopUpClosed		  -= this.HandleOnPopUpClosed;
		EventManager.OnAnimationEnded	  -= this.HandleOnAnimationEnded;
		EventManager.OnBlow				  -= this.HandleOnBlow;
		EventManager.OnCountDownFinished  -= this.HandleOnCountDownFinished;
		
		if(InputManager.Instance != null){
			InputManager.Instance.UIClick 		-= this.HandleUIClick;
			InputManager.Instance.FingerDown  	-= this.HandleTap;
			InputManager.Instance.Drag		  	-= this.HandleDrag;
		}
		
		if(Singleton<TutorialManager>.Instance != null){
			Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent	-= this.HandleOnStartGroupTutorialEvent;
			Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent	-= this.HandleOnFinishGroupTutorialEvent;
		}
		
		if(SelbevelUtils.Instance != null){
			// Cancels a win screen still pending from the 2 s delay in the win state.
			SelbevelUtils.Instance.CancelInvoke(this, this.LaunchWinUI);
		}
	}
	
	/// <summary>
	/// Each case adds the handlers its phase needs and removes the previous phase's, so input and
	/// events only act in their phase.
	/// </summary>
	public void SetState(LightingFireController.LightingFireState _state){
		
		switch(_state){
		case LightingFireController.LightingFireState.getReady:
			EventManager.OnBlow    			-= this.HandleOnBlow;
			// The timer starts only when the countdown finishes.
			EventManager.OnCountDownFinished+= this.HandleOnCountDownFinished;
			
			// Re-creates the UI if it is missing when the game is readied.
			if(lightingFireUI == null){this.InitializeUI();}
		
			lightingFireUI.countDown.SetActive(true);
			
			lightingFireUI.timerSprite.SetActive(true);
			this.EnableBackButton();
			
			lightingFireUI.progressBar.gameObject.SetActive(false);
			lightingFireUI.progressBarBackg.gameObject.SetActive(false);
			lightingFireUI.tapLabel.alpha = 0;
			
			this.ConfigureSwipeDirectionFromDirection(LightingFireUIController.SwipeDirection.None);
			
			break;
		case LightingFireController.LightingFireState.tapping:
			
			// Entering tapping stops countdown, blow and drag handling and starts per-spark
			// progress updates.
			EventManager.OnCountDownFinished	-= this.HandleOnCountDownFinished;
			EventManager.OnBlow    				-= this.HandleOnBlow;
			EventManager.OnSparkAction			+= this.HandleOnSparkAction;
			
			InputManager.Instance.Drag			-= this.HandleDrag;
			
			lightingFireUI.progressBar.gameObject.SetActive(true);
			lightingFireUI.progressBarBackg.gameObject.SetActive(true);
			lightingFireUI.tapLabel.alpha = 1;
			
			this.ConfigureSwipeDirectionFromDirection(LightingFireUIController.SwipeDirection.None);
			
			break;
		case LightingFireController.LightingFireState.smoking:
			
			EventManager.OnSparkAction	-= this.HandleOnSparkAction;
			InputManager.Instance.Drag	+= this.HandleDrag;
			EventManager.OnBlow			+= this.HandleOnBlow;
			
			// Random.Range on ints excludes the upper bound, so this yields 0 to 3, i.e. Up, Down,
			// Right or Left and never None.
			this.currentDirection = (SwipeDirection) UnityEngine.Random.Range(0, 4);
			
			lightingFireUI.progressBar.gameObject.SetActive(true);
			lightingFireUI.progressBarBackg.gameObject.SetActive(true);
			lightingFireUI.backButton.SetActive(true);
			lightingFireUI.tapLabel.alpha = 0;
			
			this.ConfigureSwipeDirectionFromDirection(this.currentDirection);
			
			break;
		case LightingFireController.LightingFireState.lighted:
			
			// Sparks stop moving the bar; the bar is set once from the controller's final
			// progress.
			EventManager.OnSparkAction -= this.HandleOnSparkAction;

			lightingFireUI.backButton.GetComponent<Animator>().SetTrigger("Hide");
			lightingFireUI.tapLabel.alpha = 0;
			
			this.ConfigureSwipeDirectionFromDirection(SwipeDirection.None);
			
			this.UpdateProgressbar(PetLevelManager.Instance.lightingFireGameState.Controller.CurrentProgress);
			
			break;
		case LightingFireController.LightingFireState.win:
			Debug.Log("disable progress bar");
			// Win stops blow feedback, hides the back button and the timer, and removes the bar
			// background.
			EventManager.OnBlow    		-= this.HandleOnBlow;
			
			this.HideBackButton();
			lightingFireUI.timerSprite.SetActive(false);
			lightingFireUI.timer.StopTimer();
			
			lightingFireUI.progressBarBackg.gameObject.SetActive(false);
			lightingFireUI.tapLabel.alpha = 0;
			
			this.ConfigureSwipeDirectionFromDirection(LightingFireUIController.SwipeDirection.None);
			
			// The win screen opens 2 s later unless Unsubscriber cancels it first.
			SelbevelUtils.Instance.Invoke(this, this.LaunchWinUI, 2.0f);
			
			break;
		case LightingFireController.LightingFireState.lose:
			Debug.Log("disable progress bar");
			EventManager.OnBlow    		-= this.HandleOnBlow;
			
			this.HideBackButton();
			lightingFireUI.timerSprite.SetActive(false);
			lightingFireUI.timer.StopTimer();
			
			lightingFireUI.progressBarBackg.gameObject.SetActive(false);
			lightingFireUI.tapLabel.alpha = 0;
			
			this.ConfigureSwipeDirectionFromDirection(LightingFireUIController.SwipeDirection.None);
			
			// During a tutorial no game-over screen is scheduled.
			if(!hasTutorial){
				SelbevelUtils.Instance.Invoke(this, this.LaunchGameOverUI, 2.0f);
			}
			
			break;
		case LightingFireController.LightingFireState.back:
		
			break;
			
		}
	}
	
	void HandleOnCountDownFinished (EventManagerArgs obj)
	{
		lightingFireUI.timerSprite.SetActive(true);
		// Passes the game-state parameters' currentTime and 0 to the timer.
		lightingFireUI.timer.StartTimer(PetLevelManager.Instance.lightingFireGameState.Parameters.currentTime, 0f);
	}
	
	void HandleOnBlow (EventManagerArgs obj)
	{
		// Plays the blow particles and refreshes the bar; the stage number passed on does not
		// change the feedback.
		PlayBlowFeedback(PetLevelManager.Instance.lightingFireGameState.Controller.CurrentStage);
	}
	
	private void PlayBlowFeedback(int count){
		lightingFireUI.particleBlow.Play(true);
		this.UpdateProgressbar(PetLevelManager.Instance.lightingFireGameState.Controller.CurrentProgress);
	}
	
	/// <summary>
	/// Expects value in 0 to 1 and centres the particle line on the bar: with ProgressBarSizeX 400,
	/// value 0 gives x = -200, 0.25 gives -100, and 1 gives 200.
	/// </summary>
	private void UpdateProgressbar(float value){
		this.lightingFireUI.progressBar.fillAmount = value;
		
		this.lightingFireUI.particleLine.transform.localPosition = new Vector3(value*this.lightingFireUI.ProgressBarSizeX-this.lightingFireUI.ProgressBarSizeX*0.5f,
		                                                                      	this.lightingFireUI.particleLine.transform.localPosition.y,
		                                                                      	this.lightingFireUI.particleLine.transform.localPosition.z);
	}
	
	private void HideBackButton(){
		 
		// Turning off the collider makes the button unclickable while its Hide animation plays.
		this.lightingFireUI.backButton.collider.enabled = false;
		this.lightingFireUI.backButton.GetComponent<Animator>().SetTrigger("Hide");
		 
	}
	
	private void EnableBackButton(){
		 
		this.lightingFireUI.backButton.collider.enabled = true;
	}
	
	
	private void LaunchWinUI(){
		// Gives the snack reward at the pet's position, then shows the win panel with the same
		// reward as text.
		EventManager.TriggerOnSetSnack(SelbevelCollidersReference.Instance.myTransform.position,
					       					PetLevelManager.Instance.lightingFireGameState.Controller.getReward(), false);
		this.lightingFireUI.winUI.SetActive(true);
		this.lightingFireUI.winUiController.DoIn(PetLevelManager.Instance.lightingFireGameState.Controller.getReward().ToString());	
	}
	
	private void OutWinUI(){
		Debug.Log("Win Do Out");
		this.lightingFireUI.winUiController.DoOut();	
	}
	private void LaunchGameOverUI()
	{
		this.lightingFireUI.gameoverUI.SetActive(true);
	}
	
	private void OutGameOverUI()
	{
		Debug.Log("Win Do Out");
		this.lightingFireUI.gameoverUiController.DoOut();	
		
	}
	
	private void HandleOnPopUpClosed(EventManagerArgs obj){
		Debug.Log("Recibido event closed. lanzando nextstep "+this._nextStep);
		// Launches the step recorded by the last button click.
		PetLevelManager.Instance.LaunchMiniGameFromLauncher(this._nextStep);
	}

	
}
