/*
 * Plays particle-effect prefabs loaded from Resources by name and keeps at most one pooled
 * ParticleSystem per name in a dictionary, so later requests move and replay that same instance
 * instead of instantiating again. The static Instance property finds or creates the manager, and
 * returns null while a scene load is in progress or once the application is quitting; EventManager
 * scene events and OnApplicationQuit set those flags. Each LaunchParticle overload follows one
 * pattern: on a cache miss it instantiates, parents, plays and records the system; on a hit it
 * repositions and replays it. The stop, emit, preload and destroy calls then act on the cached
 * entry with the same name key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Particle manager.
/// </summary>
public class ParticleManager : MonoBehaviour
{
	/// <summary>
	/// Set by the scene-load start event and cleared by the scene-loaded event; while it is set,
	/// Instance returns null, so callers during a load get no manager.
	/// </summary>
	private static bool loadingLevel;
	/// <summary>
	/// Latches true on quit and is never reset, so Instance returns null from then on.
	/// </summary>
	private static bool applicationIsQuitting = false;

	private static ParticleManager _instance;
	/// <summary>
	/// Maps the resource name passed to the launch methods to the one ParticleSystem kept for it;
	/// with inChildren this is the first system found in the prefab hierarchy, which can sit on a
	/// child rather than the root.
	/// </summary>
	private Dictionary<string, ParticleSystem> particlesCache;
	/// <summary>
	/// Prefix for Resources.Load paths; the key is appended directly, so the trailing slash is
	/// needed, e.g. "Prefabs/ParticlesPrefabs/" + "Smoke" loads "Prefabs/ParticlesPrefabs/Smoke".
	/// </summary>
	public string ParticlesFolderName = "Prefabs/ParticlesPrefabs/";
	/// <summary>
	/// Only the initial capacity of the dictionary; more names than this are still added.
	/// </summary>
	public int particlesPoolSize = 8;

	/// <summary>
	/// Initialises instance 
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static ParticleManager Instance
	{
		get
		{
			if (applicationIsQuitting)
				return null;

			if (loadingLevel)
			{
				Debug.Log("IS LOADING LEVEL");
				return null;
			}

			// Unity's overloaded check treats a destroyed manager as missing, so after destruction
			// the next access searches the scene again and, failing that, builds a new GameObject
			// carrying the component.
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(ParticleManager)) as ParticleManager;
				
				if (!_instance)
				{
					var obj = new GameObject();
					obj.name = "ParticleManager";
					_instance = obj.AddComponent(typeof(ParticleManager)) as ParticleManager;
				}

				// The handlers are static and only flip loadingLevel, and they are hooked whenever
				// the instance is resolved anew, so repeated hooks just set the same flag again.
				EventManager.OnSceneLoaded += HandleOnSceneLoaded;
				EventManager.OnStartLoadScene += HandleOnStartLoadScene;
			}

			return _instance;
		}
		set
		{

		}
	}

	private void Awake()
	{
		//singleton
		if (Instance != null && Instance != this)
		{
			Destroy(this.gameObject);
		}
		Instance = this;

		// The dictionary is created here, so a launch, stop or preload call that reaches this
		// component before its Awake finds it null.
		particlesCache = new Dictionary<string, ParticleSystem>(particlesPoolSize);
	}

	private static void HandleOnStartLoadScene(LoadEventArgs obj)
	{
		loadingLevel = true;
	}

	private static void HandleOnSceneLoaded(LoadEventArgs obj)
	{
		loadingLevel = false;
	}

	private void OnApplicationQuit()
	{
		applicationIsQuitting = true;
	}


    /// <summary>
    /// Launches the particle.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="inChildren">If set to <c>true</c> in children.</param>
	public void LaunchParticle(string name, bool inChildren = false)
	{
		// Without a position argument the instance is created at the world origin under the
		// manager, and a cache hit replays it wherever it currently is; nothing is returned.
		if (!particlesCache.ContainsKey(name))
		{
			Debug.Log("Launch particle: " + name);
			if (inChildren)
			{
				var particles = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), Vector3.zero, Quaternion.identity) as GameObject;
				particles.transform.parent = gameObject.transform;
				// GetComponentInChildren checks the root first and then its descendants, so this
				// plays and caches the first system found in the prefab hierarchy.
				particles.GetComponentInChildren<ParticleSystem>().Play();
				particlesCache.Add(name, particles.GetComponentInChildren<ParticleSystem>());
			}
			else
			{
				var particles = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), Vector3.zero, Quaternion.identity) as GameObject;
				particles.transform.parent = gameObject.transform;
				// The legacy particleSystem shortcut reads the ParticleSystem on the root object
				// only.
				particles.particleSystem.Play();
				particlesCache.Add(name, particles.particleSystem);
			}
		}
		else
		{
			var particle = particlesCache[name];
			particle.Play();
		}
	}

    /// <summary>
    /// Launches the particle.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="position">Position.</param>
    /// <param name="inChildren">If set to <c>true</c> in children.</param>
    /// <param name="cached">If set to <c>true</c> cached.</param>
	public GameObject LaunchParticle(string name, Vector3 position, bool inChildren = false, bool cached = true, string layer = "Default")
	{
		// Returns the instantiated root on a miss, the climbed-to prefab root on an inChildren
		// hit, and the system's own GameObject on a plain hit. With cached false, each miss
		// creates an untracked copy that the caller owns, and later calls miss again.
		if (inChildren)
		{
			if (!particlesCache.ContainsKey(name))
			{
				Debug.Log("LaunchParticle in position: " + position);
				var particles = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), position, Quaternion.identity) as GameObject;
				// The layer is set on the root GameObject only; child objects keep the layers they
				// have in the prefab.
				if (!string.IsNullOrEmpty(layer)) particles.layer = LayerMask.NameToLayer(layer);
				particles.transform.parent = gameObject.transform;
				particles.GetComponentInChildren<ParticleSystem>().Play();
				if (cached)
				{
					particlesCache.Add(name, particles.GetComponentInChildren<ParticleSystem>());
				}
				return particles;
			}
			else
			{
				var particle = particlesCache[name];
				if (!string.IsNullOrEmpty(layer)) particle.gameObject.layer =LayerMask.NameToLayer(layer);
				// The cached entry is a child system, so the whole effect is moved through its
				// prefab root rather than the child, which keeps the child's offset inside the
				// prefab.
				var trans = particle.transform.parent;
				// This climbs until a transform's name equals the key or the key with Unity's
				// "(Clone)" suffix; if none matches the loop reaches a null parent and
				// throws.
				while (trans.name != name && trans.name != name + "(Clone)")
				{
					trans = trans.parent;
				}
				trans.position = position;
				particle.Play();
				return trans.gameObject;
			}
		}
		else
		{
			if (!particlesCache.ContainsKey(name))
			{
				Debug.Log("LaunchParticle in position: " + position);
				var particles = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), position, Quaternion.identity) as GameObject;
				if (!string.IsNullOrEmpty(layer)) particles.layer = LayerMask.NameToLayer(layer);
				particles.transform.parent = gameObject.transform;
				particles.particleSystem.Play();
				if (cached)
				{
					particlesCache.Add(name, particles.particleSystem);
				}
				return particles;
			}
			else
			{
				var particle = particlesCache[name];
				if (!string.IsNullOrEmpty(layer)) particle.gameObject.layer = LayerMask.NameToLayer(layer);
				var trans = particle.transform;
				trans.position = position;
				particle.Play();
				return trans.gameObject;
			}
		}
	}

    /// <summary>
    /// Launches the particle.
    /// </summary>
    /// <returns>The particle.</returns>
    /// <param name="name">Name.</param>
    /// <param name="position">Position.</param>
    /// <param name="rotation">Rotation in euler angles</param>
    /// <param name="inChildren">If set to <c>true</c> in children.</param>
	public GameObject LaunchParticle(string name, Vector3 position, Vector3 rotation, bool inChildren = false)
	{
		// Same cache pattern as the position overload, with rotation given in Euler degrees and
		// converted by Quaternion.Euler; every miss is cached, and a hit returns the system's own
		// GameObject, which for inChildren is the child rather than the prefab root.
		if (inChildren)
		{
			if (!particlesCache.ContainsKey(name))
			{
				var particles = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), position, Quaternion.Euler(rotation)) as GameObject;
				particles.transform.parent = gameObject.transform;
				particles.GetComponentInChildren<ParticleSystem>().Play();
				particlesCache.Add(name, particles.GetComponentInChildren<ParticleSystem>());
				return particles;
			}
			else
			{
                var particle = particlesCache[name];
                var trans = particle.transform.parent;
                while (trans.name != name && trans.name != name + "(Clone)")
                {
                    trans = trans.parent;
                }
				trans.position = position;
				trans.rotation = Quaternion.Euler(rotation);
				particle.Play();
				return particle.gameObject;
			}
		}
		else
		{
			if (!particlesCache.ContainsKey(name))
			{
				var particles = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), position, Quaternion.Euler(rotation)) as GameObject;
				particles.transform.parent = gameObject.transform;
				particles.particleSystem.Play();
				particlesCache.Add(name, particles.particleSystem);
				return particles;
			}
			else
			{
				var particle = particlesCache[name];
				var trans = particle.transform;
				trans.position = position;
				trans.rotation = Quaternion.Euler(rotation);
				particle.Play();
				return particle.gameObject;
			}
		}
	}

    /// <summary>
    /// Launches the particle.
    /// </summary>
    /// <returns>The particle.</returns>
    /// <param name="name">Name.</param>
    /// <param name="position">Position.</param>
    /// <param name="rotation">Rotation quaternion.</param>
    /// <param name="inChildren">If set to <c>true</c> in children.</param>
	private GameObject LaunchParticle(string name, Vector3 position, Quaternion rotation, bool inChildren = false)
	{
		// Mirrors the Euler overload but uses the quaternion as given; being private, it can be
		// called only from within this class.
		if (inChildren)
		{
			if (!particlesCache.ContainsKey(name))
			{
				var particles = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), position, rotation) as GameObject;
				particles.transform.parent = gameObject.transform;
				particles.GetComponentInChildren<ParticleSystem>().Play();
				particlesCache.Add(name, particles.GetComponentInChildren<ParticleSystem>());
				return particles;
			}
			else
			{
                var particle = particlesCache[name];
                var trans = particle.transform.parent;
                while (trans.name != name && trans.name != name + "(Clone)")
                {
                    trans = trans.parent;
                }
				trans.position = position;
				trans.rotation = rotation;
				particle.Play();
				return particle.gameObject;
			}
		}
		else
		{
			if (!particlesCache.ContainsKey(name))
			{
				var particles = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), position, rotation) as GameObject;
				particles.transform.parent = gameObject.transform;
				particles.particleSystem.Play();
				particlesCache.Add(name, particles.particleSystem);
				return particles;
			}
			else
			{
				var particle = particlesCache[name];
				var trans = particle.transform;
				trans.position = position;
				trans.rotation = rotation;
				particle.Play();
				return particle.gameObject;
			}
		}
	}

    /// <summary>
    /// Launches the particle.
    /// </summary>
    /// <returns>The particle.</returns>
    /// <param name="name">Name.</param>
    /// <param name="localPosition">Local position.</param>
    /// <param name="parent">Parent.</param>
    /// <param name="inChildren">If set to <c>true</c> in children.</param>
	public GameObject LaunchParticle(string name, Vector3 localPosition, Transform parent, bool inChildren = false)
	{
		// Places the effect relative to parent: the instance is reparented first and then given
		// localPosition, because assigning transform.parent keeps the world position and the value
		// passed to Instantiate is read as a world position. A hit moves the single pooled
		// instance under the new parent, taking it away from wherever it was last attached.
		if (inChildren)
		{
			if (!particlesCache.ContainsKey(name))
			{
				var particles = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), localPosition, Quaternion.identity) as GameObject;
				var trans = particles.transform;
				trans.parent = parent;
				trans.localPosition = localPosition;
				particles.GetComponentInChildren<ParticleSystem>().Play();
				particlesCache.Add(name, particles.GetComponentInChildren<ParticleSystem>());
				return particles;
			}
			else
			{
                var particle = particlesCache[name];
                var trans = particle.transform.parent;
                while (trans.name != name && trans.name != name + "(Clone)")
                {
                    trans = trans.parent;
                }
				trans.parent = parent;
				trans.localPosition = localPosition;
				particle.Play();
				return trans.gameObject;
			}
		}
		else
		{
			if (!particlesCache.ContainsKey(name))
			{
				var particles = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), localPosition, Quaternion.identity) as GameObject;
				var trans = particles.transform;
				trans.parent = parent;
				trans.localPosition = localPosition;
				particles.particleSystem.Play();
				particlesCache.Add(name, particles.particleSystem);
				return particles;
			}
			else
			{
				// If an earlier parent was destroyed, the pooled instance under it was destroyed
				// with it; Unity's == then reports the entry as null, so the entry is dropped and
				// the call recurses once, now taking the miss branch and instantiating afresh.
				if (particlesCache[name] == null)
				{
					particlesCache.Remove(name);
					return LaunchParticle(name, localPosition, parent, inChildren);
				}
				var particle = particlesCache[name];
				var trans = particle.transform;
				trans.parent = parent;
				trans.localPosition = localPosition;
				particle.Play();
				return trans.gameObject;
			}
		}
	}

    /// <summary>
    /// Launches the particle.
    /// </summary>
    /// <returns>The particle.</returns>
    /// <param name="name">Name.</param>
    /// <param name="localPosition">Local position.</param>
    /// <param name="localRotation">Local rotation.</param>
    /// <param name="parent">Parent.</param>
    /// <param name="inChildren">If set to <c>true</c> in children.</param>
	public ParticleSystem LaunchParticle(string name, Vector3 localPosition, Vector3 localRotation, Transform parent, bool inChildren = false)
	{
		// Like the parent overload, but it also sets localRotation and returns the playing
		// ParticleSystem instead of a GameObject. The prefab is instantiated at the origin because
		// its final pose comes from the local values applied after reparenting.
		ParticleSystem particle;
		
		if (inChildren)
		{
			if (!particlesCache.ContainsKey(name))
			{
				var particles = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), Vector3.zero, Quaternion.Euler(localRotation)) as GameObject;
				var trans = particles.transform;
				trans.parent = parent;
				trans.localPosition = localPosition;
				trans.localRotation = Quaternion.Euler(localRotation);
				particlesCache.Add(name, particles.GetComponentInChildren<ParticleSystem>());
				particles.GetComponentInChildren<ParticleSystem>().Play();
				particle = particles.GetComponentInChildren<ParticleSystem>();
			}
			else
			{
					var parprate = particlesCache[name];
                    var trans = parprate.transform.parent;
                    while (trans.name != name && trans.name != name + "(Clone)")
                    {
                        trans = trans.parent;
                    }
                    trans.parent = parent;
                    trans.localPosition = localPosition;
                    trans.localRotation = Quaternion.Euler(localRotation);
                    parprate.Play();
                    particle = parprate;
			}
		}
		else
		{
			if (!particlesCache.ContainsKey(name))
			{
				var particles = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), Vector3.zero, Quaternion.Euler(localRotation)) as GameObject;
				var trans = particles.transform;
				trans.parent = parent;
				trans.localPosition = localPosition;
				trans.localRotation = Quaternion.Euler(localRotation);
				particlesCache.Add(name, particles.particleSystem);
				particles.particleSystem.Play();
				particle = particles.particleSystem;
			}
			else
			{
				// A stale entry is handled inline here rather than by recursion: the destroyed
				// reference is removed before Add, so the key is free again.
				if (particlesCache[name] != null)
				{
					var prate = particlesCache[name];
					var trans = prate.transform;
					trans.parent = parent;
					trans.localPosition = localPosition;
					trans.localRotation = Quaternion.Euler(localRotation);
					prate.Play();
					particle = prate;
				}
				else
				{
					particlesCache.Remove(name);
					var particles = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), Vector3.zero, Quaternion.Euler(localRotation)) as GameObject;
					var trans = particles.transform;
					trans.parent = parent;
					trans.localPosition = localPosition;
					trans.localRotation = Quaternion.Euler(localRotation);
					particlesCache.Add(name, particles.particleSystem);
					particles.particleSystem.Play();
					particle = particles.particleSystem;
				}
			}
		}

		return particle;
	}

    /// <summary>
    /// Preloads the particle.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="localPosition">Local position.</param>
    /// <param name="localRotation">Local rotation.</param>
    /// <param name="parent">Parent.</param>
	public void PreloadParticle(string name, Vector3 localPosition, Vector3 localRotation, Transform parent)
	{
        // Acts only on names already cached: it moves the pooled instance under parent and calls
        // Clear to drop any live particles, without instantiating anything.
        if (particlesCache.ContainsKey(name))
        {
			var particle = particlesCache[name];
            var trans = particle.transform;
            trans.parent = parent;
            trans.localPosition = localPosition;
            trans.localRotation = Quaternion.Euler(localRotation);
            particlesCache[name].Clear();
        }
	}

    /// <summary>
    /// Preloads the particle.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="position">Position.</param>
    /// <param name="rotation">Rotation.</param>
	public void PreloadParticle(string name, Vector3 position, Vector3 rotation)
	{
        // Does not reparent; position and rotation are applied as local values relative to
        // whatever parent the cached instance currently has, which for instances left under the
        // manager is the manager's transform.
        if (particlesCache.ContainsKey(name))
        {
			var particle = particlesCache[name];
            var trans = particle.transform;
            trans.localPosition = position;
            trans.localRotation = Quaternion.Euler(rotation);
            particlesCache[name].Clear();
        }
	}

    /// <summary>
    /// Inits the particle and store it on particle cache.
    /// </summary>
    /// <returns>The particle.</returns>
    /// <param name="name">Name.</param>
	public IEnumerator InitParticle(string name)
	{
		// A coroutine, so it runs only when started with StartCoroutine. It plays a new instance
		// for half a second, then moves it to the origin, stops it and caches it; until the wait
		// ends ContainsKey is still false, so a launch for the same name in the meantime
		// instantiates its own copy.
		if (!particlesCache.ContainsKey(name))
		{
			var particle = Instantiate(Resources.Load<GameObject>(ParticlesFolderName + name), Vector3.zero, Quaternion.identity) as GameObject;
			var particleTransform = particle.transform;
			particleTransform.position = Camera.main.transform.position + Camera.main.transform.position;
			particle.particleSystem.Play();
			yield return new WaitForSeconds(0.5f);
			particleTransform.position = Vector3.zero;
			particle.particleSystem.Stop();
			particlesCache.Add(name, particle.particleSystem);
		}
	}

    /// <summary>
    /// Stops the emit.
    /// </summary>
    /// <param name="name">Name.</param>
	public void StopEmit(string name)
	{
        Debug.Log(name);
		// Turns emission off on the cached system and on every system under it, so no new
		// particles spawn while live ones run out; GetComponentsInChildren includes the cached
		// object itself.
		if (particlesCache.ContainsKey(name))
		{
			particlesCache[name].enableEmission = false;
			var particles = particlesCache[name].GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in particles)
			{
				particle.enableEmission = false;
			}
		}
	}
	
	/// <summary>
	/// Emit the specified name.
	/// </summary>
	/// <param name="name">Name.</param>
	public void Emit(string name)
	{
		// Re-enables emission on the same set of systems that StopEmit turns off; names not in the
		// cache are ignored.
		if (particlesCache.ContainsKey(name))
		{
			particlesCache[name].enableEmission = true;
			var particles = particlesCache[name].GetComponentsInChildren<ParticleSystem>();
			foreach (var particle in particles)
			{
				particle.enableEmission = true;
			}
		}
	}

    /// <summary>
    /// Stops the particle.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="timeToDestoyIfNotCached">Time to destoy if not cached.</param>
	public void StopParticle(string name, float timeToDestoyIfNotCached = 3f)
	{
		// A cached effect is stopped and cleared but kept for reuse. An uncached one is looked up
		// by its name or by the "(Clone)" form Instantiate gives copies; GameObject.Find sees only
		// active objects and returns a single match, which is stopped and destroyed after
		// timeToDestoyIfNotCached seconds, 3 by default.
		if (particlesCache.ContainsKey(name))
		{
			particlesCache[name].Stop();
			particlesCache[name].Clear();
		}
		else
		{
			var particle = GameObject.Find(name);
			if (particle == null)
				particle = GameObject.Find(name + "(Clone)");
			if (particle != null)
			{
				particle.GetComponent<ParticleSystem>().Stop();
				Destroy(particle, timeToDestoyIfNotCached);
			}
		}
	}

    /// <summary>
    /// Destroies the particle.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="destroyObject">If set to <c>true</c> destroy object.</param>
	public void DestroyParticle(string name, bool destroyObject = false)
	{
		// Logs every cached key with its object's name before acting.
		foreach(string key in particlesCache.Keys)
		{
			Debug.Log("key: " + key + " value: " + particlesCache[key].name);
		}
		
		// Strips the suffix Instantiate adds so an instance name maps back to its key, e.g.
		// "Smoke(Clone)" becomes "Smoke".
		name = name.Replace("(Clone)",  string.Empty);

		if (particlesCache.ContainsKey(name))
		{
			particlesCache[name].Stop();
			if (destroyObject)
			{
				Debug.Log("going to destroy " + particlesCache[name].gameObject.name);
				Destroy(particlesCache[name].gameObject);
				Debug.Log("DESTROYED PARTICLES "+ name);
			}
			// The entry is removed even when destroyObject is false, which leaves that instance in
			// the scene untracked; the next launch for the name instantiates a new one.
			particlesCache.Remove(name);
		}
	}
}
