using UnityEngine;

/// <summary>
/// Event on hideouts (finding selbevel)
///  > finder : the gameobject that opens the hideout (null when the player does)
///  > hideout : the hideout opened or about to be opened
/// </summary>
public class FindingEventManagerArgs : EventManagerArgs {
	public GameObject finder;
	public Transform hideout;
}
