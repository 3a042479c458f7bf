/*
 * Spawns walking ghosts onto spawn points that move along two splines. Awake hooks mission events,
 * and each mission start sets the spawn rate and ghost cap. It first builds six spawn points and
 * hooks the minigame events, but only if the mission index has reached StartMissionIndex. A
 * repeating Spawn call then adds one ghost at a random free spawn point while under the cap.
 * Entering a minigame hides the ghosts and halts the spawn movers; exiting resumes them.
 */
using UnityEngine;
using System.Collections.Generic;

public class WalkerGhostsManager : MonoBehaviour {
	
	public GameObject[] splines;
	public string phantom1Path;
	public string SpawnPath;

	public List<GameObject> phantoms;
	public List<GhostSpawnManager> spawns;

	public int maxNumberOfGhosts;
	protected bool enableSpawns = true;
	private int actualNumberOfGhosts = 0;
	
	public float firstSpawn = 5;
	public float spawnRate = 10;	
	public List<int> ghostBusterMissions;

	private bool inGhostMission = false;
	public bool debugMode;

	public int StartMissionIndex = 1;


	void Awake () {

		inGhostMission = false;

		Singleton<MissionManager>.Instance.OnMissionStarted    += HandleOnMissionStarted;
		Singleton<MissionManager>.Instance.OnMissionAccomplished += HandleOnMissionAccomplished;
	}

	/// <summary>
	/// When the mission check fails, nothing is created and spawns stays empty, so the next mission
	/// start runs this again.
	/// </summary>
	void Initialize () {

		if (ActivateByMission ()) {


			CreateSpawns ();
			
			actualNumberOfGhosts = 0;
			
			EventManager.OnEnterMinigame += HandleOnEnterMinigame;
			EventManager.OnExitMinigame += HandleOnExitMinigame;
		} else
			Debug.Log("CANCEL WALKER GHOSTS: WORLD" + Singleton<GameManager>.Instance.actualScene.worldIndex + " MISSION INDEX " + Singleton<MissionManager>.Instance.CurrentMissionIndex);
	}

	void HandleOnMissionStarted (Mission obj)
	{
		if (IsSpecialMission(obj)) {
			// Special missions spawn every 5 seconds with up to 6 ghosts; all other missions spawn
			// every 45 seconds with up to 3.
			ChangeSpawnRate(5,6);
		}else {
			
			ChangeSpawnRate(45,3);
		}
	}

	void ChangeSpawnRate(float _newSpawnRate,int _maxGhosts) {

		if (spawns.Count == 0)
			Initialize ();

		spawnRate = _newSpawnRate;
		// The cap cannot exceed the number of spawn points. With six spawns, 6 stays 6; with none,
		// it becomes 0 and Spawn always returns early.
		maxNumberOfGhosts = Mathf.Clamp(_maxGhosts,0,spawns.Count);
		// Cancelling first keeps repeated mission starts from stacking schedules; the first spawn
		// comes firstSpawn seconds later.
		CancelInvoke("Spawn");
		InvokeRepeating("Spawn", firstSpawn, spawnRate);
	}

	void HandleOnMissionAccomplished (MissionEventArgs obj)
	{
		ActivateByMission ();
	}
	
	/// <summary>
	/// Returns true only when obj.Index is in ghostBusterMissions, and stores the result in
	/// inGhostMission.
	/// </summary>
	bool IsSpecialMission (Mission obj)
	{
		for(int i = 0; i < ghostBusterMissions.Count; i++) {
			if (ghostBusterMissions[i] == obj.Index) {
				inGhostMission = true;
				break;
			}
			inGhostMission = false;
		}
		return inGhostMission;
	}

	/// <summary>
	/// Besides returning the result, this enables or disables the component.
	/// </summary>
	bool ActivateByMission () {
		bool result = false;
		if (Singleton<MissionManager>.Instance != null) {
			if (Singleton<MissionManager>.Instance.CurrentMissionIndex >= StartMissionIndex) {
				result = true;
			} else {
				result = false;
			}
		} else
			result = false;
		enabled = result;

		return result;
	}

