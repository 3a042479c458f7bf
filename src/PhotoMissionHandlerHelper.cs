/*
 * A component whose Start and Update have empty bodies, so attaching it adds no behavior.
 */
using UnityEngine;

public class PhotoMissionHandlerHelper : MonoBehaviour {

	void Start () {
	}
	
	void Update () 
    {
	
	}
}
