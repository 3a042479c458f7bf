/*
 * Runs the whack-a-ghost minigame UI. Launch subscribes to UI clicks, popup closing and tutorial
 * events, and creates the UI prefab if none exists. SetState follows the game controller's states
 * to switch panels, the timer and the back button. Click handlers store the next game step in
 * _nextStep, which HandleOnPopUpClosed passes to PetLevelManager when a popup closes. Stop
 * unsubscribes, cancels pending delayed calls and destroys the UI.
 */
using UnityEngine;

public class WhackAGhostUIController : AbstractMGUIController {

	private WhackAGhostController whackAGhostController;
	private WhackAGhostVisualSetUp whackAGhostVisualSetup;
	protected WhackAGhostReferenceUI ui;
	/// <summary>
	/// True while a tutorial group is running; during that time the win screen is held back.
	/// </summary>
	private bool hasTutorial;
	/// <summary>
	/// The game step to launch when the next popup closes.
	/// </summary>
	private PetLevelManager.PetGameStep _nextStep;

	void Awake () {
		hasTutorial = false;
	}

	public override void InitController(){
		whackAGhostController = PetLevelManager.Instance.whackAGhostGameState.Controller;
		whackAGhostVisualSetup = PetLevelManager.Instance.whackAGhostGameState.VisualSetUp;
	}
	
	/// <summary>
	/// Creates the UI only when none exists; ui is assigned only on the call that creates it.
	/// </summary>
	private void InitializeUI(){
		if (UIController.Instance.whackAGhostUI == null){
			UIController.Instance.whackAGhostUI = Instantiate(UIReferences.LoadUI(UIReferences.whackAGhost)) as GameObject;
			UIController.Instance.AttachUI(UIController.Instance.whackAGhostUI);
			ui = UIController.Instance.whackAGhostUI.GetComponent<WhackAGhostReferenceUI>();
			
			UIController.Instance.whackAGhostUI.SetActive(false);
		}
	}
	
	private void DestroyUI(){
		Destroy(UIController.Instance.whackAGhostUI);
	}

	/// <summary>
	/// Handlers are subscribed before the UI is created and shown.
	/// </summary>
	public override void Launch(PetLevelManager.PetGameStep lastState) {
		InputManager.Instance.UIClick += HandleUIClick;
		EventManager.OnPopUpClosed += HandleOnPopUpClosed;
		Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
		Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;
		InitializeUI();
		UIController.Instance.whackAGhostUI.SetActive(true);
	}

	void HandleOnStartGroupTutorialEvent (int obj)
	{
		hasTutorial = true;
	}

	/// <summary>
	/// If the game was won while a tutorial was showing, SetState(win) skipped the win screen, so
	/// it is shown here instead.
	/// </summary>
	void HandleOnFinishGroupTutorialEvent (int obj)
	{
		hasTutorial = false;
		if (whackAGhostController.WhackAGhostCurrentState == WhackAGhostController.WhackAGhostState.win) {
			LaunchWinUI();		
		}
	}
	
	/// <summary>
	/// Each recognised button unsubscribes first, so repeated clicks do nothing. Any other sender
	/// returns before the state handling below.
	/// </summary>
	void HandleUIClick (UIInputEventArgs obj)
	{
		if(obj.sender.name == "QuitBtn"){
			InputManager.Instance.UIClick -= HandleUIClick;
			_nextStep = PetLevelManager.PetGameStep.MovingAround;
		}
		else if(obj.sender.name == "ContinueBtn"){
			InputManager.Instance.UIClick -= HandleUIClick;
			whackAGhostController.CompleteMission();
			_nextStep = PetLevelManager.PetGameStep.MovingAround;
		}
		else if(obj.sender.name == "ReplayBtn"){
			InputManager.Instance.UIClick -= HandleUIClick;
			_nextStep = PetLevelManager.PetGameStep.WhackAGhostMG;
		}
		else if(obj.sender.name == "BackBtn"){
			InputManager.Instance.UIClick -= HandleUIClick;
			ui.BackButton.SetTrigger("Hide");
			// Waits 0.5 seconds for the Hide animation before leaving.
			SelbevelUtils.Instance.Invoke(this, BackButtonDelayer, 0.5f);
		}
		else return;
		// On the win or game-over screen, animates the panel out and moves the controller to back.
		// The step chosen above is used later by HandleOnPopUpClosed.
		if(PetLevelManager.Instance.whackAGhostGameState.Controller.WhackAGhostCurrentState == WhackAGhostController.WhackAGhostState.win){
			OutWinUI();
			whackAGhostController.SetState(WhackAGhostController.WhackAGhostState.back);
		} else if(PetLevelManager.Instance.whackAGhostGameState.Controller.WhackAGhostCurrentState == WhackAGhostController.WhackAGhostState.gameover){
			OutGameOverUI();
			whackAGhostController.SetState(WhackAGhostController.WhackAGhostState.back);
		}
	}

	void ToMovingAroundDelayer() {
		_nextStep = PetLevelManager.PetGameStep.MovingAround;
	}

