/*
 * Runs the shooting minigame's state machine and scoring. Launch subscribes to countdown, timeout,
 * board, clue and tutorial events and enters getReady. The end of the countdown waits 1.5 seconds
 * and then enters shooting, which spawns targets, loads lives from the spawner's selected config
 * and starts listening for destroyed targets. Each destroyed target counts as a success or a fail
 * by who destroyed it and its side. Fails spend lives until lose; a timeout, or closing a board,
 * clue or tutorial while the other two are closed, gives win during shooting. Each SetState
 * forwards the new state to the visual setup and UI controller, and Stop unsubscribes everything
 * and clears the spawner.
 */
using UnityEngine;
using System.Collections;

public class ShootingMiniGameController : AbstractMGController
{
    public enum ShootingMiniGameState
    {
    	getReady, shooting, win, lose, back
    }

    private ShootingTargetSpawner spawner;
    public AudioClip successSound, failSound;
    public AudioClip[] failScreams;

    /// <summary>
    /// Within this class only SetState writes this field; the UI reads it through
    /// ShootingMiniGameCurrentState.
    /// </summary>
    protected ShootingMiniGameState currentState;
    /// <summary>
    /// lifeCounter counts down from maxLifeCounter to 0. Both are loaded on entering shooting and
    /// read by the UI to draw the life icons.
    /// </summary>
    protected int maxLifeCounter, lifeCounter;

    public ShootingTargetSpawner Spawner {
    	get { return spawner; }
    }
    public ShootingMiniGameState ShootingMiniGameCurrentState {
    	get { return currentState; }
    }
    public int MaxLifeCounter {
    	get { return maxLifeCounter; }
    }
    public int LifeCounter {
    	get { return lifeCounter; }
    }
    
    public void SetState(ShootingMiniGameState _state)
    {
        if(PetLevelManager.Instance.logStates) Debug.Log("Change State of "+gameObject.name+" to "+_state);
        // Stored before the switch so that code reached from inside it, such as Fail calling
        // SetState(lose) or the UI reading ShootingMiniGameCurrentState, sees the new state.
        currentState = _state;
        switch (currentState)
        {
            case ShootingMiniGameState.getReady:
                Singleton<SingletonAnalyticsManager>.Instance.TrackMinigameStarted("Shooting");
                break;

            case ShootingMiniGameState.shooting:
                spawner.SpawnObjects();
                // Lives are reloaded from the config on each entry to shooting, so a replay starts
                // with full lives.
                maxLifeCounter = spawner.SelectedConfig.playerLifes;
                lifeCounter = spawner.SelectedConfig.playerLifes;
                // Target events are only listened to between shooting and win, lose or Stop; each
                // of those exits removes the same handler that shooting added.
                EventManager.OnTargetDestroyed += HandleOnTargetDestroyed;
                break;
            
            case ShootingMiniGameState.win:
                spawner.StopSpawning();
                spawner.KillAllSpawnedObjects();
                EventManager.OnTargetDestroyed -= HandleOnTargetDestroyed;
                break;
                
            case ShootingMiniGameState.lose:
                Singleton<SingletonAnalyticsManager>.Instance.TrackMinigameFailed("Shooting");
                spawner.StopSpawning();
                spawner.KillAllSpawnedObjects();
                EventManager.OnTargetDestroyed -= HandleOnTargetDestroyed;
                break;
            
            case ShootingMiniGameState.back:
                break;
            
            default:
                break;
        }

        // Forwarded after the controller's own work, so the UI's shooting case reads the life
        // counts that were just loaded.
        PetLevelManager.Instance.shootingState.VisualSetUp.SetState(currentState);
        PetLevelManager.Instance.shootingState.UIController.SetState(currentState);
    }

    IEnumerator StartSpawningObjects(float waitTime)
    {
        yield return new WaitForSeconds (waitTime);
        SetState(ShootingMiniGameState.shooting);
    }

    /// <summary>
    /// Player destroying an enemy, or a friend self-destructing, is a success. Player destroying a
    /// friend, or an enemy self-destructing, is a fail. Other contexts are ignored.
    /// </summary>
    void HandleOnTargetDestroyed (ShootingEventManagerArgs obj)
    {
        if(obj.context == "ByPlayer"){
            if(obj.target.side == ShootingTargetBehaviour.Side.Enemy){
                Success();
            } else if (obj.target.side == ShootingTargetBehaviour.Side.Friend){
                Fail();
            }
        } else if (obj.context == "SelfDestruct"){
            if(obj.target.side == ShootingTargetBehaviour.Side.Enemy){
                Fail();
            } else if (obj.target.side == ShootingTargetBehaviour.Side.Friend){
                Success();
            }   
        }
    }

    void Success ()
    {
        Debug.Log("SUCCESS");
        if(successSound){
           SoundManager.Instance.playSfx(successSound);
        }
    }
    /// <summary>
    /// The fail sound and scream play in any state, but vibration and life loss apply only during
    /// shooting. With 3 lives, three fails take the counter 3→2→1→0, and the third enters lose.
    /// failScreams must be non-empty.
    /// </summary>
    void Fail ()
    {
        Debug.Log("FAIL");
        if(failSound){
           SoundManager.Instance.playSfx(failSound); 
        }
        StartCoroutine(playDelayed(failScreams[Random.Range(0,failScreams.Length)]));
        
        if (currentState == ShootingMiniGameState.shooting) {
            Handheld.Vibrate();

            if (lifeCounter > 0) {
                lifeCounter --;
            }
            // Checked after the decrement, so reaching 0 ends the game; a config with 0 lives
            // loses on its first fail because the counter is never decremented below 0.
            if (lifeCounter <= 0) {
                SetState(ShootingMiniGameState.lose);
            }
        }
        // The life display is refreshed even when the fail came outside shooting.
        PetLevelManager.Instance.shootingState.UIController.UpdateLifeCounter();
    }
    
