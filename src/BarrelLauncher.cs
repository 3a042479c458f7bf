/*
 * Spawns barrels at a fixed origin on a repeating timer while launching is on, and keeps a list of
 * the barrels it spawned. StartLaunching picks a difficulty from the game settings or the mission
 * index, copies its spawn chances, and starts a chain of LaunchBarrel coroutines. Each link in the
 * chain schedules the next and then spawns one barrel. Each barrel gets a random prefab and a
 * random configuration, and it is aimed at targetPos. StopLaunching ends the chain at its next
 * wake-up, and DestroyAll removes every barrel still listed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BarrelLauncher : MonoBehaviour {
	
	private static BarrelLauncher _instance;
	
	public GameObject prefab;
	public GameObject prefab2;
	public GameObject prefab3;
	public Transform originPos;
	public Transform targetPos;
	protected Vector3 direction;
	public GameObject barrelDetector;
	/// <summary>
	/// Indexed 0, 1 and 2 for Easy, Normal and Hard, so it needs at least three entries.
	/// </summary>
	public LauncherDifficulty[] difficulties;
	protected LauncherDifficulty currentDifficulty;
	
	[Header("Configurations")]
	public BarrelConfig[] configs;
	[Tooltip("High Movement (you have to bend down)")]
	public BarrelConfig[] configsHigh;
	
	[Tooltip ("Prefab2 spawn probability")]
	[Range(0.0f, 1.0f)]
	public float p2Probability;
	[Range(0.0f, 1.0f)]
	[Tooltip ("Prefab3 spawn probability")]
	public float p3Probability;
	
	public List<BarrelBehaviour> barrels;

	protected bool isLaunching;
	protected bool firstBarrel = true;
	private float initTimeFromNow;

	private static object _lock = new object();
	/// <summary>
	/// Looks up the scene's BarrelLauncher once and caches it. If more than one exists, it returns
	/// whichever FindObjectOfType found. If none is found by type, it falls back to the object
	/// named "BarrelLauncher".
	/// </summary>
	public static BarrelLauncher Instance
	{
		get
		{
			lock (_lock)
			{
				if(_instance==null){
					_instance = (BarrelLauncher)FindObjectOfType(typeof(BarrelLauncher));
					
					if (FindObjectsOfType(typeof(BarrelLauncher)).Length > 1)
						return _instance;
					
					if(_instance==null)
					{
						GameObject obj = GameObject.Find("BarrelLauncher");
						_instance = obj.GetComponent<BarrelLauncher>();
					}
				}
				
				return _instance;
				
			}
		}
	}
	
	public bool IsLaunching{
		get{
			return isLaunching;
		}
	}
	
	private void Awake(){
		barrels = new List<BarrelBehaviour>();
	}

	// Use this for initialization
	void Start () {
		// Unit vector from origin to target, handed to every barrel's Configure.
		direction = (targetPos.position - originPos.position).normalized;
			
	}
	
	void Update(){
		if(barrels.Count>0)
			CleanList();
	}
	
	void OnDestroy(){
		StopLaunching();
	}
	
	void OnDisable(){
		StopLaunching();
	}
	
	/// <summary>
	/// Normal is the default, so any value other than Easy, Normal or Hard, such as None, maps to
	/// difficulties[1].
	/// </summary>
	private void ChangeDifficulty(MiniGamesDifficulty difficulty){
		currentDifficulty = difficulties[1];
		if (difficulty == MiniGamesDifficulty.Easy)
			currentDifficulty = difficulties[0];
		if (difficulty == MiniGamesDifficulty.Normal)
			currentDifficulty = difficulties[1];
		if (difficulty == MiniGamesDifficulty.Hard)
			currentDifficulty = difficulties[2];
	}

	/// <summary>
	/// A difficulty set on GameManager wins. Otherwise, in world 1, index 29 gives Easy, 30 to 70
	/// give Normal, and 71 gives Hard. Every other world gets Normal.
	/// </summary>
	public MiniGamesDifficulty getBarrelsDifficultyByMissionIndex(int missionIndex){
		if (Singleton<GameManager>.Instance.CurrentDifficult != MiniGamesDifficulty.None)
			return Singleton<GameManager>.Instance.CurrentDifficult;
		if(Singleton<GameManager>.Instance.actualScene.worldIndex==1){
			if(missionIndex<30)
				return MiniGamesDifficulty.Easy;
			else if(missionIndex>=30 && missionIndex<=70)
				return MiniGamesDifficulty.Normal;
			else
				return MiniGamesDifficulty.Hard;
		}
		return MiniGamesDifficulty.Normal;
	}

	public void StartLaunching(float _initTimeFromNow){
		ChangeDifficulty(getBarrelsDifficultyByMissionIndex(Singleton<MissionManager>.Instance.CurrentMissionIndex));
		p2Probability = currentDifficulty.p2Probability;
		p3Probability = currentDifficulty.p3Probability;
		StartLaunching(_initTimeFromNow, currentDifficulty.spawnRate);
	}
	
	/// <summary>
	/// Resets firstBarrel so the first spawn waits initTimeFromNow instead of the random spawn
	/// interval.
	/// </summary>
	private void StartLaunching(float _initTimeFromNow, float rate){
		isLaunching = true;
		firstBarrel = true;
		initTimeFromNow = _initTimeFromNow;
		StartCoroutine(LaunchBarrel());
		barrelDetector.SetActive(true);
	}
	
	public void StopLaunching(){
		barrelDetector.SetActive(false);
		isLaunching = false;
	}
	
	private GameObject getRandomPrefab()
	{
		// Yields a value from 0 to 1.
		float rand = Random.Range(0f,1000f)/1000.0f; // float entre 0.0f y 1.0f
		// p3 is checked first, so with p3=0.1 and p2=0.3, a roll of 0.05 gives prefab3 and a roll
		// of 0.2 gives prefab2. That makes prefab2's real chance p2−p3 whenever p2 exceeds p3.
		if(p3Probability>rand)
			return prefab3;
		if(p2Probability>rand) 
			return prefab2;
		
		return prefab;
	}

	IEnumerator LaunchBarrel() 
	{
		if(firstBarrel)
		{
			yield return new WaitForSeconds(initTimeFromNow);
			firstBarrel = false;
		}else
			yield return new WaitForSeconds (Random.Range(currentDifficulty.spawnRate-0.5f,currentDifficulty.spawnRate+0.5f));
		
		// Checked after the wait, so a StopLaunching during the delay spawns nothing and ends the
		// chain.
		if(isLaunching)
		{
			// The next link is started before spawning, which keeps the timer running
			// independently of this barrel's setup.
			StartCoroutine(LaunchBarrel ());
			//Instantiate Barrel
			BarrelBehaviour barrel = ((GameObject)Instantiate(getRandomPrefab(), originPos.position, Quaternion.Euler(0,90,0))).GetComponent<BarrelBehaviour>();
			int random = 0;
			// Low and TNT barrels draw from configs, and every other type draws from configsHigh.
			// Only Low and high barrels raise spawn events.
			if (barrel.myType == BarrelBehaviour.BarrelType.Low || barrel.myType == BarrelBehaviour.BarrelType.TNT){
				//Configure it
				random = Random.Range(0, configs.Length);
				barrel.Configure(configs[random], direction);
				if (barrel.myType == BarrelBehaviour.BarrelType.Low)
					EventManager.TriggerOnSpawnLowBarrel(new EventManagerArgs() {sender = barrel.gameObject});
			} else {
				//Configure it
				random = Random.Range(0, configsHigh.Length);
				barrel.Configure(configsHigh[random], direction);
				EventManager.TriggerOnSpawnHighBarrel(new EventManagerArgs(){sender = barrel.gameObject});
			}
            

			//Rotate it
			barrel.transform.LookAt(targetPos);
			//Add it to list
			barrels.Add(barrel);
			// Appends the chosen configuration index to the barrel's name.
			barrel.name += random.ToString();
		}
	}
	
	/// <summary>
	/// Kills the barrels that still exist and then empties the list. If launching is still on, the
	/// chain keeps adding new ones.
	/// </summary>
	public void DestroyAll(){
		if(isLaunching)
			Debug.LogWarning("Destruyendo todos los objetos antes de haber parado de instanciarlos. Quizá prefieras parar la instanciación antes.");
		foreach(BarrelBehaviour barrel in barrels){
			if(barrel!=null)
				barrel.Die(string.Empty);
		}
		barrels.Clear();
	}
	
	private void CleanList(){
		for(int i = 0; i<barrels.Count; i++){
			if(barrels[i] == null)
				barrels.RemoveAt(i);
		}
	}
	
	
	
}
