/*
 * Shows and hides a dark background overlay through Animator "Show" and "Hide" triggers.
 * Environment scenes use UIController's background, and other scenes use the darkBackground of
 * HOGControllerUI under "HOGUI Root". A static counter, shared by all instances, counts
 * activations so that nested ones hide the overlay only on the last deactivation. A board-in event
 * forces a deactivation and resets the counter. Every call that gets past the animator-state
 * checks also raises the matching EventManager dark-background event.
 */
using UnityEngine;

public class DarkBackgroundController : MonoBehaviour
{
	private bool isInstantiated;
	private bool isRealDarkBackground;
	private bool isBoard;
	private Animator darkBackgroundAnim;
	static int counter = 0;

	void Awake(){
		if (gameObject.name == "DarkBackGround") {
			isRealDarkBackground = true;
		} else {
			isRealDarkBackground = false;
		}
		isBoard = false;
		isInstantiated = false;
	}

	void Start(){
		// The animator is cached only in environment scenes, so elsewhere it stays null and the
		// state checks below are skipped.
		if (Singleton<GameManager>.Instance.actualScene.isEnviroment) {
			darkBackgroundAnim = UIController.Instance.background;
		}
		EventManager.OnBoardIn += HandleOnBoardIn;
		EventManager.OnBoardOut += HandleOnBoardOut;
	}

	void HandleOnBoardIn (bool obj)
	{
		DeactivateBackground();
		// The reset runs after DeactivateBackground has already decremented the counter, so the
		// next activation starts again from 1.
		counter=0;
		isBoard=true;
	}

	void HandleOnBoardOut ()
	{
		isBoard=false;
	}

	/// <summary>
	/// Activates the background
	/// </summary>
	public void ActivateBackground()
	{
		// If the overlay is already showing, nothing happens: the counter is not incremented and
		// no event is raised.
		if (Singleton<GameManager>.Instance.actualScene.isEnviroment && darkBackgroundAnim!=null) {
			if(darkBackgroundAnim.GetCurrentAnimatorStateInfo(0).IsName("BackgroundShowing") || darkBackgroundAnim.GetCurrentAnimatorStateInfo(0).IsName("BackgroundShow")){
				return; 
			}
		}
		counter++;
		EventManager.TriggerOnDarkBackgroundIn();
		InputManager.Instance.EnableTouches(false);
		if(Singleton<GameManager>.Instance.actualScene.isEnviroment)
		{
			UIController.Instance.background.ResetTrigger("Hide");
			UIController.Instance.background.SetTrigger("Show");
		}
		else 
		{
			Animator CachedBackgroundAnim = GameObject.Find("HOGUI Root").GetComponent<HOGControllerUI>().darkBackground.GetComponent<Animator>();   
			CachedBackgroundAnim.ResetTrigger("Hide");
			CachedBackgroundAnim.SetTrigger("Show");
		}
	}

	/// <summary>
	/// Deactivates the background
	/// </summary>
	public void DeactivateBackground()
	{
		if (Singleton<GameManager>.Instance.actualScene.isEnviroment && darkBackgroundAnim!=null) {
			if(darkBackgroundAnim.GetCurrentAnimatorStateInfo(0).IsName("BackgroundHiding") || darkBackgroundAnim.GetCurrentAnimatorStateInfo(0).IsName("BackgroundHide")){
				return; 
			}
		}
		EventManager.TriggerOnDarkBackgroundOut();
		// With two activations the counter is 2, so the first deactivation skips the hide and
		// leaves 1, and the second hides and leaves 0.
		if(Singleton<GameManager>.Instance.actualScene.isEnviroment && counter<=1 && UIController.Instance.background)
		{
			UIController.Instance.background.ResetTrigger("Show");
			// Clearing both triggers first stops a pending Show from firing after this Hide.
			UIController.Instance.background.ResetTrigger("Hide");
			UIController.Instance.background.SetTrigger("Hide");
		}
		else if(!Singleton<GameManager>.Instance.actualScene.isEnviroment)
		{
			Animator CachedBackgroundAnim = GameObject.Find("HOGUI Root").GetComponent<HOGControllerUI>().darkBackground.GetComponent<Animator>();   
			CachedBackgroundAnim.ResetTrigger("Show");
			CachedBackgroundAnim.ResetTrigger("Hide");
			CachedBackgroundAnim.SetTrigger("Hide");
		}
		counter--;
	}

	private void DestroyDelayer ()
	{
		if (!InputManager.Instance.isEnableTouches)
			InputManager.Instance.EnableTouches(true);

		isInstantiated = false;
	}

	public void ResetHideTrigger()
	{
		if(Singleton<GameManager>.Instance.actualScene.isEnviroment)
		{
			UIController.Instance.background.ResetTrigger("Hide");
		}
	}

	void OnDestroy () {
		Unsubscribe();
	}

	void Unsubscribe ()
	{
		EventManager.OnBoardIn -= HandleOnBoardIn;
		EventManager.OnBoardOut -= HandleOnBoardOut;
	}
}
