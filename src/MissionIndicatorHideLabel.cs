/*
 * Gathers the IndicatorHandler components on this object and listens for finished tutorial groups.
 * When the hide flag is set, a finished group clears it and hides the missions label through the
 * animator. Update only logs an error, once, on the first frame indicatorUIHandler is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionIndicatorHideLabel : MonoBehaviour 
{
	public Animator missionsAnim;
	public GameObject missionsLabel;
	public IndicatorUIHandler indicatorUIHandler;
	private List<IndicatorHandler> indicators;
	private List<int> indicatorsIndex;	//La lista con los indices de las misiones que tengan este indicador
	private bool isNextTutorial;
	private bool firstTime;
	private bool hide;
	
	void Awake()
	{
		firstTime = true;
		hide = false;
		indicators = new List<IndicatorHandler>();
		indicatorsIndex = new List<int>();
		// Both lists stay parallel: entry i of indicatorsIndex is the missionIndex of
		// indicators[i].
		IndicatorHandler[] indicat = gameObject.GetComponents<IndicatorHandler>();
		foreach(IndicatorHandler i in indicat){
			indicators.Add(i);
			indicatorsIndex.Add(i.missionIndex);
		}
		isNextTutorial = false;
	}
	
	void Start () 
	{
		TutorialManager.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;
	}
	
	void Update()
	{
		if(indicatorUIHandler.gameObject.activeSelf && firstTime){
			firstTime = false;
			Debug.LogError("Se deberia esconder el mision indicator, pero esta deshabilitado temporalmente");
		}
	}
	
	void OnDestroy()
	{
		Unsubscriber();
	}

	private void Unsubscriber()
	{
		// Unity's null check skips unsubscribing when TutorialManager is already destroyed, as can
		// happen during teardown.
		if(TutorialManager.Instance)
		{
			TutorialManager.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
		}
	}
	
	void HandleOnFinishGroupTutorialEvent (int obj)
	{
		if(hide)
		{
			hide = false;
			HideLabel();
		}
	}
	
	public void HideLabel()
	{
		// Clearing every other trigger first keeps a queued one from firing after Empty2;
		// disabling the component then stops Update.
		missionsAnim.ResetTrigger("Show");
		missionsAnim.ResetTrigger("Hide");
		missionsAnim.ResetTrigger("Empty");
		missionsAnim.ResetTrigger("Update");
		missionsAnim.SetTrigger("Empty2");
		enabled = false;
	}
}
