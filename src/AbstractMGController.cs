using UnityEngine;

/// <summary>
/// Logic part of a mini-game. AbstractMiniGame relays its win and game-over events to its own
/// listeners.
/// </summary>
public abstract class AbstractMGController : MonoBehaviour {

	public abstract void InitController();
	public abstract void Launch(PetLevelManager.PetGameStep lastState);
	public abstract void Stop(PetLevelManager.PetGameStep nextState);

	public delegate void onWinEventHandler();
	public event onWinEventHandler onWinEvent;

	public delegate void onGameoverEventHandler();
	public event onGameoverEventHandler onGameoverEvent;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// should be called when the game has been won (used for custom minigame only, simply for notifying customPetgameController)
	/// </summary>		      
	public virtual void Win(){
		// Raising an event that has no subscribers would throw, so it is checked first.
		if (null != onWinEvent) {
			onWinEvent();
		}
	}

	/// <summary>
	/// should be called when the game has been lost (used for custom minigame only, simply for notifying customPetgameController)
	/// </summary>	
	public virtual void GameOver(){
		if (null != onGameoverEvent) {
			onGameoverEvent();
		}
	}
}
