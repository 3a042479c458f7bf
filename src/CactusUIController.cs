/*
 * Builds and drives the cactus minigame's UI from the states that CactusController passes to
 * SetState. Launch creates the UI prefab when none exists and subscribes to UI clicks, pop-up
 * closing and tutorial group events. Taps on cacti are heard only while in Wait, and the
 * controller turns each one into Success or Fail. A button click stores the next game step in
 * _nextStep and, from Win or Lose, sends the controller to back. The pop-up-closed event then
 * launches the stored step. Stop unsubscribes, cancels pending calls and destroys the UI.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

public class CactusUIController : AbstractMGUIController
{
    private CactusReferenceUI ui;
    /// <summary>
    /// True while a tutorial group is running. It also starts true when the current mission is this
    /// minigame's win mission and that mission has events.
    /// </summary>
    private bool hasTutorial;
    private PetLevelManager.PetGameStep _nextStep;
    
    void Awake()
    {
        hasTutorial = false;
    }

    void InitializeUI()
	{
		// The UI is only built when none exists. DestroyUI destroys the instance, and Unity's
		// overloaded null check makes a destroyed object compare equal to null, so a later Launch
		// rebuilds it.
		if (UIController.Instance.cactusUI == null)
		{
			UIController.Instance.cactusUI = Instantiate(UIReferences.LoadUI(UIReferences.cactus)) as GameObject;
			UIController.Instance.AttachUI(UIController.Instance.cactusUI);
			ui = UIController.Instance.cactusUI.GetComponent<CactusReferenceUI>();
			// The UI stays inactive until Launch shows it.
			UIController.Instance.cactusUI.SetActive(false);

			if(Singleton<MissionManager>.Instance.IsCurrentMissionWinMinigame(GameType.Cactus))
			{
				hasTutorial = Singleton<MissionManager>.Instance.CurrentMissionHaveEvents;
			}
		}
	}

    private void DestroyUI()
    {
        ui = null;
        Destroy(UIController.Instance.cactusUI);
    }

    public override void InitController()
	{
		
	}

    public override void Launch(PetLevelManager.PetGameStep lastState)
	{
		InitializeUI();

        UIController.Instance.cactusUI.SetActive(true);
        InputManager.Instance.UIClick += HandleUIClick;

        EventManager.OnPopUpClosed += HandleOnPopUpClosed;
        
	    // The round counters stay hidden until the Show state.
	    ui.triesCounter.SetActive(false);

		Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;
		Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
	}

	void HandleOnStartGroupTutorialEvent (int obj)
	{
		hasTutorial = true;
	}

	void HandleOnFinishGroupTutorialEvent (int obj)
	{
		bool wasInTutorial = hasTutorial;
		hasTutorial = false;

		// When a tutorial group ends after a win whose screen is not open yet, the win screen is
		// shown at once in place of the delayed call from the Win state.
		if (wasInTutorial && ui != null && !ui.winUI.activeSelf &&
		    PetLevelManager.Instance.cactusState.Controller.CactusMiniGameCurrentState == CactusController.CactusMiniGameState.Win)
		{
			SelbevelUtils.Instance.CancelInvoke(this, LaunchWinUI);
			LaunchWinUI();
		}
	}
	void HandleTap(InputEventArgs obj)
	{
		if (obj.gesture.Selection == null)
		{
			return;
		}
		
		// Taps on anything that is not a cactus are ignored.
		CactusGameBehaviour cactus = obj.gesture.Selection.GetComponent<CactusGameBehaviour>();
        if (cactus == null)
            return;
        
		// Navigation decides whether the tapped cactus is the right one. The answer moves the
		// controller to Success or Fail, and that state's SetState case removes this handler.
		bool success = PetLevelManager.Instance.cactusState.Controller.Navigation.Select(cactus);
        
        if (success)
		{
            PetLevelManager.Instance.cactusState.Controller.SetState(CactusController.CactusMiniGameState.Success);
		}
		else
		{
            PetLevelManager.Instance.cactusState.Controller.SetState(CactusController.CactusMiniGameState.Fail);
		}
    }

	public void SetState(CactusController.CactusMiniGameState _state)
	{
		switch(_state)
		{
		case CactusController.CactusMiniGameState.getReady:
			// When getReady arrives and no UI exists yet, the UI is built here.
			if (ui==null)
			{
				InitializeUI();
			}
			DisableFailsCounter();
			UpdateTriesCounter();
			ui.getReadyUI.SetActive(true);
			break;
		case CactusController.CactusMiniGameState.Show:
			ui.triesCounter.SetActive(true);
			UpdateTriesCounter();
			// Taps are removed from Show onward and only added back in Wait, so picks made while
			// the cacti are shown or shuffled are ignored.
			InputManager.Instance.Tap -= HandleTap;
		    ui.getReadyUI.SetActive(false);
			break;
		case CactusController.CactusMiniGameState.Hide:
			HideBackButton();
			break;
		case CactusController.CactusMiniGameState.Wait:
			// Wait is the only state that listens for taps and shows the back button.
			InputManager.Instance.Tap += HandleTap;
			EnableBackButton();
            break;
		case CactusController.CactusMiniGameState.Fail:
			EnableFailsCounter();
			InputManager.Instance.Tap -= HandleTap;
			HideBackButton();
			break;
		case CactusController.CactusMiniGameState.Success:
			UpdateTriesCounter();
			InputManager.Instance.Tap -= HandleTap;
			HideBackButton();
			break;
		case CactusController.CactusMiniGameState.Win:
			ui.triesCounter.SetActive(false);

			InputManager.Instance.Tap -= HandleTap;
			HideBackButton();

			// The win screen opens 2 seconds later unless a finishing tutorial group opens it
			// first.
			SelbevelUtils.Instance.Invoke(this, LaunchWinUI, 2f);
			break;
		case CactusController.CactusMiniGameState.Lose:
			ui.triesCounter.SetActive(false);
			
			InputManager.Instance.Tap -= HandleTap;
			HideBackButton();
			
			SelbevelUtils.Instance.Invoke(this, LaunchGameOverUI, 2f);
			break;
		case CactusController.CactusMiniGameState.back:
			
			break;
		default:
			Debug.Log("WTF???????????");
			break;
		}
	}

	void UpdateTriesCounter()
	{
		// With three icons per row and StepCounter 2, Done 0 and 1 are on and Done 2 is off, while
		// Remaining 0 and 1 are off and Remaining 2 is on.
		for (int i = 0; i < ui.DoneCactuses.Length; i++)
		{
		    ui.DoneCactuses[i].SetActive(i < PetLevelManager.Instance.cactusState.Controller.StepCounter);
		}
        
        for (int i = 0; i < ui.RemainingCactuses.Length; i++)
        {
            ui.RemainingCactuses[i].SetActive(i >= PetLevelManager.Instance.cactusState.Controller.StepCounter);
        }
	}

	void EnableFailsCounter()
	{
		// On a fail, the remaining icons are swapped for failed ones from the current step on.
		// With StepCounter 1 and three icons, Failed 1 and 2 are shown, and the Done icons are
		// left as they were.
		for (int i = 0; i < ui.RemainingCactuses.Length; i++)
		{
			ui.RemainingCactuses[i].SetActive(false);
		}

		for (int i = 0; i < ui.FailedCactuses.Length; i++)
		{
		    ui.FailedCactuses[i].SetActive(i >= PetLevelManager.Instance.cactusState.Controller.StepCounter);
		}
	}

	void DisableFailsCounter()
	{
		for (int i = 0; i < ui.FailedCactuses.Length; i++)
		{
			ui.FailedCactuses[i].SetActive(false);
		}
	}

	public override void Stop(PetLevelManager.PetGameStep nextState)
	{
	    if (InputManager.Instance != null)
	    {
	        InputManager.Instance.UIClick -= HandleUIClick;
	        InputManager.Instance.Tap -= HandleTap;
	    }
	    
	    EventManager.OnPopUpClosed -= HandleOnPopUpClosed;
	    
		if(Singleton<TutorialManager>.Instance != null) {
			Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
			Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
		}

        // The UI is hidden here and destroyed at the end of Stop. The pending delayed calls are
        // cancelled first, so none of them runs after the game stops.
        UIController.Instance.cactusUI.SetActive(false);
		
        SelbevelUtils.Instance.CancelInvoke(this, LaunchWinUI);
        SelbevelUtils.Instance.CancelInvoke(this, LaunchGameOverUI);
		SelbevelUtils.Instance.CancelInvoke(this, BackButtonDelayer);

		DestroyUI();
	}

	void HideBackButton()
	{
		// The collider is turned off along with the hide trigger, so the button cannot be clicked
		// while it is hidden.
		ui.BackButton.collider.enabled = false;
		ui.BackButton.SetTrigger("Hide");
	}

	void EnableBackButton()
	{
		ui.BackButton.collider.enabled = true;
		ui.BackButton.SetTrigger("Show");
	}

	void LaunchWinUI()
	{
		// Grants the reward as a snack at the character's position and shows the same amount on
		// the win screen. getReward is computed twice, from the same difficulty.
		EventManager.TriggerOnSetSnack(SelbevelCollidersReference.Instance.myTransform.position, PetLevelManager.Instance.cactusState.Controller.getReward(),true);
		ui.winUI.SetActive(true);
		ui.winUiController.DoIn(PetLevelManager.Instance.cactusState.Controller.getReward().ToString());
	}

	void LaunchGameOverUI()
	{
		ui.gameoverUI.SetActive(true);
	}
	
	void OutWinUI()
	{
		ui.winUiController.DoOut();
	}

	void OutGameOverUI()
	{
		ui.gameoverUiController.DoOut();
	}

    void HandleOnPopUpClosed(EventManagerArgs obj)
    {
        // The button handlers set _nextStep before the pop-up closes.
        Debug.Log("Recibido event closed. lanzando nextstep "+_nextStep);
        PetLevelManager.Instance.LaunchMiniGameFromLauncher(_nextStep);
    }
    
    void HandleUIClick(UIInputEventArgs obj)
    {
        // Each recognised button unsubscribes from UIClick, so later clicks are ignored until the
        // next Launch. Unknown names return without any change.
        if (obj.sender.name == "QuitBtn")
        {
            _nextStep = PetLevelManager.PetGameStep.MovingAround;
            InputManager.Instance.UIClick -= HandleUIClick;

        }else if (obj.sender.name == "ContinueBtn")
        {
            InputManager.Instance.UIClick -= HandleUIClick;

            // Continue completes the current mission only when it is a game mission for the cactus
            // minigame.
            if (Singleton<MissionManager>.Instance.CurrentMission.Type == MissionType.Game &&
                Singleton<MissionManager>.Instance.CurrentMission.MissionGameType == GameType.Cactus)
            {
                Singleton<MissionManager>.Instance.CompleteMission(null);
            }

            _nextStep =PetLevelManager.PetGameStep.MovingAround;
        }
        else if (obj.sender.name == "ReplayBtn")
        {
            InputManager.Instance.UIClick -= HandleUIClick;

            _nextStep = PetLevelManager.PetGameStep.CactusMG;

        }
        else if (obj.sender.name == "BackBtn")
        {
            InputManager.Instance.UIClick -= HandleUIClick;

            HideBackButton();
            // The back button hides first and leaves half a second later through
            // BackButtonDelayer.
            SelbevelUtils.Instance.Invoke(this, BackButtonDelayer, .5f);
        }
        else
        {
            return;
        }

        // From Win or Lose, the result screen animates out and the controller goes to back, which
        // exits the navigation. The chosen step is launched when the pop-up-closed event arrives.
        if (PetLevelManager.Instance.cactusState.Controller.CactusMiniGameCurrentState == CactusController.CactusMiniGameState.Win)
        {
            OutWinUI();
            PetLevelManager.Instance.cactusState.Controller.SetState(CactusController.CactusMiniGameState.back);
        }
        else if (PetLevelManager.Instance.cactusState.Controller.CactusMiniGameCurrentState == CactusController.CactusMiniGameState.Lose)
        {
            OutGameOverUI();
            PetLevelManager.Instance.cactusState.Controller.SetState(CactusController.CactusMiniGameState.back);
        }
    }
    
    void BackButtonDelayer()
    {
        // Back goes straight to MovingAround without waiting for a pop-up to close.
        _nextStep = PetLevelManager.PetGameStep.MovingAround;
        PetLevelManager.Instance.cactusState.Controller.SetState(CactusController.CactusMiniGameState.back);
        PetLevelManager.Instance.LaunchMiniGameFromLauncher(PetLevelManager.PetGameStep.MovingAround);
    }
}
