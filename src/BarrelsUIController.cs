/*
 * Drives the barrels minigame's on-screen UI in step with BarrelsController. The controller's
 * SetState calls this class's SetState, which swaps the get-ready, gameplay, win and game-over
 * panels and adds or removes the drag and barrel handlers for the playing phase. Drags become
 * bend-down or jump events, and arrows bound to each barrel show which gesture to make. Button
 * clicks record the next step, HandleOnPopUpClosed launches it, and Stop unsubscribes and destroys
 * the UI object.
 */
using UnityEngine;
using System.Collections.Generic;

public class BarrelsUIController : AbstractMGUIController
{
	BarrelsController barrelsController;
	BarrelsVisualSetUp barrelsVisualSetup;
	public GameObject barrelTNT;
    bool hasTutorial;
	
	public List< GameObject> arrows;
	
	BarrelsReferenceUI ui;
	
	PetLevelManager.PetGameStep _nextStep;
	
	float startH = 0f;
	bool endedDrag = true;


    void Awake()
    {
        hasTutorial = false;
    }
	#region implemented abstract members of AbstractMGUIController
	
	#region Initialization
	
	/// <summary>
	/// Only caches references; the UI object itself is built on Launch through InitializeUI.
	/// </summary>
	public override void InitController ()
	{
		barrelsController = PetLevelManager.Instance.barrelsGameState.Controller;
		barrelsVisualSetup = PetLevelManager.Instance.barrelsGameState.VisualSetUp;
	}
	
	
	/// <summary>
	/// The UI object is stored on UIController, so it is created only while none exists, and ui is
	/// assigned only when a new one is made. The arrows list is replaced on every call.
	/// </summary>
	void InitializeUI()
	{
		
		if(UIController.Instance.barrelsUI==null)
		{
			UIController.Instance.barrelsUI = Instantiate(UIReferences.LoadUI(UIReferences.barrels)) as GameObject;
			UIController.Instance.AttachUI(UIController.Instance.barrelsUI);
			ui = UIController.Instance.barrelsUI.GetComponent<BarrelsReferenceUI>();
		}
		
		arrows = new List<GameObject>();
	}
	
	void DestroyUI()
	{
			// Unity destroys the object at the end of the frame. After that the null check in
			// InitializeUI treats it as null and builds a new one.
			Destroy(UIController.Instance.barrelsUI);
	}
	
	#endregion
	
	#region Subscribe
	public override void Launch (PetLevelManager.PetGameStep lastState)
	{
		InputManager.Instance.UIClick += HandleUIClick;
		InputManager.Instance.UIPress += HandleUIPress;
		EventManager.OnPopUpClosed += HandleOnPopUpClosed;
		
		EventManager.OnTNTSpawned += HandleOnTNTSpawned;
		EventManager.OnTNTDied += HandleOnTNTDied;
		
		EventManager.OnAnimationEnded += HandleOnAnimationEnded;
        Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
        Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;
		InitializeUI();
		ui.gameObject.SetActive (true);
		
		DestroyArrows();
		
		
	}

    void HandleOnStartGroupTutorialEvent(int obj)
    {
        hasTutorial = true;
    }

    /// <summary>
    /// Ending a tutorial group after a win shows the win screen at once, in place of the delayed call.
    /// </summary>
    void HandleOnFinishGroupTutorialEvent(int obj)
    {
        hasTutorial = false;
        if (barrelsController.BarrelsCurrentState == BarrelsController.BarrelsState.win && !ui.winUI.activeSelf)
        {
            SelbevelUtils.Instance.CancelInvoke(this, LaunchWinUI);
            LaunchWinUI();
        }
    }

	#region Unsubscribe
	/// <summary>
	/// Unsubscribing first stops input and pending delayed calls from reaching the panels that are
	/// hidden and destroyed below.
	/// </summary>
	public override void Stop (PetLevelManager.PetGameStep nextState)
	{
        Unsubscriber();
		if(ui != null)
		{
			ui.gameObject.SetActive(false);
			ui.getReadyUI.SetActive(false);
			ui.minigameUI.SetActive(false);
			ui.winUI.SetActive(false);
			ui.gameoverUI.SetActive(false);
			
		}
		DestroyUI();
	}

