/*
 * Places one stick prefab instance under each spawn point of a config chosen by mission
 * difficulty. Sticks on the special points are configured as timed. Every stick is tracked in
 * spawnedSticks: DestroyStick removes one with a 2-second delay, while DestroyAllSticks destroys
 * them all at once and clears the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SticksSpawner : MonoBehaviour {

    private static SticksSpawner _instance;
    private static object _lock = new object();

    public static SticksSpawner Instance
    {
        // Same lookup as Spawner.Instance, but the fallback is the object named
        // "HorseshoeSticksSpawner".
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (SticksSpawner)FindObjectOfType(typeof(SticksSpawner));
                    if (FindObjectsOfType(typeof(SticksSpawner)).Length > 1)
                    {
                        return _instance;
                    }
                    if (_instance == null)
                    {
                        GameObject sticksSpawner = GameObject.Find("HorseshoeSticksSpawner");
                        _instance = sticksSpawner.GetComponent<SticksSpawner>();
                    }
                }
                return _instance;
            }
        }
    }

    public SticksSpawnerConfig[] configs;
    protected SticksSpawnerConfig selectedConfig;
    public GameObject stickPrefab;
    public List<StickBehaviour> spawnedSticks;

    void Awake()
    {
        spawnedSticks = new List<StickBehaviour>();
    }

    SticksSpawnerConfig SetDifficultyByMission(int missionIndex) 
    {
        // Difficulty comes from the horseshoe game's controller; slot order matches Spawner: 0
        // Normal (also the default), 1 Easy, 2 Hard.
        MiniGamesDifficulty difficulty = PetLevelManager.Instance.horseshoeState.Controller.getDifficultyByMissionIndex(missionIndex);

        switch(difficulty)
        {
            case MiniGamesDifficulty.Easy:
                return configs [1];
            case MiniGamesDifficulty.Normal:
                return configs [0];
            case MiniGamesDifficulty.Hard:
                return configs [2];
            default:
                return configs [0];
        }
    }

    public void SpawnSticks()
    {
        selectedConfig = SetDifficultyByMission(Singleton<MissionManager>.Instance.CurrentMissionIndex);

        foreach (Transform point in selectedConfig.spawnPoints) 
        {
            SpawnStick(point, false);
        }

        foreach (Transform point in selectedConfig.specialSpawnPoints) 
        {
            SpawnStick(point, true);
        }
    }

    private void SpawnStick(Transform placement, bool isTimed) {

        // Configure runs before parenting; setting the parent and then zeroing local position and
        // rotation puts the stick exactly at the point, with its orientation.
        StickBehaviour stick = (Instantiate (stickPrefab) as GameObject).GetComponent<StickBehaviour> ();
        stick.Configure( isTimed );

        stick.transform.parent = placement;
        stick.transform.localPosition = Vector3.zero;
        stick.transform.localRotation = Quaternion.identity;
        
        spawnedSticks.Add (stick);
    }
    
    public void DestroyStick(StickBehaviour stick)
    {
        spawnedSticks.Remove (stick);
        Destroy(stick.gameObject, 2);
    }
    public void DestroyAllSticks()
    {
        foreach(StickBehaviour stick in spawnedSticks)
        {
            // Unlike DestroyStick, this destroys at once with no delay for exit animations.
            Destroy(stick.gameObject);
        }
        spawnedSticks.Clear();
    }

}
