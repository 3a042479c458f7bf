using UnityEngine;

public static class GameObjectExtensions
{
	/// <summary>
	/// Index of go in objects, or -1 when it is not there.
	/// </summary>
	public static int IsInObjects(this GameObject go, GameObject[] objects)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			if (objects[i] == go)
				return i;
		}
		return -1;
	}
}
