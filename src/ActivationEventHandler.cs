/*
 * Waits for one event chosen by eventType, either board-out or entering a tutorial step, and if
 * the current mission index or the tutorial step equals Index, tells EventManager to show or hide
 * the actor named actorName according to activate. The component destroys itself after the first
 * event it receives, which runs OnDestroy and drops the subscription made in Start.
 */
using UnityEngine;

public class ActivationEventHandler : MonoBehaviour
{
	public string actorName;

	public int Index;

	public EventType eventType;

	public bool activate = true;

	public enum EventType
	{
		MissionAfterBoard,
		Tutorial
	}

	void Start () 
	{
		switch(eventType)
		{
		case EventType.MissionAfterBoard:
			EventManager.OnBoardOut += HandleOnBoardOut;
			break;

		case EventType.Tutorial:
			Singleton<TutorialManager>.Instance.OnEnterTutorialEvent += HandleOnEnterTutorialEvent; 
			break;
		}
	}

	void OnDestroy()
	{
		switch(eventType)
		{
		case EventType.MissionAfterBoard:
			EventManager.OnBoardOut -= HandleOnBoardOut;
			break;
			
		case EventType.Tutorial:
			
			// The tutorial manager may already be gone at teardown.
			if(Singleton<TutorialManager>.Instance != null) 
			{
				Singleton<TutorialManager>.Instance.OnEnterTutorialEvent -= HandleOnEnterTutorialEvent; 
			}
			break;
		}
	}

	void HandleOnBoardOut ()
	{
		if(Singleton<MissionManager>.Instance.CurrentMissionIndex == Index)
		{
			EventManager.TriggerOnShowActorInScene(actorName, activate);
		}
		// Runs on every board-out, matched or not.
		Destroy(this);
	}
	
	void HandleOnEnterTutorialEvent (int obj)
	{
		if(obj == Index)
		{
			EventManager.TriggerOnShowActorInScene(actorName, activate);
		}
		Destroy(this);
	}
}
