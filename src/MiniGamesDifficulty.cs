/// <summary>
/// Minigame difficulty. None, Default and Undefined are one value, "not set" (also
/// default(MiniGamesDifficulty)), under the names the minigames use.
/// </summary>
public enum MiniGamesDifficulty
{
	None = 0,
	Default = None,
	Undefined = None,
	Easy,
	Normal,
	Hard
}