	/// <summary>
	/// Unlike the buttons handled in HandleUIClick, this returns to MovingAround at once, without
	/// waiting for a popup to close.
	/// </summary>
	void BackButtonDelayer() {
		_nextStep = PetLevelManager.PetGameStep.MovingAround;
		whackAGhostController.SetState(WhackAGhostController.WhackAGhostState.back);
		PetLevelManager.Instance.LaunchMiniGameFromLauncher(PetLevelManager.PetGameStep.MovingAround);
	}

	public void ForcedExit() {
		_nextStep = PetLevelManager.PetGameStep.MovingAround;
		whackAGhostController.SetState(WhackAGhostController.WhackAGhostState.back);
		PetLevelManager.Instance.LaunchMiniGameFromLauncher(PetLevelManager.PetGameStep.MovingAround);
	}

	/// <summary>
	/// Stops the timer before the UI object holding it is destroyed.
	/// </summary>
	public override void Stop (PetLevelManager.PetGameStep nextState) {
		Unsubscriber();
		ui.timer.StopTimer();
		UIController.Instance.whackAGhostUI.SetActive(false);
		DestroyUI();
	}

	/// <summary>
	/// Cancels every pending delayed call, so none of them runs against a destroyed UI. Each
	/// singleton is null-checked first.
	/// </summary>
	private void Unsubscriber() {
		EventManager.OnPopUpClosed -= HandleOnPopUpClosed;
		if (InputManager.Instance != null) {
			InputManager.Instance.UIClick -= HandleUIClick;
		}
		if (Singleton<TutorialManager>.Instance != null) {
			Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
			Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
		}
		if (SelbevelUtils.Instance != null) {
			SelbevelUtils.Instance.CancelInvoke(this, LaunchWinUI);
			SelbevelUtils.Instance.CancelInvoke(this, LaunchGameOverUI);
			SelbevelUtils.Instance.CancelInvoke(this, BackButtonDelayer);
			SelbevelUtils.Instance.CancelInvoke(this, ToMovingAroundDelayer);
		}
	}
	
	/// <summary>
	/// getReady shows only the get-ready panel and creates the UI if ui is unset; ghostsComing
	/// starts the timer for the survival time. Win and gameover stop the timer, hide the back
	/// button and show their screen 2 seconds later, except that a win during a tutorial waits for
	/// the tutorial to finish.
	/// </summary>
	public void SetState(WhackAGhostController.WhackAGhostState _state){
		switch (_state){
		case WhackAGhostController.WhackAGhostState.getReady:
			if (ui == null){
				InitializeUI();
			}
			EnableBackButton();
			ui.gameoverUI.SetActive(false);
			ui.winUI.SetActive(false);
			ui.minigameUI.SetActive(false);
			ui.getReadyUI.SetActive(true);
			break;
		case WhackAGhostController.WhackAGhostState.ghostsComing:
			ui.getReadyUI.SetActive(false);
			ui.minigameUI.SetActive(true);
			ui.timer.StartTimer(PetLevelManager.Instance.whackAGhostGameState.Parameters.survivalTime, 0);
			break;
		case WhackAGhostController.WhackAGhostState.win:
			ui.timer.StopTimer();
			HideBackButton();
			ui.minigameUI.SetActive(false);
			if (!hasTutorial) SelbevelUtils.Instance.Invoke(this, LaunchWinUI, 2);
			break;
		case WhackAGhostController.WhackAGhostState.gameover:
			ui.timer.StopTimer();
			HideBackButton();
			ui.minigameUI.SetActive(false);
			SelbevelUtils.Instance.Invoke(this, LaunchGameOverUI, 2);
			break;
		case WhackAGhostController.WhackAGhostState.back:
			break;
		default:
			Debug.Log("WTF???????????");
			break;
		}
	}
	
	void HideBackButton() {
		// Turning off the collider stops clicks on the button while it animates out.
		ui.BackButton.collider.enabled = false;
		ui.BackButton.SetTrigger("Hide");
	}
	
	void EnableBackButton() {
		ui.BackButton.collider.enabled = true;
	}
	
	void LaunchWinUI() {
		// Sends the controller's reward with the pet's position, then shows the same reward on the
		// win panel.
		EventManager.TriggerOnSetSnack(SelbevelCollidersReference.Instance.myTransform.position, PetLevelManager.Instance.whackAGhostGameState.Controller.getReward(), true);
		ui.winUI.SetActive(true);
		ui.winUiController.DoIn(PetLevelManager.Instance.whackAGhostGameState.Controller.getReward().ToString());
	}
	
	void LaunchGameOverUI() {
		ui.gameoverUI.SetActive(true);
	}
	
	void OutWinUI(){
		ui.winUiController.DoOut();
	}

	void OutGameOverUI() {
		ui.gameoverUiController.DoOut();
	}

	void HandleOnPopUpClosed (EventManagerArgs obj)
	{
		PetLevelManager.Instance.LaunchMiniGameFromLauncher(_nextStep);
	}

	void OnDestroy() {
		Unsubscriber();
	}
}
