/// <summary>
/// The kind of addon. The addons file stores it as an int.
/// </summary>
public enum AddonCategory
{
	Hat
}
