/*
 * Builds and drives the shooting minigame's UI from the controller's states. Launch creates the UI
 * prefab when none exists, shows it and subscribes to clicks, popup closes, destroyed targets and
 * group-tutorial events. SetState then shows the get-ready panel, life icons and timer; on win or
 * lose it hides the game panel and schedules the win or game-over screen 2 seconds later.
 * Destroyed targets spawn a good or bad particle at their screen position, and buttons choose the
 * next game step, which HandleOnPopUpClosed launches. Stop cancels pending calls, unsubscribes and
 * destroys the UI, so the next Launch builds it again.
 */
using UnityEngine;
using System.Collections;

public class ShootingMiniGameUIController : AbstractMGUIController
{
    /// <summary>
    /// ui is null until InitializeUI runs and again after DestroyUI, which is why the getReady case
    /// rebuilds it when it is missing.
    /// </summary>
    private ShootingReferenceUI ui;
    /// <summary>
    /// When true, the win screen is not scheduled on win; HandleOnFinishGroupTutorialEvent opens it
    /// instead.
    /// </summary>
    private bool hasTutorial;

    private ShootingMiniGameController shootingMiniGameController;
    /// <summary>
    /// Set by the button handlers and read by HandleOnPopUpClosed; if no button has set it, it
    /// keeps the enum's default value.
    /// </summary>
    private PetLevelManager.PetGameStep _nextStep;

    /// <summary>
    /// Builds only when the shared shootingUI slot is empty: it loads and instantiates the prefab,
    /// attaches it, caches its reference component and leaves it inactive until Launch activates
    /// it.
    /// </summary>
    private void InitializeUI ()
    {
        if (UIController.Instance.shootingUI == null) {
            UIController.Instance.shootingUI = Instantiate (UIReferences.LoadUI (UIReferences.shooting)) as GameObject;
            UIController.Instance.AttachUI (UIController.Instance.shootingUI);
            ui = UIController.Instance.shootingUI.GetComponent<ShootingReferenceUI> ();
            UIController.Instance.shootingUI.SetActive (false);

            // hasTutorial is taken from the mission only when the current mission is a
            // win-this-minigame shooting mission; otherwise it keeps its earlier value.
            if (Singleton<MissionManager>.Instance.IsCurrentMissionWinMinigame (GameType.Shooting)) {
                hasTutorial = Singleton<MissionManager>.Instance.CurrentMissionHaveEvents;
            }

        }
    }

    void Awake ()
    {
        hasTutorial = false;
    }

    void DestroyUI ()
    {
        ui = null;
        Destroy (UIController.Instance.shootingUI);
    }

    #region IUIController implementation
    public override void InitController ()
    {
        shootingMiniGameController = PetLevelManager.Instance.shootingState.Controller;
    }

    public override void Launch (PetLevelManager.PetGameStep lastState)
    {
        InitializeUI();
        UIController.Instance.shootingUI.SetActive (true);
        // Life icons stay hidden until the shooting state shows them.
        ui.lifeCount.SetActive(false);
        InputManager.Instance.UIClick += HandleUIClick;
        EventManager.OnPopUpClosed += HandleOnPopUpClosed;
        
        EventManager.OnTargetDestroyed += HandleOnTargetDestroyed;

        Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
        Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;

    }

    /// <summary>
    /// Mirrors the controller's scoring visually: a good particle when the player hits an enemy, a
    /// bad one when the player hits a friend, and a bad one when an enemy self-destructs during
    /// shooting. A friend self-destructing shows nothing.
    /// </summary>
    void HandleOnTargetDestroyed(ShootingEventManagerArgs obj)
    {
        if (obj == null) {
            return;
        }

        // Without the target its side cannot be read, so the event is logged and dropped.
        if (obj.target == null) {
            Debug.LogError("Objetivo ya destruido, no podemos saber cual es su bando");
            return;
        }
        
        if(obj.context == "ByPlayer"){
            if(obj.target.side == ShootingTargetBehaviour.Side.Enemy){
                SpawnGoodParticle(obj.sender.transform.position);
            } else if (obj.target.side == ShootingTargetBehaviour.Side.Friend){
                SpawnBadParticle(obj.sender.transform.position);
            }
        } else if (obj.context == "SelfDestruct"){
            if(obj.target.side == ShootingTargetBehaviour.Side.Enemy && PetLevelManager.Instance.shootingState.Controller.ShootingMiniGameCurrentState == ShootingMiniGameController.ShootingMiniGameState.shooting){
                SpawnBadParticle(obj.sender.transform.position);
            }
        }
    }

    void HandleOnStartGroupTutorialEvent(int obj)
    {
        hasTutorial = true;
    }

    /// <summary>
    /// If the tutorial ends after a win whose screen was held back, any pending call is cancelled
    /// and the screen opens at once; the activeSelf check keeps it from opening twice.
    /// </summary>
    void HandleOnFinishGroupTutorialEvent(int obj)
    {
        hasTutorial = false;
        if (shootingMiniGameController.ShootingMiniGameCurrentState == ShootingMiniGameController.ShootingMiniGameState.win && !ui.winUI.activeSelf) {
            SelbevelUtils.Instance.CancelInvoke(this, LaunchWinUI);
            LaunchWinUI();
        }
    }