    private void Unsubscriber()
    {

        if (InputManager.Instance != null)
        {
            InputManager.Instance.Drag -= HandleDrag;
            InputManager.Instance.UIClick -= HandleUIClick;
            InputManager.Instance.UIPress -= HandleUIPress;
        }

        EventManager.OnSpawnHighBarrel -= HandleOnSpawnHighBarrel;
        EventManager.OnSpawnLowBarrel -= HandleOnSpawnLowBarrel;
        EventManager.OnTNTSpawned -= HandleOnTNTSpawned;
        EventManager.OnTNTDied -= HandleOnTNTDied;

        EventManager.OnPopUpClosed -= HandleOnPopUpClosed;

        EventManager.OnAnimationEnded -= HandleOnAnimationEnded;

        EventManager.OnSpawnHighBarrel -= HandleOnSpawnHighBarrel;
        EventManager.OnSpawnLowBarrel -= HandleOnSpawnLowBarrel;

        EventManager.OnBarrelMiddle -= HandleOnBarrelMiddle;
        if (Singleton<TutorialManager>.Instance != null)
        {
            Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
            Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
        }

        if (SelbevelUtils.Instance != null)
        {
            SelbevelUtils.Instance.CancelInvoke(this, LaunchWinUI);
            SelbevelUtils.Instance.CancelInvoke(this, LaunchGameOverUI);
            SelbevelUtils.Instance.CancelInvoke(this, DestroyArrows);
        }
    }

    #endregion
	
	void HandleOnAnimationEnded (AnimationEventArgs obj)
	{
		if(obj == null)
			return;
		if(obj.sender == null)
			return;
		// Only the end of this arrow animation removes an arrow. The sender is treated as the
		// arrow object, dropped from the list and destroyed.
		if(obj.animationName == "arrown_righ02")
		{
			DestroyArrow(obj.sender);
		}		
	}

	/// <summary>
	/// TNT gets no arrow and yields null. High barrels get the down-arrow prefab and every other
	/// type the up arrow. The helper is bound to the barrel so getArrowForBarrel can find the arrow
	/// later.
	/// </summary>
	GameObject CreateArrowFor(BarrelBehaviour barrel)
	{
		if(barrel.myType == BarrelBehaviour.BarrelType.TNT)
			return null;
		
		GameObject arrowPrefab = (barrel.myType == BarrelBehaviour.BarrelType.High )? ui.arrowDownPrefab : ui.arrowUpPrefab;
		GameObject arrowGO = Instantiate(arrowPrefab) as GameObject;
		arrowGO.GetComponentInChildren<BarrelArrowHelper>().SetBarrel(barrel);
		AttachUI(arrowGO, UIController.Instance.UICamera, ui.panel);
		arrows.Add(arrowGO);
		return arrowGO;
	}
	
	
	
	void HighlightArrow(BarrelArrowHelper arrow)
	{
		if(arrow != null)
			arrow.animController.DoAnimation("Ok", "arrown_righ03");
	}
	
	
	void DestroyArrows()
	{
		for (int i = 0; i < arrows.Count; i++)
		{
			if(arrows[i] != null)
				Destroy(arrows[i]);
		}
		arrows.Clear();
	}
	
	void DestroyArrow(GameObject arrowObject)
	{
		if(arrowObject != null)
		{
			arrows.Remove(arrowObject);
			Destroy(arrowObject);
		}
	}
	
	/// <summary>
	/// Searches arrows in order for the one whose helper holds this barrel and creates one when
	/// none matches, so the result is null only for TNT.
	/// </summary>
	GameObject getArrowForBarrel(BarrelBehaviour barrel)
	{
		GameObject finalBarrel = null;
		
		foreach(GameObject arrow in arrows)
		{
			if(arrow.GetComponentInChildren<BarrelArrowHelper>().Barrel == barrel)
			{
				finalBarrel = arrow;
				break;
			}
		}
		
		if(finalBarrel == null)
		{
			finalBarrel = CreateArrowFor(barrel);
		}
		return finalBarrel;
	}
	
