/*
 * Runs one configured step of the tutorial. TutorialManager calls StartEvent, which checks the
 * enable and scene conditions, raises the enter and possibly group-start notifications, and
 * schedules a type-specific action after DelayTime. Each action leads to EndEvent, either at once
 * or when a message closes, a board or cinematic ends, or an unmask arrives. EndEvent either moves
 * the manager to the next index or, when PauseTutorialAdvance is set, closes the group and
 * restores the UI, missions and indicators. Flags fed by EventManager notifications (dark
 * background, costume, chest and price) hold back the board and the end of the step while those
 * overlays are up.
 */
using System;
using UnityEngine;

public class TutorialEvent : MonoBehaviour
{
	/// <summary>
	/// Position of this component in the manager's Events list, looked up again on every read; it
	/// is -1 when the list does not contain this event.
	/// </summary>
	public int Index
	{
		get
		{
			return Singleton<TutorialManager>.Instance.IndexOfTutorial(this);
		}
	}

	/// <summary>
	/// Starts with every overlay flag cleared and subscribes to the static EventManager
	/// notifications that OnDestroy removes again.
	/// </summary>
	private void Awake()
	{
		IsDarkBackground = false;
		IsCostumePlaying = false;
		isCostumeBoard = false;
		isPrice = false;
		isEndLate = false;
		isJournalOutForClue = false;
		EventManager.OnDarkBackgroundIn += HandleOnDarkBackgroundIn;
		EventManager.OnDarkBackgroundOut += HandleOnDarkBackgroundOut;
		EventManager.OnCostumeStarted += HandleOnCostumeStarted;
		EventManager.OnCostumeFinished += HandleOnCostumeFinished;
		EventManager.OnChestIn += HandleOnChestIn;
		EventManager.OnPriceOut += HandleOnPriceOut;
	}

	private void HandleOnDarkBackgroundIn()
	{
		IsDarkBackground = true;
	}

	private void HandleOnDarkBackgroundOut()
	{
		IsDarkBackground = false;
	}

	private void HandleOnCostumeStarted()
	{
		IsCostumePlaying = true;
	}

	/// <summary>
	/// A board requested while a costume was playing is retried 4.5 s after the costume ends
	/// instead of being shown over it.
	/// </summary>
	private void HandleOnCostumeFinished()
	{
		IsCostumePlaying = false;

		if (isCostumeBoard)
		{
			isCostumeBoard = false;
			SelbevelUtils.Instance.Invoke(this, new Task(Board), 4.5f);
		}
	}

	private void HandleOnChestIn()
	{
		isPrice = true;
	}

	/// <summary>
	/// Ends a step whose board closed while a chest or price overlay was up (HandleOnBoardOut sets
	/// isEndLate in that case). Both flags are cleared afterwards whether or not the step ended.
	/// </summary>
	private void HandleOnPriceOut()
	{
		if (isPrice && isEndLate)
		{
			EndEvent();
		}

		isPrice = false;
		isEndLate = false;
	}

	private void OnDestroy()
	{
		EventManager.OnDarkBackgroundIn -= HandleOnDarkBackgroundIn;
		EventManager.OnDarkBackgroundOut -= HandleOnDarkBackgroundOut;
		EventManager.OnCostumeStarted -= HandleOnCostumeStarted;
		EventManager.OnCostumeFinished -= HandleOnCostumeFinished;
		EventManager.OnChestIn -= HandleOnChestIn;
		EventManager.OnPriceOut -= HandleOnPriceOut;

		// Only tasks scheduled through SelbevelUtils are cancelled here, and only while that
		// utility instance still exists.
		if (SelbevelUtils.Instance)
		{
			SelbevelUtils.Instance.CancelInvoke(this, new Task(StartEvent));
			SelbevelUtils.Instance.CancelInvoke(this, new Task(Cinematic));
			SelbevelUtils.Instance.CancelInvoke(this, new Task(Board));
			SelbevelUtils.Instance.CancelInvoke(this, new Task(ShowArrayMessageDelayer));
		}
	}

