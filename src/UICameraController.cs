/*
 * Runs a photo mode. Start turns touches off and schedules StartDelayer after 1.57 seconds, which
 * freezes time and sets the UI's cameraMode flag; OnDestroy undoes both and turns touches back on.
 * The photo button takes a screenshot through the ScreenShotCapturer on the same object, and the
 * quit button restores time scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICameraController : MonoBehaviour
{
	ScreenShotCapturer capturer;

	public GameObject PhotoBtn;
	public GameObject QuitBtn;
	public UILabel label;
	public float margen = 15;
	public List<GameObject> scrollables;

	// Use this for initialization
	void Start ()
	{
		capturer = this.gameObject.GetComponent<ScreenShotCapturer>();
		scrollables = new List<GameObject>();
		InputManager.Instance.EnableTouches(false);
		SelbevelUtils.Instance.Invoke(this, StartDelayer, 1.57f);
		InputManager.Instance.UIClick += new System.Action<UIInputEventArgs>(HandleUIClick);
	}

	void OnDestroy ()
	{
		Time.timeScale = 1;
		UIController.Instance.cameraMode = false;
		if(InputManager.Instance)
		{
			InputManager.Instance.EnableTouches(true);
		}
		Unsubscriber();
	}
	
	void Unsubscriber()
	{
		if(InputManager.Instance)
		{
			// A fresh delegate for the same method on the same instance compares equal, so this
			// removes the handler added in Start.
			InputManager.Instance.UIClick -= new System.Action<UIInputEventArgs>(HandleUIClick);
		}
		if(SelbevelUtils.Instance)
		{
			SelbevelUtils.Instance.CancelInvoke(this, StartDelayer);
		}
	}
	
	void HandleUIClick (UIInputEventArgs obj)
	{
		if(obj.sender == PhotoBtn)
		{
			capturer.TakePhoto();
		}
		else if(obj.sender == QuitBtn)
		{
			Time.timeScale = 1;
		}
	}
	
	void PhotosCleaner()
	{
		for(int i =0; i < scrollables.Count; i++)
		{
			Destroy(scrollables[i]);
		}
	}

	void StartDelayer(){
		Time.timeScale = 0;
		UIController.Instance.cameraMode = true;
	}
}
