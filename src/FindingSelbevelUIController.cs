/*
 * Shows the finding mini-game's UI and turns clicks into game-state changes. The game controller's
 * SetState forwards each state here, and this class switches the curtain, countdown, back button,
 * win and gameover panels to match. Button clicks set the next step both here and on the
 * controller, and often move the controller to back. Launch subscribes to input, EventManager and
 * tutorial events and builds the UI prefab if absent; Stop unsubscribes, hides the UI and destroys
 * it. In the back state the curtain closes and reopens 1s later, and for any step but a replay the
 * reopening also reactivates SelbevelCollidersReference.
 */
using UnityEngine;

public class FindingSelbevelUIController : AbstractMGUIController
{
    private FindingSelbevelController findingSelbevelController;
    private FindingSelbevelVisualSetUp findingSelbevelVisualSetUp;
    protected FindingSelbevelReferenceUI ui;

    /// <summary>
    /// True while a tutorial group runs; the win panel waits until the group finishes.
    /// </summary>
    private bool hasTutorial;

    private CameraController cameraController;
    /// <summary>
    /// On first access this finds the first CameraController in the scene and caches it.
    /// </summary>
    public CameraController CamController
    {
        get
        {
            if (cameraController == null)
            {
                cameraController = FindObjectOfType<CameraController>();
            }
            return cameraController;
        }
    }

    /// <summary>
    /// Mirrors the step sent to the controller; OpenCurtain and Exit read it.
    /// </summary>
    private PetLevelManager.PetGameStep _nextStep;

    private void Awake()
    {
        hasTutorial = false;
    }

	public override void InitController ()
	{
        // These references come from the shared game state, so InitController must run before any
        // handler fires.
        this.findingSelbevelController = PetLevelManager.Instance.findingSelbevelGameState.Controller;
        this.findingSelbevelVisualSetUp = PetLevelManager.Instance.findingSelbevelGameState.VisualSetUp;
	}
	
	public override void Launch (PetLevelManager.PetGameStep lastState)
	{
        InputManager.Instance.UIClick += HandleUIClick;
        EventManager.OnPopUpClosed += HandleOnPopUpClosed;
        EventManager.OnCountDownFinished += HandleOnCountDownFinished;
        EventManager.OnStartZoomingHideout += HandleOnStartZoomingHideout;
        EventManager.OnGhostGoingToOpenHideout += HandleOnGhostGoingToOpenHideout;

        //tutorial suscription
        Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
        Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;

        InitializeUI();
	}

    private void HandleOnGhostGoingToOpenHideout(FindingEventManagerArgs obj)
    {
        // The back button is hidden as soon as a ghost heads for the hideout marked IsHere; hiding
        // also disables its collider.
        HideoutManager hideout = obj.hideout.GetComponent<HideoutManager>();
        if (hideout == null)
            return;
        if (hideout.IsHere)
        {
            HideBackButton();
        }
    }

    private void HandleOnStartZoomingHideout(EventManagerArgs obj)
    {
        HideoutManager hm = obj.sender.GetComponent<HideoutManager>();
        if (hm == null)
            return;
        if (hm.IsHere)
        {
            HideBackButton();
        }
    }


    private void HandleOnCountDownFinished(EventManagerArgs obj)
    {
        //ONCE COUNTDOWN IS FINISHED WE OPEN THE UI CURTAIN
        this.ui.curtain.SetActive(false);
        this.ui.curtainAnimator.DoAnimation("Open", "Telon - Abriendose");
    }
	
    #region TUTORIAL
    private void HandleOnStartGroupTutorialEvent(int obj)
    {
        hasTutorial = true;
    }

    private void HandleOnFinishGroupTutorialEvent(int obj)
    {
        hasTutorial = false;
        // A win reached during a tutorial shows its panel only here, when the group ends.
        if(findingSelbevelController.FindingSelbevelCurrentState == FindingSelbevelController.FindingSelbevelState.win)
            LaunchWinUI();
    }
    #endregion

    private void InitializeUI()
    {
        // The prefab is built only when UIController holds none, and ui is assigned only in that
        // case. A UI destroyed by Stop compares equal to null in Unity, so the next Launch or
        // closeCurtain builds it again.
        if (UIController.Instance.findingSelbevelUI == null)
        {
            UIController.Instance.findingSelbevelUI = Instantiate(UIReferences.LoadUI(UIReferences.findingSelbevel)) as GameObject;
            UIController.Instance.AttachUI(UIController.Instance.findingSelbevelUI);
            ui = UIController.Instance.findingSelbevelUI.GetComponent<FindingSelbevelReferenceUI>();
            // Created inactive; the closeCurtain state shows it.
            UIController.Instance.findingSelbevelUI.SetActive(false);
        }
    }

