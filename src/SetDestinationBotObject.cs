/*
 * Tap target that sends the agent to the navmesh point found from destinationObject's position,
 * unless the environment is locked. LateUpdate keeps this object under its parent at height 0.
 */
using UnityEngine;

public class SetDestinationBotObject : MonoBehaviour {


	public GameObject destinationObject;
	
	void LateUpdate () {

		transform.position =  new Vector3(transform.parent.position.x,0,transform.parent.position.z);
	}
	
	void OnEnable() {
		
		InputManager.Instance.Tap+= HandleTap;
	}
	
	void OnDisable() {
		if (InputManager.Instance != null)
			InputManager.Instance.Tap-= HandleTap;
	}
	
	void HandleTap (InputEventArgs obj)
	{
		if (SelbevelUtils.Instance.isEnvironmentLocked())
			return;
		
		if (obj.gesture.Selection == gameObject){
			SelbevelCollidersReference.Instance.agent.SetDestination( SelbevelUtils.Instance.RayCastToNavMesh(destinationObject.transform.position), true);
		}
	}
}
