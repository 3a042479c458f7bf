using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Keeps mounds on free spawn spots, spawns them on a timer or at the start of listed missions, and
/// sends the pet to dig the tapped one; the dig animation's end removes the nearest mound and drops
/// snacks.
/// </summary>
public class ShovelModeManager : MonoBehaviour {
	
	private static ShovelModeManager _instance;
	
	private static object _lock = new object();
	
	// To spawn
	private GameObject objectToSpawn;
	
	// Missions that spawn a mound when they start
	public List<int> missionsWithMoundAtStart;
	
	//Menu
	private PetLevelMenuController menu;
	
	// All instantiated mounds
    public List<GameObject> mounds;
	
	// Max Simultaneously mound spawn on the scene
	public int maxMounds = 3;
	
	//Time between mounds instantiations
	public float timeBetweenMounds = 60;
	
	//Spawn Positions
	public List<Transform> possiblePositions;
	
	//Available Positions
	public List<Transform> availablePositions;
	
	//Mound Prefab
    public GameObject MoundPrefab;
	
	//Last Selected
	private GameObject lastSelectedMound;
	
	// Position to dig
	private Vector3 digPosition;
	
	public static ShovelModeManager Instance
	{
		get
		{
			lock (_lock)
			{
				if (_instance == null)
				{
					// Looks the instance up lazily; with more than one in the scene the first one
					// found is returned without the fallback below.
					_instance = (ShovelModeManager)FindObjectOfType(typeof(ShovelModeManager));

					if (FindObjectsOfType(typeof(ShovelModeManager)).Length > 1)
					{
						return _instance;
					}

					if (_instance == null)
					{
						// Fallback lookup by object name; if no object has that name this throws
						// before returning.
						GameObject singleton = GameObject.Find("PetLevelManager");

						_instance = singleton.GetComponent<ShovelModeManager>();
						
					}
				}

				return _instance;
			}
		}
	}
	
	
	void ResetShovel(){
		lastSelectedMound = null;
	}
	
	void Start()
	{
		
		 EventManager.OnAnimationEnded += HandleOnAnimationEnded;
		 InputManager.Instance.Tap += HandleTap;		
		 
		//Eventos
		EventManager.OnDestroyMound += HandleOnDestroyMound;
		EventManager.OnTryToSpawnMound += HandleOnTryToSpawnMound;
		Singleton<MissionManager>.Instance.OnMissionStarted += HandleOnMissionStarted;
		
	
		menu=GameObject.FindObjectOfType<PetLevelMenuController>();
		
		//Desactivar props
		foreach(GameObject g in mounds)
			g.SetActive(false);
		
		
		//Mensajes de error
		if(maxMounds > possiblePositions.Count) 
			Debug.LogError ("El maximo posible de objetos es mayor que el numero de posiciones disponibles");
				
		
		
		//Liberamos todo
		FreeAll();
		
        // The timer coroutine restarts itself forever, so it must be started only once per
        // manager.
        StartCoroutine(InstanceMoundsByTime(timeBetweenMounds)); 
		
		// Covers the mission that is already running when the scene loads, which no
		// OnMissionStarted event will report.
		if(missionsWithMoundAtStart.Contains(Singleton<MissionManager>.Instance.CurrentMissionIndex)){
			EventManager.TriggerOnTryToSpawnMound(null);
		}
		
	
	}
	
	//handle Evento OnMissionStarted
	void HandleOnMissionStarted (Mission obj)
	{
		if(missionsWithMoundAtStart.Contains(obj.Index)){
			EventManager.TriggerOnTryToSpawnMound(null);
		}
	}
	
	//handle Evento OnTryToSpawnMound
	void HandleOnTryToSpawnMound (EventManagerArgs obj)
	{
		if(moundInstantiationIsEnabled())
		InstanceMound();
	}
	
