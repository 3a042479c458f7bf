/*
 * Thin wrapper over FlurryAnalytics. There is a one-time session start, and each Track method
 * sends one named event whose parameters are string pairs. Unity's pause and quit callbacks log
 * events of their own.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingletonAnalyticsManager : Singleton<SingletonAnalyticsManager> {

public	bool started = false;

	protected SingletonAnalyticsManager () {
	}

	public static string FlurryKey = "YOUR_FLURRY_API_KEY";

	public void StartSession () {
		// After the first call, started makes later calls return, so the session starts only once
		// per instance.
		if (started)
			return;
		started = true;
		FlurryAnalytics.startSession (FlurryKey);
	}

	public void TrackAnimationPlayed (string name) {
		Dictionary<string, string> eventParameters = new Dictionary<string, string>();
		
		eventParameters.Add("name", name);
		
		FlurryAnalytics.logEventWithParameters("Animation", eventParameters, false);
	}

	public void TrackMinigameStarted (string name) {
		Dictionary<string, string> eventParameters = new Dictionary<string, string>();
		
		eventParameters.Add("name", name);
		
		FlurryAnalytics.logEventWithParameters("Minigame", eventParameters, false);
	}

	public void TrackMinigameFailed (string name) {
		Dictionary<string, string> eventParameters = new Dictionary<string, string>();
		
		eventParameters.Add("name", name);
		
		FlurryAnalytics.logEventWithParameters("MinigameFailed", eventParameters, false);
	}

	public void TrackCostumePlayed (string name) {
		Dictionary<string, string> eventParameters = new Dictionary<string, string>();
		
		eventParameters.Add("name", name);
		
		FlurryAnalytics.logEventWithParameters("Costume", eventParameters, false);
	}

	public void TrackMissionComplete (string map, string missionIndex) {
		Dictionary<string, string> eventParameters = new Dictionary<string, string>();
		
		eventParameters.Add("map", map);
		// The keys are the literal strings map and misison, and reports must query them as
		// written.
		eventParameters.Add("misison", missionIndex);
		
		FlurryAnalytics.logEventWithParameters("CurrentMission", eventParameters, false);
	}

	/// <summary>
	/// Unity calls this both on pause and on resume; pauseStatus is not read, so the same event is
	/// logged in both cases.
	/// </summary>
	void OnApplicationPause (bool pauseStatus) {
		FlurryAnalytics.logEvent ("ApplicationPause", false);
	}

	void OnApplicationQuit () {
		FlurryAnalytics.logEvent ("ApplicationQuit", false);
	}
}
