using UnityEngine;

/// <summary>
/// A barrel rolling from the launcher toward the pet. Low barrels must be jumped, high ones ducked
/// under, and TNT tapped before it arrives. Raises OnBarrelMiddle as it passes the launcher's
/// barrelDetector, OnBarrelHitSelbevel when it reaches a pet that did not dodge it, and
/// OnTNTSpawned / OnTNTDied for TNT.
/// </summary>
public class BarrelBehaviour : MonoBehaviour
{
	public enum BarrelType
	{
		Low,
		High,
		TNT
	}

	public BarrelType myType;
	// How far before the pet's position the barrel counts as arriving.
	public float hitDistance = 0.5f;
	// Seconds an animated death (Die with a trigger) lasts before the barrel goes.
	public float dieTime = 0.5f;
	public Animator myAnimator;

	// The pet's clips that dodge each type; TNT can't be dodged.
	static readonly string[] jumpAnimations = { "Barriles - Salto", "Barriles - Salto 0", "Barriles - Salto 1" };
	static readonly string[] duckAnimations = { "Barriles - Agacharse" };

	protected BarrelConfig config;
	protected Vector3 direction;
	protected bool passedMiddle;
	protected bool reachedPet;
	protected bool isDying;

	void Awake()
	{
		if (myAnimator == null)
			myAnimator = GetComponent<Animator>();
	}

	void Start()
	{
		if (myType == BarrelType.TNT)
			EventManager.TriggerOnTNTSpawned(new EventManagerArgs() { sender = gameObject });
	}

	void OnEnable()
	{
		// Only TNT is tapped.
		if (myType == BarrelType.TNT)
			InputManager.Instance.Tap += HandleTap;
	}

	void OnDisable()
	{
		Unsubscriber();
	}

	void OnDestroy()
	{
		Unsubscriber();
	}

	void Unsubscriber()
	{
		if (InputManager.Instance != null)
			InputManager.Instance.Tap -= HandleTap;
	}

	/// <summary>
	/// Called by the launcher right after it instantiates the barrel at its origin.
	/// </summary>
	public void Configure(BarrelConfig cfg, Vector3 _direction)
	{
		config = cfg;
		direction = _direction;
		transform.position += Vector3.up * cfg.height;
	}

	void Update()
	{
		if (config == null || isDying)
			return;

		transform.position += direction * config.speed * Time.deltaTime;

		// Distances are measured along the rolling direction, so a barrel "passes" a point when it
		// gets level with it.
		GameObject detector = BarrelLauncher.Instance.barrelDetector;
		if (!passedMiddle && detector != null && detector.activeInHierarchy && Passed(detector.transform.position, 0))
		{
			passedMiddle = true;
			EventManager.TriggerOnBarrelMiddle(new EventManagerArgs() { sender = gameObject });
		}

		if (!reachedPet && Passed(SelbevelCollidersReference.Instance.myTransform.position, hitDistance))
		{
			reachedPet = true;
			if (!IsDodged())
			{
				EventManager.TriggerOnBarrelHitSelbevel(new EventManagerArgs() { sender = gameObject });
				if (myType == BarrelType.TNT)
					Die("Explode");
			}
		}

		// Past the end of its path the barrel is gone.
		if (!isDying && Passed(BarrelLauncher.Instance.targetPos.position, 0))
			Die(string.Empty);
	}

	bool Passed(Vector3 point, float margin)
	{
		return Vector3.Dot(transform.position - point, direction) >= -margin;
	}

	/// <summary>
	/// Whether the pet is in the jump (low barrel) or duck (high barrel) animation as it arrives.
	/// </summary>
	bool IsDodged()
	{
		string[] dodges = null;
		if (myType == BarrelType.Low)
			dodges = jumpAnimations;
		else if (myType == BarrelType.High)
			dodges = duckAnimations;
		if (dodges == null)
			return false;

		foreach (string anim in dodges)
		{
			if (SelbevelCollidersReference.Instance.animController.isInState(anim, 0))
				return true;
		}
		return false;
	}

	void HandleTap(InputEventArgs obj)
	{
		if (obj.gesture.Selection != gameObject || isDying)
			return;
		Die("Explode");
	}

	/// <summary>
	/// trigger is the Animator trigger played before the barrel goes; empty removes it at once.
	/// </summary>
	public void Die(string trigger)
	{
		if (isDying)
			return;
		isDying = true;
		if (collider != null)
			collider.enabled = false;

		if (myType == BarrelType.TNT)
			EventManager.TriggerOnTNTDied(new EventManagerArgs() { sender = gameObject });

		if (!string.IsNullOrEmpty(trigger) && myAnimator != null)
		{
			myAnimator.SetTrigger(trigger);
			Destroy(gameObject, dieTime);
		}
		else
			Destroy(gameObject);
	}
}