    public void SetState(ShootingMiniGameController.ShootingMiniGameState _state)
    {
        if (PetLevelManager.Instance.logStates)
            Debug.Log ("Change State of " + gameObject.name + " to " + _state);
       

        switch (_state)
        {
        case ShootingMiniGameController.ShootingMiniGameState.getReady:
            if (ui == null) {
                InitializeUI ();
            }
            ui.getReadyUI.SetActive(true);
            break;

        case ShootingMiniGameController.ShootingMiniGameState.shooting:
            // Reads the lives the controller loaded just before forwarding this state.
            PetLevelManager.Instance.shootingState.UIController.UpdateLifeCounter();
            ui.lifeCount.SetActive(true);
            ui.getReadyUI.SetActive(false);
            ui.minigameUI.SetActive(true);
            // The timer runs for the selected config's duration in seconds.
            ui.timer.StartTimer(PetLevelManager.Instance.shootingState.Controller.getTime (), 0f);
            break;
            
        case ShootingMiniGameController.ShootingMiniGameState.win:
            ui.timer.StopTimer();
            
            HideBackButton();
            // Life icons stay visible for 1 second after the game ends.
            StartCoroutine(DelayedDisableLifeCounter(1));
            ui.minigameUI.SetActive(false);

            // The win and lose screens open 2 seconds after the state change. Stop cancels these
            // pending calls so they cannot run after the UI is destroyed.
            // While a group tutorial runs, the win screen waits for it to finish instead.
            if (!hasTutorial) {
                SelbevelUtils.Instance.Invoke(this, LaunchWinUI, 2f);
            }

            break;

            case ShootingMiniGameController.ShootingMiniGameState.lose:
                ui.timer.StopTimer();
                
                HideBackButton();
                StartCoroutine(DelayedDisableLifeCounter(1));
                ui.minigameUI.SetActive(false);

                // The game-over screen always opens after 2 seconds, with no tutorial wait.
                SelbevelUtils.Instance.Invoke(this, LaunchGameOverUI, 2f);
                break;

            case ShootingMiniGameController.ShootingMiniGameState.back:
                break;

            default:
                Debug.Log("WTF???????????");
                break;
        }
    }

    void SpawnGoodParticle(Vector3 worldPosition)
    {
        SpawnParticle(ui.goodPrefab, worldPosition);
    }

    void SpawnBadParticle(Vector3 worldPosition)
    {
        SpawnParticle(ui.badPrefab, worldPosition);
    }

    /// <summary>
    /// Maps a world position to a main-camera screen point and then to a UI-camera world point. The
    /// local z is set to 0 so the particle sits on the UI plane, and each instance is destroyed
    /// after 2 seconds.
    /// </summary>
    void SpawnParticle(GameObject prefab, Vector3 worldPosition)
    {
        GameObject instance = Instantiate (prefab) as GameObject;
        Vector3 uiPoint = UIController.Instance.UICamera.ScreenToWorldPoint (Camera.main.WorldToScreenPoint (worldPosition));
        instance.transform.position = uiPoint;
        instance.transform.localPosition = new Vector3 (instance.transform.localPosition.x, instance.transform.localPosition.y, 0f);
        Destroy (instance, 2.0f);
    }

    /// <summary>
    /// Slot i shows a full icon when i &lt; lives and an empty one when i &gt;= lives, both only
    /// below max. With max 3 and 1 life, lifes[0], noLifes[1] and noLifes[2] are on, and every slot
    /// from 3 up is off.
    /// </summary>
    public void UpdateLifeCounter ()
    {
        if (ui != null) {
            for (int i = 0; i < ui.lifes.Length; i++) {
                ui.lifes[i].SetActive(i < PetLevelManager.Instance.shootingState.Controller.LifeCounter &&
                                      i < PetLevelManager.Instance.shootingState.Controller.MaxLifeCounter);

            }

            for (int i = 0; i < ui.noLifes.Length; i++) {
                ui.noLifes[i].SetActive(i >= PetLevelManager.Instance.shootingState.Controller.LifeCounter &&
                                      i < PetLevelManager.Instance.shootingState.Controller.MaxLifeCounter);
                
            }
        }
    }

    IEnumerator DelayedDisableLifeCounter (float wait)
    {
        yield return new WaitForSeconds(wait);
        ui.lifeCount.SetActive(false);
    }