    private void DestroyUI()
    {
        Destroy(UIController.Instance.findingSelbevelUI);
    }

	public override void Stop (PetLevelManager.PetGameStep nextState)
	{
        Unsubscriber();
        // The UI is hidden and the camera goes back to config 0, then the UI object is destroyed.
        UIController.Instance.findingSelbevelUI.SetActive(false);
        ui.curtain.SetActive(false);
        ui.winUI.SetActive(true);
        CamController.ConfigCameraController(0);
        DestroyUI();
	}

    private void OnDestroy()
    {
        Unsubscriber();
    }

    private void Unsubscriber()
    {
        EventManager.OnPopUpClosed -= HandleOnPopUpClosed;
        EventManager.OnCountDownFinished -= HandleOnCountDownFinished;
        EventManager.OnStartZoomingHideout -= HandleOnStartZoomingHideout;
        EventManager.OnGhostGoingToOpenHideout -= HandleOnGhostGoingToOpenHideout;
        if (InputManager.Instance != null)
            InputManager.Instance.UIClick -= HandleUIClick;
        if (Singleton<TutorialManager>.Instance != null)
        {
            Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
            Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
        }
        if (SelbevelUtils.Instance != null)
        {
            // Cancels an OpenCurtain still pending from the back state.
            SelbevelUtils.Instance.CancelInvoke(this, OpenCurtain);
        }
    }

    /// <summary>
    /// Buttons are told apart by GameObject name: Quit, Continue and Back choose MovingAround, and
    /// Replay chooses this game again. Back returns early after playing out any visible result
    /// panel and scheduling BackButtonDelayer 0.5s later. For the other buttons, a visible win or
    /// gameover panel plays out and the controller moves to back. Example: Replay during win sets
    /// FindingSelbevelMG, plays out the win panel and enters back, so the curtain cycle leads to a
    /// new round.
    /// </summary>
    private void HandleUIClick(UIInputEventArgs obj)
    {
        if (obj.sender.name == "QuitBtn")
        {
            SetNextStep(PetLevelManager.PetGameStep.MovingAround);
        }
        else if (obj.sender.name == "ContinueBtn")
        {
            SetNextStep(PetLevelManager.PetGameStep.MovingAround);
        }
        else if (obj.sender.name == "ReplayBtn")
        {
            SetNextStep(PetLevelManager.PetGameStep.FindingSelbevelMG);
        }
        else if (obj.sender.name == "BackBtn")
        {
            SetNextStep(PetLevelManager.PetGameStep.MovingAround);
            HideBackButton();
            SelbevelUtils.Instance.Invoke(this, BackButtonDelayer, .5f);
            if (PetLevelManager.Instance.findingSelbevelGameState.Controller.FindingSelbevelCurrentState == FindingSelbevelController.FindingSelbevelState.win)
                OutWinUI();
            if (PetLevelManager.Instance.findingSelbevelGameState.Controller.FindingSelbevelCurrentState == FindingSelbevelController.FindingSelbevelState.gameover)
                OutGameOverUI();
            return;
        }
        if (PetLevelManager.Instance.findingSelbevelGameState.Controller.FindingSelbevelCurrentState == FindingSelbevelController.FindingSelbevelState.win &&
            ui.winUI.activeSelf)
        {
            OutWinUI();
            findingSelbevelController.SetState(FindingSelbevelController.FindingSelbevelState.back);
        }
        else if (PetLevelManager.Instance.findingSelbevelGameState.Controller.FindingSelbevelCurrentState == FindingSelbevelController.FindingSelbevelState.gameover &&
            ui.gameoverUI.activeSelf)
        {
            OutGameOverUI();
            findingSelbevelController.SetState(FindingSelbevelController.FindingSelbevelState.back);
        }
    }

    /// <summary>
    /// Sets MovingAround again and moves the controller to back.
    /// </summary>
    private void BackButtonDelayer()
    {
        this.SetNextStep(PetLevelManager.PetGameStep.MovingAround);
        PetLevelManager.Instance.findingSelbevelGameState.Controller.SetState(FindingSelbevelController.FindingSelbevelState.back);
        
    }

    /// <summary>
    /// The step is stored here and on the controller so both agree when the curtain reopens.
    /// </summary>
    private void SetNextStep(PetLevelManager.PetGameStep step)
    {
        this._nextStep = step;
        PetLevelManager.Instance.findingSelbevelGameState.Controller.SetNextStep(step);
    }

