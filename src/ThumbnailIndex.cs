using UnityEngine;

/// <summary>
/// The index, in the gallery's full list of photos, of the picture a thumbnail or opened screenshot shows.
/// </summary>
public class ThumbnailIndex : MonoBehaviour {

	public int index;
}
