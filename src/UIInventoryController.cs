/*
 * Shows collected items as a horizontal row under a UIGrid and slides the panel in or out with its
 * tweens. Awake subscribes to input clicks and drops and to the static item events, and OnDestroy
 * removes those subscriptions. An added item instantiates its prefab under the grid and relays out
 * all grid children. A click on the object named ShowInventoryButton toggles the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInventoryController : MonoBehaviour {

	public bool isShowed;
	public UIGrid grid;
	public UIPanel scrollviewPanel;
	
	List<GameObject> items;
	
	UIWidget inventoryUI;

	// Use this for initialization
	void Awake () 
	{
		isShowed = false;
		InputManager.Instance.UIClick += HandleUIClick;
		InputManager.Instance.UIDrop += HandleUIDrop;
		EventManager.OnItemAdded += HandleOnItemAdded;
		EventManager.OnItemRemoved += HandleOnItemRemoved;
		inventoryUI = gameObject.GetComponent<UIWidget>();
		items = new List<GameObject>();
	}

	void OnDestroy ()
	{
		if (InputManager.Instance != null)
		{
			InputManager.Instance.UIClick -= HandleUIClick;
			InputManager.Instance.UIDrop -= HandleUIDrop;
		}
		EventManager.OnItemAdded -= HandleOnItemAdded;
		EventManager.OnItemRemoved -= HandleOnItemRemoved;
	}

	void HandleUIDrop (UIInputEventArgs obj)
	{
		Debug.Log("Drop over: " + obj.target + " from " + obj.sender);
	}
	
	void HandleUIClick (UIInputEventArgs obj)
	{
		if(obj.sender.name == "ShowInventoryButton")
		{
			ShowInventory();
		}
	}
	
	public void ShowInventory()
	{
		// The object is activated first so its tweens can play.
		gameObject.SetActive(true);
		
		foreach (var tween in gameObject.GetComponents<UITweener>()) 
		{
			// A shown panel plays its tweens backwards and a hidden one plays them forwards. The
			// flag is flipped only after all of them start.
			if(isShowed)
			{
				tween.PlayReverse();
			} else {
				tween.PlayForward();
			}
		}
		
		isShowed = !isShowed;
		
	}
	
	
	public void UpdateLayout()
	{
		
		Transform grillaChild = grid.transform;
		int itemAmount = grillaChild.childCount;
		
		// An empty grid returns here, since GetChild(0) would fail.
		if(itemAmount == 0)
		{
			return;
		}
		
		Transform child = grillaChild.GetChild(0);
		UIWidget vChildWidth = child.GetComponent<UIWidget>();		
		// Spacing is the first child's width. For example, a width of 100 places three children at
		// x 0, 100 and 200.
		int oMargin = vChildWidth.width;
		
		
		//Recalcular X
	
		for (int i = 0; i < itemAmount; i++) 
		{
				
			child = grillaChild.GetChild(i);
		
			child.transform.localPosition = new Vector3(i*oMargin, 0f, 0f);		
		}
		
	}

	public void AddItem(string prefabName)
	{
		
	}
	
	public void RemoveItem(int index)
	{
		
	}
	
	void HandleOnItemRemoved (InventoryEventArgs obj)
	{
		
	}
	

	void HandleOnItemAdded (InventoryEventArgs obj)
	{
		GameObject newPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/"+obj.item.PrefabName));
		
		// Assigning the parent keeps the world transform, so local position and scale are reset
		// afterwards.
		newPrefab.transform.parent = grid.transform;
		newPrefab.transform.localPosition = Vector3.zero;
		newPrefab.transform.localScale = Vector3.one;
		
		items.Add(newPrefab);
		
		UpdateLayout();
	}
}
