/*
 * Drives the on-screen side of the horseshoe minigame: it builds and shows the shared horseshoe UI
 * on Launch, mirrors the controller's state through SetState, and tears the UI down on Stop. Input
 * arrives as events. Hold and release events toggle a delayed hand hint, tutorial group events
 * hold back the win popup, and UI clicks pick the next game step. That step is kept in _nextStep
 * and acted on only later, when a popup-closed event asks the level manager to launch it. Delayed
 * actions run through SelbevelUtils.Instance.Invoke, and Unsubscriber cancels them.
 */
using UnityEngine;

public class HorseshoeUIController : AbstractMGUIController {
	//Controllers
	private HorseshoeController HorseshoeController;
	private HorseshoeVisualSetUp HorseshoeVisualSetup;

	//UI
	protected HorseshoeReferenceUI ui;

	//State Vars
	private bool hasTutorial;

	/// <summary>
	/// Step to launch when the win or game-over popup closes; set by button clicks and read in
	/// HandleOnPopUpClosed.
	/// </summary>
	private PetLevelManager.PetGameStep _nextStep;

	private void Awake() {
		hasTutorial = false;
	}

	#region events subscription
	/// <summary>
	/// Caches the controller and visual setup from the level manager's horseshoe state; this must
	/// run before Launch or any handler that uses HorseshoeController.
	/// </summary>
	public override void InitController() {
		HorseshoeController = PetLevelManager.Instance.horseshoeState.Controller;
		HorseshoeVisualSetup = PetLevelManager.Instance.horseshoeState.VisualSetUp;
	}

	/// <summary>
	/// Creates the UI only when UIController.Instance has none yet, so ui is assigned only on that
	/// path; the new object starts inactive and Launch activates it.
	/// </summary>
	private void InitializeUI() {
		if(UIController.Instance.HorseshoeUI == null){
			UIController.Instance.HorseshoeUI = Instantiate(UIReferences.LoadUI(UIReferences.horseshoe)) as GameObject;
			UIController.Instance.AttachUI(UIController.Instance.HorseshoeUI);

			ui = UIController.Instance.HorseshoeUI.GetComponent<HorseshoeReferenceUI>();
			UIController.Instance.HorseshoeUI.SetActive(false);
		}
	}

	/// <summary>
	/// Clearing ui makes the next SetState(getReady) rebuild the UI through InitializeUI.
	/// </summary>
	private void DestroyUI() {
		ui = null;
		Destroy(UIController.Instance.HorseshoeUI);
	}
	
	/// <summary>
	/// InitializeUI must run before the SetActive calls, because they need the shared UI object and
	/// ui; the counter stays hidden until the throwing state.
	/// </summary>
	public override void Launch(PetLevelManager.PetGameStep lastState) {
		InputManager.Instance.UIClick += HandleUIClick;
		EventManager.OnPopUpClosed += HandleOnPopUpClosed;
		EventManager.OnHoldHorseshoe += HandleOnHoldHorseshoe;
		EventManager.OnReleaseHorseshoe += HandleOnReleaseHorseshoe;

		Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
		Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;

		InitializeUI();
		UIController.Instance.HorseshoeUI.SetActive(true);
		ui.counter.SetActive(false);
	}

	/// <summary>
	/// Schedules the hand hint five seconds after a throw; a new hold cancels it in
	/// HandleOnHoldHorseshoe.
	/// </summary>
	private void HandleOnReleaseHorseshoe(Vector3 obj) {
		SelbevelUtils.Instance.Invoke(this, ActivateHandDelayed, 5f);
	}

	private void HandleOnHoldHorseshoe(Vector3 v) {
		SelbevelUtils.Instance.CancelInvoke(this, ActivateHandDelayed);
		ui.handTutorial.SetActive(false);
	}

	/// <summary>
	/// Shows the hint only if the game is still throwing when the delay ends, so a win or game over
	/// in the meantime leaves it hidden.
	/// </summary>
	private void ActivateHandDelayed() {
		if(PetLevelManager.Instance.horseshoeState.Controller.HorseshoeCurrentState == HorseshoeController.HorseshoeState.throwing) {
			ui.handTutorial.SetActive(true);
		}
	}

