/*
 * Spawns ghosts during a timed round: each ghost is instantiated at a random spawn point and aimed
 * at a target. SpawnObjects picks a SpawnerConfig by difficulty (a global setting, or the mission
 * index in world 1), picks a boss by mission, resets the round counters and spawns one ghost at
 * once. Update then spawns more as a shrinking interval elapses, until the round duration runs
 * out. Ghost speed grows with the number spawned this round, and every ghost is kept in
 * spawnedObjects for the bulk stop, disable and kill calls. Config slots are ordered 0 Normal, 1
 * Easy, 2 Hard.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Spawner : MonoBehaviour
{
    private static Spawner _instance;
    private static object _lock = new object ();

    // Singleton pattern
    public static Spawner Instance {
        // Looks the instance up lazily under a lock. With several Spawners in the scene it returns
        // whichever one FindObjectOfType found; with none it falls back to the object named
        // "GhostSpawner".
        get {
            lock (_lock) {
                if (_instance == null) {
                    _instance = (Spawner)FindObjectOfType (typeof(Spawner));
                    if (FindObjectsOfType (typeof(Spawner)).Length > 1) {
                        return _instance;
                    } 
                    if (_instance == null) {
                        GameObject spawner = GameObject.Find ("GhostSpawner");
                        _instance = spawner.GetComponent<Spawner> ();
                    }
                }
                return _instance;
            }
        }
    }

    // Spawning list configuration
    public GameObject[] availableBosses;
    
    public GameObject prefab;

    public GameObject rarePrefab;

    /// <summary>
    /// Set only by SelectBossByMission, and only in world 1; used for the single unique spawn of a
    /// round.
    /// </summary>
    protected GameObject bossPrefab;

    // Ghost configuration

    [Range (0, 2)]
    public float objectBaseSpeed = 0.4f;

    [Range (0, 1)]
    [Tooltip ("Next ghost speed incremented every time a ghost is spawned")]
    public float objectSpeedIncrement = 0.05f;

    [Range (0, 5)]
    public float topSpeed = 2f;

    [Space (5)]
    [Header ("Ghost Configuration")]
    [Space (10)]

    public GameObject target;

    public Vector3 targetOffset;

    /// <summary>
    /// Reset at the start of each round; it drives both ghost speed and which ghosts get a tap
    /// label.
    /// </summary>
    protected int objectsSpawnedThisRound;

    // Spawning configurarion
    [Space (5)]
    [Header ("Spawner Configuration")]
    [Space (10)]

    public SpawnerConfig[] configs;

    public int configIndex;

    protected SpawnerConfig selectedConfig;

    public List<GhostBehaviour> spawnedObjects;

    protected float currentTimeInSeconds;

    protected float currentTimeFromLastSpawn;

    protected bool isSpawning;

    public bool IsSpawning {
        get { return isSpawning; }
    }

    public bool TestMode;

    /// <summary>
    /// 64 indexes into the current config's spawn points, refilled each round.
    /// </summary>
    protected int[] randomVarTable;

    private void ChangeDifficulty (MiniGamesDifficulty difficulty)
    {
        // Any difficulty other than the three checked keeps config 0, the Normal slot.
        selectedConfig = configs [0];
        if (difficulty == MiniGamesDifficulty.Easy) { selectedConfig = configs [1]; }
        if (difficulty == MiniGamesDifficulty.Normal) { selectedConfig = configs [0]; }
        if (difficulty == MiniGamesDifficulty.Hard) { selectedConfig = configs [2]; }
    }

    /// <summary>
    /// A global difficulty, once set, wins over the mission index. Only world 1 is tiered by
    /// mission: below 30 is Easy, 30 to 50 is Normal, above 50 is Hard. Every other world stays
    /// Normal.
    /// </summary>
    public MiniGamesDifficulty getGhostsDifficultyByMissionIndex (int missionIndex)
    {
        if (Singleton<GameManager>.Instance.CurrentDifficult != MiniGamesDifficulty.None) {
            return Singleton<GameManager>.Instance.CurrentDifficult;
        }

        if (Singleton<GameManager>.Instance.actualScene.worldIndex == 1) {
            if (missionIndex < 30) { return MiniGamesDifficulty.Easy; }
            if (missionIndex >= 30 && missionIndex <= 50) { return MiniGamesDifficulty.Normal; }

            return MiniGamesDifficulty.Hard;
        }

        return MiniGamesDifficulty.Normal;
    }

    private void SelectBossByMission (int missionIndex)
    {   
        if(Singleton<GameManager>.Instance.actualScene.worldIndex == 1){
            if (missionIndex >= 45 && missionIndex <= 90) { bossPrefab = availableBosses [1];
            } else if (missionIndex < 45) { bossPrefab = availableBosses [0]; } else {
                bossPrefab = availableBosses [UnityEngine.Random.Range (0, availableBosses.Length)];
            }
        }
    }

    void Awake ()
    {
        // With no target assigned, ghosts head for the SelbevelCollidersReference object.
        if (target == null) { target = SelbevelCollidersReference.Instance.gameObject; }
        spawnedObjects = new List<GhostBehaviour>();
    }

    void Start ()
    {
        // In test mode a round starts right away, using the base rate of whatever config is
        // selected at that moment.
        if (TestMode) { SpawnObjects (selectedConfig.spawnRateBase, 30); }
        EventManager.OnGhostTouchSelbevel += HandleOnGhostTouchSelbevel;
    }

    void OnDestroy ()
    {
        EventManager.OnGhostTouchSelbevel -= HandleOnGhostTouchSelbevel;
    }

    private void InitializeRandomValues ()
    {
        randomVarTable = new int[64];

        for (int i = 0; i < randomVarTable.Length; i++) {
            // getRandomSpawnPoint draws from this table, so each spawn point's odds equal its
            // share of the 64 entries.
            randomVarTable [i] = UnityEngine.Random.Range (0, selectedConfig.spawnPoints.Length);
        }
    }
    // Events Callbacks
    void HandleOnGhostTouchSelbevel (EventManagerArgs obj)
    {
    }

    /// <summary>
    /// Fires the spawner, should be called only when spawner is stopped, and gameManager has given the signal.
    /// </summary>
    public void SpawnObjects ()
    {

        // Difficulty and boss are chosen first, then the round restarts with the chosen config's
        // own base rate and a 30-second length.
        ChangeDifficulty (getGhostsDifficultyByMissionIndex (Singleton<MissionManager>.Instance.CurrentMissionIndex));
        SelectBossByMission (Singleton<MissionManager>.Instance.CurrentMissionIndex);
        SpawnObjects (selectedConfig.spawnRateBase, 30);
    }

    public void SpawnObjects (float _spawnRate, float _durationTime = 30)
    {
        MiniGamesDifficulty _difficulty = getGhostsDifficultyByMissionIndex (Singleton<MissionManager>.Instance.CurrentMissionIndex);
        // Reselects the config by difficulty, so a round started directly through this overload
        // still follows the mission.
        if (_difficulty == MiniGamesDifficulty.Easy) { selectedConfig = configs [1]; } else if (_difficulty == MiniGamesDifficulty.Normal) { selectedConfig = configs [0]; }
        else if (_difficulty == MiniGamesDifficulty.Hard) { selectedConfig = configs [2]; }

        InitializeRandomValues ();

        // The rate and duration are written into selectedConfig itself, and Update reads them from
        // there.
        selectedConfig.spawnRateBase = _spawnRate;
        selectedConfig.durationTimeInSeconds = _durationTime;
        currentTimeInSeconds = 0f;
        currentTimeFromLastSpawn = 0f;
        objectsSpawnedThisRound = 0;

        isSpawning = true;
        uniqueSpawned = false;
        timeOfLastSpawn = 0;

        // The first ghost appears straight away rather than after one interval.
        SpawnObject ();
    }

    public void StopSpawning ()
    {
        isSpawning = false;
    }

    public void StopAllGhosts()
    {
        foreach (GhostBehaviour ghost in spawnedObjects) 
        {
            ghost.Stop();
            ghost.DestroyTapLabel();
        }
    }

    void Update ()
    {
        if (isSpawning) {
            currentTimeInSeconds += Time.deltaTime;
            if (currentTimeInSeconds >= selectedConfig.durationTimeInSeconds) {
                StopSpawning ();
            } else {
                // The interval is base times (1 minus the curve at round progress). For example, a
                // base of 2 s with the curve at 0.25 halfway through gives a spawn every 1.5 s. On
                // the frame a ghost spawns, the timer resets without adding that frame's time.
                if (currentTimeFromLastSpawn >= selectedConfig.spawnRateBase - selectedConfig.spawnRateAddedByTime.Evaluate (currentTimeInSeconds / selectedConfig.durationTimeInSeconds) * selectedConfig.spawnRateBase) {
                    currentTimeFromLastSpawn = 0;
                    SpawnObject ();
                } else {
                    currentTimeFromLastSpawn += Time.deltaTime;
                }
            }
        }
    }

    Transform getRandomSpawnPoint ()
    {
        return selectedConfig.spawnPoints [randomVarTable [UnityEngine.Random.Range (0, randomVarTable.Length)]];
    }

    /// <summary>
    /// These two fields throttle the appear sound for regular ghosts to at most once per delay
    /// seconds; the boss always plays its sound.
    /// </summary>
    private float timeOfLastSpawn = 0;
    public float delay;
    private bool uniqueSpawned = false;

    private void SpawnObject ()
    {
        GhostBehaviour ghost;
        // The boss spawns at most once per round, the first time round progress passes
        // uniqueSpawnTime, and only if the config has a unique spawn.
        if (currentTimeInSeconds / selectedConfig.durationTimeInSeconds > selectedConfig.uniqueSpawnTime && !uniqueSpawned && selectedConfig.hasUniqueSpawn) {
            uniqueSpawned = true;
            ghost = 
				(Instantiate (bossPrefab, selectedConfig.uniqueSpawnPoint.position, Quaternion.identity) as GameObject).GetComponent<GhostBehaviour> ();
            ghost.SetLifeCount (selectedConfig.uniqueLifeCount);
            SoundManager.Instance.playSfx(ghost.soundAppear);
        } else { 
            int rand = UnityEngine.Random.Range (0, 100);
            // rand runs 0 to 99 and is compared with probability times 100. For example, at 0.2
            // the threshold is 20: values 21 to 99 (79 of them) give a normal ghost and 0 to 20
            // (21) give a rare one.
            if (rand > selectedConfig.rareProbabilityByTime.Evaluate (currentTimeInSeconds / selectedConfig.durationTimeInSeconds) * 100) {
                ghost = 
				(Instantiate (prefab, getRandomSpawnPoint ().position, Quaternion.identity) as GameObject).GetComponent<GhostBehaviour> ();
            } else {
                ghost = 
				(Instantiate (rarePrefab, getRandomSpawnPoint ().position, Quaternion.identity) as GameObject).GetComponent<GhostBehaviour> ();
            }
            if (Time.time - timeOfLastSpawn >= delay) {
            SoundManager.Instance.playSfx(ghost.soundAppear);
            timeOfLastSpawn = Time.time;
            }
        }

        ghost.target = target;
        ghost.targetOffset = targetOffset;
        // For example, base 0.4 and increment 0.05 give the tenth ghost (9 already spawned) a
        // speed of 0.85, capped at topSpeed.
        ghost.speed = Mathf.Clamp (objectBaseSpeed + objectsSpawnedThisRound * objectSpeedIncrement, 0, topSpeed);

        spawnedObjects.Add (ghost);
        objectsSpawnedThisRound++;

        // Only the first tapLabelOverFirst ghosts of a round show a tap label.
        if (objectsSpawnedThisRound <= selectedConfig.tapLabelOverFirst) {
            ghost.enableTapLabel = true;
        } else {
            ghost.enableTapLabel = false;
        }

        EventManager.TriggerGhostSpawned (new EventManagerArgs{sender = ghost.gameObject});
    }

    public void DisableColliderAllSpawnedObjects ()
    {
        foreach (GhostBehaviour ghost in spawnedObjects) {

            // Ghosts already destroyed compare equal to null in Unity and are skipped.
            if (ghost != null) {
                ghost.collider.enabled = false;
            }


        }
    }

    public void KillAllSpawnedObjects ()
    {
        foreach (GhostBehaviour ghost in spawnedObjects) {
            if (ghost != null) {
                ghost.Die (true);
            }
        }
        // Dying ghosts are not awaited; the list is emptied at once so a new round starts with no
        // entries.
        spawnedObjects.Clear ();
        
    }
}
