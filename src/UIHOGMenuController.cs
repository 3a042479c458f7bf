/*
 * Shows a menu with two buttons that each open a hidden-object scene, with the scene pair picked
 * by the current scene's name. Start enables both buttons, sets their sprites for that scene and
 * subscribes to UI clicks. A click on either game button stores a difficulty in LoadData, plays a
 * sound and schedules the scene load 0.4 s later through SelbevelUtils. The quit button hides the
 * menu through UIController. While the menu is active, touches are turned off. Disabling it turns
 * touches back on and cancels any pending load.
 */
using UnityEngine;

public class UIHOGMenuController : MonoBehaviour {
	
	//Left = First minigame
	//Right = Second minigame
	//Load the left hidden object game
	public GameObject HOGBtn1;
	
	//Load the right hidden object game
	public GameObject HOGBtn2;
	
	//Go back to the menu
	public GameObject QuitBtn;
	
	private TweenScale tweenBackScale;
	
	public Animator anim;
	
	// Use this for initialization
	void Start () 
	{
		
		UI2DSprite loHog1 = HOGBtn1.GetComponent<UI2DSprite>();
		UI2DSprite loHog2 = HOGBtn2.GetComponent<UI2DSprite>();
		
		HOGBtn1.GetComponent<UIButton>().isEnabled = true;
		HOGBtn2.GetComponent<UIButton>().isEnabled = true;
		//Get the actual scene, to see which two "hog" minigames to load
		if(Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_Enviroment_3")
		{
			// Sprites come from a Resources folder, so these paths are relative to it.
			loHog1.sprite2D = Resources.Load<Sprite>("Sprites/Btn_SelectMap_01");
			loHog2.sprite2D = Resources.Load<Sprite>("Sprites/Btn_SelectMap_02");
		}
		
		else if(Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_WildWest")
		{
			loHog1.sprite2D = Resources.Load<Sprite>("Sprites/Btn_SelectMap_03");
			loHog2.sprite2D = Resources.Load<Sprite>("Sprites/Btn_SelectMap_04");
		}
		
		//This never happens
		else
		{
			Debug.Log("Esta scena no esta contemplada en HOGMenu");
			loHog1.sprite2D = null;
			loHog2.sprite2D = null;
		}
		
		// This is subscribed in Start and removed in OnDestroy.
		InputManager.Instance.UIClick += HandleUIClick;
	}
	
	
	private void OnEnable()
	{
		// The check covers enabling before an InputManager instance exists.
		if(InputManager.Instance != null)
		{
			InputManager.Instance.EnableTouches(false);
		}
	}
	
	private void OnDisable()
	{
		if(InputManager.Instance != null)
		{
			InputManager.Instance.EnableTouches(true);
		}
		
		if(SelbevelUtils.Instance)
		{
			// This stops a scheduled scene load from firing after the menu has closed.
			SelbevelUtils.Instance.CancelInvoke(this, LeftHOGLoadDelayer);
			SelbevelUtils.Instance.CancelInvoke(this, RightHOGLoadDelayer);
		}
	}
	
	/// <summary>
	/// For world 1 or 2, an index below 29 is Easy, 29 to 85 is Medium and above 85 is Hard. For
	/// example, 50 gives Medium and 86 gives Hard. Any other world gives Medium.
	/// </summary>
	HOGDiffucult getDifficultFromMission(int missionIndex)
	{
		if(Singleton<GameManager>.Instance.actualScene.worldIndex == 1) // First world
		{
			if (missionIndex < 29) 
			{
				return HOGDiffucult.Easy;
			} 
			else if (missionIndex >= 29 && missionIndex <= 44 || missionIndex > 44 && missionIndex <= 85)
			{
				return HOGDiffucult.Medium;
			} 
			else return HOGDiffucult.Hard;
		}
		
		else if(Singleton<GameManager>.Instance.actualScene.worldIndex == 2) // Second World
		{
			if (missionIndex < 29) 
			{
				return HOGDiffucult.Easy;
			} 
			else if (missionIndex >= 29 && missionIndex < 44  || missionIndex >= 44 && missionIndex <= 85)
			{
				return HOGDiffucult.Medium;
			} 
			else return HOGDiffucult.Hard;
		}
		
		//This never should happend		
		return HOGDiffucult.Medium;
	}
	
	
	
	void HandleUIClick (UIInputEventArgs obj)
	{
		if(obj.sender == HOGBtn1)
		{
			LoadData.HOG_DIFFICULT = getDifficultFromMission(Singleton<MissionManager>.Instance.CurrentMissionIndex);
			// The load runs 0.4 s later. OnDisable cancels it if the menu is closed first.
			SelbevelUtils.Instance.Invoke(this, LeftHOGLoadDelayer, 0.4f);
		
			SoundManager.Instance.playSfx(UIController.Instance.menuOutSound);
		}
		
		else if(obj.sender == HOGBtn2)
		{
			LoadData.HOG_DIFFICULT = getDifficultFromMission(Singleton<MissionManager>.Instance.CurrentMissionIndex);
			SelbevelUtils.Instance.Invoke(this, RightHOGLoadDelayer, 0.4f);
		
			SoundManager.Instance.playSfx(UIController.Instance.menuOutSound);
		}
		
		else if(obj.sender == QuitBtn)
		{
			//Go back to the missionSelect Menu
			UIController.Instance.HideHOGMenu();
		
		}
		
		
	}
	
	/// <summary>
	/// Environment_3 opens game 1 and WildWest opens game 3. Any other scene loads nothing.
	/// </summary>
	void LeftHOGLoadDelayer()
	{
		//Depending on the actual scene, call to the leftHOG or the rightHOG
		if(Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_Enviroment_3")
		{
			Singleton<GameManager>.Instance.LoadSceneName("Selbevel_Doo_HiddenObjectGame_1");
		}
		
		else if(Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_WildWest")
		{
			Singleton<GameManager>.Instance.LoadSceneName("Selbevel_Doo_HiddenObjectGame_3");
		}
		
	}
	
	/// <summary>
	/// Environment_3 opens game 2 and WildWest opens game 4. Any other scene loads nothing.
	/// </summary>
	void RightHOGLoadDelayer()
	{
		//Depending on the actual scene, call to the leftHOG or the rightHOG
		if(Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_Enviroment_3")
		{
			Singleton<GameManager>.Instance.LoadSceneName("Selbevel_Doo_HiddenObjectGame_2");
		}
		
		else if(Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_WildWest")
		{
			Singleton<GameManager>.Instance.LoadSceneName("Selbevel_Doo_HiddenObjectGame_4");
		}
		
	}
	
	

	
	void OnDestroy () 
	{
		if(InputManager.Instance != null)
		{
			InputManager.Instance.UIClick -= HandleUIClick;
		}
	}
	
	
	public void EndHide()
	{
		// Deactivating also runs OnDisable, which re-enables touches and cancels pending loads.
		base.gameObject.SetActive(false);
		InputManager.Instance.EnableTouches(true);
	}
	
}
