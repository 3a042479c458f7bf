using UnityEngine;

/// <summary>
/// On-screen interface part. AbstractMiniGame starts and stops it after the logic and visual parts.
/// </summary>
public abstract class AbstractMGUIController : MonoBehaviour {
	
	public abstract void InitController ();

	public abstract void Launch (PetLevelManager.PetGameStep lastState);

	public abstract void Stop (PetLevelManager.PetGameStep nextState);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
