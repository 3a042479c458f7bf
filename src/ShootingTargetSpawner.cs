/*
 * Spawns shooting targets into free spawn points over a timed round. SpawnObjects picks a config
 * from the mission's difficulty, rebuilds the free-point list and spawns one target at once.
 * Update then spawns more at an interval that shrinks along a curve until the round's duration
 * ends. Each spawn chooses an enemy or a friend prefab by a second curve. freePoints is kept in
 * step with each point's Occupied flag: points leave it when occupied and return when their
 * target's destroyed event arrives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShootingTargetSpawner : MonoBehaviour
{


	#region Singleton
	
	static ShootingTargetSpawner _instance;
	static object _lock = new object();
	/// <summary>
	/// Finds the scene's spawner on first access; with several it returns the first found, and with
	/// none it reads the object named "ShootingTargetSpawner".
	/// </summary>
	public static ShootingTargetSpawner Instance{
		get{
			lock(_lock){
				
				if (_instance == null){
					_instance = (ShootingTargetSpawner)FindObjectOfType(typeof(ShootingTargetSpawner));
					if (FindObjectsOfType(typeof(ShootingTargetSpawner)).Length > 1){
						return _instance;
					}
					if (_instance == null){
						GameObject singleton = GameObject.Find("ShootingTargetSpawner");
						_instance = singleton.GetComponent<ShootingTargetSpawner>();
					}
				}
				return _instance;
			}
		}
	}
	#endregion

	protected int objectsSpawnedThisRound;


    [Space(10f)]
    [Range(0, 5)]
    public float objectBaseLifeTime = 2;
    [Range(0, 1)]
    [Tooltip("Next target life tim decremented every time someone is spawned")]
    public float objectLifeTimeDecrement = 0.05f;
    [Range(0, 5)]
    public float minTimeLife = 0.5f;

	[Space(10f)]
	[Header("Spawner Configuration")]
	[Space(5f)]
	public ShootingSpawnerConfig[] configs;
	public int configIndex;
	protected ShootingSpawnerConfig selectedConfig;
    public ShootingSpawnerConfig SelectedConfig { get { return selectedConfig; } }


    public List<ShootingTargetBehaviour> spawnedObjects;
	public List<ShootingSpawnPoint> freePoints;

    protected float currentTimeInSeconds;
    protected float currentTimeFromLastSpawn;

	protected bool isSpawning;
    public bool IsSpawning { get { return isSpawning; } }

    public bool TestMode;
    
    private bool uniqueSpawned;
    
    public MiniGamesDifficulty currenDifficulty;
	
	/// <summary>
	/// Maps Easy to configs[1], Normal to configs[0] and Hard to configs[2]; any other value leaves
	/// selectedConfig as it was.
	/// </summary>
	private void ChangeDifficulty(MiniGamesDifficulty difficulty)
    {
		currenDifficulty = difficulty;
        if (difficulty == MiniGamesDifficulty.Easy)
        {
            selectedConfig = configs[1];
        }
        if (difficulty == MiniGamesDifficulty.Normal)
        {
            selectedConfig = configs[0];
        }
        if (difficulty == MiniGamesDifficulty.Hard)
        {
			selectedConfig = configs[2];
		}
    }

    /// <summary>
    /// A global non-Default difficulty wins. In world 2, missions below 30 are Easy, 30 to 49 are
    /// Normal and 50 and up are Hard; other worlds are Normal.
    /// </summary>
    private MiniGamesDifficulty getShootingDifficultyByMissionIndex(int missionIndex)
    {
    	if (GameManager.Instance.CurrentDifficult != MiniGamesDifficulty.Default){
			return GameManager.Instance.CurrentDifficult;
		}

		if (GameManager.Instance.actualScene.worldIndex == 2){
			if (missionIndex < 30)
			{
				return MiniGamesDifficulty.Easy;
			}else if (missionIndex >= 30 && missionIndex <= 49)
			{
				return MiniGamesDifficulty.Normal;
			}else{
				return MiniGamesDifficulty.Hard;
			}
		}else{
			return MiniGamesDifficulty.Normal;
		}
		
	}

	void Awake ()
	{
		spawnedObjects = new List<ShootingTargetBehaviour>();
	}

	private void InitializeFreePoints(ShootingSpawnerConfig _config)
	{
		// Built from the config's points, skipping any still occupied from an earlier round.
		freePoints = new List<ShootingSpawnPoint>();
		foreach (var shootingSpawnPoint in _config.shootingSpawnPoints)
		{
			if (!shootingSpawnPoint.Occupied)
			{
				freePoints.Add(shootingSpawnPoint);
			}
		}
	}

	private void OccupyPoint(ShootingTargetBehaviour target, ShootingSpawnPoint point)
	{
        if (point.Occupied)
        {
            Debug.LogError("ShootingSpawnPoint "+point.name+" is already occupied");
            return;
        }

		point.OccupyPoint(target);
		// A point that is occupied but missing from freePoints is only logged; it is still
		// occupied.
		if (freePoints.Contains(point))
		{
			freePoints.Remove(point);
		}else{
			Debug.LogError("Transform " + point.name + " ya ocupado de antes");
		}
	}

    private void FreePoint(ShootingSpawnPoint point)
    {
        if (point == null)
        {
            Debug.LogError("ShootingSpawnPoint is null ");
            return;
        }

        point.FreePoint();
        // Adds the point back only once, so a second free for the same point is logged and not
        // duplicated.
        if (!freePoints.Contains(point))
        {
            freePoints.Add(point);
        }
        else
        {
            Debug.LogError("Transform " + point.name + " ya liberado de antes");
        }
    }
	
    void Start()
    {
        if (TestMode)
        {
            // In test mode the inspector's configIndex chooses the config and spawning starts at
            // once.
            selectedConfig = configs[configIndex];
            SpawnObjects(selectedConfig.spawnRateBase);
        }
        EventManager.OnTargetDestroyed += HandleOnTargetDestroyed;
        
    }
    void OnDestroy()
    {
        EventManager.OnTargetDestroyed -= HandleOnTargetDestroyed;
    }

    void HandleOnTargetDestroyed(EventManagerArgs obj)
    {
		// The point is found through the destroyed target's parent, which OccupyPoint set to the
		// point's pivot.
		FreePoint(obj.sender.transform.parent.GetComponent<ShootingSpawnPoint>());
	}

	public void SpawnObjects()
	{
        ChangeDifficulty(getShootingDifficultyByMissionIndex(MissionManager.Instance.CurrentMissionIndex));
        SpawnObjects(selectedConfig.spawnRateBase);
	}
	
	public void SpawnObjects(float _spawnRate)
	{
		InitializeFreePoints(selectedConfig);
	    // The given rate is written back as the config's base rate, which Update reads for the
	    // interval.
	    selectedConfig.spawnRateBase = _spawnRate;
		currentTimeInSeconds = 0;
	    currentTimeFromLastSpawn = 0;
		objectsSpawnedThisRound = 0;
	    isSpawning = true;

        uniqueSpawned = false; 
	
        // The first target appears at once; Update spawns the rest.
        SpawnObject();
	}
	
	public void StopSpawning()
	{
	    isSpawning = false;
	}
    
    void Update ()
    {
        if (isSpawning)
        {
            currentTimeInSeconds += Time.deltaTime;
            if (currentTimeInSeconds >= selectedConfig.durationTimeInSeconds)
            {
                StopSpawning();
            }else if (currentTimeFromLastSpawn >= (selectedConfig.spawnRateBase - ((selectedConfig.spawnRateAddedByTime.Evaluate(currentTimeInSeconds / selectedConfig.durationTimeInSeconds) * selectedConfig.spawnRateBase))))
            {
                currentTimeFromLastSpawn = 0;
                SpawnObject();
            }else{
                currentTimeFromLastSpawn += Time.deltaTime;
            }
        }
    }
    
    private ShootingSpawnPoint getRandomSpawnPoint()
    {
		if (freePoints.Count == 0)
			return null;
        // The integer Range excludes its upper bound, so any free index can come back. This
        // returns null when every point is taken.
        return freePoints[((int) UnityEngine.Random.Range(0, freePoints.Count))];
    }
    
    private void SpawnObject()
    {
        var randomPoint = getRandomSpawnPoint();
        
        if (randomPoint == null)
            return;

        ShootingTargetBehaviour spawnedObject;
        // Logic to determine which object to spawn
        int random = UnityEngine.Random.Range(0, 100);

        // if is not time for friends yet!
        if (random > selectedConfig.rareProbabilityByTime.Evaluate(currentTimeInSeconds / selectedConfig.durationTimeInSeconds) * 100 )
        {
            spawnedObject =((GameObject)Instantiate(selectedConfig.enemiesPrefabs[UnityEngine.Random.Range(0, selectedConfig.enemiesPrefabs.Length)],
                                               randomPoint.pivot.position,
                                               randomPoint.pivot.rotation)).GetComponent<ShootingTargetBehaviour>();
        }
        else
        {
            spawnedObject = ((GameObject)Instantiate(selectedConfig.friendsPrefabs[UnityEngine.Random.Range(0, selectedConfig.friendsPrefabs.Length)],
                                               randomPoint.pivot.position,
                                               randomPoint.pivot.rotation)).GetComponent<ShootingTargetBehaviour>();
        }

        // Occupy point

        OccupyPoint(spawnedObject, randomPoint);
        

        spawnedObjects.Add(spawnedObject);

		objectsSpawnedThisRound++;

		// Only the first tapLabelOverFirst spawns of the round get the tap label; e.g. 3 labels
		// the first three.
		if (objectsSpawnedThisRound <= selectedConfig.tapLabelOverFirst)
		{
			spawnedObject.enableTapLabel = true;
		}else{
			spawnedObject.enableTapLabel = false;
		}
    }


	public void KillAllSpawnedObjects()
	{
		// Entries already destroyed compare null and are skipped. Each Kill has no player credit,
		// and its destroyed event frees the target's point.
		foreach (var spawnedObject in spawnedObjects)
		{
		    if (spawnedObject!=null) 
				spawnedObject.Kill();
		}
		spawnedObjects.Clear();
	}
}
