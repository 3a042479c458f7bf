using UnityEngine;

/// <summary>
/// The campfire of the LightingFire game: holds its smoke and fire particles, which
/// LightingFireVisualSetUp starts as the fire is lit.
/// </summary>
public class CampFire : MonoBehaviour
{
	public ParticleSystem fire;
	public ParticleSystem smoke;
}
