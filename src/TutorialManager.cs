/*
 * Persistent singleton that owns the ordered list of tutorial events for the current world and
 * runs them by index. LoadWorld must run before anything reads Events, because it replaces the
 * child prefab and rebuilds the list from it. ShowTutorialEvent starts an event that has not been
 * shown yet, and the events call back through the Trigger methods, which pass each notification on
 * to subscribers. Mission start and completion can also jump to a configured index. isTutorial is
 * true between a group-start and a group-finish notification.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

public class TutorialManager : Singleton<TutorialManager>
{
	public int CurrentTutorialEventIndex
	{
		get
		{
			return currentTutorialEventIndex;
		}
		set
		{
			currentTutorialEventIndex = value;
		}
	}

	void Awake()
	{
		isTutorial = false;
		snackAidDone = Singleton<DataManager>.Instance.GetData("snackAidDone", false);
		// Survives scene loads, so the Events list and these subscriptions carry over between
		// scenes.
		DontDestroyOnLoad(this.gameObject);
		Singleton<MissionManager>.Instance.OnMissionStarted += HandleOnMissionStarted;
		Singleton<MissionManager>.Instance.OnMissionAccomplished += HandleOnMissionAccomplished;
		Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
		Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;
		Singleton<TutorialManager>.Instance.OnFinishTutorialEvent += HandleOnFinishTutorialEvent;
	}

	/// <summary>
	/// Only marks the reset; the Showed flags are cleared on the next StartTutorial.
	/// </summary>
	public void ResetTutorial()
	{
		CurrentTutorialEventIndex = 0;
		restart = true;
	}

	public void StartTutorial()
	{
		if (!EnableTutorial)
		{
			return;
		}
		
		CurrentTutorialEventIndex = 0;
		
		if (restart)
		{
			foreach (TutorialEvent e in Events)
			{
				e.Showed = false;
			}
			
			restart = false;
		}
		
		ShowTutorialEvent(CurrentTutorialEventIndex);
	}
	
	public void LoadWorld()
	{
		// DestroyImmediate removes the old children at once, so GetComponentsInChildren below
		// finds only the new prefab's events.
		for (int i = 0; i < transform.childCount; i++)
		{
			DestroyImmediate(transform.GetChild(i).gameObject);
		}
		
		// The prefab name is built from the world index, so world 2 loads "TutorialWorld2".
		GameObject tutorialWorldPrefab = Instantiate(ResourcesReferences.Load("TutorialWorld" + Singleton<GameManager>.Instance.actualScene.worldIndex, ResourcesReferences.PrefabType.Tutorials)) as GameObject;
		tutorialWorldPrefab.transform.parent = this.transform;
		
		// Event indices follow the order in which GetComponentsInChildren returns the components,
		// i.e. hierarchy order under this object.
		Events = new List<TutorialEvent>(GetComponentsInChildren<TutorialEvent>());
	}

	public void ShowTutorialEvent(int index)
	{
		Debug.Log("-----> Showing: " + index + " of -> " + Events.Count);
		// An out-of-range index, including one just past the last event, raises the enter
		// notification with -1 after 0.5 s and leaves the current index unchanged.
		if (index >= Events.Count || index < 0)
		{
			Invoke("TriggerOnEnterNullEvent", 0.5f);
			return;
		}
		
		// Set before the event starts, so OnLevelWasLoaded in the event sees it as current.
		currentTutorialEventIndex = index;
		
		// An event that was already shown is skipped with a log instead of being replayed.
		if (!Events[index].Showed)
		{
			Events[index].StartEvent();
		}
		else
		{
			Debug.Log(Events[index].name + " ya lanzado.");
		}
	}
	
	void TriggerOnEnterNullEvent()
	{
		TriggerOnEnterTutorialEvent(-1);
	}
	
	public TutorialEvent GetTutorialEvent(int index)
	{
		return Events[index];
	}
	
	public void TriggerOnEnterTutorialEvent(int eventIndex)
	{
		if (OnEnterTutorialEvent != null)
		{
			OnEnterTutorialEvent(eventIndex);
		}
	}

	public void TriggerOnFinishTutorialEvent(int eventIndex)
	{
		if (OnFinishTutorialEvent != null)
		{
			OnFinishTutorialEvent(eventIndex);
		}

		// Subscribers are told first. The indicator is scheduled only for a valid index that has
		// an indicator name.
		if (eventIndex < 0 || eventIndex >= Events.Count)
			return;

		if (Events[eventIndex].ShowIndicator && !string.IsNullOrEmpty(Events[eventIndex].IndicatorName))
		{
			// Runs the coroutine below, which waits DelayIndicator seconds before announcing
			// IndicatorName.
			StartCoroutine("TriggerOnShowIndicatorTutorialEvent", eventIndex);
		}
	}
	
	public void TriggerOnStartGroupTutorialEvent(int EventIndex)
	{
		if (OnStartGroupTutorialEvent != null)
		{
			OnStartGroupTutorialEvent(EventIndex);
		}
	}
	
	public void TriggerOnFinishGroupTutorialEvent(int lastEventIndex)
	{
		if (OnFinishGroupTutorialEvent != null)
		{
			OnFinishGroupTutorialEvent(lastEventIndex);
		}
	}
	
	public IEnumerator TriggerOnShowIndicatorTutorialEvent(int eventIndex)
	{
		yield return new WaitForSeconds(Events[eventIndex].DelayIndicator);
		
		if (OnShowIndicatorTutorialEvent != null)
		{
			OnShowIndicatorTutorialEvent(Events[eventIndex].IndicatorName);
		}
	}
	
	public void TriggerOnIndicatorActivated()
	{
		if (OnIndicatorActivated != null)
		{
			OnIndicatorActivated();
		}
	}
	
	public void TriggerOnIndicatorDeactivated()
	{
		if (OnIndicatorDeactivated != null)
		{
			OnIndicatorDeactivated();
		}
	}
	
	/// <summary>
	/// A null event gives -1, the same result as an event missing from the list.
	/// </summary>
	public int IndexOfTutorial(TutorialEvent tutorial)
	{
		if (tutorial != null)
			return Events.IndexOf(tutorial);
		
		return -1;
	}
	
	public bool IsTutorialShowing()
	{
		return isTutorial;
	}

	public bool restart;
	public bool EnableTutorial = true;
	public bool ResetFlowInAwake = true;
	
	private bool isTutorial;
	private bool snackAidDone;
	
	private List<TutorialEvent> Events;
	
	private int currentTutorialEventIndex;

	private void HandleOnFinishTutorialEvent(int obj)
	{
		if (obj < 0 || obj >= Events.Count)
			return;
		// The end sound plays when an ArrayMessage step closes its group or is followed by a step
		// of another type, i.e. at the end of each run of messages.
		if ((Events[obj].Type == TutorialEventType.ArrayMessage && Events[obj].PauseTutorialAdvance) || Events[obj].Type == TutorialEventType.ArrayMessage && Events[obj + 1].Type != TutorialEventType.ArrayMessage)
		{
			MessageManager.Instance.PlayEndTutorialSound();
		}
	}

	private void HandleOnStartGroupTutorialEvent(int obj)
	{
		isTutorial = true;
	}

	private void HandleOnFinishGroupTutorialEvent(int obj)
	{
		isTutorial = false;
	}

	/// <summary>
	/// A mission index of -1 or below means the mission has no tutorial step.
	/// </summary>
	private void HandleOnMissionStarted(Mission obj)
	{
		if (obj.TutorialEventIndex_OnStart > -1)
		{
			ShowTutorialEvent(obj.TutorialEventIndex_OnStart);
		}
	}

	private void HandleOnMissionAccomplished(MissionEventArgs obj)
	{
		if (obj.MissionAccomplish.TutorialEventIndex_OnEnd > -1)
		{
			ShowTutorialEvent(obj.MissionAccomplish.TutorialEventIndex_OnEnd);
		}
	}

	public event Action<int> OnEnterTutorialEvent;

	public event Action<int> OnFinishTutorialEvent;

	public event Action<string> OnShowIndicatorTutorialEvent;
	
	public event Action<int> OnStartGroupTutorialEvent;
	
	public event Action<int> OnFinishGroupTutorialEvent;
	
	public event Action OnIndicatorActivated;
	
	public event Action OnIndicatorDeactivated;
}