	void HandleOnStartGroupTutorialEvent (int obj)
	{
		hasTutorial = true;
	}
	
	/// <summary>
	/// SetState(win) skips the win popup while a tutorial runs, so finishing the tutorial in the
	/// win state shows it here at once.
	/// </summary>
	void HandleOnFinishGroupTutorialEvent (int obj)
	{
		hasTutorial = false;
		if(HorseshoeController.HorseshoeCurrentState == HorseshoeController.HorseshoeState.win)
			LaunchWinUI();
	}
	
	/// <summary>
	/// Each recognised button unsubscribes from UIClick, so only the first click counts, and any
	/// other sender returns before the state check below. Quit, Continue and Replay only choose
	/// _nextStep, which HandleOnPopUpClosed uses once the popup is gone. Continue also completes
	/// the current mission when it is a horseshoe game mission.
	/// </summary>
	private void HandleUIClick(UIInputEventArgs obj) {
		if(obj.sender.name == "QuitBtn") {
			InputManager.Instance.UIClick -= HandleUIClick;

			_nextStep = PetLevelManager.PetGameStep.MovingAround;
		}else if(obj.sender.name == "ContinueBtn") {
			InputManager.Instance.UIClick -= HandleUIClick;

			if(Singleton<MissionManager>.Instance.CurrentMission.Type == MissionType.Game && Singleton<MissionManager>.Instance.CurrentMission.MissionGameType == GameType.Horseshoe){
				Singleton<MissionManager>.Instance.CompleteMission(null);
			}

			_nextStep = PetLevelManager.PetGameStep.MovingAround;
		}else if(obj.sender.name == "ReplayBtn") {
			InputManager.Instance.UIClick -= HandleUIClick;

			_nextStep = PetLevelManager.PetGameStep.HorseshoeMG;
		}else if(obj.sender.name == "BackBtn") {
			InputManager.Instance.UIClick -= HandleUIClick;
			ui.BackButton.SetTrigger("Hide");
			
			// The back button plays its hide trigger first and leaves half a second later through
			// BackButtonDelayer.
			SelbevelUtils.Instance.Invoke(this, BackButtonDelayer, 0.5f);
		}else {
			return;
		}

		// In win or game over the popup is animated out and the controller is moved to back; in
		// other states the click only sets the step or schedules the back exit.
		if(PetLevelManager.Instance.horseshoeState.Controller.HorseshoeCurrentState == HorseshoeController.HorseshoeState.win) {
			OutWinUI();
			HorseshoeController.SetState(HorseshoeController.HorseshoeState.back);
		}else if(PetLevelManager.Instance.horseshoeState.Controller.HorseshoeCurrentState == HorseshoeController.HorseshoeState.gameover) {
			OutGameOverUI();
			HorseshoeController.SetState(HorseshoeController.HorseshoeState.back);
		}
	}

	public void UpdateHorseshoeCounter(int count){
		ui.counterLabel.text = count.ToString();
	}

	/// <summary>
	/// Exits straight to MovingAround without waiting for a popup.
	/// </summary>
	private void BackButtonDelayer() {
		_nextStep = PetLevelManager.PetGameStep.MovingAround;
		HorseshoeController.SetState(HorseshoeController.HorseshoeState.back);
		PetLevelManager.Instance.LaunchMiniGameFromLauncher(PetLevelManager.PetGameStep.MovingAround);
	}

	public void ForcedExit() {
		_nextStep = PetLevelManager.PetGameStep.MovingAround;
		HorseshoeController.SetState(HorseshoeController.HorseshoeState.back);
		PetLevelManager.Instance.LaunchMiniGameFromLauncher(PetLevelManager.PetGameStep.MovingAround);
	}
	#endregion

	/// <summary>
	/// Unsubscribes before destroying, so no handler runs against the destroyed UI.
	/// </summary>
	public override void Stop(PetLevelManager.PetGameStep nextState) {
		Unsubscriber();
		UIController.Instance.HorseshoeUI.SetActive(false);
		DestroyUI();
	}

