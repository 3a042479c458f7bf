using UnityEngine;

/// <summary>
/// Base of every event payload (its subclasses are in EventManagerArgsSubtypes.cs).
///  > sender : the gameobject that generate the event
/// </summary>
public class EventManagerArgs {
	public GameObject sender;
}
