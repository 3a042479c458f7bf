using UnityEngine;

/// <summary>
/// One barrel difficulty (BarrelLauncher.difficulties, indexed Easy, Normal, Hard).
///  > spawnRate : seconds between barrels (each wait is spawnRate ±0.5 s)
///  > p2Probability / p3Probability : chance of prefab2 (high barrel) / prefab3 (TNT)
/// </summary>
[System.Serializable]
public class LauncherDifficulty
{
	public float spawnRate = 2f;
	[Range(0.0f, 1.0f)]
	public float p2Probability;
	[Range(0.0f, 1.0f)]
	public float p3Probability;
}