    /// <summary>
    /// Plays the scream 0.2 seconds after the fail sound, skipping a missing clip.
    /// </summary>
    IEnumerator playDelayed(AudioClip clip)
    {
        yield return new WaitForSeconds (0.2f);
        if(clip){
            SoundManager.Instance.playSfx(clip);
        }  
    }

    /// <summary>
    /// Difficulty sets the reward (Easy 50, Normal 75, Hard 150); any other value falls through to
    /// 75.
    /// </summary>
    public int getReward(){
        switch (spawner.currenDifficulty) {
            case MiniGamesDifficulty.Easy : return 50;
            case MiniGamesDifficulty.Normal : return 75;
            case MiniGamesDifficulty.Hard : return 150;
        }
        return 75;
    }

    /// <summary>
    /// These flags track an open board, clue or tutorial. A win on closing one of them waits until
    /// all three are closed.
    /// </summary>
    bool isBoard = false;
    bool isClue = false;
    bool isTutorial = false;

    void Awake()
    {
        isBoard = false;
        isClue = false;
        isTutorial = false;
    }

    #region IMiniGameController implementation

    /// <summary>
    /// Every later spawner access depends on this lookup having run first.
    /// </summary>
    public override void InitController (){
        spawner = FindObjectOfType<ShootingTargetSpawner>();
    }

    public override void Launch (PetLevelManager.PetGameStep lastState)
    {
        EventManager.OnCountDownFinished += HandleOnCountDownFinished;
        EventManager.OnTimeOut += HandleOnTimeOut;

        EventManager.OnBoardIn += HandleOnBoardIn;
        EventManager.OnBoardOut += HandleOnBoardOut;
        
        EventManager.OnClueIn += HandleOnClueIn;
        EventManager.OnClueOut += HandleOnClueOut;
        
        Singleton<TutorialManager>.Instance.OnEnterTutorialEvent += HandleOnEnterTutorialEvent;
        Singleton<TutorialManager>.Instance.OnFinishTutorialEvent += HandleOnFinishTutorialEvent;

        // Entered after every subscription, so no event can arrive before its handler is
        // registered.
        SetState(ShootingMiniGameState.getReady);
    }
         
    public override void Stop (PetLevelManager.PetGameStep nextState)
    {
        EventManager.OnCountDownFinished -= HandleOnCountDownFinished;
        EventManager.OnTimeOut -= HandleOnTimeOut;

        EventManager.OnBoardIn -= HandleOnBoardIn;
        EventManager.OnBoardOut -= HandleOnBoardOut;
        
        EventManager.OnClueIn -= HandleOnClueIn;
        EventManager.OnClueOut -= HandleOnClueOut;
        // Also removed here because Stop can come during shooting, before win or lose has removed
        // it; removing a handler that is not subscribed has no effect.
        EventManager.OnTargetDestroyed -= HandleOnTargetDestroyed;
        
        if (Singleton<TutorialManager>.Instance != null) {
            Singleton<TutorialManager>.Instance.OnEnterTutorialEvent -= HandleOnEnterTutorialEvent;
            Singleton<TutorialManager>.Instance.OnFinishTutorialEvent -= HandleOnFinishTutorialEvent;
        }
        
        // Clears any targets still alive, whichever state the game stopped in.
        spawner.StopSpawning();
        spawner.KillAllSpawnedObjects();
    }

    #endregion
    
    
    public float getTime()
    {
        return spawner.SelectedConfig.durationTimeInSeconds;
    }

    void StartShooting ()
    {
        // Shooting begins 1.5 seconds after the countdown ends.
        StartCoroutine (StartSpawningObjects(1.5f));
    }
    
    void HandleOnCountDownFinished (EventManagerArgs obj)
    {
        StartShooting();
    }

    void HandleOnTimeOut (EventManagerArgs obj)
    {
        // A timeout wins only during shooting, so a timeout arriving after lose does not turn it
        // into a win.
        if(currentState == ShootingMiniGameState.shooting)
            Win();
    }
    
    void Win(){
        SetState(ShootingMiniGameState.win);
    }

    void HandleOnEnterTutorialEvent(int obj)
    {
        isTutorial = true;
    }

    void HandleOnFinishTutorialEvent(int obj)
    {
        isTutorial = false;

        if (!isBoard && !isClue && currentState == ShootingMiniGameState.shooting) {
            Win();
        }
    }

    /// <summary>
    /// The bool argument is not used; only the open flag matters.
    /// </summary>
    void HandleOnBoardIn(bool b)
    {
        isBoard = true;
    }

    void HandleOnBoardOut()
    {
        isBoard = false;
        
        if (!isClue && !isTutorial && currentState == ShootingMiniGameState.shooting) {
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

        // Like the board's handler, this one waits for the other to close as well.
        if (!isBoard && !isTutorial && currentState == ShootingMiniGameState.shooting) {
            Win();
        }
    }
}
