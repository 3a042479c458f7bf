using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs a hidden-object level. At start it places the level's objects on the points of the
/// difficulty (the required ones and then random others, up to the difficulty's count) and lists
/// them on HOGControllerUI. A tap on a listed object finds it: it leaves the list, glows and fades.
/// When the last one has faded, the win panel shows and the world the level belongs to loads.
/// Taps on nothing count as misses; too many in a row bring the penalization screen for a while.
/// </summary>
public class HOGLevelController : MonoBehaviour
{
	private static HOGLevelController _instance;
	public static HOGLevelController Instance { get { return _instance; } }

	public List<HOGObject> sceneObjects;				//every findable object of the scene
	public int[] objectsForDifficult = {5, 7, 9};		//how many to find, by difficulty
	public int missesForPenalization = 3;				//taps on nothing in a row
	public float penalizationTime = 5f;
	public float endTime = 3f;							//win panel time before going back
	public float exitTime = 0.5f;						//lets the back button hide first
	public string musicPath;

	[HideInInspector]
	public int currentPositionsForDifficult;			//index into HOGObject.PossiblePoints

	private HOGState state;
	private List<HOGObject> toFind = new List<HOGObject>();	//placed and not found, in list order
	private int total;
	private int fading;								//found, still glowing or fading
	private int misses;

	//-------------------------------------------------------------------
	void Awake()
	{
		_instance = this;
		currentPositionsForDifficult = (int)LoadData.HOG_DIFFICULT;
	}

	void Start()
	{
		PlaceObjects();
		HOGControllerUI.Instance.ShowList(toFind);
		HOGControllerUI.Instance.SetProgress(0f);

		if(!string.IsNullOrEmpty(musicPath))
			SoundManager.Instance.playMusic(musicPath);

		// Touches may still be off from the world's menu.
		InputManager.Instance.EnableTouches(true);
		InputManager.Instance.Tap += HandleTap;
		state = HOGState.Playing;
	}

	void OnDestroy()
	{
		if(InputManager.Instance != null)
			InputManager.Instance.Tap -= HandleTap;
		if(_instance == this)
			_instance = null;
	}

	//-------------------------------------------------------------------
	void PlaceObjects()
	{
		int count = objectsForDifficult[currentPositionsForDifficult];
		List<HOGObject> others = new List<HOGObject>();

		foreach(HOGObject o in sceneObjects)
		{
			if(o.IsAlwaysRequired) Place(o);
			else others.Add(o);
		}
		while(toFind.Count < count && others.Count > 0)
		{
			int i = Random.Range(0, others.Count);
			Place(others[i]);
			others.RemoveAt(i);
		}
		foreach(HOGObject o in others)
			o.Enable(false);

		total = toFind.Count;
	}

	void Place(HOGObject o)
	{
		o.Positionate();
		// Positionate leaves it unplaced when another object already sits on its point
		if(o.isActive)
		{
			toFind.Add(o);
			o.touchEnded += HandleTouchEnded;
		}
		else o.Enable(false);
	}

	//-------------------------------------------------------------------
	void HandleTap(InputEventArgs args)
	{
		if(state != HOGState.Playing) return;

		// Only the listed objects (the first ones, a list slot each) can be found.
		HOGObject o = args.gesture.Selection != null ? args.gesture.Selection.GetComponent<HOGObject>() : null;
		int slot = o != null ? toFind.IndexOf(o) : -1;
		if(slot < 0 || slot >= HOGControllerUI.Instance.listSlots.Length)
		{
			misses++;
			if(misses >= missesForPenalization) Penalize();
			return;
		}
		misses = 0;

		Camera cam = Camera.main;
		float depth = Vector3.Dot(o.transform.position - cam.transform.position, cam.transform.forward);
		o.Touched(HOGControllerUI.Instance.SlotWorldPosition(slot, depth));

		toFind.Remove(o);
		fading++;
		HOGControllerUI.Instance.ShowList(toFind);
		HOGControllerUI.Instance.SetProgress((float)(total - toFind.Count) / total);
		if(toFind.Count == 0)
			state = HOGState.Finished;
	}

	void HandleTouchEnded(HOGObject o)
	{
		o.Hide();
		fading--;
		if(state == HOGState.Finished && fading == 0)
		{
			HOGControllerUI.Instance.ShowWin();
			Invoke("LoadWorld", endTime);
		}
	}

	//-------------------------------------------------------------------
	void Penalize()
	{
		misses = 0;
		state = HOGState.Penalized;
		HOGControllerUI.Instance.ShowPenalization(true);
		Invoke("EndPenalization", penalizationTime);
	}

	void EndPenalization()
	{
		HOGControllerUI.Instance.ShowPenalization(false);
		if(state == HOGState.Penalized)
			state = HOGState.Playing;
	}

	//-------------------------------------------------------------------
	/// <summary>
	/// Leaves the level (the back button): the world loads after exitTime.
	/// </summary>
	public void Exit()
	{
		if(state == HOGState.Exit) return;
		state = HOGState.Exit;
		CancelInvoke();
		Invoke("LoadWorld", exitTime);
	}

	// HOGs 1 and 2 belong to world 1, 3 and 4 to world 2 (GameManager sets worldIndex)
	void LoadWorld()
	{
		state = HOGState.Exit;
		if(Singleton<GameManager>.Instance.actualScene.worldIndex == 2)
			Singleton<GameManager>.Instance.LoadSceneName("Selbevel_Doo_WildWest");
		else
			Singleton<GameManager>.Instance.LoadSceneName("Selbevel_Doo_Enviroment_3");
	}
}
