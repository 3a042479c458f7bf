using UnityEngine;

public class PumpWaterController : AbstractMGController
{
    public enum PumpWaterState
    {
        getReady,
        adjusting,
        pumping,
        tapping,
        Win,
        Lose,
        back
    }

    protected PumpWaterState currentState;
    public PumpWaterState PumpWaterCurrentState
    {
        get
        {
            return currentState;
        }
    }

    protected float currentProgress;
    public float CurrentProgress
    {
        get
        {
            return currentProgress;
        }
    }

    protected int currentStage;
    public int CurrentStage
    {
        get
        {
            return currentStage;
        }
    }

    bool isBoard;
    bool isClue;
    bool isTutorial;

    PumpWaterParameters parameters;

    void Awake()
    {
        isBoard = false;
        isClue = false;
        isTutorial = false;
    }

    public void SetState(PumpWaterState _state)
    {
        if (PetLevelManager.Instance.logStates)
            Debug.Log("Change State of " + this.gameObject.name + " to " + _state);

        currentState = _state;

        switch (currentState)
        {
            case PumpWaterState.getReady:
                Singleton<SingletonAnalyticsManager>.Instance.TrackMinigameStarted("WaterPump");
                EventManager.OnCountDownFinished += HandleOnCountDownFinished;
                break;
            case PumpWaterState.adjusting:
                EventManager.OnCountDownFinished -= HandleOnCountDownFinished;
                EventManager.OnTargetWaterReached += HandleOnTargetWaterReached;
                EventManager.OnWaterEmpty += HandleOnWaterEmpty;
                SelbevelUtils.Instance.Invoke(this, new SelbevelUtils.Task(StartPumping), 1.5f);
                break;
            case PumpWaterState.pumping:
                break;
            case PumpWaterState.tapping:
                break;
            case PumpWaterState.Lose:
                Singleton<SingletonAnalyticsManager>.Instance.TrackMinigameFailed("WaterPump");
                EventManager.OnTargetWaterReached -= HandleOnTargetWaterReached;
                EventManager.OnWaterEmpty -= HandleOnWaterEmpty;
                PumpBehaviour.Instance.StopPump();
#if UNITY_ANDROID || UNITY_IPHONE
                Handheld.Vibrate();
#endif
                break;
            case PumpWaterState.Win:
                EventManager.OnTargetWaterReached -= HandleOnTargetWaterReached;
                EventManager.OnWaterEmpty -= HandleOnWaterEmpty;
                PumpBehaviour.Instance.StopPump();
                break;
            case PumpWaterState.back:
                break;
            default:
                break;
        }

        PetLevelManager.Instance.pumpState.VisualSetUp.SetState(currentState);
        PetLevelManager.Instance.pumpState.UIController.SetState(currentState);
    }

    void HandleOnTargetWaterReached()
    {
        Win();
    }

    void HandleOnWaterEmpty()
    {
        Lose();
    }

    void StartPumping()
    {
        SetState(PumpWaterState.pumping);
    }

    void StartTapping()
    {
        SetState(PumpWaterState.tapping);
    }

    public void Win()
    {
        SetState(PumpWaterState.Win);
    }

    public void Lose()
    {
        SetState(PumpWaterState.Lose);
    }

    void HandleOnCountDownFinished(EventManagerArgs obj)
    {
        SetState(PumpWaterState.adjusting);
    }

    public override void InitController()
    {
        parameters = PetLevelManager.Instance.pumpState.Parameters;
    }

    #region implemented abstract members of AbstractMGController

    public override void Launch(PetLevelManager.PetGameStep lastState)
    {
        PumpBehaviour.Instance.StartPump();
        SetState(PumpWaterState.getReady);
        currentProgress = 0;
        currentStage = 0;

        EventManager.OnBoardIn += HandleOnBoardIn;
        EventManager.OnBoardOut += HandleOnBoardOut;

        EventManager.OnClueIn += HandleOnClueIn;
        EventManager.OnClueOut += HandleOnClueOut;

        Singleton<TutorialManager>.Instance.OnEnterTutorialEvent += HandleOnEnterTutorialEvent;
        Singleton<TutorialManager>.Instance.OnFinishTutorialEvent += HandleOnFinishTutorialEvent;

        EventManager.OnStopperUIPlugged += HandleOnStopperUIPlugged;
        EventManager.OnStopperUnplugged += HandleOnStopperUnplugged;

        EventManager.OnStartLosingWater += HandleOnStartLosingWater;
        EventManager.OnStopLosingWater += HandleOnStopLosingWater;
    }

