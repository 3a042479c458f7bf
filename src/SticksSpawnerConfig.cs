using UnityEngine;

/// <summary>
/// Where the Horseshoe sticks stand for one difficulty (SticksSpawner.configs, indexed Normal,
/// Easy, Hard): plain sticks at spawnPoints, timed ones at specialSpawnPoints.
/// </summary>
[System.Serializable]
public class SticksSpawnerConfig
{
	public Transform[] spawnPoints;
	public Transform[] specialSpawnPoints;
}
