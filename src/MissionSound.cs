/*
 * Plays configured audio clips, after a per-entry delay, when a mission starts or is accomplished
 * in the current world. Enabling the component subscribes two handlers to the mission manager's
 * events, and disabling it removes them. Each handler scans MissionSounds and starts a
 * DelayedSound coroutine for every entry whose world, mission index and event type all match.
 */
using UnityEngine;
using System.Collections;

public class MissionSound : MonoBehaviour {

	public MissonSoundStruct[] MissionSounds;

	
	private void OnEnable()
	{
		Singleton<MissionManager>.Instance.OnMissionStarted += HandleOnMissionStarted;
		Singleton<MissionManager>.Instance.OnMissionAccomplished += HandleOnMissionAccomplished;
	}
	
	private void OnDisable()
	{
		// The manager may already be destroyed during scene teardown, so unsubscribing happens
		// only while its instance still exists.
		if (Singleton<MissionManager>.Instance)
		{
			Singleton<MissionManager>.Instance.OnMissionStarted -= HandleOnMissionStarted;
			Singleton<MissionManager>.Instance.OnMissionAccomplished -= HandleOnMissionAccomplished;
		}
	}
	
	void HandleOnMissionAccomplished (MissionEventArgs missionEvent)
	{
		
		// Several entries can match the same event, and each one starts its own coroutine, so
		// their clips overlap according to their delays.
		foreach (MissonSoundStruct item in MissionSounds)
		{
			if (GameManager.Instance.actualScene.worldIndex == item.World &&
				item.missionEventType == MissionSound.MissonSoundStruct.MissionEventType.OnEnd &&
				missionEvent.MissionAccomplish.Index == item.Mission)
			{
				StartCoroutine(DelayedSound(item.audio, item.delay));
			}
		}
	}

	void HandleOnMissionStarted (Mission missionStarted)
	{
		foreach (MissonSoundStruct item in MissionSounds)
		{
			if (GameManager.Instance.actualScene.worldIndex == item.World &&
				item.missionEventType == MissionSound.MissonSoundStruct.MissionEventType.OnStart &&
				missionStarted.Index == item.Mission)
			{
				StartCoroutine(DelayedSound(item.audio, item.delay));
			}
		}
	}


	[System.Serializable]
	public class MissonSoundStruct
    {
		public enum MissionEventType{
			OnStart,
			OnEnd
		}
		public int World;
		public int Mission;
		public MissionEventType missionEventType;
		public AudioClip audio;
		public float delay;	
	}

	private void ResizeArray()
	{
		System.Collections.Generic.List<MissonSoundStruct> items = new System.Collections.Generic.List<MissonSoundStruct>();
		items.AddRange(MissionSounds);
		items.ForEach(mission =>
          {
			if (mission.Mission > MissionManager.Instance.CurrentMissionIndex)
				items.Remove(mission);});
		MissionSounds = items.ToArray();
	}

	private IEnumerator DelayedSound(AudioClip audio,float delay)
	{
		// The wait runs on this component's coroutine, so if its GameObject is deactivated before
		// the delay ends, the clip never plays.
		yield return new WaitForSeconds(delay);
		SoundManager.Instance.playSfx(audio);
	}
}
