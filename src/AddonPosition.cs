/// <summary>
/// Where an addon is worn. The addons file stores it as an int.
/// </summary>
public enum AddonPosition
{
	Head
}
