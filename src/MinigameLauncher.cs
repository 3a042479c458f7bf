/*
 * Launches the minigame for the configured game step when its object is tapped. Launches are
 * blocked for the first three seconds and while a tutorial group runs. cantLaunch starts true, and
 * a call delayed by three seconds through SelbevelUtils clears it unless a tutorial has started in
 * the meantime. The tutorial start and finish events set and clear it. OnDestroy removes all three
 * subscriptions and cancels the pending call.
 */
using UnityEngine;

public class MinigameLauncher : MonoBehaviour 
{
	public PetLevelManager.PetGameStep state;
	private bool cantLaunch;
	private bool tutorialRunning;

	void Start ()
	{
		cantLaunch = true;
		SelbevelUtils.Instance.Invoke(this, StartGameInsurenceCantLaunch, 3f);
		InputManager.Instance.Tap += HandleTap;
		Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
		Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;
	}

	private void StartGameInsurenceCantLaunch()
	{
		// Copying tutorialRunning keeps the block when a tutorial started within the first three
		// seconds.
		cantLaunch = tutorialRunning;
	}

	private void HandleOnStartGroupTutorialEvent (int obj)
	{
		tutorialRunning = true;
		cantLaunch = true;
	}

	private void HandleOnFinishGroupTutorialEvent (int obj)
	{
		tutorialRunning = false;
		cantLaunch = false;
	}

	private void HandleTap (InputEventArgs obj)
	{
		// A launcher whose state is MovingAround never launches.
		if (obj.gesture.Selection != this.gameObject || state == PetLevelManager.PetGameStep.MovingAround)
			return;

		if (SelbevelUtils.Instance.isEnvironmentLocked())
			return;

		if (!cantLaunch)
		{
			PetLevelManager.Instance.LaunchMiniGameFromLauncher(state);
		}
		else
		{
			Debug.Log("Can't launch minigame because tutorials are happening");
		}
	}

	void OnDestroy()
	{
		if (InputManager.Instance != null) 
			InputManager.Instance.Tap -= HandleTap;

		if (Singleton<TutorialManager>.Instance)
		{
			Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
			Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
		}

		if (SelbevelUtils.Instance)
		{
			SelbevelUtils.Instance.CancelInvoke(this, StartGameInsurenceCantLaunch);
		}
	}
}
