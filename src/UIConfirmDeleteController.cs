/*
 * Drives a confirm-delete popup. Awake labels its buttons and jumps the Animator straight to the
 * show state; Start subscribes to UI clicks and OnDestroy unsubscribes. Yes deletes every
 * screenshot through the gallery controller and hides the popup; no and quit only hide it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIConfirmDeleteController : MonoBehaviour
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
		
		Animator anim = this.gameObject.GetComponent<Animator>();
		anim.ResetTrigger("Show");
		anim.ResetTrigger("Hide");
		anim.Play("OptionsShow");
		
		// Keys are assigned in list order, so localize needs the yes label first and no more
		// entries than the two keys.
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
	}
	
	void HandleUIClick (UIInputEventArgs obj)
	{
		if(obj.sender == btnPopUpYes)
		{
			UIController.Instance.galeryUI.GetComponent<UIGaleryController>().DeleteAllScreenshots();
			UIController.Instance.HideConfirmDeleteUI();
		}
		else if(obj.sender == btnPopUpNo)
		{
			//method for hide this panel
			UIController.Instance.HideConfirmDeleteUI();
		}
		else if(obj.sender == quitBtn)
		{
			UIController.Instance.HideConfirmDeleteUI();
		}
	}
}
