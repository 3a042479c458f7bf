/*
 * Drives a pet character while it roams a level and while the player touches it, as a state
 * machine over MovingAroundState. Launch attaches input and game-event handlers and Stop removes
 * them. Between those calls, taps move the pet from moving into touching, where touched body
 * colliders pick animations from animationsData. Camera offset callbacks then carry it back out
 * again. Every input restarts a set of delayed idle behaviours, each scheduled through
 * SelbevelUtils.Invoke with a count of pending calls. InitController must run before Launch, since
 * it caches the agent, animator controller and camera controller used everywhere else.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; // Necesario para definir Listas

public class MovingAroundController : AbstractMGController {

    /// <summary>
    /// SetState handles moving, transitionToTouching, touching and transitionFromTouching. The
    /// other three members have no case there, so setting one only stores it and forwards it to the
    /// visual and UI controllers, and Update logs them through its default branch.
    /// </summary>
    public enum MovingAroundState
    {
        moving,
        comeCloser,

        transitionToTouching,
        transitionToTouchingHead,

        touching,
        touchingHead,

        transitionFromTouching,
    }

    /// <summary>
    /// Read-only view of currentState; Update reads it through PetLevelManager rather than through
    /// the field.
    /// </summary>
    public MovingAroundState MovingAroundCurrentState
    {
        get
        {
            return currentState;
        }
    }

    #region variables editables por unity
    
    /// <summary>
    /// Delays in seconds, each passed to SelbevelUtils.Invoke when its behaviour is scheduled.
    /// HandleProgrammedEvents restarts all of them on every tap, drag or call-attention event, so
    /// with the defaults the pet can sit after 15 s without input and can sleep after 25 s.
    /// </summary>
    public float waitingTimeUntilNextAutoDestination = 10f;
    public float waitingTimeUntilNextAutoCenterInCamera = 5f;
    public float waitingTimeUntilSleep = 25f;
    public float waitingTimeUntilSitDown = 15f;
    public float waitingTimeUntilScaryGhost = 70f;
	public float waitingTimeUntilYawn = 20f;
    public float waitingTimeUntilStretch = 30f;

    [Tooltip("Tiempo maximo en segundos entre taps para poder contar como multitap")]
    public float timeRangeForMultiTap = 2f;

    /// <summary>
    /// Compared against tapCounter as multiTapCount - 1, so the default of 3 makes every third tap
    /// inside one window a multitap.
    /// </summary>
    [Tooltip("Numero de taps seguidos para contar como multitap")]
    public float multiTapCount = 3f;

    /// <summary>
    /// Splits a touching gesture by hold time: one that ends sooner is read as a swipe, one still
    /// in progress at or after it is read as a drag.
    /// </summary>
    [Tooltip("Tiempo que hay que mantener pulsado para que se considere drag en lugar de swipe")]
    public float elapsedTimeForDrag = .4f;

    #endregion


    // Control sobre los comportamientos programados
	#region Control sobre los comportamientos programados
    
    void Start()
    {
        // Board events stay attached for the object's whole life, unlike the handlers that Launch
        // adds and Stop removes; OnDestroy detaches them.
        EventManager.OnBoardIn += HandleOnBoardIn;
        EventManager.OnBoardOut += HandleOnBoardOut;
    }

    void HandleOnBoardIn(bool obj)
    {
        // isBoard only matters in SetState(moving): while it is true, returning to moving does not
        // re-enable the touches that transitionFromTouching turned off.
        isBoard = true;
    }

    void HandleOnBoardOut()
    {
        isBoard = false;
    }

    void OnDestroy()
    {
        EventManager.OnBoardIn -= HandleOnBoardIn;
        EventManager.OnBoardOut -= HandleOnBoardOut;
    }
    
    #endregion

    #region control

    /// <summary>
    /// Cached by InitController; every animator call in this class goes through it.
    /// </summary>
    private SelbevelAnimatorController animatorController;
    private GameObject selbevel;
    public Agent agent;
    private CameraController camController;

    private MovingAroundParameters parameters;

    public AnimationCurve zoomFovByDistance;

    public string animationTrigger;
    public string touchGroundParticleName;

    /// <summary>
    /// Counts of AutoSetDestination and AutoCenterInCamera calls scheduled and not yet cancelled,
    /// kept in step by the Invoke and Cancel pairs further down.
    /// </summary>
    private int autosetinvokes = 0;
    private int autocenterInCamerainvokes = 0;

    /// <summary>
    /// Checked when a scheduled callback fires, not when it is scheduled, so a callback that fires
    /// while its flag is false does nothing. enableAutoSetDestination turns on only when the pet
    /// leaves the screen while moving.
    /// </summary>
    private bool enableAutoSetDestination = false;
    private bool enableAutoSleep = false;
    private bool enableAutoWait = false;
    private bool enableAutoCenterInCamera = false;

    /// <summary>
    /// suscribeDrag rises on entering touching and falls on leaving it, and Stop sizes its
    /// unsubscribe loops from both counters. suscribeTap is not changed anywhere in this class.
    /// </summary>
    private int suscribeTap = 0;
    private int suscribeDrag = 0;
    /// <summary>
    /// Pending-call counts for the sleep, sit, yawn, stretch and ghost callbacks, handled like
    /// autosetinvokes.
    /// </summary>
    private int sleepInvokes = 0;
    private int sitDownInvokes = 0;
    private int yawnInvokes = 0;
    private int stretchInvokes = 0;
    private int ghostInvokes = 0;

    #endregion

    #region mocion

	/// <summary>
	/// Each entry is matched by state, pose, input type and body part. It carries a trigger, an
	/// animation name, bool and exclusive flags, a target pose, per-world mission priorities and a
	/// camera behaviour.
	/// </summary>
	public List<SelbevelPetAnimationData> animationsData;
	
    /// <summary>
    /// Time.timeSinceLevelLoad of the first tap in the current multitap window. Once more than
    /// timeRangeForMultiTap has passed since it, HandleTap restarts the window and zeroes
    /// tapCounter.
    /// </summary>
    private float timeFirstTap;
	
	private int tapCounter = 0;

    /// <summary>
    /// Used as a filter by getPetAnimationData, and changed by SetPose from animation data, Sleep,
    /// SitDown and StandUp.
    /// </summary>
    public Pose currentPose;
    
    protected MovingAroundState currentState = MovingAroundState.moving;

    private bool isBoard;

    /// <summary>
    /// Index into the latest getPetAnimationData result, kept between calls so that repeated
    /// touches with no priority match cycle through the matching entries. It is shared by all body
    /// parts and input types.
    /// </summary>
    private int nextAnim = 0;

    private float originalFov;

    /// <summary>
    /// Set when a chest with an InteractiveObject child is found, and cleared by LaunchRewardChest.
    /// A chest found while the environment is locked waits here until the next SetState(moving).
    /// </summary>
    private bool pendingChest;
    private GameObject rewardChest;
    /// <summary>
    /// Last reaction chosen by HandleOnTouchedByObject; body hits read it in order to alternate.
    /// </summary>
    private int reactionIndex;

    /// <summary>
    /// Gesture that started the move into touching, stored by DetectTransitionToTouching and
    /// replayed once by SetState(transitionToTouching) before being cleared.
    /// </summary>
    private InputEventArgs touchInfo;
    private InputType inputTypeInfo;

    private Vector2 directionSwipe;

    private Vector3 selbevelScreenPosition;

    /// <summary>
    /// Single ghost or mummy instance, created the first time it appears and reactivated
    /// afterwards.
    /// </summary>
    private GameObject scaryGhost;

    private bool startDetectingDrag = true;

    #endregion



    #region funciones semimarcadas

    /// <summary>
    /// The state is changed only while the snack launch is Stop; otherwise the call returns before
    /// touching any state. Each case subscribes or unsubscribes handlers for its phase, and the
    /// visual and UI controllers mirror the final state.
    /// </summary>
    private void SetState(MovingAroundState _state)
    {
        // Logged before the snack-launch guard, so a change that is then refused still shows in
        // the log.
        if (PetLevelManager.Instance.logStates) Debug.Log("Change State of " + transform.gameObject.name + " to " + _state);

        if (SelbevelSnackLaunchManager.Instance.State != SelbevelSnackLaunchManager.SnackLaunchState.Stop) return;

        currentState = _state;

        switch (currentState)
        {
            case MovingAroundState.moving:

                // Touches turned off in transitionFromTouching come back here, unless the board is
                // in.
                if (!isBoard) InputManager.Instance.EnableTouches(true);

                StandUp();

                // Both handlers are detached on arriving in moving. EndedMovingOffset is attached
                // only during the two transition states, so a camera offset callback cannot change
                // state from here.
                camController.EndedMovingOffset -= HandleEndedMovingOffset;
                InputManager.Instance.ToggleTouchesEnabled -= HandleToggleTouchesEnabled;

                agent.EnableInput();

                enableAutoCenterInCamera = true;
                enableAutoSleep = true;
                enableAutoWait = true;
                camController.EnableInput = true;

                SelbevelCollidersReference.Instance.frontQuad.enabled = false;
                SelbevelCollidersReference.Instance.rearQuad.enabled = false;
                // A chest spawned while touching, or while the environment was locked, is picked
                // up here by search or by the pending flag, and launched on return to moving.
                FindChest();
                if (pendingChest) LaunchRewardChest();

                break;
            case MovingAroundState.transitionToTouching:
                // The camera reaching offset 0 calls HandleEndedMovingOffset, which moves on to
                // touching.
                camController.EndedMovingOffset += HandleEndedMovingOffset;
                agent.StopMovement();
                RotateTo();
                agent.DisableInput();

                enableAutoSetDestination = false;
                enableAutoCenterInCamera = false;
                enableAutoSleep = false;
                enableAutoWait = false;

                StopAnimatorStandUp(); //Para el bool StandUp a false para que pueda volver a tumbarse (si procede)

                // WakeUp clears the Sleep bool. StandUp, when a pose is set, stands the pet and
                // records StandUp as its pose, so lying or sitting entries stop matching in
                // getPetAnimationData.
                WakeUp();

                StandUp();

                camController.DisableAutoCenterToDestination();
                camController.StartMovingToOffset(0, false);

                camController.EnableInput = false;

                Debug.Log("EnableDragTrail");
                UIController.Instance.EnableDragTrail(true);

                // The tap is replayed after currentState has become transitionToTouching, so only
                // animation entries whose activatedState is transitionToTouching can match it.
                if (touchInfo != null)
                {
                    LaunchAnimationFromInput(touchInfo, inputTypeInfo);
                    touchInfo = null;
                }

                break;
            case MovingAroundState.touching:

                // Touch toggles are watched only while touching, so that disabling touches can
                // clear held drag bools.
                InputManager.Instance.ToggleTouchesEnabled += HandleToggleTouchesEnabled;

                camController.EndedMovingOffset -= HandleEndedMovingOffset;

                suscribeDrag++;
                // While touching, the head collider is off and the front and rear quads are on; a
                // tap that starts on either quad leaves touching.
                SelbevelCollidersReference.Instance.head.enabled = false;
                SelbevelCollidersReference.Instance.attentionManager.FollowInput();
                SelbevelCollidersReference.Instance.frontQuad.enabled = true;
                SelbevelCollidersReference.Instance.rearQuad.enabled = true;

                EventManager.TriggerOnEnterPetMode();
                break;

            case MovingAroundState.transitionFromTouching:

                // Touches stay off until SetState(moving) turns them back on, so input is ignored
                // while the camera returns.
                InputManager.Instance.EnableTouches(false);

				InputManager.Instance.ToggleTouchesEnabled -= HandleToggleTouchesEnabled;

                // The -1 offset requested below ends in HandleEndedMovingOffset with a negative
                // index, which returns to moving.
                camController.EndedMovingOffset += HandleEndedMovingOffset;

                if (suscribeDrag > 0) suscribeDrag--;

                agent.EnableInput();

                enableAutoCenterInCamera = true;
                enableAutoSleep = true;
                enableAutoWait = true;
                camController.EnableInput = true;

                camController.StartMovingToOffset(-1, true);

                UIController.Instance.EnableDragTrail(false);

                // Runs after currentState has become transitionFromTouching, so it clears drag
                // entries whose activatedState is transitionFromTouching.
                CancelAnyPermanentDrag();

                SelbevelCollidersReference.Instance.attentionManager.UnfollowInput();
                SetLookAtSensibility(false);
                SelbevelCollidersReference.Instance.head.enabled = true;

                break;
        }

        // Both controllers get the state even when the switch has no case for it.
        PetLevelManager.Instance.movingAroundState.VisualSetUp.SetState(currentState);
        PetLevelManager.Instance.movingAroundState.UIController.SetState(currentState);
    }

    void ExitTouching()
    {
        // Only touching can be left this way; a request in any other state is ignored.
        if (currentState == MovingAroundState.touching)
        {
            SetState(MovingAroundState.transitionFromTouching);
        }
    }

    void HandleToggleTouchesEnabled(TouchesEnabledEventArgs obj)
    {
        if (obj == null) return;

		// Only a disable during touching matters. The drag clear is deferred by 0.1 s through
		// SelbevelUtils.Invoke, and Stop cancels it if it is still pending.
		if (currentState == MovingAroundState.touching && !obj.enabled)
        {
            SelbevelUtils.Instance.Invoke(this, CancelAnyPermanentDrag, 0.1f);
        }
    }

    void RotateTo()
    {
        // Looks at a point 1 unit up and 5 units toward negative Z from the pet's position plus
        // its looking offset; the other two arguments go to the rotator as given.
        SelbevelCollidersReference.Instance.rotator.SetLookAt(
            SelbevelCollidersReference.Instance.myTransform.position + SelbevelCollidersReference.Instance.agent.lookingCenterOffset + new Vector3(0f, 1f, -5f), 
            1f, 
            "Locomotion.Turn Left - ctrl_General off"
            );
    }

    /// <summary>
    /// Only the eye weight differs between the two modes, 0.9 against 0.35; the head weight is 0.7
    /// either way.
    /// </summary>
    void SetLookAtSensibility(bool verySensible)
    {
        if (verySensible)
        {
            SelbevelCollidersReference.Instance.lookAtIk.solver.eyesWeight = .9f;
            SelbevelCollidersReference.Instance.lookAtIk.solver.headWeight = .7f;
        }
        else
        {
            SelbevelCollidersReference.Instance.lookAtIk.solver.eyesWeight = .35f;
            SelbevelCollidersReference.Instance.lookAtIk.solver.headWeight = .7f;
        }
    }

    /// <summary>
    /// Entries flagged exclusiveBool, in table order. LaunchAnimationFromCollider clears every one
    /// of them except the one it just set.
    /// </summary>
    List<SelbevelPetAnimationData> getAllExclusives()
    {
        List<SelbevelPetAnimationData> result = new List<SelbevelPetAnimationData>();
        foreach(SelbevelPetAnimationData d in animationsData)
        {
            if (d.exclusiveBool) result.Add(d);
        }

        return result;
    }

    /// <summary>
    /// Linear search by name, where the first match wins; with no match the default value of the
    /// type is returned.
    /// </summary>
    SelbevelPetAnimationData getPetAnimationDataFromName(string animationName)
    {
		foreach(SelbevelPetAnimationData d in animationsData)
        {
			if (d.animationName == animationName)
            {
				return d;
            }
        }
		return default(SelbevelPetAnimationData);	
    }

    /// <summary>
    /// Keeps enabled entries whose state, pose and input type match and whose part fits the
    /// collider. Arm parts also accept the hand collider and leg parts the foot collider, while
    /// Nothing accepts any collider, so such entries join every result. Example: a drag on
    /// leftFootCollider matches LeftFoot and LeftLeg entries. The pose defaults to None, so a
    /// caller passing no pose gets only entries whose activeOnPose is None.
    /// </summary>
    List<SelbevelPetAnimationData> getPetAnimationData(Collider _c, InputType _inputType, MovingAroundState _state, Pose _pose = Pose.None)
    {
        List<SelbevelPetAnimationData> result = new List<SelbevelPetAnimationData>();

        foreach (SelbevelPetAnimationData d in animationsData)
        {
            if (!d.disabled && _state == d.activatedState && _pose == d.activeOnPose && _inputType == d.inputType &&
                (
                (d.part == SelbevelParts.Back && _c == SelbevelCollidersReference.Instance.back) ||
                (d.part == SelbevelParts.Chest && _c == SelbevelCollidersReference.Instance.chest) ||
                (d.part == SelbevelParts.Global && _c == SelbevelCollidersReference.Instance.global) ||
                (d.part == SelbevelParts.Head && _c == SelbevelCollidersReference.Instance.head) ||
                (d.part == SelbevelParts.LeftArm && (_c == SelbevelCollidersReference.Instance.leftArm || _c == SelbevelCollidersReference.Instance.leftHandCollider)) ||
                (d.part == SelbevelParts.LeftFoot && _c == SelbevelCollidersReference.Instance.leftFootCollider) ||
                (d.part == SelbevelParts.LeftHand && _c == SelbevelCollidersReference.Instance.leftHand) ||
                (d.part == SelbevelParts.LeftLeg && (_c == SelbevelCollidersReference.Instance.leftLeg || _c == SelbevelCollidersReference.Instance.leftFootCollider)) ||

                (d.part == SelbevelParts.RightArm && (_c == SelbevelCollidersReference.Instance.rightArm || _c == SelbevelCollidersReference.Instance.rightHandCollider)) ||
                (d.part == SelbevelParts.RightFoot && _c == SelbevelCollidersReference.Instance.rightFootCollider) ||
                (d.part == SelbevelParts.RightHand && _c == SelbevelCollidersReference.Instance.rightHand) ||
                (d.part == SelbevelParts.RightLeg && (_c == SelbevelCollidersReference.Instance.rightLeg || _c == SelbevelCollidersReference.Instance.rightFootCollider)) ||

                (d.part == SelbevelParts.HeadFront && _c == SelbevelCollidersReference.Instance.headFront) ||
                (d.part == SelbevelParts.HeadRear && _c == SelbevelCollidersReference.Instance.headRear) ||
                (d.part == SelbevelParts.Neck && _c == SelbevelCollidersReference.Instance.neck) ||
                (d.part == SelbevelParts.RearQuad && _c == SelbevelCollidersReference.Instance.rearQuad) ||
                (d.part == SelbevelParts.FrontQuad && _c == SelbevelCollidersReference.Instance.frontQuad) ||
                (d.part == SelbevelParts.Nothing)
                )
                )
            {
                result.Add(d);
            }
        }

        return result;
    }


    /// <summary>
    /// Only worlds 1 and 2 have a priority list. Any other world logs an error and returns null,
    /// which the caller treats as having no priority.
    /// </summary>
    List<int> getPriorityList(SelbevelPetAnimationData animationData)
    {
        if (Singleton<GameManager>.Instance.actualScene.worldIndex == 1)
        {
            return animationData.priorityInMissionsLevel1;
        }
        else if (Singleton<GameManager>.Instance.actualScene.worldIndex == 2)
        {
            return animationData.priorityInMissionsLevel2;
        }

        Debug.LogError("No hay lista de prioridades definida para mundo N");

        return null;
    }

    /// <summary>
    /// Fills the outputs from one matching entry. The first entry whose priority list holds the
    /// current mission index wins; otherwise the entry at nextAnim is used, wrapped to 0 past the
    /// end. Example with three matches and no priority: successive calls pick 0, 1, 2, then 0. With
    /// no match the outputs stay empty and _noAnimation is true, though nextAnim still advances.
    /// </summary>
    void getTriggerAnimationByTouchZone(Collider collider, out string _trigger, out string _animation, out bool _noAnimation, InputType inputType, out bool _isBool, out bool _isExclusive, out Pose _moveToPose)
    {
        _noAnimation = false;
        _animation = string.Empty;

        _isBool = false;
        _isExclusive = false;

        _trigger = string.Empty;

        _moveToPose = Pose.None;

        List<SelbevelPetAnimationData> animationData = getPetAnimationData(collider, inputType, currentState, currentPose);
        _noAnimation = animationData.Count == 0;

        if (animationData.Count > 0)
        {
            for (int animIt = 0; animIt < animationData.Count; ++animIt)
            {
                List<int> priorityList = getPriorityList(animationData[animIt]);
                if (priorityList != null && priorityList.Contains(Singleton<MissionManager>.Instance.CurrentMissionIndex))
                {
                    nextAnim = animIt;
                    break;
                }
            }

            // nextAnim may be left over from a longer list for another collider or input, so it is
            // wrapped before it is used as an index.
            if (nextAnim >= animationData.Count) nextAnim = 0;

            _animation = animationData[nextAnim].animationName;

            _trigger = animationData[nextAnim].triggerName;

            _isBool = animationData[nextAnim].isBool;

            _isExclusive = animationData[nextAnim].exclusiveBool;

            _moveToPose = animationData[nextAnim].moveToPose;

            if (!string.IsNullOrEmpty(animationData[nextAnim].subscribeToEndOfAnim))
            {
                // Picking an entry with subscribeToEndOfAnim also registers that name with the
                // animator controller, once each time the entry is picked.
                SelbevelCollidersReference.Instance.GetComponent<SelbevelAnimatorController>().SubscribeToEnd(animationData[nextAnim].subscribeToEndOfAnim);
            }
        }

        // Advances after a priority hit too, so the next touch with no priority match starts from
        // the entry after it.
        nextAnim++;
    }

    #endregion

    #region implementacion abstracts

    #region abstractcontroller

    /// <summary>
    /// SetState and the handlers use the camController, agent and animatorController cached here.
    /// The agent, the pet object and its animator controller all come from
    /// SelbevelCollidersReference.Instance.
    /// </summary>
    public override void InitController()
    {
        if (PetLevelManager.Instance.logStates) Debug.Log("InitController CONTROLLER " + this.gameObject.name);

        parameters = PetLevelManager.Instance.movingAroundState.Parameters;
        agent = SelbevelCollidersReference.Instance.GetComponent<Agent>();
        selbevel = agent.gameObject;
        animatorController = selbevel.GetComponent<SelbevelAnimatorController>();

        camController = Camera.main.GetComponent<CameraController>();
    }

    /// <summary>
    /// AutoSetDestination is not scheduled here; it is first scheduled by HandleProgrammedEvents on
    /// input or on a call-attention event.
    /// </summary>
    public override void Launch(PetLevelManager.PetGameStep lastState)
    {
        InputManager.Instance.Tap += HandleTap;
        InputManager.Instance.Drag += HandleDrag;

        EventManager.OnScare += HandleOnScare;
        EventManager.OnCallAtention += HandleOnCallAtention;
        EventManager.OnAnimationEnded += HandleOnAnimationEnded;
        EventManager.OnAnimationExecuted += HandleOnAnimationExecuted;
        EventManager.OnExitTouchingMode += HandleOnExitTouchingMode;
        EventManager.OnBecameVisible += HandleOnBecameVisible;
        EventManager.OnBecameInvisible += HandleOnBecameInvisible;
        EventManager.OnRewardChestSpawned += HandleOnRewardChestSpawned;
        EventManager.OnTouchedByObject += HandleOnTouchedByObject;
        EventManager.OnStopTouchedByObject += HandleOnStopTouchedByObject;

        originalFov = Camera.main.fieldOfView;

        // SetState returns early during a snack launch, so the enable flags are set again below to
        // keep them on in that case.
        SetState(MovingAroundState.moving);

        EventManager.TriggerOnStartMovingAround();


        // Each cancel without cancelAll removes one pending call. One call of each behaviour is
        // then scheduled, if the game step is MovingAround.
        CancelAutoSetDestination();
        CancelAutoCenterInCamera();
        enableAutoCenterInCamera = true;
        enableAutoSleep  = true;
        enableAutoWait = true;
        CancelInvokeSleep();
        CancelInvokeWait();
        CancelInvokeYawn();
        CancelInvokeStretch();
        CancelInvokeScaryGhost();
        InvokeAutoCenterInCamera();
        InvokeSleep();
        InvokeWait();
        InvokeYawn();
        InvokeStretch();
        InvokeScaryGhost();

    }

    /// <summary>
    /// When the pet leaves the screen while roaming, auto-destination turns on, and the pending
    /// AutoSetDestination walks it toward the camera; becoming visible turns it off. Events from
    /// other senders are ignored.
    /// </summary>
    void HandleOnBecameInvisible(EventManagerArgs obj)
    {
        if (PetLevelManager.Instance == null) return;
        if (SelbevelCollidersReference.Instance == null) return;

        if (obj.sender == null) return;
        if (obj.sender != SelbevelCollidersReference.Instance.gameObject) return;

        if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround && currentState == MovingAroundState.moving)
        {
            enableAutoSetDestination = true;
        }
    }

    void HandleOnBecameVisible(EventManagerArgs obj)
    {
        if (PetLevelManager.Instance == null) return;
        if (SelbevelCollidersReference.Instance == null) return;

        if (obj.sender == null) return;
        if (obj.sender != SelbevelCollidersReference.Instance.gameObject) return;

        enableAutoSetDestination = false;
    }

    private void HandleOnExitTouchingMode()
    {
        ExitTouching();
    }

    /// <summary>
    /// The chest comes from the event sender and becomes pending only if it has an
    /// InteractiveObject child. It is launched at once unless the environment is locked, in which
    /// case it waits for the next SetState(moving).
    /// </summary>
    void HandleOnRewardChestSpawned(EventManagerArgs obj)
    {
        rewardChest = obj.sender;
        Debug.Log("Encontrado un cofre");
        if (rewardChest.GetComponentInChildren<InteractiveObject>() != null)
        {
            pendingChest = true;
        }
        else
        {
            Debug.Log("El cofre no tiene script!");
        }

        if (pendingChest && !SelbevelUtils.Instance.isEnvironmentLocked()) LaunchRewardChest();
    }

    /// <summary>
    /// Searches the scene by object name, and only when nothing is already pending.
    /// </summary>
    void FindChest()
    {
        if (pendingChest) return;

        rewardChest = GameObject.Find("Reward Chest(Clone)");
        if (rewardChest != null)
        {
            Debug.Log("Encontrado un cofre");
            if (rewardChest.GetComponentInChildren<InteractiveObject>() != null)
            {
                pendingChest = true;
            }
            else
            {
                Debug.Log("El cofre no tiene script!");
            }
        }
    }

    /// <summary>
    /// Needs rewardChest to hold an InteractiveObject child; callers reach it only after
    /// pendingChest was set by one of the two checks that confirm this.
    /// </summary>
    void LaunchRewardChest()
    {
        Debug.Log("Lanzando cofre");
        rewardChest.GetComponentInChildren<InteractiveObject>().LaunchThisInteractiveObject();
        pendingChest = false;
    }

    /// <summary>
    /// During touching, an executed animation whose camera behaviour moves or zooms starts that
    /// camera animation from the camera's current position.
    /// </summary>
    private void HandleOnAnimationExecuted(AnimationEventArgs obj)
    {
        if (currentState == MovingAroundState.touching)
        {
            SelbevelPetAnimationData d = getPetAnimationDataFromName(obj.animationName);

            if (d.cameraBehaviour != null)
                if (d.cameraBehaviour.activateMovement || d.cameraBehaviour.activateZoom)
                    camController.StartPlayingAnimation(d.cameraBehaviour, camController.cachedTransform.position);
        }
    }

    /// <summary>
    /// Only stores and logs the pose; getPetAnimationData uses it on the next lookup.
    /// </summary>
    public void SetPose(Pose pose)
    {
        Debug.Log("FROM Current POSE: " + currentPose.ToString());
        Debug.Log("TO Change POSE: " + pose.ToString());

        currentPose = pose;
    }

    /// <summary>
    /// The pet stands after any of the three collision animations ends, reacting only to its own
    /// events.
    /// </summary>
    void HandleOnAnimationEnded(AnimationEventArgs obj)
    {
        if (obj.sender == SelbevelCollidersReference.Instance.gameObject)
        {
            if (obj.animationName == "Chocar - Idle" || obj.animationName == "Chocar - NO chocas" || obj.animationName == "Chocar - SI chocas")
            {
                StandUp();
            }
        }
    }

    /// <summary>
    /// Called by Stop to reset the object-reaction bool when leaving this mode.
    /// </summary>
    void StopReaction()
    {
        animatorController.SetAnimationBool("touchedByObject", false, "Calabaza reaccion salida", true);
    }

    void HandleOnStopTouchedByObject()
    {

    }

    /// <summary>
    /// Reacts only while moving. A head hit plays reaction 0, or 1 when the object's Rigidbody
    /// moves faster than 2 units per second. A body hit alternates: a previous 0 becomes 2 and
    /// anything else becomes 0. Example: slow head hit 0, body hit 2, body hit 0, fast head hit 1,
    /// body hit 0.
    /// </summary>
    void HandleOnTouchedByObject(CollisionEventArgs args)
    {

        if (currentState == MovingAroundState.moving)
        {
            EventManager.TriggerOnDoLoseAtention();

            if (args.selbevelCollider == SelbevelCollidersReference.Instance.head
                || args.selbevelCollider == SelbevelCollidersReference.Instance.headFront
                || args.selbevelCollider == SelbevelCollidersReference.Instance.headRear)
            {
                reactionIndex = 0;

                Rigidbody rb = args.sender.GetComponent<Rigidbody>();

                if (rb != null)
                {
                    Debug.Log("Object velocity : " + rb.velocity.magnitude);

                    if (rb.velocity.magnitude > 2f)
                    {
                        reactionIndex = 1;
                    }
                }


            }
            else
            {
                if (reactionIndex == 0)
                {
                    reactionIndex = 2;
                }
                else
                {
                    reactionIndex = 0;
                }
            }

            string anim = "Calabaza reaccion";

            switch (reactionIndex)
            {
                case 0:
                    anim = "Calabaza reaccion";
                    break;
                case 1:
                    anim = "reaccion_golpe_01";
                    break;
                case 2:
                    anim = "reaccion_golpe_02";
                    break;
                default:
                    break;
            }

            // The index goes to the animator int objectReaction, and the matching state name goes
            // to DoAnimation with the touchedByObject trigger.
            animatorController.SetAnimationInt("objectReaction", reactionIndex);

            animatorController.DoAnimation("touchedByObject", anim);
        }

    }

    /// <summary>
    /// A call-attention event counts as activity and restarts the idle timers just as input does.
    /// </summary>
    void HandleOnCallAtention(EventManagerArgs args)
    {
        HandleProgrammedEvents();
    }

    void HandleOnScare(ScaryEventArgs args)
    {
        if (currentState == MovingAroundState.moving)
        {
            // Scares only while moving, and only when the navmesh agent has no path still being
            // computed.
            if (!SelbevelCollidersReference.Instance.agent.MyNavMeshAgent.pathPending) 
                Scare( args.level );
        }
    }

    void Scare(EnvironmentActorController.ScaryLevel level)
    {
        string toRun = string.Empty;


        if (level == EnvironmentActorController.ScaryLevel.Scary)
        {
            toRun = "Locomotion.Miedo - Grado 1";
        }
        else if (level == EnvironmentActorController.ScaryLevel.VeryScary)
        {
            toRun = "Locomotion.Miedo - Grado 2";
        }
        else if (level == EnvironmentActorController.ScaryLevel.ExtremelyScary)
        {
            toRun = "Locomotion.Miedo - Grado 3";
        }
        else if (level == EnvironmentActorController.ScaryLevel.Friendly)
        {
            toRun = "Locomotion.Saludo";
        }

        // Plays the animator state named for the level directly with Animator.Play, without a
        // trigger.
        animatorController.myAnimator.Play(toRun);
    }

    /// <summary>
    /// Undoes Launch. It detaches the handlers and cancels every pending scheduled call, along with
    /// the deferred drag clear. It also hides the drag trail, resets look-at and the head collider,
    /// zeroes IdleTime, stands the pet up and clears the object reaction.
    /// </summary>
    public override void Stop(PetLevelManager.PetGameStep nextState)
    {
        InputManager.Instance.Tap -= HandleTap;
		InputManager.Instance.Drag -= HandleDrag;

        // Detached here too because SetState attaches it in the transition states, and Stop can
        // run mid-transition.
        camController.EndedMovingOffset -= HandleEndedMovingOffset;

        EventManager.OnScare -= HandleOnScare;
        EventManager.OnCallAtention -= HandleOnCallAtention;
        EventManager.OnAnimationEnded -= HandleOnAnimationEnded;
        EventManager.OnAnimationExecuted -= HandleOnAnimationExecuted;
        EventManager.OnRewardChestSpawned -= HandleOnRewardChestSpawned;
        EventManager.OnTouchedByObject -= HandleOnTouchedByObject;
        EventManager.OnStopTouchedByObject -= HandleOnStopTouchedByObject;
        EventManager.OnExitTouchingMode -= HandleOnExitTouchingMode;
        EventManager.OnBecameVisible -= HandleOnBecameVisible;
        EventManager.OnBecameInvisible -= HandleOnBecameInvisible;

        // Each loop runs counter + 1 times. With suscribeTap at 0, HandleTap is removed once more
        // after the line above, and HandleDrag suscribeDrag + 1 more times.
        for (int nanais = 0; nanais <= suscribeTap; ++nanais)
        {
            InputManager.Instance.Tap -= HandleTap;
        }
        for (int beltchenko = 0; beltchenko <= suscribeDrag; ++beltchenko)
        {
            InputManager.Instance.Drag -= HandleDrag;
        }

        // cancelAll repeats the cancel once per counted pending call and zeroes the counter.
        CancelAutoSetDestination(true);
        CancelAutoCenterInCamera(true);

        enableAutoSetDestination = false;
        enableAutoCenterInCamera = false;
        enableAutoSleep = false;
        enableAutoWait = false;
        CancelInvokeSleep(true);
        CancelInvokeWait(true);
        CancelInvokeYawn(true);
        CancelInvokeStretch(true);
        CancelInvokeScaryGhost(true);

        SelbevelUtils.Instance.CancelInvoke(this, CancelAnyPermanentDrag);

        UIController.Instance.EnableDragTrail(false);

        SelbevelCollidersReference.Instance.attentionManager.UnfollowInput();
        SetLookAtSensibility(false);
        SelbevelCollidersReference.Instance.head.enabled = true;
        idleTime = 0f;
        animatorController.SetAnimationFloat("IdleTime", idleTime);
        StandUp();
        StopReaction();
    }

    /// <summary>
    /// Nothing happens while either hand IK is grabbing. A plain swipe is narrowed to a directional
    /// input type before lookup. Trigger entries fire DoAnimation. Bool entries are set only when
    /// the start and current colliders are common, and an exclusive one clears every other
    /// exclusive bool with a different trigger name. A target pose is stored, and the touch event
    /// is raised after a delay.
    /// </summary>
    void LaunchAnimationFromCollider(Collider collider, InputType inputType, Collider startCollider, FingerGestures.SwipeDirection direction = FingerGestures.SwipeDirection.None)
    {
        if (SelbevelCollidersReference.Instance.leftHandIkController.IsGrabbing || SelbevelCollidersReference.Instance.rightHandIkController.IsGrabbing) return;

        if (inputType == InputType.swipe)
        {
            switch (direction)
            {
                case FingerGestures.SwipeDirection.Left:
                    {
                        inputType = InputType.swipeLeft;
                        break;
                    }
                case FingerGestures.SwipeDirection.Right:
                    {
                        inputType = InputType.swipeRight;
                        break;
                    }
                case FingerGestures.SwipeDirection.Up:
                    {
                        inputType = InputType.swipeUp;
                        break;
                    }
                case FingerGestures.SwipeDirection.Down:
                    {
                        inputType = InputType.swipeDown;
                        break;
                    }
                default:
                    break;

            }

        }


        bool noAnimation;
        string trigger;
        string animation;
        bool isBool;
        bool isExclusive;
        Pose moveToPose;

        getTriggerAnimationByTouchZone(collider, out trigger, out animation, out noAnimation, inputType, out isBool, out isExclusive, out moveToPose);
        if (!noAnimation)
        {
            if (!isBool)
            {
                animatorController.DoAnimation(trigger, animation);
            }
            else
            {
                // Example: a drag from chest onto back sets the bool; a drag from head onto back
                // does not, though the exclusive clearing below still runs.
                if (CollidersAreCommon(startCollider, collider))
                {
                    animatorController.SetAnimationBool(trigger, true, animation, true);
                }
                if (isExclusive)
                {
                    foreach (SelbevelPetAnimationData x in getAllExclusives())
                    {
                        if (trigger != x.triggerName) animatorController.SetAnimationBool(x.triggerName, false, x.animationName, false);

                    }
                }
            }

            if (moveToPose != Pose.None)
            {
                SetPose( moveToPose);
            }

            float delay = 0f;
            // Drags report the touch 2 s later; every other input uses a zero delay.
            if (inputType == InputType.drag) delay = 2f;

            StartCoroutine(DelayedTrigger(delay, collider, inputType, trigger, animation));
        }
        else
        {
            Debug.Log("No animation found for this input");
        }
    }

    IEnumerator DelayedTrigger(float delay, Collider collider, InputType inputType, string trg, string anim)
    {
        yield return new WaitForSeconds(delay);

        EventManager.TriggerOnTouchSelbevelAnimation(new AnimationEventArgs
        {
            inputType = inputType,
            triggerName = trg,
            animationName = anim,
            selbevelCollider = collider,
            sender = this.gameObject
        });
    }

    /// <summary>
    /// True for the same collider, or when both lie in one group of seven: back, headRear, chest,
    /// neck, rightLeg, rearQuad and frontQuad. Example: chest to neck is true, while head to neck
    /// is false because head is outside the group.
    /// </summary>
    bool CollidersAreCommon(Collider startCollider, Collider collider)
    {
        if (startCollider == collider) return true;

        if (startCollider == SelbevelCollidersReference.Instance.back
            || startCollider == SelbevelCollidersReference.Instance.headRear
            || startCollider == SelbevelCollidersReference.Instance.chest
            || startCollider == SelbevelCollidersReference.Instance.neck
            || startCollider == SelbevelCollidersReference.Instance.rightLeg
            || startCollider == SelbevelCollidersReference.Instance.rearQuad
            || startCollider == SelbevelCollidersReference.Instance.frontQuad)
        {
            if (collider == SelbevelCollidersReference.Instance.back
                || collider == SelbevelCollidersReference.Instance.headRear
                || collider == SelbevelCollidersReference.Instance.chest
                || collider == SelbevelCollidersReference.Instance.neck
                || collider == SelbevelCollidersReference.Instance.rightLeg
                || collider == SelbevelCollidersReference.Instance.rearQuad
                || collider == SelbevelCollidersReference.Instance.frontQuad)
            {
                return true;
            }
        }

        return false;
    }

    void LaunchAnimationFromInput(InputEventArgs obj, InputType inputType, FingerGestures.SwipeDirection direction = FingerGestures.SwipeDirection.None)
    {
        if (obj.gesture == null) return;
        if (obj.gesture.Selection == null) return;

        // Non-swipes and undirected swipes use the collider now under the finger. A directional
        // swipe uses the start collider for both arguments, so the animation is chosen by where
        // the swipe began.
        if (inputType != InputType.swipe || direction == FingerGestures.SwipeDirection.None)
        {
            LaunchAnimationFromCollider(obj.gesture.Selection.collider, inputType, obj.gesture.StartSelection.collider);
        }
        else
        {
            LaunchAnimationFromCollider(obj.gesture.StartSelection.collider, inputType, obj.gesture.StartSelection.collider, direction);
        }
    }

	void HandleTap (InputEventArgs obj)
	{        
        // Every tap restarts the idle timers first, even one with no selection.
        HandleProgrammedEvents();

        if (obj.gesture.Selection == null) return;

		// Example with the defaults: taps at 0.0, 0.5 and 1.0 s count 1 and 2, and the third finds
		// tapCounter 2 >= 2 and is a multitap. A tap at 2.5 s instead starts a new window with
		// tapCounter 0.
		if (Time.timeSinceLevelLoad - timeFirstTap > timeRangeForMultiTap)
		{
			timeFirstTap = Time.timeSinceLevelLoad;
			tapCounter = 0;
		}

		switch (currentState)
		{
			case MovingAroundState.moving:

                DetectTransitionTapOrMultiTap(obj);

				break;

			case MovingAroundState.touching:

				if (tapCounter >= multiTapCount - 1f)
				{
					tapCounter = 0;
					DetectTapOverSelbevel(obj, true);
				}
				else
				{
					tapCounter++;
					DetectTapOverSelbevel(obj);
				}
				break;

			case MovingAroundState.transitionFromTouching:

                DetectTransitionTapOrMultiTap(obj);

				break;

			case MovingAroundState.transitionToTouching:

				break;

			case MovingAroundState.transitionToTouchingHead:

				break;
		}
	}

    /// <summary>
    /// Shares tapCounter with touching. DetectTransitionToTouching acts only in moving, so in
    /// transitionFromTouching this only advances the counter.
    /// </summary>
    void DetectTransitionTapOrMultiTap(InputEventArgs obj)
    {
        if (tapCounter >= multiTapCount - 1f)
        {
            tapCounter = 0;
            DetectTransitionToTouching(obj, InputType.multiTap);
        }
        else
        {
            tapCounter++;
            DetectTransitionToTouching(obj, InputType.tap);
        }
    }

    /// <summary>
    /// A negative index ends the return with moving, and index 0 ends the approach with touching;
    /// positive indices are ignored.
    /// </summary>
    void HandleEndedMovingOffset(int targetIndex)
    {
        if (targetIndex < 0)
        {
            SetState(MovingAroundState.moving);
        }
        else if (targetIndex == 0)
        {
            SetState(MovingAroundState.touching);
        }
    }

    /// <summary>
    /// Picks the axis within 45 degrees of the swipe, testing down, up, left and right in that
    /// order. Example: (3, -1) is about 72 degrees from down and 18 from right, so it is Right. An
    /// exact diagonal such as (1, 1) is 45 degrees from two axes and matches none, so nothing
    /// plays.
    /// </summary>
    void DetectDirectionalSwipe(InputEventArgs obj, Vector2 directionSwipe)
    {
        if (Vector2.Angle(directionSwipe, new Vector2(0, -1)) < 45f)
        {
            DetectSwipeOverSelbevel(obj, FingerGestures.SwipeDirection.Down);
        }
        else if (Vector2.Angle(directionSwipe, new Vector2(0, 1)) < 45f)
        {
            DetectSwipeOverSelbevel(obj, FingerGestures.SwipeDirection.Up);
        }
        else if (Vector2.Angle(directionSwipe, new Vector2(-1, 0)) < 45f)
        {
            DetectSwipeOverSelbevel(obj, FingerGestures.SwipeDirection.Left);
        }
        else if (Vector2.Angle(directionSwipe, new Vector2(1, 0)) < 45f)
        {
            DetectSwipeOverSelbevel(obj, FingerGestures.SwipeDirection.Right);
        }
    }

    void DetectDragWhileMoving(InputEventArgs obj)
    {

    }

    /// <summary>
    /// Clears, for the current state and pose, every drag bool whose entry matches one of nine
    /// colliders: chest, back, head, headFront, headRear, neck, rightLeg and both quads. Entries
    /// with part Nothing match every query and are cleared each time.
    /// </summary>
    private void CancelAnyPermanentDrag()
    {
        foreach (SelbevelPetAnimationData d in getPetAnimationData(SelbevelCollidersReference.Instance.chest, InputType.drag, currentState, currentPose))
        {
            animatorController.SetAnimationBool(d.triggerName, false, d.animationName, false);
        }
        foreach (SelbevelPetAnimationData d in getPetAnimationData(SelbevelCollidersReference.Instance.back, InputType.drag, currentState, currentPose))
        {
            animatorController.SetAnimationBool(d.triggerName, false, d.animationName, false);
        }
        foreach (SelbevelPetAnimationData d in getPetAnimationData(SelbevelCollidersReference.Instance.head, InputType.drag, currentState, currentPose))
        {
            animatorController.SetAnimationBool(d.triggerName, false, d.animationName, false);
        }
        foreach (SelbevelPetAnimationData d in getPetAnimationData(SelbevelCollidersReference.Instance.headFront, InputType.drag, currentState, currentPose))
        {
            animatorController.SetAnimationBool(d.triggerName, false, d.animationName, false);
        }
        foreach (SelbevelPetAnimationData d in getPetAnimationData(SelbevelCollidersReference.Instance.headRear, InputType.drag, currentState, currentPose))
        {
            animatorController.SetAnimationBool(d.triggerName, false, d.animationName, false);
        }
        foreach (SelbevelPetAnimationData d in getPetAnimationData(SelbevelCollidersReference.Instance.neck, InputType.drag, currentState, currentPose))
        {
            animatorController.SetAnimationBool(d.triggerName, false, d.animationName, false);
        }
        foreach (SelbevelPetAnimationData d in getPetAnimationData(SelbevelCollidersReference.Instance.rightLeg, InputType.drag, currentState, currentPose))
        {
            animatorController.SetAnimationBool(d.triggerName, false, d.animationName, false);
        }
        foreach (SelbevelPetAnimationData d in getPetAnimationData(SelbevelCollidersReference.Instance.rearQuad, InputType.drag, currentState, currentPose))
        {
            animatorController.SetAnimationBool(d.triggerName, false, d.animationName, false);
        }
        foreach (SelbevelPetAnimationData d in getPetAnimationData(SelbevelCollidersReference.Instance.frontQuad, InputType.drag, currentState, currentPose))
        {
            animatorController.SetAnimationBool(d.triggerName, false, d.animationName, false);
        }
    }

	void HandleDrag (InputEventArgs obj)
    {
        if (obj == null) return;
        if (obj.gesture == null) return;

        // Null gestures are dropped before the timers restart. Drags that end or fail clear held
        // drag bools in every state, before dispatch.
        HandleProgrammedEvents();

        if (obj.gesture.State == GestureRecognitionState.Ended
            || obj.gesture.State == GestureRecognitionState.Failed)
        {
            CancelAnyPermanentDrag();
        }
		
		switch (currentState)
		{
			case MovingAroundState.moving:

                DetectDragWhileMoving(obj);

				break;

			case MovingAroundState.touching:
				
                TouchingBehaviour(obj);
			
				break;

			case MovingAroundState.transitionFromTouching:

                DetectDragWhileMoving(obj);

				break;

			case MovingAroundState.transitionToTouching:

				break;

			case MovingAroundState.transitionToTouchingHead:

				break;
		}
	}

    void TouchingOutsideSelbevel()
    {
    }

    /// <summary>
    /// When a gesture starts off the pet, it calls TouchingOutsideSelbevel. After that, only
    /// gestures begun on a touch zone act: one ended before elapsedTimeForDrag is a swipe along end
    /// minus start position, and one in progress at or after it is a drag. Example with 0.4:
    /// released at 0.3 s it swipes, held for 0.6 s it keeps dragging, released at 0.6 s it does
    /// neither.
    /// </summary>
    void TouchingBehaviour(InputEventArgs obj)
    {
        if (obj.gesture.State == GestureRecognitionState.Started)
        {
            if (obj.gesture.Selection == null || obj.gesture.StartSelection == null) TouchingOutsideSelbevel();
            else if (!SelbevelUtils.Instance.isTouchZone(obj.gesture.Selection.collider)) TouchingOutsideSelbevel();
        }

        if (obj.gesture.Selection == null || obj.gesture.StartSelection == null) return;
       
        if (SelbevelUtils.Instance.isTouchZone(obj.gesture.StartSelection.collider) )
        {

            if (obj.gesture.State == GestureRecognitionState.Ended && obj.gesture.ElapsedTime < elapsedTimeForDrag)
            {
                directionSwipe = (obj.gesture.Position - obj.gesture.StartPosition);

                DetectDirectionalSwipe(obj, directionSwipe);
            }
            else if (obj.gesture.State == GestureRecognitionState.InProgress
                && obj.gesture.ElapsedTime >= elapsedTimeForDrag)
            {
                DetectDragOverSelbevel(obj);
            }
        }
    }

    /// <summary>
    /// Picks the nearest hit on a touch zone other than the global collider. With none it returns
    /// false and a default hit.
    /// </summary>
    bool getCloserHitInfo(RaycastHit[] hitInfos, out RaycastHit hit)
    {
        hit = new RaycastHit();
        bool b = false;

        float distance = float.MaxValue;

        foreach (RaycastHit h in hitInfos)
        {
            if (h.distance < distance)
            {
                if (h.collider != SelbevelCollidersReference.Instance.global && SelbevelUtils.Instance.isTouchZone(h.collider))
                {
                    hit = h;
                    distance = h.distance;
                    b = true;
                }
            }
        }
        if (!b) Debug.Log("Closer Hit Not Found");
        return b;
    }

    void DetectTransitionToTouching(InputEventArgs obj, InputType inputType)
    {
        if (obj == null) return;
        if (obj.gesture == null) return;
        if (obj.gesture.StartSelection == null) return;
        if (obj.gesture.Selection == null) return;

        // Enters transitionToTouching only from moving, when the gesture began on the global
        // collider or is now on a touch zone, and stores the gesture for replay.
        if ( obj.gesture.StartSelection.collider == SelbevelCollidersReference.Instance.global || SelbevelUtils.Instance.isTouchZone(obj.gesture.Selection.collider))
        {
            if (currentState == MovingAroundState.moving)
            {
                touchInfo = obj;
                inputTypeInfo = inputType;
                SetState(MovingAroundState.transitionToTouching);
            }
        }
    }

    void DetectSwipeOverSelbevel(InputEventArgs obj, FingerGestures.SwipeDirection direction)
    {
        if (SelbevelUtils.Instance.isTouchZone(obj.gesture.StartSelection.collider) || obj.gesture.StartSelection.collider == SelbevelCollidersReference.Instance.global)
        {
            if (obj.gesture.State == GestureRecognitionState.Ended)
            {
                LaunchAnimationFromInput(obj, InputType.swipe, direction);
            }
        }
    }

    void DetectDragOverSelbevel(InputEventArgs obj)
    {
        if (SelbevelUtils.Instance.isTouchZone(obj.gesture.Selection.collider) || obj.gesture.Selection.collider == SelbevelCollidersReference.Instance.global)
        {
            if (obj.gesture.State == GestureRecognitionState.InProgress)
            {
                // Beyond the caller's hold time, a drag must be over 0.5 s old and have a
                // DeltaMove squared length above 15, a length above about 3.87.
                if ((obj.gesture as DragGesture).ElapsedTime > 0.5f)
                {
                    if ((obj.gesture as DragGesture).DeltaMove.sqrMagnitude > 15f)
                    {
                        LaunchAnimationFromInput(obj, InputType.drag);
                    }
                }

            }
        }
    }

    /// <summary>
    /// A tap that starts on a quad, or off every touch zone and the global collider, leaves
    /// touching. Otherwise a ray through the tap point collects all hits. The nearest touch zone
    /// other than global gets the tap or multitap animation, with the start collider used for the
    /// bool check.
    /// </summary>
    void DetectTapOverSelbevel(InputEventArgs obj, bool isMultiTouch = false)
    {
        if (obj.gesture.StartSelection.collider == SelbevelCollidersReference.Instance.frontQuad || obj.gesture.StartSelection.collider == SelbevelCollidersReference.Instance.rearQuad)
        {
            SetState(MovingAroundState.transitionFromTouching);
        }
        else
        {
            if (SelbevelUtils.Instance.isTouchZone(obj.gesture.StartSelection.collider) || obj.gesture.StartSelection.collider == SelbevelCollidersReference.Instance.global)
            {
                Ray r = Camera.main.ScreenPointToRay(new Vector3(obj.gesture.Position.x, obj.gesture.Position.y, UIController.Instance.UICamera.nearClipPlane));


                RaycastHit[] hitInfos = Physics.RaycastAll(r, float.MaxValue);

                Debug.DrawLine(r.origin, r.direction * 10f, Color.yellow, 2f);

                RaycastHit hit;
                if (getCloserHitInfo(hitInfos, out hit))
                {
                    LaunchAnimationFromCollider(hit.collider, isMultiTouch ? InputType.multiTap : InputType.tap, obj.gesture.StartSelection.collider);
                }
            }
            else
            {
                SetState(MovingAroundState.transitionFromTouching);
            }
        }
    }

    /// <summary>
    /// Cancels one pending call of each behaviour and, in the MovingAround step, schedules one new
    /// call, so every timer restarts at full length. Cancelling sleep and sit also clears the Sleep
    /// and SitDown bools, so any input wakes the pet.
    /// </summary>
    void HandleProgrammedEvents()
    {
        CancelAutoSetDestination();
        CancelAutoCenterInCamera();
        CancelInvokeSleep();
        CancelInvokeWait();
        CancelInvokeYawn();
        CancelInvokeStretch();
        CancelInvokeScaryGhost();

        if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround)
        {
            InvokeAutoSetDestination();
            InvokeAutoCenterInCamera();
            InvokeSleep();
            InvokeWait();
            InvokeYawn();
            InvokeStretch();
            InvokeScaryGhost();
        }
    }


    //Control de eventos programados

    void CancelAutoSetDestination(bool cancelAll = false)
    {
        // Without cancelAll, one cancel and one decrement, matching the single Invoke made by
        // HandleProgrammedEvents.
        if (!cancelAll)
        {
            SelbevelUtils.Instance.CancelInvoke(this, AutoSetDestination);
            if (autosetinvokes > 0) --autosetinvokes;
        }
        else
        {
            // SelbevelUtils.Invoke may have queued the same callback several times. The counter
            // tracks how many are pending, so a full cancel repeats the cancel that many times and
            // then resets the count.
            for (int da = 0; da < autosetinvokes; ++da)
            {
                SelbevelUtils.Instance.CancelInvoke(this, AutoSetDestination);
            }
            autosetinvokes = 0;
        }
    }

    void InvokeAutoSetDestination()
    {
        // Queued only in the MovingAround step, and the counter rises only when a call is queued.
        if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround)
        {
            SelbevelUtils.Instance.Invoke(this, AutoSetDestination, waitingTimeUntilNextAutoDestination);
            ++autosetinvokes;
        }

    }

    void AutoSetDestination()
    {
        // The target x follows the camera, z comes from the level's path curve at the camera x
        // clamped to [-8, 14], and y starts at 10 before the point is cast onto the navmesh.
        // Example: a camera at x 20 evaluates the curve at 14.
        if (enableAutoSetDestination)
        {
            Vector3 target = new Vector3(
                Camera.main.transform.position.x,
                10f,
                LevelConfig.Instance.selbevelPathByCamera.Evaluate(Mathf.Clamp(Camera.main.transform.position.x, -8f, 14f))
                );
            agent.SetDestination(SelbevelUtils.Instance.RayCastToNavMesh(target));
        }
    }

    void CenterSelbevelInCamera()
    {
        Debug.Log("CenterSelbevelInCamera");
        Camera.main.GetComponent<CameraController>().CenterToPosition(SelbevelCollidersReference.Instance.myTransform.position);
    }

    void CancelAutoCenterInCamera(bool cancelAll = false)
    {
        if (!cancelAll)
        {
            SelbevelUtils.Instance.CancelInvoke(this, AutoCenterInCamera);
            if (autocenterInCamerainvokes > 0) --autocenterInCamerainvokes;
        }
        else
        {
            for (int da = 0; da < autocenterInCamerainvokes; ++da)
            {
                SelbevelUtils.Instance.CancelInvoke(this, AutoCenterInCamera);
            }
            autocenterInCamerainvokes = 0;
        }
    }

    void InvokeAutoCenterInCamera()
    {
        if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround)
        {
            SelbevelUtils.Instance.Invoke(this, AutoCenterInCamera, waitingTimeUntilNextAutoCenterInCamera);
            ++autocenterInCamerainvokes;
        }
    }

    void AutoCenterInCamera()
    {
        if (enableAutoCenterInCamera)
        {
            selbevelScreenPosition = Camera.main.WorldToScreenPoint(SelbevelCollidersReference.Instance.myTransform.position);

            // Recenters only when the pet's screen x lies within 20% beyond either edge and
            // outside the middle fifth. Example on a 1000 px screen: x 300 recenters, x 500 is
            // already central, and x 1300 is too far off.
            if (selbevelScreenPosition.x > -Screen.width * .2f && selbevelScreenPosition.x < Screen.width * 1.2f)
            {
                if (selbevelScreenPosition.x < Screen.width * .4f || selbevelScreenPosition.x > Screen.width * .6f)
                {
                    CenterSelbevelInCamera();
                }
            }
        }
    }

    void CancelInvokeYawn(bool cancelAll = false)
    {
        if (!cancelAll)
        {
            SelbevelUtils.Instance.CancelInvoke(this, Yawn);
            if (yawnInvokes > 0) --yawnInvokes;
        }
        else
        {
            for (int da = 0; da < yawnInvokes; ++da)
            {
                SelbevelUtils.Instance.CancelInvoke(this, Yawn);
            }
            yawnInvokes = 0;
        }
    }

    void InvokeYawn()
    {
        if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround)
        {
            SelbevelUtils.Instance.Invoke(this, Yawn, waitingTimeUntilYawn);
            ++yawnInvokes;
        }
    }

    void Yawn()
    {
        // Skipped while a tutorial shows. It does not reschedule itself, so it repeats only after
        // more input restarts the timers.
        if (!Singleton<TutorialManager>.Instance.IsTutorialShowing()) {
			animatorController.DoAnimation("AutoHowl", "Selbevel howl");
		}
    }

    void CancelInvokeStretch(bool cancelAll = false)
    {
        if (!cancelAll)
        {
            SelbevelUtils.Instance.CancelInvoke(this, Stretch);
            if (stretchInvokes > 0) --stretchInvokes;
        }
        else
        {
            for (int da = 0; da < stretchInvokes; ++da)
            {
                SelbevelUtils.Instance.CancelInvoke(this, Stretch);
            }
            stretchInvokes = 0;
        }
    }

    void InvokeStretch()
    {
        if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround)
        {
            SelbevelUtils.Instance.Invoke(this, Stretch, waitingTimeUntilStretch);
            ++stretchInvokes;
        }
    }

    void Stretch()
    {
        if (!Singleton<TutorialManager>.Instance.IsTutorialShowing()) {
			animatorController.DoAnimation("Stretching", "Idle estirandose");
		}
    }

    void CancelInvokeSleep(bool cancelAll = false)
    {
        if (!cancelAll)
        {
            SelbevelUtils.Instance.CancelInvoke(this, Sleep);
            if (sleepInvokes > 0) --sleepInvokes;
        }
        else
        {
            for (int da = 0; da < sleepInvokes; ++da)
            {
                SelbevelUtils.Instance.CancelInvoke(this, Sleep);
            }
            sleepInvokes = 0;
        }
        // Unlike the other cancels, this one also clears the Sleep bool every time, including on
        // each input.
        animatorController.SetAnimationBool("Sleep", false, string.Empty, true);
    }

    void InvokeSleep()
    {
        if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround)
        {
            SelbevelUtils.Instance.Invoke(this, Sleep, waitingTimeUntilSleep);
            ++sleepInvokes;
        }
    }

    void Sleep()
    {
		// Needs enableAutoSleep and no tutorial showing. The pet stands first, then the Sleep bool
		// and the LieDown pose are set.
		if (enableAutoSleep && !Singleton<TutorialManager>.Instance.IsTutorialShowing()) {

            StandUp();

			animatorController.SetAnimationBool("Sleep", true, string.Empty, true);
            SetPose(Pose.LieDown);
		}
    }

    void WakeUp()
    {
        animatorController.SetAnimationBool("Sleep", false, string.Empty, true);
    }

    /// <summary>
    /// Schedules and cancels SitDown; each cancel also clears the SitDown bool.
    /// </summary>
    void CancelInvokeWait(bool cancelAll = false)
    {
        if (!cancelAll)
        {
            SelbevelUtils.Instance.CancelInvoke(this, SitDown);
            if (sitDownInvokes > 0) --sitDownInvokes;
        }
        else
        {
            for (int da = 0; da < sitDownInvokes; ++da)
            {
                SelbevelUtils.Instance.CancelInvoke(this, SitDown);
            }
            sitDownInvokes = 0;
        }
        animatorController.SetAnimationBool("SitDown", false, string.Empty, true);
    }

    void InvokeWait()
    {
        if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround)
        {
            SelbevelUtils.Instance.Invoke(this, SitDown, waitingTimeUntilSitDown);
            ++sitDownInvokes;
        }
    }

    void SitDown()
    {
        // Only enableAutoWait gates sitting; there is no tutorial check here.
        if (enableAutoWait) {

			animatorController.SetAnimationBool("SitDown", true, string.Empty, true);
            SetPose(Pose.Sit);
		}
    }

    void StandUp()
    {
        // Does nothing while the pose is None. Otherwise it calls DoAnimation("StandUp") unless
        // the animator's StandUp bool is already true, then records StandUp as the pose, so later
        // calls repeat this check.
        if (currentPose != Pose.None)
        {

            if (!animatorController.myAnimator.GetBool("StandUp"))
            {
                animatorController.DoAnimation("StandUp", string.Empty);
            }

            SetPose(Pose.StandUp);
        }
    }

    void StopAnimatorStandUp()
    {
        // Touches the bool only when it is set.
        if (animatorController.myAnimator.GetBool("StandUp"))
        {
            animatorController.SetAnimationBool("StandUp", false, string.Empty, true);
        }
    }

    void InvokeScaryGhost()
    {
        if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround)
        {
            SelbevelUtils.Instance.Invoke(this, AppearScaryGhost, waitingTimeUntilScaryGhost);
            ++ghostInvokes;
        }
    }

    void CancelInvokeScaryGhost(bool cancelAll = false)
    {
        if (!cancelAll)
        {
            SelbevelUtils.Instance.CancelInvoke(this, AppearScaryGhost);
            if (ghostInvokes > 0) --ghostInvokes;
        }
        else
        {
            for (int da = 0; da < ghostInvokes; ++da)
            {
                SelbevelUtils.Instance.CancelInvoke(this, AppearScaryGhost);
            }
            ghostInvokes = 0;
        }
    }

    void AppearScaryGhost()
    {
        // Loads the ghost prefab for world 1 and the mummy for world 2; other worlds get nothing.
        string toLoad = string.Empty;

        if (Singleton<GameManager>.Instance.actualScene.worldIndex == 1)
        {
            toLoad = "Prefabs/Scary Ghost";
        }
        else if (Singleton<GameManager>.Instance.actualScene.worldIndex == 2)
        {
            toLoad = "Prefabs/Scary Mummy";
        }

        if (!string.IsNullOrEmpty(toLoad))
        {
            // Appears only while moving, with no tutorial showing, and from mission index 20 on.
            if (currentState == MovingAroundState.moving && !Singleton<TutorialManager>.Instance.IsTutorialShowing() && Singleton<MissionManager>.Instance.CurrentMissionIndex >= 20)
            {
                if (scaryGhost == null)
                {
                    scaryGhost = Instantiate(Resources.Load(toLoad) as GameObject) as GameObject;
                }
                scaryGhost.SetActive(true);
            }
        }
    }

    #endregion

    void Update()
    {
        // A paused game, where timeScale is 0, skips the idle update; only moving advances
        // IdleTime.
        if (Time.timeScale == 0f) return;

        switch (PetLevelManager.Instance.movingAroundState.Controller.MovingAroundCurrentState)
        {
            case MovingAroundState.moving:
                UpdateIdle();
                break;
            case MovingAroundState.transitionToTouching:
                break;
            case MovingAroundState.touching:
                break;
            case MovingAroundState.transitionFromTouching:
                break;
            default:
                Debug.Log("WTF???????????");
                break;
        }
    }

    float idleTime = 0f;

    int direction = 1;

    /// <summary>
    /// Ping-pongs IdleTime between 0 and 1 at 0.1 per second, a 10 s sweep each way. Example: 0.99
    /// plus 0.02 clamps to 1 and flips direction to -1. Stop resets IdleTime to 0 but keeps the
    /// direction.
    /// </summary>
    void UpdateIdle()
    {
        idleTime += direction * Time.deltaTime * 0.1f;

        idleTime = Mathf.Clamp01(idleTime);

        if (idleTime >= 1f || idleTime <= 0f)
        {
            direction = -direction;
        }

        animatorController.SetAnimationFloat("IdleTime", idleTime);
    }

    #endregion
}
