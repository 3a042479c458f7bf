/*
 * Runs the cactus shell game, in which cacti are shown, hidden and shuffled and then a tap must
 * pick the right one. Launch subscribes to events and enters getReady. The countdown-finished
 * event calls StartShowing, which chains Show, Hide and Shuffle through delayed calls, and the
 * stop-swapping event moves Shuffle to Wait. Each SetState call stores the state, acts on the
 * CactusNavigation found in InitController, then passes the same state to the visual and UI
 * setups. Board, clue and tutorial flags track overlays; closing the last open one while in Wait
 * calls Win.
 */
using System;
using UnityEngine;

public class CactusController : AbstractMGController
{
	public enum CactusMiniGameState
	{
		getReady = 0,
		Show = 1,
		Hide = 2,
		Shuffle = 3,
		Wait = 4,
		Success = 5,
		Fail = 6,
		Win = 7,
		Lose = 8,
		back = 9
	}
		
	/// <summary>
	/// Each series lists one index into navigation.SwapConfigs per round, so the length of a series
	/// is the number of rounds needed to win.
	/// </summary>
	public int[] easySeries;
	public int[] normalSeries;
	public int[] hardSeries;


	/// <summary>
	/// The delay after showing before hiding, and then the delay before shuffling starts. Both are
	/// passed to SelbevelUtils.Invoke.
	/// </summary>
	public float timeShowing;
	public float timeUntilShuffling;
    
	private CactusNavigation navigation;
    
	protected CactusMiniGameState currentState;
	/// <summary>
	/// Rounds completed so far. It is reset in getReady, raised on each Success and read by the UI
	/// to fill its counters.
	/// </summary>
	protected int stepCounter;
    
	private bool isBoard;
	private bool isClue;
	private bool isTutorial;

    public CactusNavigation Navigation
	{
		get
		{
			return navigation;
		}
	}

    public CactusMiniGameState CactusMiniGameCurrentState
	{
		get
		{
			return currentState;
		}
	}

    public int StepCounter
	{
		get
		{
			return stepCounter;
		}
	}

	/// <summary>
	/// A difficulty set on GameManager always takes priority. Otherwise world 2 maps the mission
	/// index to a difficulty and every other world is Normal. In world 2, mission 40 is Easy, 57
	/// and 72 are Normal, and 73 is Hard.
	/// </summary>
	public MiniGamesDifficulty getBarrelsDifficultyByMissionIndex(int missionIndex)
	{
		if (Singleton<GameManager>.Instance.CurrentDifficult != MiniGamesDifficulty.None)
		{
			return Singleton<GameManager>.Instance.CurrentDifficult;
		}
		else
		{
			if (Singleton<GameManager>.Instance.actualScene.worldIndex == 2)
			{
				if(missionIndex < 57)
				{
					return MiniGamesDifficulty.Easy;
				}
				else if (missionIndex >= 57 && missionIndex <= 72)
				{
					return MiniGamesDifficulty.Normal;
				}
				else
				{
					return MiniGamesDifficulty.Hard;
				}
			}
			else
			{
				return MiniGamesDifficulty.Normal;
			}
		}
	}

	private int[] getDifficultySeries(MiniGamesDifficulty diff)
		{
			// Starting from normalSeries means None or any unlisted value falls back to the normal
			// series.
			int[] series = normalSeries;

			switch (diff)
			{
			case MiniGamesDifficulty.Easy:
				series = easySeries;
				break;
			case MiniGamesDifficulty.Normal:
				series = normalSeries;
				break;
			case MiniGamesDifficulty.Hard:
				series = hardSeries;
				break;
			default:
				break;
			}

			return series;
		}

