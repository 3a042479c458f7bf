using UnityEngine;

/// <summary>
/// A WhackAGhost ghost: flies from its spawn point toward the target (the pet) at the speed the
/// Spawner gives it. Taps take a life each and the last one kills it; a ghost that reaches the pet
/// raises OnGhostTouchSelbevel and stays there.
/// </summary>
public class GhostBehaviour : MonoBehaviour
{
	public GameObject target;
	public Vector3 targetOffset;
	public float speed;
	public bool enableTapLabel;
	public AudioClip soundAppear;

	// Hint shown over the first ghosts of a round (a child object).
	public GameObject tapLabel;
	public AnimatorController animController;
	// Distance to the target that counts as touching the pet.
	public float touchDistance = 0.3f;
	// Seconds the death lasts after the last tap.
	public float dieTime = 0.5f;

	protected int lifeCount = 1;
	protected bool stopped;
	protected bool dying;

	void Start()
	{
		if (tapLabel != null)
			tapLabel.SetActive(enableTapLabel);
	}

	void OnEnable()
	{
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

	public void SetLifeCount(int count)
	{
		lifeCount = count;
	}

	void Update()
	{
		if (stopped || dying || target == null)
			return;

		Vector3 destination = target.transform.position + targetOffset;
		if (Vector3.Distance(transform.position, destination) > touchDistance)
		{
			transform.LookAt(destination);
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
		else
		{
			// Touching the pet ends the round; the ghost waits there.
			stopped = true;
			EventManager.TriggerOnGhostTouchSelbevel(new EventManagerArgs() { sender = gameObject });
		}
	}

	void HandleTap(InputEventArgs obj)
	{
		if (obj.gesture.Selection != gameObject || dying || stopped)
			return;

		DestroyTapLabel();
		lifeCount--;
		if (lifeCount <= 0)
			Die(false);
	}

	/// <summary>
	/// Freezes the ghost where it is (gameover).
	/// </summary>
	public void Stop()
	{
		stopped = true;
	}

	public void DestroyTapLabel()
	{
		if (tapLabel != null)
			Destroy(tapLabel);
	}

	/// <summary>
	/// killAll (end of round) removes the ghost at once; otherwise it plays its death first. The
	/// Spawner keeps killed ghosts in its list, so this is also called on destroyed ones.
	/// </summary>
	public void Die(bool killAll)
	{
		if (this == null || dying)
			return;
		dying = true;
		collider.enabled = false;
		DestroyTapLabel();

		if (killAll)
		{
			Destroy(gameObject);
			return;
		}
		if (animController != null)
			animController.DoAnimation("Die", "Dead");
		Destroy(gameObject, dieTime);
	}
}