	/// <summary>
	/// Each manager instance is checked for null, so this can also run from OnDestroy after those
	/// managers are gone. It cancels the pending delayed calls that could touch ui.
	/// </summary>
	private void Unsubscriber() {
		EventManager.OnPopUpClosed -= HandleOnPopUpClosed;
		EventManager.OnHoldHorseshoe -= HandleOnHoldHorseshoe;
		EventManager.OnReleaseHorseshoe -= HandleOnReleaseHorseshoe;
		if(InputManager.Instance != null) {
			InputManager.Instance.UIClick -= HandleUIClick;
		}

		if(Singleton<TutorialManager>.Instance != null){ 
			Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
			Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
		}

		if(SelbevelUtils.Instance != null) {
			SelbevelUtils.Instance.CancelInvoke(this, LaunchWinUI);
			SelbevelUtils.Instance.CancelInvoke(this, LaunchGameOverUI);
			SelbevelUtils.Instance.CancelInvoke(this, BackButtonDelayer);
			SelbevelUtils.Instance.CancelInvoke(this, ActivateHandDelayed);
			SelbevelUtils.Instance.CancelInvoke(this, ActivateHandDelayed);
		}
	}

	public void SetState(HorseshoeController.HorseshoeState _state) {
		switch(_state) {
		case HorseshoeController.HorseshoeState.getReady:
			// ui is null after Stop has destroyed the UI, for example on replay, so getReady
			// rebuilds it here.
			if(ui == null){
				InitializeUI();
			}
			EnableBackButton();

			ui.handTutorial.SetActive(false);

			ui.gameoverUI.SetActive(false);
			ui.winUI.SetActive(false);
			ui.getReadyUI.SetActive(true);
			break;
		case HorseshoeController.HorseshoeState.throwing:
			// The first hand hint appears four seconds into throwing unless a hold cancels it.
			SelbevelUtils.Instance.Invoke(this, ActivateHandDelayed, 4f);
			ui.getReadyUI.SetActive(false);
			ui.counter.SetActive(true);
			break;
		case HorseshoeController.HorseshoeState.win:
			ui.handTutorial.SetActive(false);
			HideBackButton();
			// While a tutorial runs, the win popup waits for HandleOnFinishGroupTutorialEvent
			// instead of this two-second delay.
			if(!hasTutorial)
				SelbevelUtils.Instance.Invoke(this, LaunchWinUI, 2f);
			break;
		case HorseshoeController.HorseshoeState.gameover:
			ui.handTutorial.SetActive(false);
			HideBackButton();
			SelbevelUtils.Instance.Invoke(this, LaunchGameOverUI, 2f);
			break;
		case HorseshoeController.HorseshoeState.back:
			break;
		default:
			Debug.Log("WTF???????????");
			break;
		}
	}

	/// <summary>
	/// Disables the collider before hiding, so the button cannot be clicked during its hide
	/// animation.
	/// </summary>
	private void HideBackButton() {
		ui.BackButton.collider.enabled = false;
		ui.BackButton.SetTrigger("Hide");
	}

	private void EnableBackButton() {
		ui.BackButton.collider.enabled = true;
	}

	/// <summary>
	/// Grants the controller's reward as snacks at the character's position and shows the same
	/// amount in the win popup.
	/// </summary>
	private void LaunchWinUI() {
		//Add snacks
		EventManager.TriggerOnSetSnack(SelbevelCollidersReference.Instance.myTransform.position, PetLevelManager.Instance.horseshoeState.Controller.getReward(), false);

		//Launch WinUI
		ui.winUI.SetActive(true);
		ui.winUiController.DoIn(PetLevelManager.Instance.horseshoeState.Controller.getReward().ToString());
	}

	private void LaunchGameOverUI() {
		ui.gameoverUI.SetActive(true);
	}

	private void OutWinUI() {
		ui.winUiController.DoOut();
	}

	private void OutGameOverUI() {
		ui.gameoverUiController.DoOut();
	}

	#region PopUp events
	private void HandleOnPopUpClosed(EventManagerArgs obj) {
		PetLevelManager.Instance.LaunchMiniGameFromLauncher(_nextStep);
	}
	#endregion

	private void OnDestroy() {
		Unsubscriber();
	}
}
