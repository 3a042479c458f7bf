/*
 * When mission index 7 is accomplished in either of two hidden-object scenes, disables every pet
 * level menu button and records this in areDisabled. A later tutorial-finish event for step 17
 * re-enables them only when that flag is set. Subscriptions made in Start are removed on destroy,
 * skipping any manager already gone.
 */
using UnityEngine;

public class GalleryBtnDisableException : MonoBehaviour 
{
	bool areDisabled;

	// Use this for initialization
	void Start () 
	{
		Singleton<MissionManager>.Instance.OnMissionAccomplished += HandleOnMissionAccomplished;
		Singleton<TutorialManager>.Instance.OnFinishTutorialEvent += HandleOnFinishTutorialEvent;
	}

	void OnDestroy()
	{
		Unsubscriber();
	}

	void Unsubscriber()
	{
		if(Singleton<MissionManager>.Instance)
		{
			Singleton<MissionManager>.Instance.OnMissionAccomplished -= HandleOnMissionAccomplished;
		}

		if(Singleton<TutorialManager>.Instance)
		{
			Singleton<TutorialManager>.Instance.OnFinishTutorialEvent -= HandleOnFinishTutorialEvent;
		}
	}

	void HandleOnMissionAccomplished (MissionEventArgs obj)
	{
		// MissionAccomplish can be null, so it is checked before reading Index.
		if(obj.MissionAccomplish != null && obj.MissionAccomplish.Index == 7)
		{
			if(Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_HiddenObjectGame_1" ||
			   Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_HiddenObjectGame_2" )
			{
				// Disable Buttons
				UIController.Instance.petLevelMenu.DisableAllButtons();
				areDisabled = true;
			}
		}
	}

	void HandleOnFinishTutorialEvent (int obj)
	{
		// The flag stops step 17 from enabling buttons this component never disabled.
		if(obj == 17 && areDisabled)
		{
			// Enable Buttons
			UIController.Instance.petLevelMenu.EnableAllButtons();
			areDisabled = false;
		}
	}
}
