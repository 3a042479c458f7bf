using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A rival ghost of the FindingSelbevel game. It waits, flies to a random hideout that is still
/// closed and opens it (OnOpenHideOut with itself as finder), then looks for the next one. When the
/// hideout it flies to is the pet's, it raises OnGhostGoingToOpenHideout watchTime seconds before it
/// gets there, so the camera turns to watch it catch him.
/// </summary>
public class GhostFinderBehaviour : MonoBehaviour
{
	public float speed = 2f;
	// Seconds before each search, at the start and after each hideout.
	public float waitBeforeSearch = 4f;
	// Where the ghost stops, from the hideout's position.
	public Vector3 hideoutOffset = new Vector3(0, 1f, -1f);
	// Seconds of flight left when the camera turns to watch it catch the pet: its zoom's 3 s.
	public float watchTime = 3f;

	protected HideoutManager[] hideouts;
	protected HideoutManager target;
	protected float waitTime;
	// OnGhostGoingToOpenHideout raised for the current target.
	protected bool watched;
	// Still until ResumeGhost.
	protected bool stopped = true;

	public void SetHideouts(HideoutManager[] _hideouts)
	{
		hideouts = _hideouts;
		waitTime = waitBeforeSearch;
	}

	public void StopGhost()
	{
		stopped = true;
	}

	public void ResumeGhost()
	{
		stopped = false;
	}

	void Update()
	{
		if (stopped || hideouts == null)
			return;

		if (target == null)
		{
			waitTime -= Time.deltaTime;
			if (waitTime <= 0)
				ChooseHideout();
			return;
		}

		// Opened meanwhile by the player or by another ghost.
		if (target.IsDown)
		{
			target = null;
			return;
		}

		Vector3 destination = target.transform.position + hideoutOffset;
		if (target.IsHere && !watched && Vector3.Distance(transform.position, destination) <= speed * watchTime)
		{
			watched = true;
			EventManager.TriggerOnGhostGoingToOpenHideout(new FindingEventManagerArgs() { sender = gameObject, finder = gameObject, hideout = target.transform });
		}
		transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		if (Vector3.Distance(transform.position, destination) < 0.01f)
			OpenHideout();
	}

	/// <summary>
	/// Picks a random closed hideout that no other ghost is heading to (a set-up hideout has its
	/// collider on) and locks it.
	/// </summary>
	void ChooseHideout()
	{
		List<HideoutManager> free = new List<HideoutManager>();
		foreach (HideoutManager hm in hideouts)
		{
			if (hm != null && !hm.IsDown && !hm.IsLocked && hm.boxCollider.enabled)
				free.Add(hm);
		}
		if (free.Count == 0)
		{
			waitTime = waitBeforeSearch;
			return;
		}

		target = free[Random.Range(0, free.Count)];
		target.LockSearchHere();
		watched = false;
	}

	void OpenHideout()
	{
		HideoutManager hm = target;
		target = null;
		waitTime = waitBeforeSearch;
		hm.UnLock();
		EventManager.TriggerOnOpenHideOut(new FindingEventManagerArgs() { sender = hm.gameObject, finder = gameObject, hideout = hm.transform });
	}
}
