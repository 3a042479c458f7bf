/*
 * Drives a confirm-reset popup set up like the delete one, with a third localized key for the
 * explanation text. Yes wipes saved data, reloads missions from Missions_Environment_1 and loads
 * SplashScene. No and quit hide the popup and reopen the options menu a quarter second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIConfirmResetController : MonoBehaviour 
{
	public List<UILocalize> localize;
	public GameObject btnPopUpYes;
	public GameObject btnPopUpNo;
	public GameObject quitBtn;
	
	// Use this for initialization
	void Awake () 
	{
		List<string> keys = new List<string>();
		keys.Add(Options.Option_Yes.ToString());
		keys.Add(Options.Option_No.ToString());
		// The third localize entry gets the explanation text; localize must not hold more than
		// these three entries.
		keys.Add("Reset_Explanation");
		
		Animator anim = this.gameObject.GetComponent<Animator>();
		anim.ResetTrigger("Show");
		anim.ResetTrigger("Hide");
		anim.Play("OptionsShow");
		
		for(int i =0; i < localize.Count; i++)
		{
			localize[i].key = keys[i];
		}
		
	}
	// Use this for initialization
	void Start () 
	{
		InputManager.Instance.UIClick += new System.Action<UIInputEventArgs>(HandleUIClick);
	}

	void OnDestroy () 
	{
		 Unsubscriber();
	}

	void Unsubscriber()
	{
		if(InputManager.Instance)
		{
			InputManager.Instance.UIClick -= new System.Action<UIInputEventArgs>(HandleUIClick);
		}
		if(SelbevelUtils.Instance)
		{
			// Drops a pending reopen of the options menu so it does not run after this popup is
			// destroyed.
			SelbevelUtils.Instance.CancelInvoke(this, OptionsUICreatorDelayed);
		}
	}

	void HandleUIClick (UIInputEventArgs obj)
	{
		if(obj.sender == btnPopUpYes)
		{
			Singleton<DataManager>.Instance.ResetData();
			Singleton<MissionManager>.Instance.LoadJSONMissions("Missions_Environment_1");
			Singleton<GameManager>.Instance.LoadSceneName("SplashScene");
		}
		else if(obj.sender == btnPopUpNo)
		{
			//method for hide this panel
			UIController.Instance.HideConfirmResetUI();
			SelbevelUtils.Instance.Invoke(this, OptionsUICreatorDelayed, 0.25f);
		}
		else if(obj.sender == quitBtn)
		{
			UIController.Instance.HideConfirmResetUI();
			SelbevelUtils.Instance.Invoke(this, OptionsUICreatorDelayed, 0.25f);
		}
	}
	
	void OptionsUICreatorDelayed()
	{
		UIController.Instance.ShowOptionsMenu();
	}
}
