/*
 * Waits until the player is in a given moving-around state of a given mission and world, the
 * previous tutorial step has been shown and no UI or board is open. It then shows one tutorial
 * step and removes itself. counter tracks the open UIs and boards: each opening raises it at once,
 * each closing lowers it after a short delay, and a completed mission resets it.
 */
using System.Collections;
using UnityEngine;

public class TutorialMovingAroundHandler : MonoBehaviour
{
	void Start()
	{
		// The component removes itself when its mission has already passed or it belongs to
		// another world. Destroy takes effect only after Start, so the subscriptions below are
		// still made and OnDestroy undoes them.
		if (Mission >= Singleton<MissionManager>.Instance.CurrentMissionIndex && World == Singleton<GameManager>.Instance.actualScene.worldIndex)
		{
			StartCoroutine(IsInState());
		}
		else
		{
			Destroy(this);
		}
		Singleton<MissionManager>.Instance.OnMissionAccomplished += HandleOnMissionAccomplished;
		EventManager.OnUICreated += HandleOnUICreated;
		EventManager.OnUIDestroyed += HandleOnUIDestroyed;
		EventManager.OnBoardIn += HandleOnBoardIn;
		EventManager.OnBoardOut += HandleOnBoardOut;
	}
	
	void OnDestroy()
	{
		EventManager.OnUICreated -= HandleOnUICreated;
		EventManager.OnUIDestroyed -= HandleOnUIDestroyed;
		EventManager.OnBoardIn -= HandleOnBoardIn;
		EventManager.OnBoardOut -= HandleOnBoardOut;

		if (SelbevelUtils.Instance)
		{
			SelbevelUtils.Instance.CancelInvoke(this, new Task(CounterSubstractorDelayer));
		}

		if (Singleton<MissionManager>.Instance)
		{
			Singleton<MissionManager>.Instance.OnMissionAccomplished -= HandleOnMissionAccomplished;
		}
	}

	void HandleOnMissionAccomplished (MissionEventArgs obj)
	{
		counter = 0;
	}
	
	void HandleOnBoardIn(bool obj)
	{
		counter++;
	}
	
	void HandleOnBoardOut()
	{
		SelbevelUtils.Instance.Invoke(this, new Task(CounterSubstractorDelayer), 1.7f);
	}
	
	void HandleOnUICreated(GameObject obj)
	{
		counter++;
	}
	
	void HandleOnUIDestroyed(GameObject obj)
	{
		SelbevelUtils.Instance.Invoke(this, new Task(CounterSubstractorDelayer), 0.3f);
	}
	
	/// <summary>
	/// Floored at zero, so a close with no matching open leaves the count at 0.
	/// </summary>
	void CounterSubstractorDelayer()
	{
		if (counter > 0)
		{
			counter--;
		}
	}

	/// <summary>
	/// Polls once per frame. Tutorial must be at least 1, because the event at Tutorial - 1 is
	/// read.
	/// </summary>
	IEnumerator IsInState()
	{
		while (PetLevelManager.Instance.CurrentGameStep != PetLevelManager.PetGameStep.MovingAround || 
		       PetLevelManager.Instance.movingAroundState.Controller.MovingAroundCurrentState != MovingAroundState ||
		       Singleton<MissionManager>.Instance.CurrentMissionIndex != Mission ||
		       !Singleton<TutorialManager>.Instance.GetTutorialEvent(Tutorial - 1).Showed ||
			   counter != 0)
		{
			yield return new WaitForEndOfFrame();
		}
		
		if (!Singleton<TutorialManager>.Instance.GetTutorialEvent(Tutorial).Showed)
		{
			// For index 10 only, the step is shown after an extra 1 s wait.
			if (Tutorial != 10)
			{
				Singleton<TutorialManager>.Instance.ShowTutorialEvent(Tutorial);
			}
			else
			{
				yield return new WaitForSeconds(1f);
				Singleton<TutorialManager>.Instance.ShowTutorialEvent(Tutorial);
			}
		}
		
		Destroy(this);
	}

	public int World;
	public int Mission;
	public int Tutorial;
	public MovingAroundController.MovingAroundState MovingAroundState;
	public bool dontPlayIfIndicators;

	private int counter;
}
