using UnityEngine;

/// <summary>
/// One WhackAGhost round (Spawner.configs, indexed Normal, Easy, Hard). The curves are evaluated at
/// the elapsed fraction of the round (0..1).
/// </summary>
[System.Serializable]
public class SpawnerConfig
{
	public float durationTimeInSeconds = 30;
	public float spawnRateBase = 2;
	// Fraction of spawnRateBase taken off the wait between ghosts.
	public AnimationCurve spawnRateAddedByTime;
	// Chance (0..1) that a ghost is the rare one.
	public AnimationCurve rareProbabilityByTime;
	public Transform[] spawnPoints;

	[Header("Boss")]
	public bool hasUniqueSpawn;
	// Fraction of the round after which the boss comes.
	[Range(0, 1)]
	public float uniqueSpawnTime;
	public Transform uniqueSpawnPoint;
	public int uniqueLifeCount = 3;

	// The first ghosts of a round that show the tap hint.
	public int tapLabelOverFirst;
}