    public override void Stop (PetLevelManager.PetGameStep nextState)
    {
        // Stops the timer whichever state the game ended in.
        ui.timer.StopTimer();
        if(InputManager.Instance != null){
			InputManager.Instance.UIClick -= HandleUIClick;
		}
        EventManager.OnPopUpClosed -= HandleOnPopUpClosed;
        
        EventManager.OnTargetDestroyed -= HandleOnTargetDestroyed;
        if (Singleton<TutorialManager>.Instance != null) {
            Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
            Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
        }
        UIController.Instance.shootingUI.SetActive (false);

        // Pending win, game-over and back calls are cancelled before DestroyUI, so none of them
        // runs against a null ui.
        if(SelbevelUtils.Instance) {
            SelbevelUtils.Instance.CancelInvoke(this, LaunchWinUI);
            SelbevelUtils.Instance.CancelInvoke(this, LaunchGameOverUI);
            SelbevelUtils.Instance.CancelInvoke(this, BackButtonDelayer);
        }
        DestroyUI();
    }

    /// <summary>
    /// Returns early when the UI or its back button is missing, so it has no effect on a torn-down
    /// UI.
    /// </summary>
    void HideBackButton ()
    {
        if (ui == null)
            return;

        if (ui.BackButton == null)
            return;
        ui.BackButton.collider.enabled = false;
        ui.BackButton.SetTrigger ("Hide");
    }

    void EnableBackButton ()
    {
        ui.BackButton.collider.enabled = true;
    }

    /// <summary>
    /// The reward is read twice: once for the snack event at the character's position and once as
    /// the win screen's text.
    /// </summary>
    void LaunchWinUI ()
    {
        EventManager.TriggerOnSetSnack(SelbevelCollidersReference.Instance.myTransform.position, PetLevelManager.Instance.shootingState.Controller.getReward(), true);
        ui.winUI.SetActive(true);
        ui.winUiController.DoIn (PetLevelManager.Instance.shootingState.Controller.getReward().ToString());
    }

    void LaunchGameOverUI ()
    {
        ui.gameoverUI.SetActive(true);
    }

    void OutWinUI ()
    {
        ui.winUiController.DoOut ();
    }

    void OutGameOverUI ()
    {
            ui.gameoverUiController.DoOut ();
    }

    /// <summary>
    /// Launches whatever step the last button chose.
    /// </summary>
    void HandleOnPopUpClosed (EventManagerArgs obj)
    {
        Debug.Log ("Recibido event closed. lanzando nextstep " + _nextStep);
        PetLevelManager.Instance.LaunchMiniGameFromLauncher (_nextStep);
    }

   


    /// <summary>
    /// Buttons are matched by GameObject name, and any other click returns before touching the
    /// state. Each recognized button unsubscribes this handler so further clicks are ignored.
    /// Continue also completes the current mission when it is a shooting game mission.
    /// </summary>
    void HandleUIClick (UIInputEventArgs obj){
        if (obj.sender.name == "QuitBtn") {
            InputManager.Instance.UIClick -= HandleUIClick;
            _nextStep = PetLevelManager.PetGameStep.MovingAround;
        } else if (obj.sender.name == "ContinueBtn") {
            InputManager.Instance.UIClick -= HandleUIClick;

            if (Singleton<MissionManager>.Instance.CurrentMission.Type == MissionType.Game &&
                Singleton<MissionManager>.Instance.CurrentMission.MissionGameType == GameType.Shooting) {
                Singleton<MissionManager>.Instance.CompleteMission (null);
            }

            _nextStep = PetLevelManager.PetGameStep.MovingAround;
        } else if (obj.sender.name == "ReplayBtn") {
            InputManager.Instance.UIClick -= HandleUIClick;
            _nextStep = PetLevelManager.PetGameStep.ShootingMG;
        } else if (obj.sender.name == "BackBtn") {
            InputManager.Instance.UIClick -= HandleUIClick;
            ui.BackButton.SetTrigger ("Hide");
            // Back hides the button and leaves through BackButtonDelayer 0.5 seconds later, which
            // Stop can still cancel.
            SelbevelUtils.Instance.Invoke(this, BackButtonDelayer, 0.5f);
        }else{
            return;
        }
        // After a button on the win or game-over screen, that screen is sent out and the
        // controller enters back; HandleOnPopUpClosed launches _nextStep.
        if (PetLevelManager.Instance.shootingState.Controller.ShootingMiniGameCurrentState == ShootingMiniGameController.ShootingMiniGameState.win) {
       
            OutWinUI ();
            PetLevelManager.Instance.shootingState.Controller.SetState (ShootingMiniGameController.ShootingMiniGameState.back);
        } else if (PetLevelManager.Instance.shootingState.Controller.ShootingMiniGameCurrentState == ShootingMiniGameController.ShootingMiniGameState.lose) {
            OutGameOverUI ();
            PetLevelManager.Instance.shootingState.Controller.SetState (ShootingMiniGameController.ShootingMiniGameState.back);
        }
    }
    
    /// <summary>
    /// The back path launches MovingAround directly instead of waiting for the popup-closed event.
    /// </summary>
    void BackButtonDelayer ()
    {
        _nextStep = PetLevelManager.PetGameStep.MovingAround;
        PetLevelManager.Instance.shootingState.Controller.SetState (ShootingMiniGameController.ShootingMiniGameState.back);
        PetLevelManager.Instance.LaunchMiniGameFromLauncher (PetLevelManager.PetGameStep.MovingAround);
    }

    #endregion
}