	public void StartEvent()
	{
		if (!Singleton<TutorialManager>.Instance.EnableTutorial)
			return;

		// An empty StartInScene means any scene. Otherwise the method returns before Showed is
		// set, so the step stays pending and OnLevelWasLoaded starts it once that scene loads.
		if (StartInScene != string.Empty && StartInScene != Application.loadedLevelName)
			return;

		if (HideUI && Singleton<GameManager>.Instance.actualScene.isEnviroment && UIController.Instance)
		{
			UIController.Instance.EnableUI(UIController.Instance.CurrentUI, false);
		}

		Singleton<TutorialManager>.Instance.TriggerOnEnterTutorialEvent(Index);

		// A group starts at the first event or right after an event that paused advancing, so
		// group-start fires once for each run of chained steps.
		if (Index > 0)
		{
			if (Singleton<TutorialManager>.Instance.GetTutorialEvent(Index - 1).PauseTutorialAdvance)
			{
				Singleton<TutorialManager>.Instance.TriggerOnStartGroupTutorialEvent(Index);
			}
		}
		else
		{
			Singleton<TutorialManager>.Instance.TriggerOnStartGroupTutorialEvent(Index);
		}

		// Each case runs its action by name through Unity's Invoke after DelayTime, and types with
		// no case of their own just end after the delay. A case whose required data is empty
		// schedules nothing, so the step never reaches EndEvent by itself.
		switch (Type)
		{
			case TutorialEventType.ArrayMessage:
				if (ArrayMessageKey.Length > 0)
					Invoke("ShowArrayMessage", DelayTime);
				break;
			case TutorialEventType.Cinematic:
				if (!string.IsNullOrEmpty(PrefabName))
					Invoke("Cinematic", DelayTime);
				break;
			case TutorialEventType.HidePrefab:
				if (!string.IsNullOrEmpty(PrefabName))
					Invoke("HideIllustration", DelayTime);
				break;
			case TutorialEventType.ShowPrefab:
				if (!string.IsNullOrEmpty(PrefabName))
					Invoke("ShowIllustration", DelayTime);
				break;
			case TutorialEventType.Unmask:
				if (!string.IsNullOrEmpty(PrefabName))
					Invoke("Unmask", DelayTime);
				break;
			case TutorialEventType.Board:
				Invoke("Board", DelayTime);
				break;
			default:
				Invoke("EndEvent", DelayTime);
				break;
		}

		// Marked as shown as soon as the action is scheduled, so ShowTutorialEvent will not start
		// it again even before the action has run.
		Showed = true;
		
		// EndEvent re-enables touches later, but restores missions only when the step closes a
		// group.
		InputManager.Instance.EnableTouches(!DeactivateTouchesInScene);
		Singleton<MissionManager>.Instance.EnabledMissions = !DeactivateMissions;
	}

