using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the three cacti of the shell game: unfolds and folds them, shows which one hides the pet,
/// shuffles them for the selected SwapDifficulty (each swap moves two cacti past each other along
/// arcs with their SplineMovers), raises OnStopSwapping when the shuffle ends and answers Select.
/// Each cactus's currentPosition in the scene (0 left, 1 centre, 2 right) is its home slot.
/// </summary>
public class CactusNavigation : MonoBehaviour
{
	public CactusGameBehaviour[] cactuses;

	// One per round type; CactusController indexes it with its difficulty series.
	//  > rate : seconds between two swaps, speed : path length per second, duration : seconds of shuffle
	public SwapDifficulty[] SwapConfigs;
	public SwapDifficulty selectedConfig;

	// Seconds the fold-up lasts before the side cacti are put away.
	public float exitTime = 1f;

	protected Vector3[] slots;
	protected int[] homeSlots;
	protected Spline[] paths;
	protected bool swapping;

	void Awake()
	{
		slots = new Vector3[cactuses.Length];
		homeSlots = new int[cactuses.Length];
		paths = new Spline[cactuses.Length];
		for (int i = 0; i < cactuses.Length; i++)
		{
			homeSlots[i] = cactuses[i].currentPosition;
			slots[homeSlots[i]] = cactuses[i].transform.position;
			// Each cactus gets its own path, rebuilt for every swap (world space, so at the origin).
			paths[i] = new GameObject(cactuses[i].name + " SwapPath").AddComponent<Spline>();
			paths[i].m_type = Spline.SplineType.Once;
		}
	}

	#region Enter / exit
	void ResetCactus(int i)
	{
		cactuses[i].mover.started = false;
		cactuses[i].transform.position = slots[homeSlots[i]];
		cactuses[i].currentPosition = homeSlots[i];
	}

	/// <summary>
	/// Back home, and only the centre cactus stays in the world.
	/// </summary>
	public void DisableAllButCenterOneInmediate()
	{
		for (int i = 0; i < cactuses.Length; i++)
		{
			ResetCactus(i);
			cactuses[i].gameObject.SetActive(homeSlots[i] == 1);
		}
	}

	public void EnableAll()
	{
		CancelInvoke("DisableAllButCenterOneInmediate");
		for (int i = 0; i < cactuses.Length; i++)
		{
			ResetCactus(i);
			cactuses[i].gameObject.SetActive(true);
		}
	}

	public void EnterAll()
	{
		foreach (CactusGameBehaviour cactus in cactuses)
			cactus.Enter();
	}

	public void ExitAll()
	{
		foreach (CactusGameBehaviour cactus in cactuses)
			cactus.Exit();
		Invoke("DisableAllButCenterOneInmediate", exitTime);
	}
	#endregion

	#region Show / hide / select
	/// <summary>
	/// A random cactus takes the pet, and all of them turn to the front.
	/// </summary>
	public void Show()
	{
		int hidden = Random.Range(0, cactuses.Length);
		for (int i = 0; i < cactuses.Length; i++)
		{
			cactuses[i].SetAsHere(i == hidden);
			cactuses[i].Show();
		}
	}

	public void Hide()
	{
		foreach (CactusGameBehaviour cactus in cactuses)
			cactus.Hide();
	}

	/// <summary>
	/// Whether the picked cactus hides the pet; a wrong one laughs and the right one shows itself.
	/// </summary>
	public bool Select(CactusGameBehaviour cactus)
	{
		if (cactus.SelectThis())
			return true;

		cactus.Laugh();
		foreach (CactusGameBehaviour other in cactuses)
		{
			if (other.IsThis)
				other.Show();
		}
		return false;
	}
	#endregion

	#region Swapping
	public void StartSwapping(SwapDifficulty config)
	{
		selectedConfig = config;
		swapping = true;
		StartCoroutine(Swapping());
	}

	/// <summary>
	/// Ends a shuffle still running (cacti stop where they are) and raises OnStopSwapping.
	/// </summary>
	public void StopSwapping()
	{
		if (!swapping)
			return;
		StopAllCoroutines();
		EndSwapping();
	}

	IEnumerator Swapping()
	{
		float elapsed = 0;
		while (elapsed < selectedConfig.duration)
		{
			// Two different cacti trade places: one passes in front, the other behind.
			int a = Random.Range(0, cactuses.Length);
			int b = (a + Random.Range(1, cactuses.Length)) % cactuses.Length;
			int slotA = cactuses[a].currentPosition;
			int slotB = cactuses[b].currentPosition;
			MoveTo(a, slotB, 1f);
			MoveTo(b, slotA, -1f);

			// Each cactus takes its new position when its mover reports the end of the path.
			while (cactuses[a].currentPosition == -1 || cactuses[b].currentPosition == -1)
			{
				elapsed += Time.deltaTime;
				yield return null;
			}
			StopMover(a);
			StopMover(b);

			yield return new WaitForSeconds(selectedConfig.rate);
			elapsed += selectedConfig.rate;
		}
		EndSwapping();
	}

	void MoveTo(int i, int slot, float side)
	{
		CactusGameBehaviour cactus = cactuses[i];
		Vector3 from = cactus.transform.position;
		Vector3 to = slots[slot];
		Vector3 middle = (from + to) * 0.5f + transform.forward * side * (to - from).magnitude * 0.5f;

		Spline path = paths[i];
		path.m_points.Clear();
		path.m_points.Add(new Spline.SplinePoint(from, Vector3.zero, Vector3.zero, Spline.SplinePointType.Smooth));
		path.m_points.Add(new Spline.SplinePoint(middle, Vector3.zero, Vector3.zero, Spline.SplinePointType.Smooth));
		path.m_points.Add(new Spline.SplinePoint(to, Vector3.zero, Vector3.zero, Spline.SplinePointType.Smooth));
		path.BuildSegments();

		cactus.UpdateState(slot);
		cactus.mover.spl = path;
		cactus.mover.ResetPosition();
		cactus.mover.speed = selectedConfig.speed;
		cactus.mover.started = true;
		cactus.EmitDust();
	}

	void StopMover(int i)
	{
		cactuses[i].mover.started = false;
		cactuses[i].StopDust();
	}

	void EndSwapping()
	{
		swapping = false;
		for (int i = 0; i < cactuses.Length; i++)
			StopMover(i);
		EventManager.TriggerOnStopSwapping();
	}
	#endregion
}
