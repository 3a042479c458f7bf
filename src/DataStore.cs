using UnityEngine;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// JSON persistence of T: one file "name.json" per name under Application.persistentDataPath.
/// </summary>
public static class DataStore<T>
{
	public static string GetPath(string name)
	{
		return Path.Combine(Application.persistentDataPath, name + ".json");
	}

	/// <summary>
	/// The saved data, or default(T) (null) when nothing is saved under that name.
	/// </summary>
	public static T Retrieve(string name)
	{
		string path = GetPath(name);
		if (!File.Exists(path))
			return default(T);
		return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
	}

	// Deserializes json text, e.g. a TextAsset from Resources
	public static T RetrieveDirecltyFormTextFile(string jsonText)
	{
		return JsonConvert.DeserializeObject<T>(jsonText);
	}

	//serialize data into the persistentData folder
	public static void Store(T data, string name)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(GetPath(name), JsonConvert.SerializeObject(data, Formatting.Indented));
	}

	// Overwrites what is saved under that name
	public static void Update(T data, string name)
	{
		Store(data, name);
	}
}
