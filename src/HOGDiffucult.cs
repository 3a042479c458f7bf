/// <summary>
/// Difficulty of a hidden-object level. Its number is the index into each HOGObject's
/// PossiblePoints (0 Easy, 1 Medium, 2 Hard).
/// </summary>
public enum HOGDiffucult
{
	Easy,
	Medium,
	Hard
}
