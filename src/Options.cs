/// <summary>
/// Localization keys of the options menus (used through ToString()).
/// </summary>
public enum Options
{
	Option_Yes,
	Option_No,
	Option_MuteSounds,
	Option_MuteMusic,
	Option_Language,
	Option_Reset
}
