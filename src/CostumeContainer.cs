/// <summary>
/// Plain field record for a costume entry; it does no validation.
/// </summary>
public class CostumeContainer
{
	public string Title;
	public int World;
	public string Image;
	public string Gesture;
	public string CardTitle;
	public int MissionUnlock;
}
