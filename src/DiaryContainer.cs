/// <summary>
/// Plain fields for one diary entry, where widgetType picks between Portada and Clue.
/// </summary>
public class DiaryContainer
{
	public string Title;
	public int World;
	public string SubTitle;
	public string Description;
	public string Sprite;
	public int MissionUnlock;
	public WidgetType widgetType;

	public enum WidgetType
	{
		Portada,
		Clue
	}
}
