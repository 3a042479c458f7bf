/*
 * Runs the horseshoe-throwing mini-game: a horseshoe is picked into the Selbevel's hand, aimed by
 * a drag and thrown at spawned sticks, from a supply that depends on difficulty. Launch sets the
 * supply from the mission's difficulty and waits for the countdown event. That event moves the
 * game into the throwing state, which spawns sticks and subscribes the pick, release, throw,
 * grounded and spinning handlers. Each landed horseshoe uses up one throw; a spinning one can win,
 * while a grounded one can only run the supply out. Every SetState also forwards the same state to
 * the visual set-up and UI controller, and Stop and OnDestroy detach handlers and destroy sticks
 * and horseshoes.
 */
using UnityEngine;
using System.Collections.Generic;


public class HorseshoeController : AbstractMGController
{
    public enum HorseshoeState
    {
        getReady,
        throwing,
        win,
        gameover,
        back
    }

    /// <summary>
    /// Fallback of 10; Launch replaces it with the difficulty-based value from HorseshoeParameters
    /// before filling the counter.
    /// </summary>
    protected int horseshoesMax = 10;
    protected int horseshoesRemainingCounter;
    protected HorseshoeController.HorseshoeState currentState;
    public int HorseshoesRemainingCounter { get { return horseshoesRemainingCounter; } }
    public int HorseshoesMax { get { return horseshoesMax; } }
    public HorseshoeController.HorseshoeState HorseshoeCurrentState { get { return currentState; } }

    public GameObject horseshoePrefab;
    /// <summary>
    /// Every horseshoe created and not yet removed by DestroyHorseshoe; InitController must create
    /// the list before the first pick.
    /// </summary>
    public List<GameObject> horseshoes;
    public AudioClip[] successSounds;
    public AudioClip[] failSounds;

    /// <summary>
    /// The horseshoe most recently created. The throw and the spinning handler both act on this
    /// one, and each pick replaces the reference.
    /// </summary>
    private GameObject lastHorseshoe;
    /// <summary>
    /// Written by CalculateShot on release and read by ThrowHorseshoe, so a release must come
    /// before the throw it aims.
    /// </summary>
    private Vector3 unitDirection;
    private Vector3 forceDirection;
    private float forceMagnitude;
    private bool isTutorial;

    /// <summary>
    /// Stores the state and applies this controller's side of it, then passes the same state to the
    /// visual set-up and UI controller, so both see states in the order they are set here. Gameplay
    /// handlers are attached only on throwing and removed on win and gameover.
    /// </summary>
    public void SetState(HorseshoeController.HorseshoeState _state)
    {
        if (PetLevelManager.Instance.logStates)
        {
            Debug.Log("Change State of " + gameObject.name + " to " + _state);
        }
        currentState = _state;
        switch (currentState)
        {
            case HorseshoeController.HorseshoeState.getReady:
                Singleton<SingletonAnalyticsManager>.Instance.TrackMinigameStarted("HorseShoe");
                break;
            case HorseshoeController.HorseshoeState.throwing:
                // Sticks are spawned as throwing begins; CheckWin later counts what remains of
                // them.
                SticksSpawner.Instance.SpawnSticks();

                EventManager.OnDoPickHorseshoe += HandleOnDoPickHorseshoe;
                EventManager.OnReleaseHorseshoe += HandleOnReleaseHorseshoe;
                EventManager.OnDoThrowHorseshoe += HandleOnDoThrowHorseshoe;
                EventManager.OnGrounded += HandleOnGrounded;
                EventManager.OnSpinningHshoe += HandleOnSpinningHshoe;
                break;
            case HorseshoeController.HorseshoeState.win:
                EventManager.OnDoPickHorseshoe -= HandleOnDoPickHorseshoe;
                EventManager.OnReleaseHorseshoe -= HandleOnReleaseHorseshoe;
                EventManager.OnDoThrowHorseshoe -= HandleOnDoThrowHorseshoe;
                EventManager.OnGrounded -= HandleOnGrounded;
                EventManager.OnSpinningHshoe -= HandleOnSpinningHshoe;
                break;
            case HorseshoeController.HorseshoeState.gameover:
                Singleton<SingletonAnalyticsManager>.Instance.TrackMinigameFailed("HorseShoe");
                Handheld.Vibrate();
                EventManager.OnDoPickHorseshoe -= HandleOnDoPickHorseshoe;
                EventManager.OnReleaseHorseshoe -= HandleOnReleaseHorseshoe;
                EventManager.OnDoThrowHorseshoe -= HandleOnDoThrowHorseshoe;
                EventManager.OnGrounded -= HandleOnGrounded;
                EventManager.OnSpinningHshoe -= HandleOnSpinningHshoe;
                break;
            case HorseshoeController.HorseshoeState.back:
                SticksSpawner.Instance.DestroyAllSticks();
                break;
        }

        PetLevelManager.Instance.horseshoeState.VisualSetUp.SetState(currentState);
        PetLevelManager.Instance.horseshoeState.UIController.SetState(currentState);


    }
    /// <summary>
    /// A spinning horseshoe uses up a throw and the held horseshoe is destroyed after 2 seconds
    /// before CheckWin runs. The counter update and sound follow any win or gameover that CheckWin
    /// triggers.
    /// </summary>
    void HandleOnSpinningHshoe(EventManagerArgs obj)
    {
        horseshoesRemainingCounter--;
        DestroyHorseshoe(lastHorseshoe, 2);
        CheckWin();
        PetLevelManager.Instance.horseshoeState.UIController.UpdateHorseshoeCounter(HorseshoesRemainingCounter);
        SoundManager.Instance.playSfx(successSounds[Random.Range(0, successSounds.Length)]);
    }

