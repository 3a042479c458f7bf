/*
 * Runs the hide-and-seek mini-game: one hideout is marked as the place the pet is, ghost finders
 * are spawned, and hideout events decide the outcome. SetState stores the state, runs that state's
 * side effect, then forwards the same state to the visual setup and the UI controller, so every
 * change reaches all three. Launch starts at closeCurtain and subscribes to EventManager and
 * tutorial events. The chain goes on through delayed calls on SelbevelUtils (closeCurtain to
 * countDown after 1s) and through handlers (curtain opening spawns actors and enters
 * findingSelbevel). Hideout-down events lead to found, notFound or gameover, and Stop unsubscribes
 * and destroys the ghosts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FindingSelbevelController : AbstractMGController
{

	/// <summary>
	/// win and gameover end a round; back schedules hideout teardown while the UI runs the curtain
	/// before a replay or an exit.
	/// </summary>
	public enum FindingSelbevelState{
		closeCurtain,
		countDown,
		findingSelbevel,
		found,
		notFound,
		win,
		gameover,
		back
	};
	
	protected FindingSelbevelState currentState;

    /// <summary>
    /// Launch overwrites this from difficulty: Easy 0, Normal 2, Hard 3.
    /// </summary>
    public int numberOfGhosts = 2;

    public GameObject ghostFinderPrefab;
    /// <summary>
    /// SpawnFinderGhost calls Add on this list with no null check, so the list must exist before a
    /// round starts; DestroyAllFinderGhosts empties it.
    /// </summary>
    public List<GhostFinderBehaviour> ghostFinders;
    /// <summary>
    /// InitController replaces this with every HideoutManager found in the scene.
    /// </summary>
    public HideoutManager[] hideoutManagers;

    /// <summary>
    /// HandleOnOpenCurtain reads this to choose between a new round (FindingSelbevelMG) and
    /// ExitGame to this step; Launch resets it and the UI controller changes it on button clicks.
    /// </summary>
    private PetLevelManager.PetGameStep nextStep = PetLevelManager.PetGameStep.MovingAround;
	
	/// <summary>
	/// Holds 64 pre-rolled hideout indices that getRandomIndex draws from.
	/// </summary>
	protected int[] randomVarTable;

    /// <summary>
    /// True while a tutorial group runs; Found then skips Win, and Win comes when the group
    /// finishes.
    /// </summary>
    private bool isTutorial;

    public FindingSelbevelState FindingSelbevelCurrentState {
        get{
            return currentState;
        }
    }

    public void SetNextStep(PetLevelManager.PetGameStep _nextStep)
    {
        this.nextStep = _nextStep;
    }

	/// <summary>
	/// currentState is assigned before the switch, so the side effects and the forwarded calls all
	/// see the new state.
	/// </summary>
	public void SetState(FindingSelbevelState _state)
    {
        if (PetLevelManager.Instance.logStates)
            Debug.Log("Change State of " + gameObject.name + " to " + _state);

        currentState = _state;
        switch (currentState){
			case FindingSelbevelState.closeCurtain:
				CurtainDown();
				break;
			case FindingSelbevelState.countDown:
				break;
			case FindingSelbevelState.findingSelbevel:
				break;
			case FindingSelbevelState.found:
                // found and notFound take effect after 3s and 2s. Until then currentState is found
                // or notFound, so the hideout handlers ignore their events because they only act
                // in findingSelbevel.
                SelbevelUtils.Instance.Invoke(this, Found, 3);
                break;
			case FindingSelbevelState.notFound:
                SelbevelUtils.Instance.Invoke(this, NotFound, 2);
				break;
            case FindingSelbevelState.win:
                // Only a Game-type mission of the Lantern game type is completed here, and null is
                // passed to CompleteMission.
                StopAllFinderGhosts();
                if (MissionManager.Instance.CurrentMission.Type == MissionType.Game 
                    && MissionManager.Instance.CurrentMission.MissionGameType == GameType.Lantern)
                    MissionManager.Instance.CompleteMission(null);
                break;
            case FindingSelbevelState.gameover:
                Handheld.Vibrate();
                StopAllFinderGhosts();
                break;
            case FindingSelbevelState.back:
                // Hideouts are destroyed 1.2s after entering back.
                SelbevelUtils.Instance.Invoke(this, DestroyHideouts, 1.2f);
                break;
		}
		// Forwarding happens after the switch for every state, including countDown and
		// findingSelbevel, which do nothing here.
		PetLevelManager.Instance.findingSelbevelGameState.VisualSetUp.SetState(currentState);
        PetLevelManager.Instance.findingSelbevelGameState.UIController.SetState(currentState);
	}
	
	/// <summary>
	/// Each entry is uniform in 0..Length-1, because the int form of Random.Range excludes its
	/// upper bound; with 4 hideouts every entry is 0 to 3. hideoutManagers must already be filled
	/// by InitController.
	/// </summary>
	private void InitializeRandomValues()
	{
		randomVarTable = new int[64];
		for(int i= 0 ; i < randomVarTable.Length ; i++)
		{
			randomVarTable[i] = Random.Range(0,hideoutManagers.Length);
		}
	}
	
	/// <summary>
	/// A random slot of the table is picked and its stored index is returned, so the result also
	/// stays within 0..hideoutManagers.Length-1.
	/// </summary>
	private int getRandomIndex()
	{
        return randomVarTable[Random.Range(0, randomVarTable.Length)];
	}

    private void Awake()
    {
        isTutorial = false;
    }

	//*****************************	ABSTRACT OVERRIDES

	public override void InitController()
	{
		// This must run before a round starts, because SpawnHideouts and the ghosts use this
		// array.
		hideoutManagers = FindObjectsOfType<HideoutManager>();
        InitializeRandomValues();
	}

	public override void Launch (PetLevelManager.PetGameStep lastState)
	{
        SetNextStep(PetLevelManager.PetGameStep.FindingSelbevelMG);
        // CurtainDown schedules CountDown 1s later, so the subscriptions below are in place before
        // the countdown state arrives.
        SetState(FindingSelbevelState.closeCurtain);

        //suscriptions

        EventManager.OnCountDownFinished += HandleOnCountDownEnded;
        EventManager.OnOpenCurtain += HandleOnOpenCurtain;
        EventManager.OnStartZoomingHideout += HandleOnStartZoomingHideout;
        EventManager.OnHideoutDown += HandleOnHideoutDown;
        EventManager.OnOpenHideOut += HandleOnOpenHideout;
        EventManager.OnPopUpClosed += HandleOnPopUpClosed;

        //tutorial suscription
        Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
        Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;

        // Example: world 1, mission index 70, no override set, gives Normal, which gives 2 ghosts.
        numberOfGhosts = getNumberOfGhostsFromDifficulty(getDifficultyByMissionIndex(MissionManager.Instance.CurrentMissionIndex));
    }

    private MiniGamesDifficulty getDifficultyByMissionIndex(int missionIndex)
    {
        // A CurrentDifficult other than the enum's default value is treated as an override and
        // returned directly.
        if (GameManager.Instance.CurrentDifficult != default(MiniGamesDifficulty))
            return GameManager.Instance.CurrentDifficult;

        // Only world index 1 uses mission thresholds: below 65 is Easy, 65 to 80 is Normal, above
        // 80 is Hard (index 81 gives Hard). Every other world gets Normal.
        if (GameManager.Instance.actualScene.worldIndex == 1)
        {
            if (missionIndex < 65)
                return MiniGamesDifficulty.Easy;
            else if (missionIndex >= 65 && missionIndex <= 80)
                return MiniGamesDifficulty.Normal;
            else if(missionIndex > 80)
                return MiniGamesDifficulty.Hard;
        }
        return MiniGamesDifficulty.Normal;
    }

    private int getNumberOfGhostsFromDifficulty(MiniGamesDifficulty diff)
    {
        // Easy and any unlisted value give no ghosts.
        switch (diff)
        {
            case MiniGamesDifficulty.Easy:
                return 0;
            case MiniGamesDifficulty.Normal:
                return 2;
            case MiniGamesDifficulty.Hard:
                return 3;
            default:
                return 0;
        }
    }

    #region TUTORIAL

    private void HandleOnStartGroupTutorialEvent(int obj)
    {
        isTutorial = true;
    }

    private void HandleOnFinishGroupTutorialEvent(int obj)
    {
        isTutorial = false;
        // Finishing a tutorial group forces the win state whatever the current state is.
        Win();
    }
    #endregion

    /// <summary>
    /// Hideout marks are set before the ghosts are created, and each ghost is given the
    /// hideoutManagers array.
    /// </summary>
    private void SpawnGameActors()
    {
        Debug.Log("----- SPAWN HIDEOUTS");
        SpawnHideouts();
        for(int i = 0 ; i < numberOfGhosts ; i++)
        {
            SpawnFinderGhost(i);
        }
    }

    private void SpawnFinderGhost(int i)
    {
        // Spawn point has random x in -5..5 and z in -2..2 at height 8, rotated 180 degrees around
        // Y.
        GhostFinderBehaviour ghost = (Instantiate(ghostFinderPrefab,
                                                      new Vector3(Random.Range(-5f,5f),8,Random.Range(-2f,2f)),
                                                      Quaternion.Euler(new Vector3(0,180,0))) as GameObject).GetComponent<GhostFinderBehaviour>();
        // The loop index is appended so the clones have distinct names.
        ghost.name = ghost.name + " " + i;
        ghost.SetHideouts(hideoutManagers);
        ghostFinders.Add(ghost);
    }

    private void StopAllFinderGhosts()
    {
        foreach (GhostFinderBehaviour item in ghostFinders)
        {
            item.StopGhost();
        }
    }

    private void ResumeAllFinderGhosts()
    {
        foreach (GhostFinderBehaviour item in ghostFinders)
        {
            item.ResumeGhost();
        }
    }

    private void DestroyAllFinderGhosts()
    {
        foreach (GhostFinderBehaviour item in ghostFinders)
        {
            Destroy(item.gameObject);
        }
        // The list is cleared after the destroy calls so later stop and resume loops skip the
        // destroyed ghosts.
        ghostFinders.Clear();
    }


    public override void Stop (PetLevelManager.PetGameStep nextState)
	{
        // Hideouts are not destroyed here; that happens in the back state and on each curtain
        // opening.
        Unsubscriber();
        DestroyAllFinderGhosts();
	}

    #region DESTROYER

    private void OnDestroy()
    {
        Unsubscriber();
    }

    /// <summary>
    /// In C#, removing a handler that is not subscribed has no effect, and this runs from both Stop
    /// and OnDestroy.
    /// </summary>
    private void Unsubscriber()
    {
        EventManager.OnCountDownFinished -= HandleOnCountDownEnded;
        EventManager.OnOpenCurtain -= HandleOnOpenCurtain;
        EventManager.OnStartZoomingHideout -= HandleOnStartZoomingHideout;
        EventManager.OnHideoutDown -= HandleOnHideoutDown;
        EventManager.OnOpenHideOut -= HandleOnOpenHideout;
        EventManager.OnPopUpClosed -= HandleOnPopUpClosed;
        // The singletons are null-checked before use, unlike EventManager's static events above.
        if (Singleton<TutorialManager>.Instance != null)
        {
            Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
            Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
        }
        if (SelbevelUtils.Instance != null)
        {
            SelbevelUtils.Instance.CancelInvoke(this, CountDown);
            SelbevelUtils.Instance.CancelInvoke(this, StartFinding);
            SelbevelUtils.Instance.CancelInvoke(this, Found);
            SelbevelUtils.Instance.CancelInvoke(this, NotFound);
            SelbevelUtils.Instance.CancelInvoke(this, ExitGame);
            SelbevelUtils.Instance.CancelInvoke(this, NotFound);
        }
    }

    #endregion

    #region CURTAIN AND COUNTDOWN

    private void CurtainDown()
    {
        // One second after the curtain starts closing, the state moves to countDown.
        SelbevelUtils.Instance.Invoke(this, CountDown, 1f);
    }

    private void CountDown()
    {
        SetState(FindingSelbevelState.countDown);
    }

    /// <summary>
    /// The countdown end only calls CurtainUp, which is empty; the round begins from the
    /// OnOpenCurtain event instead.
    /// </summary>
    private void HandleOnCountDownEnded(EventManagerArgs args)
    {
        CurtainUp();
    }

    private void CurtainUp() { }

    #endregion

    /// <summary>
    /// Each curtain opening first clears the previous hideouts and ghosts. It then starts a round
    /// when nextStep is this game, or calls ExitGame after 1s for any other step.
    /// </summary>
    private void HandleOnOpenCurtain(FindingEventManagerArgs obj)
    {
        DestroyHideouts();
        DestroyAllFinderGhosts();
        if (this.nextStep == PetLevelManager.PetGameStep.FindingSelbevelMG)
            StartFinding();
        else
            SelbevelUtils.Instance.Invoke(this, ExitGame, 1f);
    }

    private void StartFinding()
    {
        // SPAWN GHOST(clone from revealing) -> STARTS FINDING
        SpawnGameActors();
        // New ghosts are resumed right after spawning, and the state then enters findingSelbevel,
        // which enables the hideout handlers.
        ResumeAllFinderGhosts();
        SetState(FindingSelbevelState.findingSelbevel);
    }

    private void HandleOnPopUpClosed(EventManagerArgs obj)
    {
    }

    private void ExitGame()
    {
        // Hands control to the launcher with whatever step the UI last chose.
        PetLevelManager.Instance.LaunchMiniGameFromLauncher(this.nextStep);
    }

    /// <summary>
    /// Runs 3s after found; while a tutorial is active the win waits for the tutorial to finish.
    /// </summary>
    private void Found()
    {
        if (!isTutorial)
            Win();
    }

    private void Win()
    {
        SetState(FindingSelbevelState.win);
    }

    /// <summary>
    /// Runs 2s after notFound and puts the game back into searching.
    /// </summary>
    private void NotFound()
    {
        SetState(FindingSelbevelState.findingSelbevel);
    }

    private void HandleOnStartZoomingHideout(EventManagerArgs obj)
    {
    }

    /// <summary>
    /// A missing sender is logged and ignored. In findingSelbevel the sender's hideout is lowered,
    /// and the finder that opened it is passed along.
    /// </summary>
    private void HandleOnOpenHideout(FindingEventManagerArgs obj)
    {
        if (obj.sender == null)
        {
            Debug.LogError("ningun objeto seleccionado");
            return;
        }
        if (currentState == FindingSelbevelState.findingSelbevel)
        {
            HideoutManager herm = obj.sender.GetComponent<HideoutManager>(); 
            herm.HideoutDown(obj.finder);
        }
        // llego el opener y baja el escondite (tapa la siguiente entrada)
        
    }

    /// <summary>
    /// Outcomes in findingSelbevel: no opener with IsHere gives found; no opener without IsHere
    /// gives notFound; an opener with IsHere gives gameover after 2s; an opener without IsHere
    /// changes nothing.
    /// </summary>
    private void HandleOnHideoutDown(EventManagerArgs obj)
    {
        // termino de bajar el escondite analiza quien lo abrio
        
        if (currentState == FindingSelbevelState.findingSelbevel)
        {
            HideoutManager hm = obj.sender.GetComponent<HideoutManager>();
            if (hm != null)
            {
                // veriica el opener es algeguien
                if (hm.opener == null)
                {
                    //    si es null = nadie se animo a abrir entonces :
                    // verifica si ahi o no ahi
                    if (hm.IsHere)
                    {
                        //    si es toy ahi  ganaste
                        SetState(FindingSelbevelState.found);
                    }
                    else
                    {
                        //    si no es toy ahi  perdiste
                        // adentro del controler - sigue buscando
                        SetState(FindingSelbevelState.notFound);
                    }

                }else
                {
                    // alguien lo abrio 
                    if (hm.IsHere)
                    {
                        // el ghost me atrapo gameover   
                        StartCoroutine(DelayedGameover(2f));
                    }
                }

            }else
            {
                Debug.LogError("Esto no es un escondite!!!");
            }
        }
    }

    /// <summary>
    /// After the wait, gameover is set without checking what the state became meanwhile.
    /// </summary>
    IEnumerator DelayedGameover(float wait)
    {
        yield return new WaitForSeconds(wait);

        SetState(FindingSelbevelState.gameover);
    }

    private void SpawnHideouts()
    {
        // busca del listado de escondites uno random 
        HideoutManager hm = hideoutManagers[this.getRandomIndex()];
        // Tricky hiding is allowed only on Normal or Hard.
        MiniGamesDifficulty difficulty = getDifficultyByMissionIndex(MissionManager.Instance.CurrentMissionIndex);
        bool canHideTricky = difficulty == MiniGamesDifficulty.Normal || difficulty == MiniGamesDifficulty.Hard;
        // Random.Range(-100f, 50f) < 0 holds with probability 100/150, so on Normal or Hard the
        // chosen hideout hides trickily about two times in three; on Easy it never does.
        hm.SetAsIsHere(true, Random.Range(-100f, 50f) < 0 && canHideTricky);

        // el resto de los lugares  ishere -false , ishidding - false
        foreach (HideoutManager thatHm in hideoutManagers)
        {
            // Every other hideout is cleared, so the chosen one is the only hideout marked IsHere.
            if (thatHm != hm)
            {
                thatHm.SetAsIsHere(false, false);
            }
        }

    }


    private void DestroyHideouts()
    {
        Debug.Log("DESTROYING HIDEOUTS");
        for (int i = 0; i < hideoutManagers.Length; i++)
        {
            // DestroyAll is called on each hideout, both from the delayed back state and from each
            // curtain opening.
            hideoutManagers[i].DestroyAll();
        }
        Debug.Log("HIDEOUTS DESTROYED");
    }
}
