/*
 * Drives the pump minigame's HUD in step with the game controller's state. Launch builds the UI,
 * binds stopper sprites to stoppers and subscribes to clicks, popup-close and tutorial events. The
 * controller's SetState forwards every state here to bind drag input, schedule the hint hand and,
 * on Win or Lose, hide the HUD and schedule the result popup. Update refreshes the water bar each
 * frame during pumping and tapping. A button click picks the next step, which is launched when a
 * popup reports it has closed. Stop unsubscribes, cancels pending delayed calls and destroys the
 * UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PumpWaterUIController : AbstractMGUIController
{
    #region preInstantiatedsUI
    ///<summary>
    ///Referencia a los Elementos de interfaz utilizados por la mecanica.
    ///</summary>
    protected PumpWaterReferenceUI PumpWaterUI;
    #endregion

    #region references
    private PumpWaterController PumpWaterController;
    private PumpWaterVisualSetUp PumpWaterVisualSetUp;
    #endregion

    /// <summary>
    /// Set true while a group tutorial runs and cleared when it ends. InitializeUI also seeds it
    /// from the current mission's events when that mission is a Fire win mission.
    /// </summary>
    bool hasTutorial;
    void Awake()
    {
        hasTutorial = false;
    }

    #region implemented abstract members of AbstractMGUIController

    ///<summary>
    ///Referencias a los Componentes de Controlador y VisualSetUp
    ///</summary>
    public override void InitController()
    {
        this.PumpWaterController = PetLevelManager.Instance.pumpState.Controller;
        this.PumpWaterVisualSetUp = PetLevelManager.Instance.pumpState.VisualSetUp;
    }

    void InitializeUI()
    {
        // Builds the UI root only when the global UIController holds none. After DestroyUI, the
        // destroyed root compares as null under Unity's object check, so a replay builds a fresh
        // one.
        if (UIController.Instance.PumpWaterUI == null)
        {
            UIController.Instance.PumpWaterUI = Instantiate(UIReferences.LoadUI(UIReferences.pumpWater)) as GameObject;
            UIController.Instance.AttachUI(UIController.Instance.PumpWaterUI);
            PumpWaterUI = UIController.Instance.PumpWaterUI.GetComponent<PumpWaterReferenceUI>();
            UIController.Instance.PumpWaterUI.SetActive(true);
            PumpWaterUI.winUI.SetActive(false);
        }

        // Runs every time, rebinding each stopper to its sprite even when the UI root already
        // existed.
        InitializeStoppersUI();

        if (Singleton<MissionManager>.Instance.IsCurrentMissionWinMinigame(GameType.Fire))
        {
            hasTutorial = Singleton<MissionManager>.Instance.CurrentMissionHaveEvents;
        }
    }

    void DestroyUI()
    {
        // InitStopperUI reparented the stopper sprites to the shared UI panel, so destroying the
        // UI root would not remove them; each one is destroyed explicitly.
        foreach (RenderOverObject r in PumpWaterUI.stopperUIs)
        {
            Destroy(r.gameObject);
        }
        // Clears each stopper's back reference so no stopper keeps a destroyed sprite.
        UnlinkStoppersUI();
        PumpWaterUI = null;
        Destroy(UIController.Instance.PumpWaterUI);
    }

    ///<summary>
    ///En esta etapa se inicializan todas las Visuales y mecanicas referentes a la interfaz
    ///</summary>
    public override void Launch(PetLevelManager.PetGameStep lastState)
    {
        // Builds or rebinds the UI before anything below reads PumpWaterUI.
        InitializeUI();
        /// Los eventos Activados dependen de la accion del miniJuego.
        InputManager.Instance.UIClick += HandleUIClick;
        EventManager.OnPopUpClosed += HandleOnPopUpClosed;

        Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
        Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;

        // Starts with the plain rock shown, the bar filled to the current water ratio and the
        // stopper sprites hidden. The hand hint is off and any pending reappearance is cancelled.
        ToggleWaterContainerUiState(false);
        UpdateProgressbar(PumpBehaviour.Instance.WaterContained / PumpBehaviour.Instance.currentDifficulty.waterMax);
        EnableStoppersUI(false);
        DisableHand();
    }

    void HandleOnStartGroupTutorialEvent(int obj)
    {
        hasTutorial = true;
    }

    void HandleOnFinishGroupTutorialEvent(int obj)
    {
        hasTutorial = false;
        // The win popup also opens when a group tutorial finishes, but only once the game is won.
        if (PetLevelManager.Instance.pumpState.Controller.PumpWaterCurrentState == PumpWaterController.PumpWaterState.Win
            && !PumpWaterUI.winUI.activeSelf)
        {
            // Cancels the 2-second LaunchWinUI scheduled by the Win state so the popup does not
            // open a second time.
            SelbevelUtils.Instance.CancelInvoke(this, new SelbevelUtils.Task(LaunchWinUI));
            LaunchWinUI();
        }
    }

    void InitializeStoppersUI()
    {
        // Pairs sprites and stoppers by index, so stopperUIs needs at least as many entries as
        // PumpBehaviour.Instance.stoppers.
        for (int i = 0; i < PumpBehaviour.Instance.stoppers.Count; i++)
        {
            InitStopperUI(PumpWaterUI.stopperUIs[i], PumpBehaviour.Instance.stoppers[i]);
        }
    }

    void UnlinkStoppersUI()
    {
        for (int i = 0; i < PumpBehaviour.Instance.stoppers.Count; i++)
        {
            UnlinkStopperUI(PumpBehaviour.Instance.stoppers[i]);
        }
    }

    void EnableStoppersUI(bool b)
    {
        for (int i = 0; i < PumpWaterUI.stopperUIs.Length; i++)
        {
            PumpWaterUI.stopperUIs[i].gameObject.SetActive(b);
        }
    }

    void InitStopperUI(RenderOverObject _ui, StopperBehaviour stopper)
    {
        GameObject go = stopper.gameObject;
        // Links both ways. The stopper keeps its sprite, and the sprite's followedObject is the
        // stopper's transform, which the game controller compares against to find the stopper
        // behind a plugged button.
        stopper.mySpriteUI = _ui;
        _ui.objectCamera = Camera.main;
        _ui.transform.parent = UIController.Instance.panel.transform;
        _ui.uiSprite.panel = UIController.Instance.panel;
        _ui.myCamera = UIController.Instance.UICamera;
        _ui.followedObject = go.transform;
        // Starts hidden; EnableStoppersUI toggles all of them together.
        _ui.gameObject.SetActive(false);
    }
    void UnlinkStopperUI(StopperBehaviour stopper)
    {
        stopper.mySpriteUI = null;
    }

    ///<summary>
    ///Cuando se Arrastra el Dedo en pantalla hacia abajo o arriba, el tanque acumula agua.
    ///</summary>
    void HandleUIDrag(UIInputEventArgs obj)
    {
        // Only the pumping state moves water. This handler stays subscribed from adjusting onward,
        // but drags in other states do nothing here.
        if (PetLevelManager.Instance.pumpState.Controller.PumpWaterCurrentState == PumpWaterController.PumpWaterState.pumping)
        {
            // Any drag hides the hint hand and cancels its pending reappearance.
            DisableHand();
            // Positive-y drags count half their distance and all others count double, both scaled
            // to a 768-pixel-high screen. On a 1536-pixel screen, a +10 drag adds 10 × 0.5 × 0.5 =
            // 2.5 and a −10 drag adds 10 × 2 × 0.5 = 10.
            if (obj.dragDelta.y > 0)
            {
                PumpBehaviour.Instance.AddWater(Mathf.Abs(obj.dragDelta.y * 0.5f) * (768f / Screen.height));
            }
            else
            {
                PumpBehaviour.Instance.AddWater(Mathf.Abs(obj.dragDelta.y * 2f) * (768f / Screen.height));
            }

            // A zero vertical delta adds nothing and stops the pumping animation instead of
            // playing it.
            if (Mathf.Abs(obj.dragDelta.y) > 0)
            {
                PetLevelManager.Instance.pumpState.VisualSetUp.PlayAnimationDoPumping();
                ToggleWaterContainerUiState(true);
            }
            else
            {
                PetLevelManager.Instance.pumpState.VisualSetUp.PlayAnimationStopPumping();
            }
        }
    }
    ///<summary>
    ///Se detiene el agregado de agua si deja de arrastrar.
    ///</summary>
    void HandleUIDragEnd(UIInputEventArgs obj)
    {
        // Releasing during pumping shows the plain rock again. On Easy or Normal, it also brings
        // the hand hint back after 2 seconds unless another drag cancels it.
        if (PetLevelManager.Instance.pumpState.Controller.PumpWaterCurrentState == PumpWaterController.PumpWaterState.pumping)
        {
            PetLevelManager.Instance.pumpState.VisualSetUp.PlayAnimationStopPumping();
            ToggleWaterContainerUiState(false);

            if (PumpBehaviour.Instance.currentDiff == MiniGamesDifficulty.Easy ||
                PumpBehaviour.Instance.currentDiff == MiniGamesDifficulty.Normal)
            {
                SelbevelUtils.Instance.Invoke(this, new SelbevelUtils.Task(EnableHand), 2);
            }
        }

        // A drag that ends after the state moved to tapping still resets the pump animation and
        // the bar glow.
        if (PetLevelManager.Instance.pumpState.Controller.PumpWaterCurrentState == PumpWaterController.PumpWaterState.tapping)
        {
            PetLevelManager.Instance.pumpState.VisualSetUp.PlayAnimationStopPumping();
            ToggleWaterContainerUiState(false);
        }
    }
    ///<summary>
    ///evalua cual boton fue seleccionado y ejecuta el codigo correspondiente.
    ///</summary>
    void HandleUIClick(UIInputEventArgs obj)
    {
        // Buttons are identified by GameObject name. Any other sender returns early and leaves the
        // subscription and states untouched.
        if (obj.sender.name == "QuitBtn")
        {
            // Each recognised button unsubscribes this handler, so further clicks are ignored
            // until Launch subscribes again. The step stored in _nextStep is launched later by
            // HandleOnPopUpClosed.
            InputManager.Instance.UIClick -= HandleUIClick; 

            _nextStep = PetLevelManager.PetGameStep.MovingAround;
            
        }
        else if (obj.sender.name == "ContinueBtn")
        {
            InputManager.Instance.UIClick -= HandleUIClick;
            
            // Completes the current mission only when it is a game mission for the pump.
            if (Singleton<MissionManager>.Instance.CurrentMission.Type == MissionType.Game && Singleton<MissionManager>.Instance.CurrentMission.MissionGameType == GameType.Pump)
            {
                Singleton<MissionManager>.Instance.CompleteMission(null);
            }

            _nextStep = PetLevelManager.PetGameStep.MovingAround;
            
        }
        else if (obj.sender.name == "ReplayBtn")
        {
            InputManager.Instance.UIClick -= HandleUIClick;
            // Replay relaunches this same minigame step.
            _nextStep = PetLevelManager.PetGameStep.PumpWaterMG;
            
        }
        else if (obj.sender.name == "TouchBtn")
        {
            InputManager.Instance.UIClick -= HandleUIClick;
            EventManager.TriggerSparkAction(null);
        }
        else if (obj.sender.name == "BackBtn")
        {
            InputManager.Instance.UIClick -= HandleUIClick;
            // Back hides its button, switches the controller to back and launches MovingAround
            // directly after 0.5 seconds, without waiting for a popup.
            PumpWaterUI.BackButton.SetTrigger("Hide");
            SelbevelUtils.Instance.Invoke(this, new SelbevelUtils.Task(BackButtonDelayer), 0.5f);
            PetLevelManager.Instance.pumpState.Controller.SetState(PumpWaterController.PumpWaterState.back);
        }
        else
        {
            return;
        }

        
        // After a recognised button in Win or Lose, the matching popup is animated out and this
        // class's own SetState is called with back. The controller's state is not changed here.
        if (PetLevelManager.Instance.pumpState.Controller.PumpWaterCurrentState == PumpWaterController.PumpWaterState.Win)
        {
            OutWinUI();
            SetState(PumpWaterController.PumpWaterState.back);
        }
        if (PetLevelManager.Instance.pumpState.Controller.PumpWaterCurrentState == PumpWaterController.PumpWaterState.Lose)
        {
            OutGameoverUI();
            SetState(PumpWaterController.PumpWaterState.back);
        }
        
    }

    void BackButtonDelayer()
    {
        PetLevelManager.Instance.LaunchMiniGameFromLauncher(PetLevelManager.PetGameStep.MovingAround);
    }

    ///<summary>
    ///Elimina los eventos que se le asignaron en el Launch.
    ///</summary>
    public override void Stop(PetLevelManager.PetGameStep nextState)
    {
        // Unsubscribes first, then cancels the delayed popup and hint calls so none of them
        // reaches PumpWaterUI after DestroyUI sets it to null.
        Unsuscriber();

        SelbevelUtils.Instance.CancelInvoke(this, new SelbevelUtils.Task(LaunchWinUI));
        SelbevelUtils.Instance.CancelInvoke(this, new SelbevelUtils.Task(LaunchGameoverUI));
        SelbevelUtils.Instance.CancelInvoke(this, new SelbevelUtils.Task(EnableHand));

        DestroyUI();
    }

    void Unsuscriber()
    {
        // OnDestroy also calls this, so the singletons are checked for null before handlers are
        // removed.
        if (InputManager.Instance != null)
        {
            InputManager.Instance.UIClick -= HandleUIClick;
            InputManager.Instance.UIDrag -= HandleUIDrag;
            InputManager.Instance.UIDragEnd -= HandleUIDragEnd;
        }

        EventManager.OnPopUpClosed -= HandleOnPopUpClosed;

        if (Singleton<TutorialManager>.Instance != null)
        {
            Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
            Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
        }
    }

    void OnDestroy()
    {
        Unsuscriber();
    }

    /// <summary>
    /// Swaps the plain rock for the glowing one while water is being added. The glow particles
    /// start or stop only when their playing state differs, so repeated calls do not restart them.
    /// </summary>
    public void ToggleWaterContainerUiState(bool adding)
    {
        PumpWaterUI.progressBarRock.SetActive(!adding);
        PumpWaterUI.progressBarRockBrillo.SetActive(adding);

        if (adding && !PumpWaterUI.particleBrillo.isPlaying)
        {
            PumpWaterUI.particleBrillo.Play(true);
        }
        else if (!adding && PumpWaterUI.particleBrillo.isPlaying)
        {
            PumpWaterUI.particleBrillo.Stop(true);
        }

        // Places the particles at the water level: minHeight.y + (maxHeight.y − minHeight.y) ×
        // WaterContained / waterMax, keeping x and z from particleBrilloTransform. With heights 0
        // and 200 and a tank at 30 of 120, they sit at 50.
        PumpWaterUI.particleBrillo.transform.localPosition = new Vector3(
                    PumpWaterUI.particleBrilloTransform.localPosition.x,
                    PumpWaterUI.minHeight.localPosition.y + ((PumpWaterUI.maxHeight.localPosition.y - PumpWaterUI.minHeight.localPosition.y) * (PumpBehaviour.Instance.WaterContained / PumpBehaviour.Instance.currentDifficulty.waterMax)),
                    PumpWaterUI.particleBrilloTransform.localPosition.z
                    );
    }

    ///<summary>
    ///En esta instancia de cada estado hay que configurar el Hud segun convenga.
    ///</summary>
    public void SetState(PumpWaterController.PumpWaterState _state)
    {
        switch (_state)
        {
            case PumpWaterController.PumpWaterState.getReady:
                // Builds the UI here when this controller has no reference yet, so it exists even
                // if this state arrives before this class's Launch.
                if (PumpWaterUI == null)
                {
                    InitializeUI();
                }
                break;
            case PumpWaterController.PumpWaterState.adjusting:
                // Drag input is bound only once the countdown ends, and it stays bound until
                // Unsuscriber.
                InputManager.Instance.UIDrag += HandleUIDrag;
                InputManager.Instance.UIDragEnd += HandleUIDragEnd;
                break;
            case PumpWaterController.PumpWaterState.pumping:
                // The back button becomes clickable only when pumping starts; HideBackButton
                // disables it again on Win or Lose.
                EnableBackButton();

                if (PumpBehaviour.Instance.currentDiff == MiniGamesDifficulty.Easy ||
                    PumpBehaviour.Instance.currentDiff == MiniGamesDifficulty.Normal)
                {
                    // The hand hint appears after 1 second on Easy and Normal only; Hard never
                    // schedules it here.
                    SelbevelUtils.Instance.Invoke(this, new SelbevelUtils.Task(EnableHand), 1f);
                }
                UpdateProgressbar(PumpBehaviour.Instance.WaterContained / PumpBehaviour.Instance.currentDifficulty.waterMax);
                break;
            case PumpWaterController.PumpWaterState.tapping:
                ToggleWaterContainerUiState(false);
                DisableHand();
                UpdateProgressbar(PumpBehaviour.Instance.WaterContained / PumpBehaviour.Instance.currentDifficulty.waterMax);
                break;
            // Both endings hide the HUD aids at once, drop the bar background after 1 second and
            // open the result popup after 2 seconds. Stop cancels the popup invoke, and for Win
            // the end of a group tutorial does too.
            case PumpWaterController.PumpWaterState.Lose:
                ToggleWaterContainerUiState(false);
                EnableStoppersUI(false);
                DisableHand();
                HideBackButton();
                StartCoroutine(DelayedDisableBar(1f));
                SelbevelUtils.Instance.Invoke(this, new SelbevelUtils.Task(LaunchGameoverUI), 2f);
                break;
            case PumpWaterController.PumpWaterState.Win:
                ToggleWaterContainerUiState(false);
                EnableStoppersUI(false);
                DisableHand();
                HideBackButton();
                StartCoroutine(DelayedDisableBar(1f));
                SelbevelUtils.Instance.Invoke(this, new SelbevelUtils.Task(LaunchWinUI), 2f);
                break;
            case PumpWaterController.PumpWaterState.back:
                break;
            default:
                break;
        }
    }

    void Update()
    {
        // Skipped while time is paused at timeScale 0, so the bar freezes with the game.
        if (Time.timeScale == 0) return;

        switch (PetLevelManager.Instance.pumpState.Controller.PumpWaterCurrentState)
        {
            case PumpWaterController.PumpWaterState.getReady:
                break;
            case PumpWaterController.PumpWaterState.adjusting:
                break;
            case PumpWaterController.PumpWaterState.pumping:
                // The fill is the contained share of waterMax; for example, 30 of 120 gives 0.25.
                // Tapping keeps updating it too.
                UpdateProgressbar(PumpBehaviour.Instance.WaterContained / PumpBehaviour.Instance.currentDifficulty.waterMax);
                break;
            case PumpWaterController.PumpWaterState.tapping:
                UpdateProgressbar(PumpBehaviour.Instance.WaterContained / PumpBehaviour.Instance.currentDifficulty.waterMax);
                break;
            case PumpWaterController.PumpWaterState.Lose:
                break;
            case PumpWaterController.PumpWaterState.Win:
                break;
            case PumpWaterController.PumpWaterState.back:
                break;
            default:
                break;
        }
    }

    IEnumerator DelayedDisableBar(float wait)
    {
        // WaitForSeconds counts scaled time, so the delay stretches or pauses with Time.timeScale.
        yield return new WaitForSeconds(wait);
        DisableProgressBar();
    }
    #endregion

    #region methods

    void HideBackButton()
    {
        // Disabling the collider keeps the button from being clicked during and after its hide
        // animation.
        PumpWaterUI.BackButton.collider.enabled = false;
        PumpWaterUI.BackButton.SetTrigger("Hide");
    }

    void EnableBackButton()
    {
        PumpWaterUI.BackButton.collider.enabled = true;
    }
    void UpdateProgressbar(float value)
    {
        PumpWaterUI.progressBar.fillAmount = value;
    }

    void DisableProgressBar()
    {
        PumpWaterUI.progressBarBackg.SetActive(false);
    }

    void EnableHand()
    {
        PumpWaterUI.handHelper.SetActive(true);
    }

    void DisableHand()
    {

        // Cancels any pending EnableHand first so a scheduled hint cannot reappear after being
        // hidden.
        SelbevelUtils.Instance.CancelInvoke(this, new SelbevelUtils.Task(EnableHand));
        PumpWaterUI.handHelper.SetActive(false);
    }

    void LaunchWinUI()
    {
        // Fires the snack reward at the colliders reference position and shows the same amount on
        // the popup. getReward gives 50, 75 or 150 by difficulty, and 75 for any other value.
        EventManager.TriggerOnSetSnack(SelbevelCollidersReference.Instance.myTransform.position, PetLevelManager.Instance.pumpState.Controller.getReward(), false);

        PumpWaterUI.winUI.SetActive(true);
        PumpWaterUI.winUiController.DoIn(PetLevelManager.Instance.pumpState.Controller.getReward().ToString());
    }

    void OutWinUI()
    {
        Debug.Log("Win Do Out");
        PumpWaterUI.winUiController.DoOut();
    }

    void LaunchGameoverUI()
    {
        PumpWaterUI.gameoverUI.SetActive(true);
    }

    void OutGameoverUI()
    {
        Debug.Log("Win Do Out");
        PumpWaterUI.gameoverUiController.DoOut();
    }


    #endregion

    /// <summary>
    /// Step chosen by the last recognised button; it keeps that value until another button changes
    /// it.
    /// </summary>
    PetLevelManager.PetGameStep _nextStep;
    /// <summary>
    /// Launches _nextStep on any popup-closed event while subscribed, so the quit, continue or
    /// replay choice takes effect once a popup reports it has closed.
    /// </summary>
    void HandleOnPopUpClosed(EventManagerArgs obj)
    {
        Debug.Log("Recibido event closed. lanzando nextstep "+ _nextStep);
        PetLevelManager.Instance.LaunchMiniGameFromLauncher(_nextStep);
    }
}