    /// <summary>
    /// A grounded horseshoe uses up a throw and is destroyed after 1 second. Random.Range(0, 100)
    /// yields 0 to 99, so the fail sound plays on 30 of the 100 values.
    /// </summary>
    void HandleOnGrounded(EventManagerArgs obj)
    {
        horseshoesRemainingCounter--;
        DestroyHorseshoe(obj.sender, 1f);
        CheckFail();
        PetLevelManager.Instance.horseshoeState.UIController.UpdateHorseshoeCounter(HorseshoesRemainingCounter);
        if (Random.Range(0, 100) < 30)
        {
            SoundManager.Instance.playSfx(failSounds[Random.Range(0, failSounds.Length)]);
        }
    }

    /// <summary>
    /// Removing it from the list first keeps DestroyAllHorseshoes from destroying it again.
    /// </summary>
    void DestroyHorseshoe(GameObject hshoe, float delay)
    {
        horseshoes.Remove(hshoe);
        Destroy(hshoe, delay);
    }

    /// <summary>
    /// Wins when at most one stick remains; otherwise the supply check runs. For example, a spin on
    /// the last horseshoe with three sticks left leaves the counter at 0 and ends in gameover.
    /// </summary>
    void CheckWin()
    {
        if (SticksSpawner.Instance.spawnedSticks.Count <= 1)
        {
            this.SetState(HorseshoeController.HorseshoeState.win);
        }
        else
        {
            CheckFail();
        }
    }

    /// <summary>
    /// At zero or below the game is over; with horseshoes left, the visual set-up is asked to pick
    /// up the next one.
    /// </summary>
    void CheckFail()
    {
        if(horseshoesRemainingCounter <= 0)
        {
            this.SetState(HorseshoeController.HorseshoeState.gameover);
        }
        else
        {
            PetLevelManager.Instance.horseshoeState.VisualSetUp.PickHorseshoe();
        }
    }

    void HandleOnDoPickHorseshoe()
    {
        CreateHorseshoe();
    }

    void HandleOnDoThrowHorseshoe()
    {
        ThrowHorseshoe();
    }
    void HandleOnReleaseHorseshoe(Vector3 force)
    {
        CalculateShot(force);
    }

    /// <summary>
    /// The new horseshoe becomes a child of the Selbevel's left hand with a fixed local pose, and
    /// stays there until ThrowHorseshoe unparents it.
    /// </summary>
    void CreateHorseshoe()
    {
        Debug.Log("Create Horseshoe");
        lastHorseshoe = Instantiate(horseshoePrefab) as GameObject;
        lastHorseshoe.transform.parent = SelbevelCollidersReference.Instance.leftHand;
        lastHorseshoe.transform.localPosition = new Vector3(-0.058f, -0.019f, 0.006f);
        lastHorseshoe.transform.localRotation = Quaternion.Euler(-16.369f, 65.922f, -24.44f);
        horseshoes.Add(lastHorseshoe);
    }

