/*
 * Loads one of four scenes, chosen by sceneName, when this object is tapped. The Tap handler is
 * added in OnEnable and removed in OnDisable and OnDestroy. A tap on this object plays the
 * optional sound, then, unless the environment is locked, disables the BoxCollider and asks
 * GameManager to load the scene, either at once or after a delay.
 */
using UnityEngine;

public class LoadSceneObject : MonoBehaviour {

	public enum EventToLoadScene
	{
		Tap = 0,	
	}

	public enum SceneName
	{
		HOG1 = 0,
		HOG2 = 1,
		WORLD1 = 2,
		WORLD2 = 3
	}

	public SceneName sceneName;
	public EventToLoadScene eventToLoadScene;

	public AudioClip sound;

	void OnEnable() {
		StartEvent ();
	}
	
	void OnDisable() {
		EndEvent ();
	}
	
	void OnDestroy() {
		EndEvent ();

		// Asks SelbevelUtils to cancel the delayed LoadSceneDelayer call that LoadScene may have
		// scheduled; this is skipped once SelbevelUtils is gone.
		if(SelbevelUtils.Instance)
			SelbevelUtils.Instance.CancelInvoke (this, new Task(LoadSceneDelayer));
	}

	void HandleTap (InputEventArgs obj)
	{
		                        
		if (obj.gesture.Selection == gameObject) { 
			// The sound plays on every tap of this object, even when the environment is locked.
			if(sound!=null)
				SoundManager.Instance.playSfx( sound );

			if (SelbevelUtils.Instance.isEnvironmentLocked())
				return;

			// The collider is turned off only once the tap passes the lock check, so a tap while
			// locked leaves the object tappable.
			gameObject.GetComponent<BoxCollider>().enabled = false;

			LoadScene();
			
		}
	}

	void StartEvent () {
		switch (eventToLoadScene) {
			case EventToLoadScene.Tap:
				InputManager.Instance.Tap+= HandleTap;
				break;
		}
	}
	
	void EndEvent () {
		switch (eventToLoadScene) {
			case EventToLoadScene.Tap:
				if (InputManager.Instance != null)
					InputManager.Instance.Tap-= HandleTap;
				break;
		}
	}

	void LoadScene ()
	{   // temporal hack
		// Mission 90 in Selbevel_Doo_Enviroment_3 waits 1.5 seconds before loading; every other case
		// loads at once.
		if (Singleton<MissionManager>.Instance.CurrentMissionIndex == 90  && Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_Enviroment_3") {
			SelbevelUtils.Instance.Invoke(this, new Task(LoadSceneDelayer),1.5f);
		}else  {
			Singleton<GameManager>.Instance.LoadSceneName( EnumToSceneName(sceneName));
		}    
	}

	void LoadSceneDelayer ()
	{
		Singleton<GameManager>.Instance.LoadSceneName( EnumToSceneName(sceneName));
		
	}


	/// <summary>
	/// Only a value outside the four declared ones reaches the default, which logs an error and
	/// returns an empty string.
	/// </summary>
	string  EnumToSceneName (SceneName scene)
	{
		switch (scene) {
		case SceneName.HOG1:
			return "Selbevel_Doo_HiddenObjectGame_1";

		case SceneName.HOG2:
			return "Selbevel_Doo_HiddenObjectGame_2";

		case SceneName.WORLD1:
			return "Selbevel_Doo_Enviroment_3";
		
		case SceneName.WORLD2:
			return "Selbevel_Doo_WildWest";
				
		default:
			Debug.LogError ("Error de carga de escena "+scene.ToString() );
			return string.Empty;
		}
	}
}