	/// <summary>
	/// The reward follows the same difficulty choice: 50 for Easy, 75 for Normal, 150 for Hard and
	/// 75 otherwise.
	/// </summary>
	public int getReward()
	{
		switch(getBarrelsDifficultyByMissionIndex(Singleton<MissionManager>.Instance.CurrentMissionIndex))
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

    public void SetState(CactusMiniGameState _state)
	{
	    if (PetLevelManager.Instance.logStates)
	        Debug.Log("Change State of " + gameObject.name + " to " + _state);
		
        // The state is stored before the switch, so delayed calls and listeners that read
        // CactusMiniGameCurrentState see the new value.
        currentState = _state;
        switch (currentState)
		{
            case CactusMiniGameState.getReady:
				Singleton<SingletonAnalyticsManager>.Instance.TrackMinigameStarted("Cactus");
				stepCounter = 0;
		        navigation.EnterAll();
		        break;
		    case CactusMiniGameState.Show:
		        navigation.Show();
		        break;
		    case CactusMiniGameState.Hide:
		        navigation.Hide();
		        break;
            case CactusMiniGameState.Shuffle:
				// Looks up this round's swap config. With a series of {1, 3, 4} and stepCounter 1,
				// SwapConfigs[3] is started. stepCounter must stay below the series length, which
				// Success keeps by going to Win once that length is reached.
				navigation.StartSwapping(navigation.SwapConfigs[getDifficultySeries(getBarrelsDifficultyByMissionIndex(Singleton<MissionManager>.Instance.CurrentMissionIndex))[stepCounter]]);
		        break;
		    case CactusMiniGameState.Wait:
		        break;
		    case CactusMiniGameState.Success:
                stepCounter++;
                // With a three-entry series, the third success raises stepCounter to 3, so Win
                // follows after 1 second. Earlier successes start the next round after 0.2
                // seconds.
                if (stepCounter >= getDifficultySeries(getBarrelsDifficultyByMissionIndex(Singleton<MissionManager>.Instance.CurrentMissionIndex)).Length)
		        {
			        SelbevelUtils.Instance.Invoke(this, Win, 1);
		        }
		        else
		        {
			        SelbevelUtils.Instance.Invoke(this, StartShowing, 0.2f);
		        }
		        break;
		    case CactusMiniGameState.Fail:
		        UnityEngine.Handheld.Vibrate();
		        SelbevelUtils.Instance.Invoke(this, Lose, 1);
		        break;
		    case CactusMiniGameState.Win:
		        break;
		    case CactusMiniGameState.Lose:
				Singleton<SingletonAnalyticsManager>.Instance.TrackMinigameFailed("Cactus");
				break;
		    case CactusMiniGameState.back:	
		        navigation.ExitAll();
		        break;
		}

        // For every state, the visual setup and then the UI are updated after the controller's own
        // work, in that order.
        PetLevelManager.Instance.cactusState.VisualSetUp.SetState(currentState);
		PetLevelManager.Instance.cactusState.UIController.SetState(currentState);
	}

	void Awake()
	{
		isBoard = false;
		isClue = false;
		isTutorial = false;
	}

	public override void InitController()
	{
		navigation = UnityEngine.Object.FindObjectOfType<CactusNavigation>();

		if(navigation != null) {
			// Until Launch enables them all, navigation shows only its centre item.
			navigation.DisableAllButCenterOneInmediate();
		} else {
			Debug.LogError("Navigation no encontrado. Objeto desactivado?");
		}
	}

	public override void Launch(PetLevelManager.PetGameStep lastState)
	{
	    EventManager.OnBoardIn += HandleOnBoardIn;
	    EventManager.OnBoardOut += HandleOnBoardOut;
        EventManager.OnClueIn += HandleOnClueIn;
        EventManager.OnClueOut += HandleOnClueOut;

	    Singleton<TutorialManager>.Instance.OnEnterTutorialEvent += HandleOnEnterTutorialEvent;
		Singleton<TutorialManager>.Instance.OnFinishTutorialEvent += HandleOnFinishTutorialEvent;

		EventManager.OnStopSwapping += HandleOnStopSwapping;
		EventManager.OnCountDownFinished += HandleOnCountDownFinished;

		// Enables the cacti before getReady, whose EnterAll acts on them.
		navigation.EnableAll();

		SetState(CactusMiniGameState.getReady);
	}

	public override void Stop(PetLevelManager.PetGameStep nextState)
	{
	    EventManager.OnBoardIn -= HandleOnBoardIn;
	    EventManager.OnBoardOut -= HandleOnBoardOut;
	    EventManager.OnClueIn -= HandleOnClueIn;
	    EventManager.OnClueOut -= HandleOnClueOut;

		if(Singleton<TutorialManager>.Instance != null) {
			Singleton<TutorialManager>.Instance.OnEnterTutorialEvent -= HandleOnEnterTutorialEvent;
			Singleton<TutorialManager>.Instance.OnFinishTutorialEvent -= HandleOnFinishTutorialEvent;
		}
		
		EventManager.OnStopSwapping -= HandleOnStopSwapping;
		EventManager.OnCountDownFinished -= HandleOnCountDownFinished;

        // Cancels every delayed step of the show, hide and shuffle chain and the end-of-game
        // calls, so none of them fires after the game stops. The handlers are removed before
        // StopSwapping, so its stop event cannot move this controller to Wait.
        SelbevelUtils.Instance.CancelInvoke(this, Win);
		SelbevelUtils.Instance.CancelInvoke(this, Lose);
		SelbevelUtils.Instance.CancelInvoke(this, StartHiding);
		SelbevelUtils.Instance.CancelInvoke(this, StartShuffling);
		SelbevelUtils.Instance.CancelInvoke(this, StartShowing);
		navigation.StopSwapping();
	}

    /// <summary>
    /// Returns the duration of the swap config that navigation currently has selected.
    /// </summary>
    public float getTime()
    {
        return navigation.selectedConfig.duration;
    }

	void StartShowing()
	{
		SetState(CactusMiniGameState.Show);
		SelbevelUtils.Instance.Invoke(this, StartHiding, timeShowing);
	}

	void StartHiding()
	{
		SetState(CactusMiniGameState.Hide);
		SelbevelUtils.Instance.Invoke(this,StartShuffling, timeUntilShuffling);
	}

	void StartShuffling()
	{
		SetState(CactusMiniGameState.Shuffle);
	}

	void Win()
	{
		SetState(CactusMiniGameState.Win);
	}

	void Lose()
	{
		SetState(CactusMiniGameState.Lose);
	}

	void HandleOnCountDownFinished (EventManagerArgs obj)
	{
		StartShowing();
	}

	void HandleOnStopSwapping ()
	{
        // A stop-swapping event outside Shuffle is ignored, so Wait is only entered after a
        // shuffle has run.
        if(currentState == CactusMiniGameState.Shuffle)
		    SetState(CactusMiniGameState.Wait);
	}

	void HandleOnEnterTutorialEvent (int obj)
	{
		isTutorial = true;
	}

	void HandleOnFinishTutorialEvent (int obj)
	{
		isTutorial = false;

		// Closing the tutorial wins from Wait only if neither the board nor the clue is still
		// open. The board and clue handlers apply the same rule, with the tutorial flag as one of
		// the checks.
		if(!isBoard && !isClue && currentState == CactusMiniGameState.Wait)
		{
			Win();
		}
	}

	void HandleOnBoardIn (bool obj)
	{
		isBoard = true;
	}

    void HandleOnBoardOut()
    {
        isBoard = false;

        if (!isClue && !isTutorial && currentState == CactusMiniGameState.Wait)
        {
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

        // Like the other two handlers, this one waits for the board to close as well.
        if (!isBoard && !isTutorial && currentState == CactusMiniGameState.Wait)
        {
            Win();
        }
    }
}
