/*
 * Keeps a singleton list of addon records that Awake reads from the Resources text asset at
 * Addons/addons. Each entry in that JSON array carries addonName, prefabName and integer position
 * and category values. CreateTestAddons only logs sample JSON in that shape and adds nothing to
 * the list. Add returns true without changing either list.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using Newtonsoft.Json;

public class AddonsManager : Singleton<AddonsManager>
{
	public List<DataAddon> 				Addons;

	public List<Addon> 					CurrentAddons;

	protected AddonsManager() { }

	void Awake()
	{
		CurrentAddons = new List<Addon>();

		Addons =  new List<DataAddon>();

		// Both lists must exist before this call, since LoadAddons appends to Addons; a second
		// call appends every entry again.
		LoadAddons();
	}

	public void CreateTestAddons(int numberOfAddons)
	{
		List<DataAddon> list = new List<DataAddon>();

		for(int i = 0; i < numberOfAddons; i++)
		{
			DataAddon data = new DataAddon();
			data.addonName = "addon_" + i;
			data.prefabName = "prefabName_" + i;

			data.position = AddonPosition.Head;
			data.category = AddonCategory.Hat;

			list.Add(data);
		}

		string json = JsonConvert.SerializeObject(list);

		Debug.Log(json);
	}

	public void LoadAddons()
	{
		TextAsset file = (TextAsset)Resources.Load("Addons/addons");

		IList lstOfAddons = JsonConvert.DeserializeObject<IList>(file.ToString());

		// Newtonsoft gives each entry as a JObject, whose values cast to string and int.
		foreach (Newtonsoft.Json.Linq.JObject dataDict in lstOfAddons)
		{
			DataAddon data = new DataAddon();

			data.addonName = (string)dataDict["addonName"];
			data.prefabName = (string)dataDict["prefabName"];
			// The integers are cast to the enums unchecked, so a number with no matching member is
			// stored as it is.
			data.position =  (AddonPosition)(int)dataDict["position"];
			data.category = (AddonCategory)(int)dataDict["category"];

			Addons.Add(data);
		}

		Debug.Log("Addons: " + Addons.Count);
	}

	public bool Add(DataAddon addon)
	{

		return true;
	}
}