    /// <summary>
    /// Turns a drag vector into a throw. The throw transform's forward is rotated toward world up
    /// by the angle between the drag and world left, so a drag along (-1, 1, 0) lifts a horizontal
    /// forward by 45 degrees; RotateTowards never goes past straight up. For strength, a drag of
    /// length 100 on a screen 1000 high gives 768 × 0.1 × 0.1 = 7.68, while length 500 gives 38.4,
    /// which is clamped to 25.
    /// </summary>
    void CalculateShot(Vector3 direction)
    {
        Debug.Log("throw Horseshoe");

        unitDirection = GameObject.Find("HorseshoeThrowTransform").transform.forward;

        float angleForwardToDragDirection = Vector3.Angle(Vector3.left, direction);
        forceDirection = Vector3.RotateTowards(unitDirection, Vector3.up, Mathf.Deg2Rad * angleForwardToDragDirection, 10);
        forceMagnitude = 768 * (direction.magnitude / Screen.height) * 0.1f;
        forceMagnitude = Mathf.Clamp(forceMagnitude, 1, 25);
    }

    /// <summary>
    /// Needs CreateHorseshoe and CalculateShot first. It frees lastHorseshoe from the hand, hands
    /// it to physics, and applies the stored force as an impulse. It also adds a spin about the
    /// horseshoe's own up axis ten times that size, so force 7.68 gives torque 76.8.
    /// </summary>
    void ThrowHorseshoe()
    {
        lastHorseshoe.transform.parent = null;
        lastHorseshoe.rigidbody.isKinematic = false;

        lastHorseshoe.rigidbody.AddForce(forceDirection.normalized*forceMagnitude, ForceMode.Impulse);
        lastHorseshoe.rigidbody.AddRelativeTorque(Vector3.up*forceMagnitude*10, ForceMode.Impulse);
        lastHorseshoe.GetComponent<HorseshoeBehaviour>().SetState(HorseshoeBehaviour.HorseshoeState.Flying);
    }

    /// <summary>
    /// A difficulty set on GameManager takes priority. Otherwise only world 2 maps missions by
    /// index: below 40 is Easy, 40 to 75 is Normal and above 75 is Hard, so mission 75 is Normal
    /// and 76 is Hard. Every other world plays Normal.
    /// </summary>
    public MiniGamesDifficulty getDifficultyByMissionIndex(int missionIndex)
    {

        if(Singleton<GameManager>.Instance.CurrentDifficult != MiniGamesDifficulty.Undefined)
            return Singleton<GameManager>.Instance.CurrentDifficult;
        
        if (Singleton<GameManager>.Instance.actualScene.worldIndex == 2)
        {
            if (missionIndex < 40)
                return MiniGamesDifficulty.Easy;
            else
                if (missionIndex >= 40 && missionIndex <= 75)
                    return MiniGamesDifficulty.Normal;
                else
                    return MiniGamesDifficulty.Hard;
        }
        return MiniGamesDifficulty.Normal;
    }


    /// <summary>
    /// Reads the supply from HorseshoeParameters, whose field defaults are 15, 10 and 8. Undefined
    /// or any other value falls back to the Normal count.
    /// </summary>
    private int getHorseshoesMax(MiniGamesDifficulty diff)
    {
        switch (diff)
        {
            case MiniGamesDifficulty.Easy:
                return PetLevelManager.Instance.horseshoeState.Parameters.horseshoesMaxEasy;
            case MiniGamesDifficulty.Normal:
                return PetLevelManager.Instance.horseshoeState.Parameters.horseshoesMaxNormal;
            case MiniGamesDifficulty.Hard:
                return PetLevelManager.Instance.horseshoeState.Parameters.horseshoesMaxHard;
        }
        return PetLevelManager.Instance.horseshoeState.Parameters.horseshoesMaxNormal;
    }

    /// <summary>
    /// The reward follows the current mission's difficulty: 50, 75 or 150, and 75 for anything
    /// else.
    /// </summary>
    public int getReward()
    {
        switch (getDifficultyByMissionIndex(Singleton<MissionManager>.Instance.CurrentMissionIndex))
        {
            case MiniGamesDifficulty.Easy:
                return 50;
            case MiniGamesDifficulty.Normal:
                return 75;
            case MiniGamesDifficulty.Hard:
                return 150;
        }
        return 75;
    }


    void Awake()
    {
        isTutorial = false;
    }

