/*
 * Defines two shapes of one addon: DataAddon, a plain field record, and Addon, a component with
 * the same fields that caches its own transform and game object in Awake.
 */
using UnityEngine;

using Newtonsoft.Json;

public class DataAddon
{
	public string 				addonName;
	public string 				prefabName;

	public AddonPosition		position;
	public AddonCategory		category;

	// Constructor
	public DataAddon()
	{ }

}

public class Addon : MonoBehaviour
{
	public string 				addonName;
	public string 				prefabName;
	
	public AddonPosition		position;
	public AddonCategory		category;
	
	public Transform 			myTransform;
	public GameObject 			myGameObject;
	
	void Awake()
	{
		myTransform = transform;
		myGameObject = gameObject;
	}
}