    private void OutGameOverUI()
    {
        ui.gameoverUiController.DoOut();
    }

    private void OutWinUI()
    {
        ui.winUiController.DoOut();
    }

    /// <summary>
    /// Closing a popup leads to Exit, which chooses a replay or leaving.
    /// </summary>
    private void HandleOnPopUpClosed(EventManagerArgs obj)
    {
        Exit();
    }

	public void SetState(FindingSelbevelController.FindingSelbevelState _state)
	{
		switch (_state)
		{
			// This rebuilds the UI if a previous Stop destroyed it, then resets the back button
			// and both result panels before closing the curtain.
			case FindingSelbevelController.FindingSelbevelState.closeCurtain:
                if (UIController.Instance.findingSelbevelUI == null)
                    InitializeUI();
                UIController.Instance.findingSelbevelUI.SetActive(true);
                ui.winUI.SetActive(false);
                this.ui.backButton.SetActive(false);
                this.HideBackButton();
                this.HideWinUI();
                this.HideGameOverUI();
                ui.curtain.SetActive(true);
                ui.curtainAnimator.DoAnimation("Close", "Telon - Cerrandose");
				break;
			case FindingSelbevelController.FindingSelbevelState.countDown:
                //VIEW COUNTDOWN
                this.ui.countDown.SetActive(true);
                // The camera uses config 1 during the countdown; Stop restores config 0.
                CamController.ConfigCameraController(1);
				break;
            case FindingSelbevelController.FindingSelbevelState.findingSelbevel:
                this.EnableBackButton();
				break;
			case FindingSelbevelController.FindingSelbevelState.found:
                break;
			case FindingSelbevelController.FindingSelbevelState.notFound:
                break;
            case FindingSelbevelController.FindingSelbevelState.win:
                HideBackButton();
                // During a tutorial, HandleOnFinishGroupTutorialEvent shows the win panel later.
                if (!hasTutorial)
                {
                    LaunchWinUI();
                }
                break;
            case FindingSelbevelController.FindingSelbevelState.gameover:
                HideBackButton();
                LaunchGameOverUI();
                break;
            case FindingSelbevelController.FindingSelbevelState.back:
                CloseCurtain();
                // The curtain closes and reopens 1s later.
                SelbevelUtils.Instance.Invoke(this, OpenCurtain, 1f);
                break;
            default:
				Debug.Log("WTF???????????");
				break;
		}
	}

    /// <summary>
    /// The button stays active with its collider disabled so the Animator can play the Hide
    /// trigger.
    /// </summary>
    private void HideBackButton()
    {
        this.ui.backButton.SetActive(true);
        this.ui.backButton.collider.enabled = false;
        this.ui.backButton.GetComponent<Animator>().SetTrigger("Hide");
    }
    private void EnableBackButton()
    {
        //Animate hide/show
        this.ui.backButton.SetActive(true);
        this.ui.backButton.collider.enabled = true;
        this.ui.backButton.GetComponent<Animator>().SetTrigger("Show");
    }
    private void LaunchWinUI()
    {
        this.ui.winUI.SetActive(true); 
    }
    private void LaunchGameOverUI()
    {
        this.ui.gameoverUI.SetActive(true);
    }
    private void HideWinUI()
    {
        this.ui.winUI.SetActive(false);
    }
    private void HideGameOverUI()
    {
        this.ui.gameoverUI.SetActive(false);
    }

    

    private void OpenCurtain()
    {
        this.ui.curtainAnimator.DoAnimation("Open", "Telon - Abriendose");
        // For any step other than a replay, this reactivates the colliders object that the costume
        // visual setup hides in its curtainUp state.
        if (this._nextStep != PetLevelManager.PetGameStep.FindingSelbevelMG)
        {
            SelbevelCollidersReference.Instance.gameObject.SetActive(true);
        }
    }

    private void CloseCurtain()
    {
        this.ui.curtainAnimator.DoAnimation("Close", "Telon - Cerrandose");
    }
    private void Exit()
    {
        // A replay restarts the controller at closeCurtain; any other step moves it to back.
        if (_nextStep == PetLevelManager.PetGameStep.FindingSelbevelMG)
        {
            PetLevelManager.Instance.findingSelbevelGameState.Controller.SetState(
                FindingSelbevelController.FindingSelbevelState.closeCurtain);
        }
        else
        {
            PetLevelManager.Instance.findingSelbevelGameState.Controller.SetState(
                FindingSelbevelController.FindingSelbevelState.back);
        }
    }
}
