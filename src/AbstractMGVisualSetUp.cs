using UnityEngine;

/// <summary>
/// Visual part. AbstractMiniGame runs it after the logic part and before the interface.
/// </summary>
public abstract class AbstractMGVisualSetUp : MonoBehaviour {
	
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
