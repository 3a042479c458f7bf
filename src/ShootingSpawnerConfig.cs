using UnityEngine;

/// <summary>
/// One Shooting round (ShootingTargetSpawner.configs, indexed Normal, Easy, Hard). The curves are
/// evaluated at the elapsed fraction of the round (0..1).
/// </summary>
[System.Serializable]
public class ShootingSpawnerConfig
{
	public float durationTimeInSeconds = 30;
	public float spawnRateBase = 2;
	// Fraction of spawnRateBase taken off the wait between targets.
	public AnimationCurve spawnRateAddedByTime;
	// Chance (0..1) that a target is a friend.
	public AnimationCurve rareProbabilityByTime;
	public GameObject[] enemiesPrefabs;
	public GameObject[] friendsPrefabs;
	public ShootingSpawnPoint[] shootingSpawnPoints;
	public int playerLifes = 3;
	// The first targets of a round that show the tap hint.
	public int tapLabelOverFirst;
}
