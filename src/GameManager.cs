using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Game-wide state kept across scenes: the scene being played (and its world), the language,
/// a difficulty that overrides the minigames' own, and scene loading.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	public class SceneInfo
	{
		public string sceneName;
		public int worldIndex;
		// true in the worlds' environments, false in HOG scenes and the splash
		public bool isEnviroment;
	}

	public SceneInfo actualScene = new SceneInfo();

	// None: each minigame picks its difficulty from the mission
	public MiniGamesDifficulty CurrentDifficult = MiniGamesDifficulty.None;

	// Raised the frame after a world is entered, so the pet walks in
	public event Action EnterSelbevel;

	private SystemLanguage language;
	// The world whose tutorial TutorialManager holds (0: none)
	private int tutorialWorld;

	public SystemLanguage Language
	{
		get { return language; }
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		LoadLanguage();

		// Until a world is entered, the world is the last one played.
		actualScene.worldIndex = Singleton<DataManager>.Instance.GetData("LastWorld", 1);
		SetActualScene(Application.loadedLevelName);
	}

	#region language
	/// <summary>
	/// Saves the language ("Language") and hands it to the localization. Languages with no
	/// translation fall back to English.
	/// </summary>
	public void SetLanguage(SystemLanguage lang)
	{
		ApplyLanguage(lang);
		Singleton<DataManager>.Instance.SetData<string>("Language", language.ToString());
	}

	/// <summary>
	/// Applies the saved language; "NULL" (nothing saved) gives the device language.
	/// </summary>
	private void LoadLanguage()
	{
		string saved = Singleton<DataManager>.Instance.GetData<string>("Language", "NULL");
		if (saved == "NULL")
			ApplyLanguage(Application.systemLanguage);
		else
			ApplyLanguage((SystemLanguage)Enum.Parse(typeof(SystemLanguage), saved));
	}

	private void ApplyLanguage(SystemLanguage lang)
	{
		switch (lang)
		{
		case SystemLanguage.English:
		case SystemLanguage.French:
		case SystemLanguage.Italian:
		case SystemLanguage.German:
		case SystemLanguage.Spanish:
		case SystemLanguage.Chinese:
			language = lang;
			break;
		default:
			language = SystemLanguage.English;
			break;
		}
		Localization.language = language.ToString();
	}
	#endregion

	#region scenes
	public void LoadSceneName(string sceneName)
	{
		EventManager.TriggerOnStartLoadScene(new LoadEventArgs(sceneName, actualScene.sceneName));
		// The world's current state lets go of its input handlers before the level goes.
		if (actualScene.isEnviroment && PetLevelManager.Instance != null)
			PetLevelManager.Instance.SafeExit();
		Application.LoadLevel(sceneName);
	}

	void OnLevelWasLoaded(int level)
	{
		string sceneFrom = actualScene.sceneName;
		// Created during this level's Awakes, Awake has already entered it.
		if (sceneFrom == Application.loadedLevelName)
			return;
		SetActualScene(Application.loadedLevelName);
		EventManager.TriggerOnSceneLoaded(new LoadEventArgs(actualScene.sceneName, sceneFrom));
	}

	/// <summary>
	/// World 1 is Selbevel_Doo_Enviroment_3 with HOGs 1 and 2, world 2 is Selbevel_Doo_WildWest
	/// with HOGs 3 and 4. Other scenes (the splash) keep the world.
	/// </summary>
	private void SetActualScene(string sceneName)
	{
		actualScene.sceneName = sceneName;
		actualScene.isEnviroment = false;

		switch (sceneName)
		{
		case "Selbevel_Doo_Enviroment_3":
			EnterWorld(1);
			break;
		case "Selbevel_Doo_WildWest":
			EnterWorld(2);
			break;
		case "Selbevel_Doo_HiddenObjectGame_1":
		case "Selbevel_Doo_HiddenObjectGame_2":
			actualScene.worldIndex = 1;
			break;
		case "Selbevel_Doo_HiddenObjectGame_3":
		case "Selbevel_Doo_HiddenObjectGame_4":
			actualScene.worldIndex = 2;
			break;
		default:
			// Back at the splash (e.g. after a reset) the tutorial is loaded again, and the
			// language read again from the save.
			tutorialWorld = 0;
			LoadLanguage();
			break;
		}
	}

	/// <summary>
	/// Saves the world as "LastWorld" (the splash loads it next time) and loads its tutorial,
	/// unless the tutorial already holds it (back from one of its HOGs).
	/// </summary>
	private void EnterWorld(int worldIndex)
	{
		actualScene.worldIndex = worldIndex;
		actualScene.isEnviroment = true;
		Singleton<DataManager>.Instance.SetData<int>("LastWorld", worldIndex);

		if (tutorialWorld != worldIndex)
		{
			tutorialWorld = worldIndex;
			Singleton<TutorialManager>.Instance.LoadWorld();
			// Missions held from the other world give way to this world's.
			MissionManager missions = Singleton<MissionManager>.Instance;
			string filename = "Missions_Environment_" + worldIndex;
			if (missions.missionFilenameLoaded != string.Empty && missions.missionFilenameLoaded != filename)
			{
				missions.missionFilename = filename;
				missions.InitMissions();
				missions.TriggerOnMissionStarted(missions.CurrentMission);
			}
		}

		StartCoroutine(TriggerEnterSelbevel());
	}

	private IEnumerator TriggerEnterSelbevel()
	{
		// One frame, so the level's controllers have started and subscribed.
		yield return null;
		if (EnterSelbevel != null)
			EnterSelbevel();
	}
	#endregion
}
