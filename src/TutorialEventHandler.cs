/*
 * Base component that listens to the manager's enter and finish notifications, which carry an
 * event index. Subclasses override the two virtual handlers, and the base versions only log. Start
 * subscribes and OnDestroy unsubscribes; both steps are skipped when no manager instance exists.
 */
using UnityEngine;

public class TutorialEventHandler : MonoBehaviour
{
	void Start()
	{
		if (Singleton<TutorialManager>.Instance != null)
		{
			Singleton<TutorialManager>.Instance.OnEnterTutorialEvent += HandleOnEnterTutorialEvent;
			Singleton<TutorialManager>.Instance.OnFinishTutorialEvent += HandleOnFinishTutorialEvent;
		}
	}

	public virtual void HandleOnFinishTutorialEvent(int tutorialEventIndex)
	{
		Debug.Log("Exiting in event... " + tutorialEventIndex);
	}

	public virtual void HandleOnEnterTutorialEvent(int tutorialEventIndex)
	{
		Debug.Log("Entering in event... " + tutorialEventIndex);
	}

	void OnDestroy()
	{
		if (Singleton<TutorialManager>.Instance != null)
		{
			Singleton<TutorialManager>.Instance.OnEnterTutorialEvent -= HandleOnEnterTutorialEvent;
			Singleton<TutorialManager>.Instance.OnFinishTutorialEvent -= HandleOnFinishTutorialEvent;
		}
	}

	public int IndexOfTutorialEvent;
}
