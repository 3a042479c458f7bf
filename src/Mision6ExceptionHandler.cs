/*
 * Gives the mission at index 5 special handling. When that mission starts, EnabledMissionsSpecial
 * is cleared, so CompleteMission does nothing until tutorial 10 finishes and sets it again. While
 * index 5 is current, LateUpdate overwrites the mission label with description 6_1, then with
 * description 6 once secondStep is set. Entering pet mode during the first step shows a
 * notification, triggers "Update" on the missions button, and switches to the second step 0.5 s
 * later.
 */
using UnityEngine;

public class Mision6ExceptionHandler : MonoBehaviour 
{
	public UILabel missionLabel;
	public Animator missionBtnAnimator;
	string originalAnimText;
	bool secondStep;
	bool isFinishedTutorial10;

	void Awake()
	{
		secondStep = false;
		isFinishedTutorial10 = false;
	}
	void Start () 
	{
		Singleton<MissionManager>.Instance.OnMissionStarted += HandleOnMissionStarted;
		Singleton<TutorialManager>.Instance.OnFinishTutorialEvent += HandleOnFinishTutorialEvent;	
		EventManager.OnEnterPetMode += HandleOnEnterPetMode;
	}

	void LateUpdate () 
	{
		// The label is rewritten every frame, so any other text set on it during mission 5 is
		// replaced.
		if(Singleton<MissionManager>.Instance.CurrentMissionIndex == 5 && !secondStep)
		{

			missionLabel.text = Localization.Get("Mission_World1_Description6_1");
		}
		else if(Singleton<MissionManager>.Instance.CurrentMissionIndex == 5 && secondStep)
		{
			missionLabel.text = Localization.Get("Mission_World1_Description6");
		}
	}
	
	void OnDestroy()
	{
		Unsubscriber();
	}

	void Unsubscriber()
	{
		if(Singleton<MissionManager>.Instance)
			Singleton<MissionManager>.Instance.OnMissionStarted -= HandleOnMissionStarted;
		if(Singleton<TutorialManager>.Instance)
			Singleton<TutorialManager>.Instance.OnFinishTutorialEvent -= HandleOnFinishTutorialEvent;	
		EventManager.OnEnterPetMode -= HandleOnEnterPetMode;
	}

	void HandleOnMissionStarted (Mission obj)
	{
		if(obj.Index == 5)
			Singleton<MissionManager>.Instance.EnabledMissionsSpecial = false;
	}

	void HandleOnFinishTutorialEvent (int obj)
	{
		if(obj == 10)
		{
			Singleton<MissionManager>.Instance.EnabledMissionsSpecial = true;
		}
	}
	
	void HandleOnEnterPetMode ()
	{
		if(Singleton<MissionManager>.Instance.CurrentMissionIndex == 5 && !secondStep)
		{			
			NotificationManager.Instance.ShowMissionNotification(Localization.Get("Mission_World1_Description6_1"));
			missionBtnAnimator.SetTrigger("Update");

			// secondStep is set after a delay rather than at once, so the label keeps the
			// first-step text for another half second.
			SelbevelUtils.Instance.Invoke(this, new Task(ChangeSecondStepDelayer), 0.5f);
		}
	}
	void ChangeSecondStepDelayer()
	{
		secondStep = true;
	}
}