	//handle Evento OnDestroyMound
	void HandleOnDestroyMound (EventManagerArgs obj)
	{
		
		// A destroy event without a sender cannot be mapped to a mound, so it is ignored.
		if(obj.sender == null)
			return;
		
			//Obtengo el controlador del mound
			MoundController mc = obj.sender.GetComponent<MoundController>();
		
		//Borramos de lista el mound y en su caso liberamos posicion
		DeleteMound(mc);
		
		
			
	}
	
	//Liberar lista positions
	void FreeAll(){
		foreach (Transform t in possiblePositions)
			FreePosition(t);
	}
	
	//Ocupar un spot
	void OccupyPosition(Transform t){
		
		// Only spots from possiblePositions may be occupied; an unknown or already taken spot is
		// logged and left unchanged.
		if(!possiblePositions.Contains(t))
		{
			Debug.LogError("Lugar no contemplado");
			return;
		}
		
		if(!availablePositions.Contains(t))
		{
			Debug.LogError("Lugar ya ocupado o no contemplado");
			return;
		}
		
		availablePositions.Remove(t);
			
	}
	
	void FreePosition(Transform t){
		if(!possiblePositions.Contains(t))
		{
			Debug.LogError("Lugar no contemplado");
			return;
		}
		
		// Freeing a spot twice would add it twice and let two mounds share it, so repeats are
		// logged and skipped.
		if(availablePositions.Contains(t))
		{
			Debug.LogError("Lugar ya liberado previamente");
			return;
		}
		
		availablePositions.Add(t);
		
	}
	
	//Return one available Transform
	Transform getRandomAvailablePosition(){
		
		// Returns null when every spot is taken.
		if(availablePositions.Count == 0)
			return null;
		
		return (availablePositions[UnityEngine.Random.Range (0,availablePositions.Count)]);
		
	}
	
	//Check if there is room to ocuppy a new position
	bool OccupyRandomPosition(out Transform t){
		
		//Si no hay posiciones devolver false
		t = getRandomAvailablePosition();
		
		//Si el numero de props en la escena supera el máximo permitido, devolver false
		if(mounds.Count >= maxMounds)
			return false;
		
		// The mound cap is checked before the null spot, but a spot is occupied only when both
		// checks pass.
		if(t == null)
			return false;
		
		
		//Ocupar posición
		OccupyPosition(t);
		
		//Devolver true
		return true;
		
	}
	
	//Se instacia un mu al invocar desde otros scripts
	public bool InstanceMound(){
		
			Transform position;
		
			if(OccupyRandomPosition(out position))
			{
			
			
			GameObject mound = Instantiate(MoundPrefab,position.position,Quaternion.identity) as GameObject;
				
			// Parenting to the spot is what lets DeleteMound free the right position later.
			mound.transform.parent = position;
			
			//Aparecemos el mound
			AppearThisMound(mound.GetComponent<MoundController>());
			
			//Añado a la lista de mounds 
			mounds.Add (mound);
			
			return true;
			
		}
		else
			return false;
	}
	
	//Delete mound de lista
	public void DeleteMound(MoundController mound){
		// Relies on the mound still being a child of its spawn spot.
		FreePosition (mound.transform.parent);
        mounds.Remove (mound.gameObject);
	}
	
	//Corrutina ciclo de generación de mòunds
    IEnumerator InstanceMoundsByTime(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
		
		if (moundInstantiationIsEnabled())
		{
            InstanceMound();
		}
		
		//Relanzar corrutina sin condicion
        StartCoroutine(InstanceMoundsByTime(waitTime));
		
    }
	
	
	//Analisis de eventos que no permitirían instanciar consistentemente un Mound
	private bool moundInstantiationIsEnabled()
	{
		
		if(SelbevelUtils.Instance.isEnvironmentLocked())
		{
			return false;
		}
		
		// In world 1 mounds stay off until mission 18.
		if (Singleton<GameManager>.Instance.actualScene.worldIndex==1 && Singleton<MissionManager>.Instance.CurrentMissionIndex<18)
			return false;
		
		
		return true;
	}
	
	
	//Analisis de handleTap
	private void HandleTap(InputEventArgs obj)
	{
		if (SelbevelUtils.Instance.isEnvironmentLocked())
		{
			return;
		}
		
		foreach(GameObject p in mounds)
		{
			//Si el gesto es de prop
			if(p.gameObject == obj.gesture.Selection)
			{
				lastSelectedMound = p;
				// Raycasts from 10 units above the mound so the destination lands on the navmesh
				// surface under it.
				SelbevelCollidersReference.Instance.agent.SetDestinationShovel(SelbevelUtils.Instance.RayCastToNavMesh(p.transform.position + Vector3.up*10), true);
				return;
			}
		}
		
		
		
	}
	