	/// <summary>
	/// Second entry point for scene-bound steps: it starts the step when the manager is still
	/// waiting on it and the scene that just loaded is its StartInScene.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if (Singleton<TutorialManager>.Instance.CurrentTutorialEventIndex == Index && Application.loadedLevelName == StartInScene)
			StartEvent();
	}

	void HideIllustration()
	{
		MessageManager.Instance.HideIllustration(PrefabName);
		EndEvent();
	}

	void ShowIllustration()
	{
		MessageManager.Instance.ShowIllustration(PrefabName);
		EndEvent();
	}

	/// <summary>
	/// Without PrefabName the messages show at once. Otherwise the journal opens first, in the
	/// environment UI or in the HOG UI found by name, and the messages follow 5 or 6 s later. In
	/// both cases the step ends when a message is closed.
	/// </summary>
	void ShowArrayMessage()
	{
		if (PrefabName == string.Empty)
		{
			MessageManager.Instance.ShowMessages(MessageManager.Instance.GetMessageList(ArrayMessageKey, ArrayMessageAudio), true);
		}
		else
		{
			isJournalOutForClue = true;

            if (Singleton<GameManager>.Instance.actualScene.isEnviroment)
            {
                UIController.Instance.ShowJournalUI(true);
                UIController.Instance.journalUI.GetComponent<JournalUIController>().isNewClue = true;
                
                UIController.Instance.journalUI.GetComponent<Animator>().SetTrigger("Show");
                SelbevelUtils.Instance.Invoke(this, new Task(ShowArrayMessageDelayer), 5f);
            }
            else
            {
                //fires the hog journal event
                EventManager.TriggerOnHOGJournalIn();

                HOGControllerUI h = GameObject.Find("HOGUI Root").GetComponent<HOGControllerUI>();
                h.ShowJournalUI(true);
                h.journalUI.GetComponent<JournalUIController>().isNewClue = true;
                SelbevelUtils.Instance.Invoke(this, new Task(ShowArrayMessageDelayer), 6f);
            }
		}

		// Removed again in HandleMessageClosed, so only the next close ends this step.
		MessageManager.Instance.MessageClosed += HandleMessageClosed;
	}

	void ShowArrayMessageDelayer()
	{
		MessageManager.Instance.ShowMessages(MessageManager.Instance.GetMessageList(ArrayMessageKey, ArrayMessageAudio), true);
	}

	/// <summary>
	/// Picks the board prefab by world index, or maps four hidden-object scene names to world 1 or
	/// 2. Any other scene shows nothing and the step does not end. While a costume plays, only
	/// isCostumeBoard is set, and HandleOnCostumeFinished calls Board again later.
	/// </summary>
	void Board()
	{
		if (Singleton<GameManager>.Instance.actualScene.worldIndex == 1)
		{
			if (IsCostumePlaying)
			{
				isCostumeBoard = true;
			}
			else
			{
				Instantiate(UIReferences.LoadUI(Singleton<GameManager>.Instance.actualScene.worldIndex, UIReferences.board));
				EventManager.TriggerOnBoardIn(true);
				EventManager.OnBoardOut += HandleOnBoardOut;
			}
		}
		else if (Singleton<GameManager>.Instance.actualScene.worldIndex == 2)
		{
			if (IsCostumePlaying)
			{
				isCostumeBoard = true;
			}
			else
			{
				Instantiate(UIReferences.LoadUI(Singleton<GameManager>.Instance.actualScene.worldIndex, UIReferences.board));
				EventManager.TriggerOnBoardIn(true);
				EventManager.OnBoardOut += HandleOnBoardOut;
			}
		}
		else if (Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_HiddenObjectGame_1" || Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_HiddenObjectGame_2")
		{
			if (IsCostumePlaying)
			{
				isCostumeBoard = true;
			}
			else
			{
				Instantiate(UIReferences.LoadUI(1, UIReferences.board));
				EventManager.TriggerOnBoardIn(true);
				EventManager.OnBoardOut += HandleOnBoardOut;
			}
		}
		else if (Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_HiddenObjectGame_3" || Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_HiddenObjectGame_4")
		{
			if (IsCostumePlaying)
			{
				isCostumeBoard = true;
			}
			else
			{
				Instantiate(UIReferences.LoadUI(2, UIReferences.board));
				EventManager.TriggerOnBoardIn(true);
				EventManager.OnBoardOut += HandleOnBoardOut;
			}
		}
	}

	/// <summary>
	/// If a chest came in (isPrice), the end is put off by setting isEndLate, and HandleOnPriceOut
	/// finishes the step when the price overlay leaves. The handler removes itself, so each board
	/// close is handled once.
	/// </summary>
	void HandleOnBoardOut()
	{
		if (!isPrice)
		{
			EndEvent();
		}
		else
		{
			isEndLate = true;
		}
		
		EventManager.OnBoardOut -= HandleOnBoardOut;
	}

	void Cinematic()
	{
		PetLevelManager.Instance.LaunchCinematic(PrefabName);
		Showed = true;
		EventManager.OnCinematicEnd += HandleOnCinematicEnd;
	}

	/// <summary>
	/// OnCinematicEnd carries an index, and only one equal to this step's Index ends it.
	/// </summary>
	void HandleOnCinematicEnd(int cinematicIndex)
	{
		if (Index != cinematicIndex)
			return;

		EndEvent();

		EventManager.OnCinematicEnd -= HandleOnCinematicEnd;
	}

	void Unmask()
	{
		MessageManager.Instance.ShowIllustration("enemies/" + PrefabName);
		Showed = true;
		EventManager.OnUnmask += HandleOnUnmask;
	}

	/// <summary>
	/// The unmasked object's name is compared without its "(Clone)" suffix, so "Ghost(Clone)"
	/// matches a PrefabName of "Ghost". The next step is shown directly rather than through
	/// EndEvent, so no finish notification is raised for this one.
	/// </summary>
	void HandleOnUnmask(string name)
	{
		if (PrefabName != name.Substring(0, name.IndexOf("(Clone)")))
			return;

		EventManager.OnUnmask -= HandleOnUnmask;

		Singleton<TutorialManager>.Instance.ShowTutorialEvent(Index + 1);
	}

	/// <summary>
	/// Touches come back only while no dark background is shown.
	/// </summary>
	public void EndEvent()
	{
		if (!IsDarkBackground && InputManager.Instance)
		{
			InputManager.Instance.EnableTouches(true);
		}

		if (!Singleton<TutorialManager>.Instance.EnableTutorial)
			return;

		Singleton<TutorialManager>.Instance.TriggerOnFinishTutorialEvent(Index);

		if (isJournalOutForClue)
		{
			isJournalOutForClue = false;
		}

		// Steps that don't pause advancing chain on: the manager index is pre-incremented and that
		// event is shown, so ending index 3 shows 4. Pausing steps end the group instead.
		if (!PauseTutorialAdvance)
		{
			Singleton<TutorialManager>.Instance.ShowTutorialEvent(++Singleton<TutorialManager>.Instance.CurrentTutorialEventIndex);
		}
		else
		{
			// The UI is re-enabled only when no mini-game UI is loaded, so a mini-game that opened
			// during the step keeps its own interface.
			if (HideUI && Singleton<GameManager>.Instance.actualScene.isEnviroment && !CheckMiniGamesLoaded())
			{
				UIController.Instance.EnableUI(UIController.Instance.CurrentUI, true);
			}

			if (DeactivateMissions)
			{
				Singleton<MissionManager>.Instance.EnabledMissions = true;
			}

			EventManager.TriggerOnShowMissionIndicator(true);

			if (ShowIndicator)
			{
				Singleton<TutorialManager>.Instance.TriggerOnShowIndicatorTutorialEvent(Index);
			}

			Singleton<TutorialManager>.Instance.TriggerOnFinishGroupTutorialEvent(Index);
		}
	}

	void HandleMessageClosed()
	{
		EndEvent();

		MessageManager.Instance.MessageClosed -= HandleMessageClosed;
	}

	/// <summary>
	/// True when any of the five mini-game UI references on UIController is non-null.
	/// </summary>
	bool CheckMiniGamesLoaded()
	{
		if (MiniGameLoaded(UIController.Instance.whackAGhostUI) ||
			MiniGameLoaded(UIController.Instance.costumeUI) ||
			MiniGameLoaded(UIController.Instance.findingSelbevelUI) ||
			MiniGameLoaded(UIController.Instance.barrelsUI) ||
			MiniGameLoaded(UIController.Instance.lightingFireUI))
		{
			return true;
		}

		return false;
	}

	bool MiniGameLoaded(GameObject UI)
	{
		return UI != null;
	}

	/// <summary>
	/// Returns Index - 1, or logs and returns -1 when this is the first event. An event missing
	/// from the list (Index -1) also gives -1.
	/// </summary>
	public int GetPreviousIndex()
	{
		int index = Index - 1;
		if (index >= 0)
			return index;

		Debug.Log("No existe un Indice anterior. El tutorial actual es el primero");
		
		return -1;
	}

	public bool Showed;
	public TutorialEventType Type;
	public string[] ArrayMessageKey;
	public MessageClass.MessageAudioType[] ArrayMessageAudio;
	public float DelayTime;
	public string PrefabName;
	public bool ShowIndicator;
	public string IndicatorName;
	public float DelayIndicator;
	public bool DeactivateTouchesInScene;
	public bool DeactivateMissions;
	public bool HideUI;
	public string StartInScene;
	public bool PauseTutorialAdvance;
	private bool IsDarkBackground;
	private bool IsCostumePlaying;
	private bool isCostumeBoard;
	private bool isPrice;
	private bool isEndLate;
	private bool isJournalOutForClue;
}