	/// <summary>
	/// Parents the object under the panel at its origin with unit scale, and points its anchor, if
	/// any, at the camera and panel.
	/// </summary>
	void AttachUI(GameObject ui, Camera _camera, UIPanel _panel)
	{
		// Retrieve the UIAnchor component
		UIAnchor anchorGO = ui.GetComponent<UIAnchor>();
		

		if (anchorGO != null)
		{
			// Assign the UI camera
			anchorGO.uiCamera = _camera;
			// Specify the parent panel
			anchorGO.container = _panel.gameObject;
		}
		
		// Fix the Prefab not to be parented under '_UI Root/Camera'
		ui.transform.parent = _panel.transform;
		
		// Adjust its position and scale in the world, if needed
		ui.transform.localPosition = Vector3.zero;
		ui.transform.localScale = Vector3.one;
	}
	
	
	#region Input Handling
	void HandleUIPress (UIInputEventArgs obj)
	{
		Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] rayCasthit =  Physics.RaycastAll(r);
		foreach(RaycastHit hit in rayCasthit)
		{
			if(hit.collider.gameObject.name.Contains(barrelTNT.name))
				return;
		}
	}


    void EnableBackButton()
    {
        ui.BackButton.collider.enabled = true;
    }
    void HideBackButton()
    {
        ui.BackButton.collider.enabled = false;
        ui.BackButton.SetTrigger("Hide");
    }
	/// <summary>
	/// Quit, Continue and Replay record _nextStep and stop listening for clicks, so a second tap
	/// cannot change it; HandleOnPopUpClosed later launches that step. Continue first completes the
	/// mission. Back leaves for MovingAround after 0.5 seconds. Other button names return before
	/// the checks below.
	/// </summary>
	void HandleUIClick(UIInputEventArgs obj)
	{
		if(obj.sender.name == "QuitBtn")
		{		
			_nextStep = PetLevelManager.PetGameStep.MovingAround;
			InputManager.Instance.UIClick -= HandleUIClick;

		}
		else if(obj.sender.name == "ContinueBtn")
		{		

			barrelsController.CompleteMission();
			_nextStep = PetLevelManager.PetGameStep.MovingAround;
			InputManager.Instance.UIClick -= HandleUIClick;
			
		}
		else if(obj.sender.name == "ReplayBtn")
		{
			_nextStep = PetLevelManager.PetGameStep.BarrelsMG;
			InputManager.Instance.UIClick -=  HandleUIClick;
		}
        else if (obj.sender.name == "BackBtn")
        {
            InputManager.Instance.UIClick -= HandleUIClick;
            HideBackButton();
            SelbevelUtils.Instance.Invoke(this, BackButtonDelayer, 0.5f);
        }
		else 
			return;
		// After a win or loss the closing animation plays. SetState(back) here is this class's own
		// and changes no panel, so the controller stays in win or gameover.
		if(PetLevelManager.Instance.barrelsGameState.Controller.BarrelsCurrentState == BarrelsController.BarrelsState.win)
		{
			OutWinUI();
			SetState(BarrelsController.BarrelsState.back);
		}
		else if(PetLevelManager.Instance.barrelsGameState.Controller.BarrelsCurrentState == BarrelsController.BarrelsState.gameover)
		{
			OutGameOverUI();
			SetState(BarrelsController.BarrelsState.back);
		}		

		
	}
	
	void HandleSwipe (InputEventArgs obj)
	{
		SwipeGesture swipe = obj.gesture as SwipeGesture;
		if(swipe.Direction == FingerGestures.SwipeDirection.Down)
		{
			EventManager.TriggerOnBendDown(null);
		}
		else if(swipe.Direction == FingerGestures.SwipeDirection.Up)
		{
			EventManager.TriggerOnJump(null);
		}
	}
	
	
	/// <summary>
	/// Each drag fires at most one event, since endedDrag blocks the rest. Moving past 10% of
	/// screen height fires early: a fall in y means bend-down, a rise means jump. A drag ending
	/// under that threshold still fires by direction, and no movement counts as down. Example at
	/// height 1080: threshold 108, start 500; y 380 gives bend-down and y 620 gives jump.
	/// </summary>
	void HandleDrag (InputEventArgs obj)
	{
		if(obj.gesture.State == GestureRecognitionState.Started)
		{
			startH = obj.gesture.Position.y;
			endedDrag = false;
		}
		
		if(!endedDrag)
		{
			if(obj.gesture.State == GestureRecognitionState.InProgress)
			{
				
				if(startH >= obj.gesture.Position.y)
				{
					if(Mathf.Abs(startH - obj.gesture.Position.y)> (Screen.height*0.1f))
					{
						endedDrag = true;
						EventManager.TriggerOnBendDown(null);
						return;
					}
				}
				
				if(Mathf.Abs(startH - obj.gesture.Position.y)> (Screen.height*0.1f))
				{
					endedDrag = true;
					EventManager.TriggerOnJump(null);
					return;			
				}
			}
			
			if(obj.gesture.State == GestureRecognitionState.Ended)
			{
				if(startH >= obj.gesture.Position.y)
				{
					endedDrag = true;
					EventManager.TriggerOnBendDown(null);
					return;
				}
				else
				{
					endedDrag = true;
					EventManager.TriggerOnJump(null);
					return;
				}
			}
		}
	}

    void BackButtonDelayer()
    {
        PetLevelManager.Instance.LaunchMiniGameFromLauncher(PetLevelManager.PetGameStep.MovingAround);
    }
    /// <summary>
    /// Sets back on the controller, which passes it on to the barrels UI controller, then goes
    /// straight to MovingAround without waiting for a popup.
    /// </summary>
    public void ForcedExit()
    {
        _nextStep = PetLevelManager.PetGameStep.MovingAround;
        barrelsController.SetState(BarrelsController.BarrelsState.back);
        PetLevelManager.Instance.LaunchMiniGameFromLauncher(PetLevelManager.PetGameStep.MovingAround);
    }
	
	#endregion
	#region Barrels State
	public void SetState(BarrelsController.BarrelsState _state)
	{
		switch (_state) 
		{
			case BarrelsController.BarrelsState.getReady:
				// ui can still be null here, so the UI is built on demand.
				if(ui == null)
				{
					InitializeUI();
				}
				EnableBackButton();
				ui.getReadyUI.SetActive(true);
				ui.minigameUI.SetActive(false);
				ui.winUI.SetActive(false);
				ui.gameoverUI.SetActive(false);
				break;
			case BarrelsController.BarrelsState.barrelsComing:
				// Gameplay input and barrel events are subscribed only while barrels are coming;
				// win and gameover remove the same handlers.
				InputManager.Instance.Drag += HandleDrag;
				EventManager.OnSpawnHighBarrel += HandleOnSpawnHighBarrel;
				EventManager.OnSpawnLowBarrel += HandleOnSpawnLowBarrel;
				EventManager.OnBarrelMiddle += HandleOnBarrelMiddle;
				ui.minigameUI.SetActive(true);
				ui.timer.StartTimer(20,0);
				break;
			case BarrelsController.BarrelsState.win:
				
				DestroyArrows();
				HideBackButton();
				InputManager.Instance.Drag -= HandleDrag;
                EventManager.OnSpawnHighBarrel -= HandleOnSpawnHighBarrel;
                EventManager.OnSpawnLowBarrel -= HandleOnSpawnLowBarrel;
                EventManager.OnBarrelMiddle -= HandleOnBarrelMiddle;
				
				ui.minigameUI.SetActive(false);
				// The win panel appears after 2 seconds unless a finished tutorial group shows it
				// sooner. A pending DestroyArrows is cancelled because the arrows were cleared
				// above.
				SelbevelUtils.Instance.CancelInvoke(this, DestroyArrows);
                SelbevelUtils.Instance.Invoke(this, LaunchWinUI, 2);
				break;
			case BarrelsController.BarrelsState.gameover:

				DestroyArrows();
				HideBackButton();
				InputManager.Instance.Drag -= HandleDrag;
                EventManager.OnSpawnHighBarrel -= HandleOnSpawnHighBarrel;
                EventManager.OnSpawnLowBarrel -= HandleOnSpawnLowBarrel;
                EventManager.OnBarrelMiddle -= HandleOnBarrelMiddle;
				
				ui.timer.StopTimer();

				SelbevelUtils.Instance.CancelInvoke(this, DestroyArrows);
                // Same teardown as win, plus the timer stops; the game-over panel follows after 2
                // seconds.
                SelbevelUtils.Instance.Invoke(this, LaunchGameOverUI, 2);
				
				break;
			case BarrelsController.BarrelsState.back:
				
				break;
			default:
				Debug.Log("WTF???????????");
				break;
		
		}
	}

	/// <summary>
	/// A barrel reaching the middle has its arrow highlighted, created first if needed; TNT has no
	/// arrow, so nothing happens for it.
	/// </summary>
	void HandleOnBarrelMiddle (EventManagerArgs obj)
	{
        if (obj.sender == null)
        {
            return;
        }
		BarrelBehaviour barrel = obj.sender.GetComponent<BarrelBehaviour>();
		GameObject arrow = getArrowForBarrel(barrel);
				
		if(arrow != null)
		{
			HighlightArrow(arrow.GetComponentInChildren<BarrelArrowHelper>());
		}
	}
	
	void HandleOnSpawnLowBarrel (EventManagerArgs obj)
	{	
	}
	
	void HandleOnSpawnHighBarrel (EventManagerArgs obj)
	{
	}
	
	#endregion



	void HandleOnTNTSpawned (EventManagerArgs obj)
	{
		
		// Hard difficulty shows no tap hint. Otherwise the label follows the TNT object and is
		// given both the UI camera and the main camera.
		if(BarrelLauncher.Instance.getBarrelsDifficultyByMissionIndex(Singleton<MissionManager>.Instance.CurrentMissionIndex) == MiniGamesDifficulty.Hard)
			return;
		
		ui.tapLabel.gameObject.SetActive(true);
		ui.tapLabel.myCamera = UIController.Instance.UICamera;
		ui.tapLabel.objectCamera = Camera.main;
		ui.tapLabel.followedObject = obj.sender.transform;
		
	}
	
	void HandleOnTNTDied (EventManagerArgs obj)
	{
		ui.tapLabel.followedObject = null;
		ui.tapLabel.gameObject.SetActive(false);
	}

	
	/// <summary>
	/// The reward is read twice, for the snack event at the character's collider position and for
	/// the label text; both give the same value within one mission.
	/// </summary>
	void LaunchWinUI()
	{
		ui.minigameUI.SetActive(false);
		EventManager.TriggerOnSetSnack( SelbevelCollidersReference.Instance.myTransform.position , PetLevelManager.Instance.barrelsGameState.Controller.getReward(), true);
		ui.winUI.SetActive(true);
        ui.winUiController.DoIn(PetLevelManager.Instance.barrelsGameState.Controller.getReward().ToString());
	}
	
	void LaunchGameOverUI()
	{
		ui.minigameUI.SetActive(false);
		ui.gameoverUI.SetActive(true);
	}
	
	void OutWinUI()
	{
		Debug.Log("Win Do Out");
		ui.winUiController.DoOut();
	}
	
	void OutGameOverUI()
	{
		ui.gameoverUiController.DoOut();
	}
	#endregion

	/// <summary>
	/// Launches whichever step the last button click recorded in _nextStep.
	/// </summary>
	void HandleOnPopUpClosed (EventManagerArgs obj)
	{
		Debug.Log("Recibido event closed. lanzando nextstep "+ _nextStep);
		PetLevelManager.Instance.LaunchMiniGameFromLauncher(_nextStep);
	}
	
	#endregion

    /// <summary>
    /// EventManager's events are static, so without this a destroyed instance would keep receiving
    /// them.
    /// </summary>
    void OnDestroy()
    {
        Unsubscriber();
    }
}
