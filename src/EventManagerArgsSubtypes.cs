using UnityEngine;

/// <summary>
/// Event on state change
/// </summary>
public class HOGEventArgs : EventManagerArgs {
	public HOGState newState;
	public HOGState oldState;
	public HOGEventArgs(GameObject _sender, HOGState _newState, HOGState _oldState){
		sender = _sender;
		newState = _newState;
		oldState = _oldState ;
	}
}

public class InventoryEventArgs : EventManagerArgs {
	public InventoryItem item;
	
	public InventoryEventArgs(GameObject _sender, InventoryItem _item){
		sender = _sender;
		item = _item ;
	}
}

public class LoadEventArgs : EventManagerArgs {
	
	public string sceneLoaded;
	public string sceneFromLoad;
	
	/// <summary>
	/// sceneNameFromLoad defaults to "", so a load raised with only the scene name still leaves
	/// sceneFromLoad as a string, never null.
	/// </summary>
	public LoadEventArgs(string sceneName, string sceneNameFromLoad = ""){
		sceneLoaded = sceneName ;
		sceneFromLoad = sceneNameFromLoad ;
	}
}

/// <summary>
/// Event on position change
/// </summary>
public class MovementEventManagerArgs : EventManagerArgs {
	public Vector3 position;
	/// <summary>
	/// Stays false unless the raiser sets it, so listeners treat a movement as not scripted by
	/// default.
	/// </summary>
	public bool scriptedMovement = false ; 
}

/// <summary>
/// Event on next step pet level manager 
/// </summary>
public class PetLevelManagerEventArgs : EventManagerArgs {
	public PetLevelManager.PetGameStep nextStep;
	public string name;
}

//indication on fear to go forward or not
public class ScaryEventArgs : EventManagerArgs {
	public EnvironmentActorController.ScaryLevel level;
	
	public ScaryEventArgs(GameObject _sender, EnvironmentActorController.ScaryLevel _level){
		sender = _sender;
		level = _level ;
	}
}

//shake camera event
public class ShakeEventArgs : EventManagerArgs {
	public float decay;
	public float intensity;
	
	/// <summary>
	/// Decay comes before intensity in the parameters, the reverse of the order they are stored, so
	/// callers must pass them in this order.
	/// </summary>
	public ShakeEventArgs(GameObject _sender, float _decay , float _intensity){
		sender = _sender;
		intensity = _intensity ; //amount of shake to apply
		decay = _decay ; //speed of decrease
	}
}

/// <summary>
///  Events for shooting mania
///  event args container with :
///  > sender : the gameobject that generate the event
///  > target : the target (enemy) shot
///  > context : the type of enemy shot 
/// </summary>
public class ShootingEventManagerArgs : EventManagerArgs {
	/// <summary>
	/// Only target and context are carried here; sender is set by whoever raises the event.
	/// </summary>
	public ShootingTargetBehaviour target;
	/// <summary>
	/// Starts as string.Empty, so an unset context is an empty string, never null.
	/// </summary>
	public string context = string.Empty;
}


/// <summary>
/// Event on spline mover
/// </summary>
public class SplineEventArgs : EventManagerArgs
{
	public SplineMover mover;
}