	private void AppearThisMound(MoundController m){
		
		if(m != null)
			m.Appear();
	}
	
	//APARECER MOUNDS
	private void AppearAllMounds(){
		foreach (GameObject g in mounds){
			g.SetActive(true);
			g.GetComponent<MoundController>().Appear();
		}
	}
	
	//DESAPARECER MOUNDS
	private void DisappearAllMounds(){
		foreach (GameObject g in mounds)

			g.GetComponent<MoundController>().Disappear();
	}
	
	//DESAPARECER UN MOUND
	private void DisappearThisMound(MoundController m){
		if(m != null && m.gameObject.activeSelf)
        {
            ParticleManager.Instance.LaunchParticle("Particle_Dig_Mound", m.transform.position, Vector3.zero, false);

            m.Disappear();
        }
			
	}
	
	void OnDisable()
	{
		EventManager.OnAnimationEnded -= HandleOnAnimationEnded;
	}
	
	void OnDestroy(){
		
	if (InputManager.Instance != null)
		{
		InputManager.Instance.Tap -= HandleTap;
			
		}
		
		EventManager.OnDestroyMound -= HandleOnDestroyMound;
		
		EventManager.OnTryToSpawnMound -= HandleOnTryToSpawnMound;
		
		EventManager.OnAnimationEnded -= HandleOnAnimationEnded;
		
	if (Singleton<MissionManager>.Instance != null)
		Singleton<MissionManager>.Instance.OnMissionStarted -= HandleOnMissionStarted;
		
	}
	
	//Posicion para lanzar la particula
	public void DigHere(Vector3 position){
		digPosition = position;
	}
	
	//Set a gameobjet to spawn spawn after playing dig animation in evet ontrydoingSomething
	public void SetObjectToDigDuringThisMission(GameObject _object){
		objectToSpawn = _object;
	}
	
	
	
	private void HandleOnAnimationEnded (AnimationEventArgs obj)
    {
        // Only the dig animation's end triggers the spawn, mound removal and snack drop.
        if (obj.animationName == "Mapa - Escarbando")
        {
			//Spawn de objeto configurado
			if(objectToSpawn != null){
				objectToSpawn.SetActive(true);
				objectToSpawn.transform.position = digPosition;
				// Cleared so the configured object appears only on the first dig after it was set.
				objectToSpawn = null;
			}
				
			//Disappear mound
			MoundController m = getCloserMoundToSelbevel();
			DisappearThisMound(m);
			
			// Drops 1 to 3 snacks; the integer Random.Range excludes the upper bound 4.
			EventManager.TriggerOnSetSnack(SelbevelCollidersReference.Instance.myTransform.position, UnityEngine.Random.Range(1,4), true);
			
			EventManager.TriggerOnDig();
			
		}
    }
	
	
	/// <summary>
	/// Picks the mound with the smallest squared distance to the pet, which skips the square root;
	/// null when no mounds exist.
	/// </summary>
	MoundController getCloserMoundToSelbevel(){
		
		if(mounds.Count == 0)
			return null;
		
		GameObject closerMound = mounds[0];
		
		float distance = float.MaxValue;
		float thisMoundDistance;
		
		foreach (GameObject g in mounds){
			thisMoundDistance = (SelbevelCollidersReference.Instance.myTransform.position - g.transform.position).sqrMagnitude;
			if(thisMoundDistance < distance) {
				distance = thisMoundDistance;
				closerMound = g;
			}
		}
		
		return closerMound.GetComponent<MoundController>();
		
	}

}
