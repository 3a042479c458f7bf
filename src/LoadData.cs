/// <summary>
/// Values carried across a scene load. UIHOGMenuController sets the difficulty before loading a
/// hidden-object scene, and HOGLevelController reads it there.
/// </summary>
public static class LoadData
{
	// Easy until the HOG menu sets it (a HOG loaded from a portal keeps it)
	public static HOGDiffucult HOG_DIFFICULT = HOGDiffucult.Easy;
}
