/*
 * Each physics step, pushes the rigidbody of every collider staying in its trigger with a constant
 * acceleration along direction.
 */
using UnityEngine;

public class Repulsor : MonoBehaviour 
{
	public Vector3 direction;
	
	void Start () 
	{
	
	}
	
	void OnTriggerStay (Collider c)
	{
		c.rigidbody.AddForce(direction, ForceMode.Acceleration);
	}
}
