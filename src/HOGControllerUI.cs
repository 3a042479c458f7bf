using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The interface of a hidden-object level, on "HOGUI Root": the list window (one label a slot for
/// the objects still to find), the progress bar, the penalization screen, the win panel, the back
/// and clue buttons, and the journal and dark background, as UIController has them in the worlds.
/// </summary>
public class HOGControllerUI : MonoBehaviour
{
	private static HOGControllerUI _instance;
	public static HOGControllerUI Instance { get { return _instance; } }

	public Camera uiCamera;
	public UIPanel panel;

	public GameObject darkBackground;					//Animator and DarkBackgroundController
	[HideInInspector]
	public GameObject journalUI;
	public GameObject penalizationUI;
	public GameObject winUI;

	public GameObject backButton;						//back to the world
	public GameObject clueButton;						//opens the journal

	public UILabel[] listSlots;							//the list window: an object's name a slot
	public UIBasicSprite progressBar;					//found / total as fill

	public AudioClip menuInSound;
	public AudioClip menuOutSound;

	//-------------------------------------------------------------------
	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		InputManager.Instance.UIClick += HandleUIClick;
	}

	void OnDestroy()
	{
		if(InputManager.Instance != null)
			InputManager.Instance.UIClick -= HandleUIClick;
		if(_instance == this)
			_instance = null;
	}

	void HandleUIClick(UIInputEventArgs obj)
	{
		if(obj.sender == backButton)
		{
			// Same rule as BackBtnColliderDisabler: no way out while penalized.
			if(penalizationUI.activeSelf) return;
			SoundManager.Instance.playSfx(menuOutSound);
			HOGLevelController.Instance.Exit();
		}
		else if(obj.sender == clueButton && journalUI == null)
		{
			ShowJournalUI(false);
		}
	}

	#region level
	/// <summary>
	/// The first objects of the list go to the slots; slots left over are emptied.
	/// </summary>
	public void ShowList(List<HOGObject> objects)
	{
		for(int i = 0; i < listSlots.Length; i++)
			listSlots[i].text = i < objects.Count ? objects[i].name : "";
	}

	public void SetProgress(float progress)
	{
		if(progressBar != null) progressBar.fillAmount = progress;
	}

	/// <summary>
	/// Where a list slot is seen in the level, at depth from the main camera (the sparks' target).
	/// </summary>
	public Vector3 SlotWorldPosition(int slot, float depth)
	{
		Vector3 screen = uiCamera.WorldToScreenPoint(listSlots[slot].transform.position);
		screen.z = depth;
		return Camera.main.ScreenToWorldPoint(screen);
	}

	public void ShowPenalization(bool show)
	{
		penalizationUI.SetActive(show);
	}

	public void ShowWin()
	{
		if(winUI != null) winUI.SetActive(true);
	}
	#endregion

	#region journal
	public void ShowJournalUI(bool isClue)
	{
		if(journalUI == null)
		{
			journalUI = Instantiate(UIReferences.LoadUI(UIReferences.journalUI)) as GameObject;
			// set before OnUICreated, as UIController does
			journalUI.GetComponent<JournalUIController>().isNewClue = isClue;
			AttachUI(journalUI);
			EventManager.TriggerOnUICreated(journalUI);
		}
		Invoke("ShowJournalUIDelayer", 0.4f);
	}

	void ShowJournalUIDelayer()
	{
		EventManager.TriggerOnJournalIn();
		SoundManager.Instance.playSfx(menuInSound);
		darkBackground.GetComponent<DarkBackgroundController>().ActivateBackground();
		// as UIController.EnableUI: the panel is activated before its animators get triggers
		if(!journalUI.activeSelf) journalUI.SetActive(true);
		SetTrigger(journalUI, "Show", "Hide");
	}

	/// <summary>
	/// isTemp: the journal gives way to the board (its Map button). Either way the level has
	/// nothing else to bring back, so the journal just goes.
	/// </summary>
	public void HideJournalUI(bool isTemp = false)
	{
		CancelInvoke("ShowJournalUIDelayer");
		EventManager.TriggerOnJournalOut();
		SoundManager.Instance.playSfx(menuOutSound);
		darkBackground.GetComponent<DarkBackgroundController>().DeactivateBackground();
		SetTrigger(journalUI, "Hide", "Show");
		Invoke("HideJournalUIDelayer", 0.76f);
	}

	void HideJournalUIDelayer()
	{
		EventManager.TriggerOnUIDestroyed(journalUI);
		Destroy(journalUI);
	}

	void AttachUI(GameObject ui)
	{
		UIAnchor anchor = ui.GetComponent<UIAnchor>();
		if(anchor != null)
		{
			anchor.uiCamera = uiCamera;
			anchor.container = panel.gameObject;
		}
		ui.transform.parent = panel.transform;
		ui.transform.localPosition = Vector3.zero;
		ui.transform.localScale = Vector3.one;
	}

	// plays the panel's animators in or out
	void SetTrigger(GameObject ui, string trigger, string reset)
	{
		if(ui == null) return;
		foreach(Animator anim in ui.GetComponentsInChildren<Animator>())
		{
			anim.ResetTrigger(reset);
			anim.SetTrigger(trigger);
		}
	}
	#endregion
}