    void HandleOnStopperUnplugged(EventManagerArgs obj)
    {
        if (currentState == PumpWaterState.pumping)
        {
            SetState(PumpWaterState.tapping);
        }
    }

    StopperBehaviour getStopperFromButtonUI(GameObject btn)
    {
        RenderOverObject uiObject = btn.GetComponent<RenderOverObject>();
        foreach (StopperBehaviour stopper in PumpBehaviour.Instance.stoppers)
        {
            if (uiObject.followedObject == stopper.gameObject.transform)
            {
                return stopper;
            }
        }

        Debug.LogError("NOT FOUND OBJECT FOR: " + btn.gameObject.name);
        return null;
    }

    void HandleOnStopperUIPlugged(EventManagerArgs obj)
    {
        if (currentState == PumpWaterState.pumping || currentState == PumpWaterState.tapping)
        {
            StopperBehaviour st = getStopperFromButtonUI(obj.sender);
            if (st == null)
            {
                Debug.LogError("STOPPER OBTENIDO DE UI ES NULL");
                return;
            }

            if (st.state == StopperBehaviour.StopperState.Off)
            {
                PumpBehaviour.Instance.CloseHole(st, true);
                EventManager.TriggerOnSetSnack(st.transform.position, 1, true);
            }
        }

    }

    void HandleOnStopLosingWater()
    {
        if (currentState == PumpWaterState.tapping)
        {
            SetState(PumpWaterState.pumping);
        }
    }

    void HandleOnStartLosingWater()
    {
        if (currentState == PumpWaterState.pumping)
        {
            SetState(PumpWaterState.tapping);
        }
    }

    void HandleOnEnterTutorialEvent(int obj)
    {
        isTutorial = true;
    }

    void HandleOnFinishTutorialEvent(int obj)
    {
        isTutorial = false;

        if (!isBoard && !isClue)
        {
            if (currentState == PumpWaterState.pumping || currentState == PumpWaterState.tapping)
                Win();
        }
    }

    void HandleOnBoardIn(bool obj)
    {
        isBoard = true;
    }

    void HandleOnBoardOut()
    {
        isBoard = false;

        if (!isTutorial && !isClue)
        {
            if (currentState == PumpWaterState.pumping || currentState == PumpWaterState.tapping)
                Win();
        }
    }

    void HandleOnClueIn()
    {
        isClue = true;
    }

    void HandleOnClueOut()
    {
        isClue = false;

        if (!isBoard && !isTutorial)
        {
            if (currentState == PumpWaterState.pumping || currentState == PumpWaterState.tapping)
                Win();
        }
    }

    public override void Stop(PetLevelManager.PetGameStep nextState)
    {
        UnSubscribeAll();

        PumpBehaviour.Instance.StopPump();
        PumpBehaviour.Instance.CloseAllHoles();
    }

    #endregion

    void OnDestroy()
    {
        UnSubscribeAll();
    }

    void UnSubscribeAll()
    {
        EventManager.OnCountDownFinished -= HandleOnCountDownFinished;
        EventManager.OnTargetWaterReached -= HandleOnTargetWaterReached;
        EventManager.OnWaterEmpty -= HandleOnWaterEmpty;

        EventManager.OnBoardIn -= HandleOnBoardIn;
        EventManager.OnBoardOut -= HandleOnBoardOut;

        EventManager.OnClueIn -= HandleOnClueIn;
        EventManager.OnClueOut -= HandleOnClueOut;

        if (SelbevelUtils.Instance != null)
            SelbevelUtils.Instance.CancelInvoke(this, new SelbevelUtils.Task(StartPumping));

        if (Singleton<TutorialManager>.Instance != null)
        {
            Singleton<TutorialManager>.Instance.OnEnterTutorialEvent -= HandleOnEnterTutorialEvent;
            Singleton<TutorialManager>.Instance.OnFinishTutorialEvent -= HandleOnFinishTutorialEvent;
        }

        EventManager.OnStopperUIPlugged -= HandleOnStopperUIPlugged;
        EventManager.OnStopperUnplugged -= HandleOnStopperUnplugged;
        EventManager.OnStopLosingWater -= HandleOnStopLosingWater;
        EventManager.OnStartLosingWater -= HandleOnStartLosingWater;
    }

    public int getReward()
    {
        switch (PumpBehaviour.Instance.currentDiff)
        {
            case MiniGamesDifficulty.Easy:
                return 50;
            case MiniGamesDifficulty.Normal:
                return 75;
            case MiniGamesDifficulty.Hard:
                return 150;
            default:
                return 75;
        }
    }
}