	void HandleOnExitMinigame (EventManagerArgs obj)
	{
		enableSpawns = true;
		foreach (GameObject phantom in phantoms) {
			if(phantom != null)
				phantom.GetComponent<GhostWalker>().Resume();
		}
		foreach(GhostSpawnManager spawn in spawns) {
			spawn.GetComponent<SplineMover>().speed = 1;
		}
	}

	void HandleOnEnterMinigame (EventManagerArgs obj)
	{
		enableSpawns = false;
		foreach (GameObject phantom in phantoms) {
			if(phantom != null)
				phantom.GetComponent<GhostWalker>().Hide();
		}
		foreach(GhostSpawnManager spawn in spawns) {
			spawn.GetComponent<SplineMover>().speed = 0;
		}
	}

	void Spawn(){

		if (enableSpawns) { // no puede haber spawns en el juego

			// Destroyed ghosts compare equal to null and are dropped. With a cap of 3 and one of
			// three ghosts destroyed, two remain and a new one may spawn.
			CleanList();
			
			if(phantoms.Count >= maxNumberOfGhosts) { // La lista de fantasmas llego al limite
				return;
			}
			
			GhostSpawnManager spawnPoint = TryToGetFreeGhostSpawn();
			
			if( spawnPoint != null ) {  //Hay un spawn point libre
				Debug.Log("we got free spawn point");
				GameObject newGhost = (Instantiate(Resources.Load(phantom1Path) as GameObject)) as GameObject;
				newGhost.SetActive(true);
				AssignGhostToSpawnPoint(newGhost,spawnPoint);
				phantoms.Add(newGhost); // lo agregamos en la lista de fantasmas
			}
		}
	}

	void AssignGhostToSpawnPoint (GameObject ghost, GhostSpawnManager spawnPoint)
	{	
		Debug.Log("Assign new ghost to " + spawnPoint.name);
		SplineMover splineMover = ghost.GetComponent<SplineMover>();
		splineMover.spl = spawnPoint.GetComponent<SplineMover>().spl;
		// The ghost takes the spawn point's spline and current position, so it appears where that
		// point is now.
		splineMover.position = spawnPoint.GetComponent<SplineMover>().position;
		spawnPoint.ghost = ghost;
	}

	GhostSpawnManager TryToGetFreeGhostSpawn ()
	{
		// Shuffles a copy so the order of spawns is kept; returns null when every point holds a
		// ghost.
		List<GhostSpawnManager> ramdomList = SelbevelUtils.Instance.ShuffleList (new List<GhostSpawnManager>(spawns));
		foreach(GhostSpawnManager spawn in ramdomList) {
			if (spawn.ghost == null){
				return spawn;
			}
		}

		return null;
	}

	void CleanList(){
		phantoms.RemoveAll(item => item == null);
	}

	void CreateSpawns()
	{
		for (var i = 0; i < 6; i++)
		{
			GameObject spawn = (Instantiate(Resources.Load(SpawnPath) as GameObject)) as GameObject;
			spawn.name = spawn.name + " " + i;
			SplineMover snMoveRef = spawn.GetComponent<SplineMover>();
			// Even indices use splines[0] and odd ones splines[1], each 25 further along. For
			// example, i = 3 gives splines[1] at 75.
			snMoveRef.spl = splines[i % 2 == 0 ? 0 : 1].GetComponent<Spline>();
			snMoveRef.position = 25 * i;
			spawns.Add(spawn.GetComponent<GhostSpawnManager>());

		}
	}

	void OnDestroy() {
		EventManager.OnEnterMinigame -= HandleOnEnterMinigame;
		EventManager.OnExitMinigame -= HandleOnExitMinigame;
		if (Singleton<MissionManager>.Instance != null) {
			Singleton<MissionManager>.Instance.OnMissionStarted    -= HandleOnMissionStarted;
			Singleton<MissionManager>.Instance.OnMissionAccomplished -= HandleOnMissionAccomplished;
		}

		CancelInvoke("Spawn");
	}
}
