/// <summary>
/// World touches were turned on or off (InputManager.EnableTouches).
/// </summary>
public class TouchesEnabledEventArgs
{
	public bool enabled;

	public TouchesEnabledEventArgs(bool _enabled)
	{
		enabled = _enabled;
	}
}
