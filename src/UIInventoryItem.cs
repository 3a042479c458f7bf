/*
 * When a drag ends, a ray is cast from the main camera through the mouse position. A hit collider
 * is reported to InputManager as the drop target, and then the normal release runs.
 */
using UnityEngine;

public class UIInventoryItem : UIDragDropItem
{	
	
	public GameObject prefab;
	
	
	
	protected override void OnDragDropRelease (GameObject surface)
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		
		if(Physics.Raycast(ray, out hit))
		{
			Debug.Log("Drop: " + hit.collider.gameObject.name);
			InputManager.Instance.UIOnDrop(new UIInputEventArgs(this.gameObject, hit.collider.gameObject, Vector2.zero));
		}
		
		base.OnDragDropRelease(surface);
	}
	
	
}
