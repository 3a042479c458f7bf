/*
 * Runs the whack-a-ghost minigame as a five-state machine and pushes every state change to the
 * visual setup and the UI controller through PetLevelManager. Events drive it: the countdown
 * ending starts the ghosts, and a timeout or the end of a tutorial group wins. A ghost touching
 * the pet during play loses, and a chest arriving during this step forces an exit after 1.3 s.
 * Launch enters getReady and then subscribes; Stop and OnDestroy both unsubscribe, and Stop also
 * halts the spawner and removes spawned ghosts.
 */
using UnityEngine;

public class WhackAGhostController : AbstractMGController
{
    public enum WhackAGhostState { getReady, ghostsComing, win, gameover, back }
    protected WhackAGhostState currentState;

    private bool isTutorial = false;

    public WhackAGhostState WhackAGhostCurrentState
    {
        get { return currentState; }
    }

    public void SetState(WhackAGhostState _state)
    {
        if (PetLevelManager.Instance.logStates)
        {
            Debug.Log("Change State of " + gameObject.name + " to " + _state);
        }
        currentState = _state;
        switch (currentState)
        {
            case WhackAGhostState.getReady:
                SingletonAnalyticsManager.Instance.TrackMinigameStarted("WhackAGhost");
                break;

            case WhackAGhostState.ghostsComing:
                Spawner.Instance.SpawnObjects();
                break;

            case WhackAGhostState.win:
                
                Spawner.Instance.StopSpawning();
                Spawner.Instance.KillAllSpawnedObjects();
                break;

            // Unlike win, this keeps the spawned ghosts rather than killing them: spawning halts,
            // StopAllGhosts and DisableColliderAllSpawnedObjects run, and the device vibrates.
            case WhackAGhostState.gameover:
               
                SingletonAnalyticsManager.Instance.TrackMinigameFailed("WhackAGhost");
                Handheld.Vibrate();
                Spawner.Instance.StopSpawning();
                Spawner.Instance.StopAllGhosts();
                Spawner.Instance.DisableColliderAllSpawnedObjects();
                break;

            case WhackAGhostState.back:
                break;
        }
        PetLevelManager.Instance.whackAGhostGameState.VisualSetUp.SetState(currentState);
        PetLevelManager.Instance.whackAGhostGameState.UIController.SetState(currentState);
    }

    private void Awake()
    {
        isTutorial = false;
    }

    public override void InitController()
    {
        if (PetLevelManager.Instance.logStates)
        {
            Debug.Log("InitController CONTROLLER " + gameObject.name);
        }
    }

    public override void Launch(PetLevelManager.PetGameStep lastState)
    {
        // getReady is entered before the handlers are attached, so analytics records the start
        // first and no event can act during that SetState.
        SetState(WhackAGhostState.getReady);

        EventManager.OnCountDownFinished += HandleOnCountDownFinished;
        EventManager.OnTimeOut += HandleOnTimeOut;
        EventManager.OnGhostTouchSelbevel += HandleOnGhostTouchSelbevel;
        EventManager.OnChestIn += HandleOnChestIn;

        TutorialManager.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
        TutorialManager.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;
    }

    /// <summary>
    /// Maps the current mission's ghost difficulty to a reward: Easy 10, Normal 30, Hard 60, and
    /// any other value falls back to 30.
    /// </summary>
    public int getReward()
    {
        switch (Spawner.Instance.getGhostsDifficultyByMissionIndex(MissionManager.Instance.CurrentMissionIndex))
        {
            case MiniGamesDifficulty.Easy:
                return 10;
                
            case MiniGamesDifficulty.Normal:
                return 30;

            case MiniGamesDifficulty.Hard:
                return 60;
        }

        return 30;
    }

    private void HandleOnChestIn()
    {
        // Ignored unless the level's current step is the ghost minigame; otherwise it schedules
        // the UI's ForcedExit 1.3 s later.
        if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.WhackAGhostMG)
        {
            SelbevelUtils.Instance.Invoke(this, ForcedExitDelayer, 1.3f);
        }        
    }

    void ForcedExitDelayer()
    {
        gameObject.GetComponent<WhackAGhostUIController>().ForcedExit();
    }

    private void HandleOnStartGroupTutorialEvent(int obj)
    {
        isTutorial = true;
    }

    private void HandleOnFinishGroupTutorialEvent(int obj)
    {
        isTutorial = false;

        // Finishing a tutorial group counts as winning the round.
        Win();
    }

    public override void Stop(PetLevelManager.PetGameStep nextState)
    {
        Unsubscriber();
        Spawner.Instance.StopSpawning();
        Spawner.Instance.KillAllSpawnedObjects();
    }

    void OnDestroy()
    {
        Unsubscriber();
    }

    /// <summary>
    /// Removing a handler that was never added does nothing in C#, so Stop and OnDestroy can both
    /// call this. TutorialManager.Instance is checked for null so this can run when no instance
    /// exists.
    /// </summary>
    private void Unsubscriber()
    {
        EventManager.OnCountDownFinished -= HandleOnCountDownFinished;
        EventManager.OnTimeOut -= HandleOnTimeOut;
        EventManager.OnGhostTouchSelbevel -= HandleOnGhostTouchSelbevel;
        EventManager.OnChestIn -= HandleOnChestIn;

        if (TutorialManager.Instance != null)
        {
            TutorialManager.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
            TutorialManager.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
        }
    }

    private void StartComingGhosts()
    {
        SetState(WhackAGhostState.ghostsComing);
    }

    private void HandleOnCountDownFinished(EventManagerArgs obj)
    {
        StartComingGhosts();
    }

    private void HandleOnTimeOut(EventManagerArgs obj)
    {
        Win();
    }

    private void HandleOnGhostTouchSelbevel(EventManagerArgs obj)
    {
        // Only counts while ghosts are coming, so a touch after win or game over does not switch
        // to game over.
        if (currentState == WhackAGhostState.ghostsComing)
        {
            SetState(WhackAGhostState.gameover);
        }
    }

    private void Win()
    {
        SetState(WhackAGhostState.win);
    }

    public void CompleteMission()
    {
        // Completes the mission only when the current mission is a game mission of type Ghosts.
        if (MissionManager.Instance.CurrentMission.Type == MissionType.Game && MissionManager.Instance.CurrentMission.MissionGameType == GameType.Ghosts)
        {
            MissionManager.Instance.CompleteMission(null);
        }
    }

    private void Update()
    {
        // don't update if timescale = 0;
        if (Time.timeScale == 0)
        {
            return;
        }
        // Every enum value has an empty case; the default only logs for a value outside the enum.
        switch (PetLevelManager.Instance.whackAGhostGameState.Controller.WhackAGhostCurrentState)
        {
            case WhackAGhostState.getReady:
                break;

            case WhackAGhostState.ghostsComing:
                break;

            case WhackAGhostState.win :
                break;

            case WhackAGhostState.gameover :
                break;

            case WhackAGhostState.back :
                break;

            default:
                Debug.LogError("No State for WhackAGhostState");
                break;
        }
    }
}