    public override void InitController()
    {
        if (PetLevelManager.Instance.logStates)
        {
            Debug.Log("InitController CONTROLLER " + gameObject.name);
        }
        // Only the horseshoe list is prepared here; counters and subscriptions are set up in
        // Launch.
        horseshoes = new List<GameObject>();

    }

    public override void Launch(PetLevelManager.PetGameStep lastState)
    {
        // getReady is set before the supply is computed; the UI counter is refreshed once the
        // supply is known.
        SetState(HorseshoeController.HorseshoeState.getReady);

        EventManager.OnCountDownFinished += HandleOnCountDownFinished;
        EventManager.OnChestIn += HandleOnChestIn;

        Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
        // Finishing a tutorial group counts as a win.
        Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;

        horseshoesMax = getHorseshoesMax(getDifficultyByMissionIndex(Singleton<MissionManager>.Instance.CurrentMissionIndex));
        horseshoesRemainingCounter = HorseshoesMax;
        PetLevelManager.Instance.horseshoeState.UIController.UpdateHorseshoeCounter(HorseshoesRemainingCounter);
    }

    void HandleOnChestIn()
    {
        // Only forces an exit when this mini-game is the current step; the 1.3 second delay goes
        // through SelbevelUtils.
        if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.HorseshoeMG)
        {
           SelbevelUtils.Instance.Invoke(this, ForcedExitDelayer, 1.3f);
        }
    }

    void ForcedExitDelayer()
    {
            // HorseshoeUIController is looked up on this same GameObject, the same place
            // HorseshoeMiniGame finds it.
            this.gameObject.GetComponent<HorseshoeUIController>().ForcedExit();
    }

    void HandleOnStartGroupTutorialEvent(int obj)
    {
        isTutorial = true;
    }

    void HandleOnFinishGroupTutorialEvent(int obj)
    {
        isTutorial = false;
        Win();
    }


    /// <summary>
    /// Stopping from any state leaves the handlers detached and no sticks or horseshoes in the
    /// scene.
    /// </summary>
    public override void Stop(PetLevelManager.PetGameStep nextState)
    {
        Unsubscriber();

        SticksSpawner.Instance.DestroyAllSticks();
        DestroyAllHorseshoes();
    }

    private void DestroyAllHorseshoes()
    {
        foreach (GameObject hshoe in horseshoes)
        {
            Destroy(hshoe);
        }
        // The list is cleared after destroying, so a later Stop finds nothing left to destroy.
        horseshoes.Clear();
    }

    void OnDestroy()
    {
        // Also detaches on destruction, for the case where the object goes away without Stop.
        Unsubscriber();
    }

    /// <summary>
    /// Shared by Stop and OnDestroy. The TutorialManager handlers are removed only while that
    /// singleton still exists.
    /// </summary>
    void Unsubscriber()
    {
        EventManager.OnCountDownFinished -= HandleOnCountDownFinished;
        EventManager.OnHorseshoesWasted -= HandleOnHorseshoesWasted;
        EventManager.OnChestIn -= HandleOnChestIn;

        EventManager.OnDoPickHorseshoe -= HandleOnDoPickHorseshoe;
        EventManager.OnReleaseHorseshoe -= HandleOnReleaseHorseshoe;
        EventManager.OnDoThrowHorseshoe -= HandleOnDoThrowHorseshoe;
        EventManager.OnGrounded -= HandleOnGrounded;
        EventManager.OnSpinningHshoe -= HandleOnSpinningHshoe;


        if (Singleton<TutorialManager>.Instance != null)
        {
            Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
            Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
        }

    }

    private void StartThrowingState()
    {
        SetState(HorseshoeController.HorseshoeState.throwing);
    }

    private void HandleOnCountDownFinished(EventManagerArgs obj)
    {
        // The end of the countdown is what starts the throwing state.
        StartThrowingState();
    }

    private void HandleOnTimeOut(EventManagerArgs obj)
    {
        if (currentState == HorseshoeController.HorseshoeState.throwing && !isTutorial)
        {
            Win();
        }
    }

    private void HandleOnHorseshoesWasted()
    {
        if (currentState == HorseshoeController.HorseshoeState.throwing)
        {
            SetState(HorseshoeController.HorseshoeState.gameover);
        }
    }

    private void Win()
    {
        SetState(HorseshoeController.HorseshoeState.win);
    }
}
