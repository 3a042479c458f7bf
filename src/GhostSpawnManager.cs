using UnityEngine;

/// <summary>
/// A spawn point for the walking ghosts. It rides a spline with its SplineMover; a new ghost takes
/// the same spline and position. The point is free while ghost is null (or destroyed).
/// </summary>
public class GhostSpawnManager : MonoBehaviour
{
	public GameObject ghost;
}
