/*
 * Shows a UI indicator over a HUD button when the tutorial asks for the indicator named after
 * asociatedTo, and hides it when that button is clicked. Showing activates UIIndicator, plays
 * "show", dims the background (except for "CameraBtn") and raises the button-indicator-in event. A
 * click reverses these steps. It deactivates UIIndicator 1.35 s later so the "hide" animation has
 * time to play. Mission index 7 delays the missions button's "Empty" trigger until 2 s after the
 * click.
 */
using UnityEngine;

public class IndicatorUIHandler : MonoBehaviour 
{
	public GameObject asociatedTo;
	public GameObject UIIndicator;
	public Animator indicatorAnimator;
	
	Animator anim;
	GameObject MLabel;
	bool isJournalOpen;
	bool isBoard;
	DarkBackgroundController darkBackground;

	void Awake()
	{
		// Requires UIController.Instance and its pet level menu to exist by Awake.
		anim = UIController.Instance.petLevelMenu.MissionsBtn.GetComponent<Animator>();
		MLabel = UIController.Instance.petLevelMenu.MissionLabelDescriptions;
		isJournalOpen = false;
		isBoard = false;
	}

	void Start () 
	{
		darkBackground = UIController.Instance.background.gameObject.GetComponent<DarkBackgroundController>();
		Singleton<TutorialManager>.Instance.OnShowIndicatorTutorialEvent += HandleOnShowIndicatorTutorialEvent;
		
	}
	
	void OnDestroy()
	{
		Unsubscriber();
	}
	

	void Unsubscriber()
	{
		if(Singleton<TutorialManager>.Instance)
			Singleton<TutorialManager>.Instance.OnShowIndicatorTutorialEvent -= HandleOnShowIndicatorTutorialEvent;
		if(InputManager.Instance)
			InputManager.Instance.UIClick -= HandleUIClick;
		if(SelbevelUtils.Instance)
		{
			// Cancels pending delayed calls so they do not run after this component is gone.
			SelbevelUtils.Instance.CancelInvoke(this,new Task(DisablerDelayer));
			SelbevelUtils.Instance.CancelInvoke(this, new Task(EmptyDelayer));
		}
	}

	void HandleOnShowIndicatorTutorialEvent (string obj)
	{

		if(obj == asociatedTo.name)
		{
			// At mission 7, "Empty" is not fired here; it is fired after the click instead.
			if(Singleton<MissionManager>.Instance.CurrentMissionIndex != 7)
				anim.SetTrigger("Empty");

			UIIndicator.SetActive(true);
			if(asociatedTo.name != "CameraBtn")
				darkBackground.ActivateBackground();
			indicatorAnimator.SetTrigger("show");
			EventManager.TriggerOnButtonIndicatorIn(asociatedTo);
			// Removing before adding keeps a single subscription when the show event arrives more
			// than once.
			InputManager.Instance.UIClick -= HandleUIClick;
			InputManager.Instance.UIClick += HandleUIClick;
		}		
	}
	
	void HandleUIClick (UIInputEventArgs obj)
	{
		if(obj.sender == asociatedTo)
		{
			InputManager.Instance.UIClick -= HandleUIClick;
			// If the mission label is hidden, it is reactivated and its hiding animation is
			// played.
			if(!MLabel.activeSelf)
			{
				MLabel.SetActive(true);
				anim.Play("MissionLabelHidding");
			}
			if(Singleton<MissionManager>.Instance.CurrentMissionIndex == 7)
				SelbevelUtils.Instance.Invoke(this, new Task(EmptyDelayer), 2.0f);
			if(asociatedTo.name != "CameraBtn")
				darkBackground.DeactivateBackground();
			indicatorAnimator.SetTrigger("hide");
			EventManager.TriggerOnButtonIndicatorOut();
			SelbevelUtils.Instance.Invoke(this,new Task(DisablerDelayer), 1.35f);

		}
	}
	void EmptyDelayer()
	{
		anim.SetTrigger("Empty");
	}
	void DisablerDelayer()
	{
		UIIndicator.SetActive(false);
	}
	
}
