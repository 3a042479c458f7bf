using UnityEngine;

/// <summary>
/// Event payload carrying the selbevelCollider involved in a collision.
/// </summary>
public class CollisionEventArgs : EventManagerArgs 
{
	public Collider selbevelCollider; 
}
