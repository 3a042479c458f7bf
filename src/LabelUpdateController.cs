/*
 * Shows the current mission's localized description with its progress in a label, and refreshes it
 * on each counter increase. Counter events also replay a beat animation on this object's Animator.
 */
using UnityEngine;

public class LabelUpdateController : MonoBehaviour 
{
	public UILabel label;
	public LabelAlphaPatcher patch;
	private Animator missionBtnAnim;

	// Use this for initialization
	void Start () 
	{
		Singleton<MissionManager>.Instance.OnMissionCounterUp += HandleOnMissionCounterUp;
		missionBtnAnim = GetComponent<Animator> ();
	}
	
	void HandleOnMissionCounterUp(Mission mission)
	{
		label.text = Localization.Get(mission.Description);
		// The event handler always appends progress, such as " (3/5)", even when the target is 1.
		label.text += " ("+mission.Progress_Counter+"/"+mission.Target_Counter+")";
		missionBtnAnim.Play ("MissionLabelTextBeat", 0);
	}

	public void RefreshLabel()
	{
		label.text = Localization.Get(Singleton<MissionManager>.Instance.CurrentMission.Description);
		// Progress is shown only for missions that need more than one step.
		if(Singleton<MissionManager>.Instance.CurrentMission.Target_Counter>1)
			label.text += " ("+Singleton<MissionManager>.Instance.CurrentMission.Progress_Counter+"/"+Singleton<MissionManager>.Instance.CurrentMission.Target_Counter+")";
	}

	public void RefreshAlpha()
	{
		patch.LabelPatcher ();
	}

	private void OnDestroy()
	{
		// Checked because MissionManager may already be gone during teardown.
		if(Singleton<MissionManager>.Instance)
			Singleton<MissionManager>.Instance.OnMissionCounterUp -= HandleOnMissionCounterUp;
	}
}
