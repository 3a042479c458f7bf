/// <summary>
/// What a tutorial step does.
/// </summary>
public enum TutorialEventType
{
	ArrayMessage,
	Cinematic,
	HidePrefab,
	ShowPrefab,
	Unmask,
	Board,
	Illustration
}
