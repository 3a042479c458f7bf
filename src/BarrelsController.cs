/*
 * Runs the barrels minigame's state machine. Launch subscribes to countdown, barrel-hit, timeout,
 * chest and tutorial events, and each handler moves currentState through SetState. SetState runs
 * analytics, launching and sound, then passes the same state to the visual setup and the UI
 * controller so all three stay in step. A timeout wins only after the remaining barrels are gone,
 * and a hit while barrels are coming loses. Stop and OnDestroy remove the subscriptions.
 */
using UnityEngine;
using System.Collections;

public class BarrelsController : AbstractMGController
{	
	public AudioClip BarrelsSound;
	
	public enum BarrelsState
	{
		transitioning,
		getReady,
		barrelsComing,
		win,
		gameover,
		back
	}
	
	protected BarrelsState currentState =  BarrelsState.transitioning;
		
	private bool isTutorial;
	
	public BarrelsState BarrelsCurrentState
	{
		get{ return currentState;}	
	}
	
	/// <summary>
	/// All state changes go through here. Controller-side effects run first, then the visual setup
	/// and UI controller get the same state, so currentState should not be set directly.
	/// </summary>
	public void SetState(BarrelsState _state){

		if(PetLevelManager.Instance.logStates)
			Debug.Log("Change State of "+gameObject.name+ " to " + _state);
		
		currentState = _state;
		
		switch(currentState)
		{
			case BarrelsState.getReady:
				Singleton<SingletonAnalyticsManager>.Instance.TrackMinigameStarted("Barrels");
			break;
			
			case BarrelsState.barrelsComing:
				BarrelLauncher.Instance.StartLaunching(1f);
				SoundManager.Instance.playSfx(BarrelsSound);
			break;
			
			case BarrelsState.win:
				StopCoroutine(BarrelDestroyerDelayer());
			break;
				
			case BarrelsState.gameover:
				Singleton<SingletonAnalyticsManager>.Instance.TrackMinigameFailed("Barrels");
				StopCoroutine(BarrelDestroyerDelayer());
			break;
			
			case BarrelsState.back:
				
				break;
			
			// Every other state has its own case, so the barrels sound is stopped only when
			// entering transitioning.
			default:
				if(SoundManager.Instance.SfxIsPlaying(BarrelsSound))
				{                    
					SoundManager.Instance.getPlayingSfxSource(BarrelsSound).Stop();
				}
				break;
		}
		
		PetLevelManager.Instance.barrelsGameState.VisualSetUp.SetState(currentState);
		PetLevelManager.Instance.barrelsGameState.UIController.SetState(currentState);
	}

    void Awake()
    {
        isTutorial = false;
    }
	
	
	#region implemented abstract members of AbstractMGController
	public override void InitController ()
	{
		
	}

	public override void Launch (PetLevelManager.PetGameStep lastState)
	{
		SetState(BarrelsController.BarrelsState.getReady);
		// Launch and Stop must alternate: a second Launch without Stop adds these handlers again,
		// and each event would then run twice.
		EventManager.OnCountDownFinished+= HandleOnCountDownFinished;
		EventManager.OnBarrelHitSelbevel+= HandleOnBarrelHitSelbevel;
		EventManager.OnTimeOut+= HandleOnTimeOut;
		EventManager.OnChestIn += HandleOnChestIn;
		Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
		Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;
	}

    void HandleOnChestIn()
    {
        // The chest event is ignored unless the level is on the barrels step.
        if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.BarrelsMG)
        {
            // The 1.3 second delay runs through SelbevelUtils rather than a coroutine on this
            // object.
            SelbevelUtils.Instance.Invoke(this, ForcedExitDelayer, 1.3f);
        }
    }
    void ForcedExitDelayer()
    {
        gameObject.GetComponent<BarrelsUIController>().ForcedExit();
    }

    void HandleOnStartGroupTutorialEvent(int obj)
    {
        isTutorial = true;
    }

    void HandleOnFinishGroupTutorialEvent(int obj)
    {
        // Finishing a tutorial group counts as a win only while barrels are coming; in any other
        // state it does nothing.
        if (currentState == BarrelsState.barrelsComing)
        {
            isTutorial = false;
            Win();
        }
    }

    public override void Stop (PetLevelManager.PetGameStep nextState)
	{
        Unsubscriber();
        BarrelLauncher.Instance.StopLaunching();
        BarrelLauncher.Instance.DestroyAll();
	}
	
	#endregion
	/// <summary>
	/// Example: Hard gives 60. Any difficulty outside the three cases falls through to 30, the same
	/// as Normal.
	/// </summary>
	public int getReward()
    {
        MiniGamesDifficulty difficulty = BarrelLauncher.Instance.getBarrelsDifficultyByMissionIndex(Singleton<MissionManager>.Instance.CurrentMissionIndex);
        switch (difficulty)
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

	void OnDestroy()
	{
        Unsubscriber();
    }

    void Unsubscriber()
    {
        EventManager.OnCountDownFinished -= HandleOnCountDownFinished;
        EventManager.OnBarrelHitSelbevel -= HandleOnBarrelHitSelbevel;
        EventManager.OnTimeOut -= HandleOnTimeOut;
        EventManager.OnChestIn -= HandleOnChestIn;
            
        if (Singleton<TutorialManager>.Instance != null)
        {
            Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
            Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
        }

        StopAllCoroutines();
    }

    void HandleOnCountDownFinished (EventManagerArgs obj)
	{
		//launch barrels
		SetState(BarrelsState.barrelsComing);
	}

	/// <summary>
	/// Hits outside barrelsComing are ignored, so a barrel landing after a win or loss cannot
	/// change the outcome.
	/// </summary>
	void HandleOnBarrelHitSelbevel (EventManagerArgs obj)
	{
		//call losing behavior
		if(currentState == BarrelsState.barrelsComing)
		{
			Handheld.Vibrate();
			BarrelLauncher.Instance.StopLaunching();
			BarrelLauncher.Instance.DestroyAll();
			SetState(BarrelsState.gameover);
		}
	}
	
	/// <summary>
	/// Launching stops at once, but the win waits in BarrelDestroyerDelayer for barrels still in
	/// flight.
	/// </summary>
	void HandleOnTimeOut (EventManagerArgs obj)
	{
		//launch win behavior
		BarrelLauncher.Instance.StopLaunching();
		StartCoroutine(BarrelDestroyerDelayer());
	}
	
	/// <summary>
	/// Checks once per frame until the launcher's barrel list is empty, then clears it and waits
	/// one more frame. It wins only if the state is still barrelsComing, so a hit during the wait
	/// leaves the run lost.
	/// </summary>
	IEnumerator BarrelDestroyerDelayer()
	{
		while(true)
		{
			if(BarrelLauncher.Instance.barrels.Count > 0)
				yield return new WaitForEndOfFrame();
			else 
			{
				BarrelLauncher.Instance.DestroyAll();
				yield return new WaitForEndOfFrame();
				if(currentState == BarrelsState.barrelsComing)
				{
					Win();
				}
				break;		
			}
				
		}
	}
	
	void Win()
	{	
		SetState(BarrelsState.win);
	}

    /// <summary>
    /// Completes the current mission only when it is a game mission for the barrels game.
    /// </summary>
    public void CompleteMission()
    {
        if (Singleton<MissionManager>.Instance.CurrentMission.Type == MissionType.Game)
        {
            if (Singleton<MissionManager>.Instance.CurrentMission.MissionGameType == GameType.Barrels)
                Singleton<MissionManager>.Instance.CompleteMission(null);
        }
    }
}
