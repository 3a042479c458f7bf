/*
 * Routes clicks on the pet level's HUD buttons to UI screens and toggles the info and snack button
 * animators. Awake must create the lists before Start fills the buttons list and subscribes to
 * InputManager and EventManager events, which OnDestroy removes. ChildClicked blocks further web
 * or settings clicks until the info button is pressed again. A tap on the level's hogLauncher
 * opens the HOG menu unless the environment is locked.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetLevelMenuController : MonoBehaviour {
	
	public GameObject YoutubeBtn;
	public GameObject InfoBtn;
	public GameObject WebBtn;
	public GameObject SnackBtn;
	public GameObject SettingsBtn;
	public GameObject MissionsBtn;
	public GameObject CameraBtn;
	public GameObject GaleryBtn;
    public GameObject MissionLabelDescriptions;
	
	private bool btnInfoDisplayed = false;
	private bool btnPhotoDisplayed = false;
	
	private Animator btnInfoAnimator;
	private Animator SnackAnimator;
	private Animator ShovelAnimator;
	
	private bool ChildClicked;
	
	/// <summary>
	/// Holds info, snack, missions, camera and youtube for DisableAllButtons and EnableAllButtons;
	/// web, settings and gallery are left out.
	/// </summary>
	private List<GameObject> buttons;
	private List<Vector3> buttonsCollidersSize;
	private GameObject indicatedButton;
	private bool isIndicator;
	
	void Awake()
	{
		buttons = new List<GameObject>();
		buttonsCollidersSize = new List<Vector3>();
		ChildClicked = false;
		isIndicator = false;
	}
	
	void Start()
    {
		btnInfoAnimator = InfoBtn.GetComponent<Animator>();
		buttons.Add(InfoBtn);
		buttons.Add(SnackBtn);
		buttons.Add(MissionsBtn);
		buttons.Add(CameraBtn);
		buttons.Add(YoutubeBtn);
		// The snack animator lives on the first child of SnackBtn, not on the button itself.
		SnackAnimator = SnackBtn.transform.GetChild(0).gameObject.GetComponent<Animator>();

		InputManager.Instance.UIClick += HandleUIClick;
		InputManager.Instance.Tap += HandleTap;
		EventManager.OnToggleSnackMode += HandleOnToggleSnackMode;
	}

	void HandleOnToggleSnackMode ()
	{
		// Flips between the SnackPassive and SnackUssing states; in any other state nothing
		// changes.
		if (SnackAnimator.GetCurrentAnimatorStateInfo(0).IsName("SnackPassive"))
		{
			SnackAnimator.ResetTrigger("Passive");
			SnackAnimator.SetTrigger("Ussing");
		}
		else if (SnackAnimator.GetCurrentAnimatorStateInfo(0).IsName("SnackUssing"))
		{
			SnackAnimator.ResetTrigger("Ussing");
			SnackAnimator.SetTrigger("Passive");
		}
	}
	
	void HandleTap (InputEventArgs obj)
	{
		if (obj.gesture.Selection == LevelConfig.Instance.hogLauncher && !SelbevelUtils.Instance.isEnvironmentLocked())
		{
			UIController.Instance.ShowHOGMenu();
		}
	}

	void OnDestroy()
	{
		// InputManager is null-checked at teardown, while the static EventManager is unsubscribed
		// regardless.
		if (InputManager.Instance != null)
		{
			InputManager.Instance.UIClick -= HandleUIClick;
			InputManager.Instance.Tap -= HandleTap;
		}
		EventManager.OnToggleSnackMode -= HandleOnToggleSnackMode;
	}
	
	void HandleUIClick (UIInputEventArgs obj)
    {
        // No button reacts while a tutorial is showing.
        if (TutorialManager.Instance.IsTutorialShowing()) return;
		
		if (obj.sender == YoutubeBtn)
		{
			UIController.Instance.ShowGaleryUI ();
		}
		else if (obj.sender == InfoBtn)
		{
			InfoBtnPressed();
			ChildClicked = false;
		}
		else if (obj.sender == WebBtn && !ChildClicked)
		{
			ChildClicked = true;
			UIController.Instance.ShowCreditsUI();
			
			// Opening credits completes the mission when index 90 is the current one.
			if(MissionManager.Instance.CurrentMissionIndex == 90)//Al clickar en la web, completa la mision
			{
				MissionManager.Instance.CompleteMission(null);
			}
		}
		else if (obj.sender == SettingsBtn && !ChildClicked)
		{
			ChildClicked = true;
			UIController.Instance.ShowOptionsMenu ();
		}
		else if (obj.sender == MissionsBtn && PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround)
		{
			UIController.Instance.ShowJournalUI ();
		}
		else if (obj.sender == SnackBtn)
		{
			// A snack click re-enables touch input.
			InputManager.Instance.EnableTouches(true);
			if (PetLevelManager.Instance.movingAroundState.Controller.MovingAroundCurrentState !=
			    MovingAroundController.MovingAroundState.moving) return;
		}
	}
	
	private void InfoBtnPressed()
	{
		// In ButtonShowing the child buttons expand, otherwise they collapse; clearing the other
		// triggers stops stale ones from firing later.
		if ((btnInfoAnimator.GetCurrentAnimatorStateInfo(0).IsName("ButtonShowing")))
		{
			btnInfoAnimator.ResetTrigger("HideButtons");
			btnInfoAnimator.ResetTrigger("Show");
			btnInfoAnimator.ResetTrigger("Hide");
			btnInfoAnimator.SetTrigger("ShowButtons");
			btnInfoDisplayed = true;
		}
		else
		{
			btnInfoAnimator.ResetTrigger("ShowButtons");
			btnInfoAnimator.ResetTrigger("Show");
			btnInfoAnimator.ResetTrigger("Hide");
			btnInfoAnimator.SetTrigger("HideButtons");
			btnInfoDisplayed = false;
		}
	}
	
	public void DisableAllButtons()
	{
		// Turning off both Animator and BoxCollider freezes the buttons and stops their clicks;
		// each listed button must carry both components.
		for (int i = 0; i < buttons.Count;i++)
		{
			buttons[i].GetComponent<Animator>().enabled = false;
			buttons[i].GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	public void EnableAllButtons()
	{
		for (int i = 0; i < buttons.Count;i++)
		{
			buttons[i].GetComponent<Animator>().enabled = true;
			buttons[i].GetComponent<BoxCollider>().enabled = true;
		}
	}
}
