/// <summary>
/// The kind of touch on the pet (mission targets and pet animations). Missions may store it as
/// an int, so keep the order.
/// </summary>
public enum InputType
{
	tap,
	multiTap,
	drag,
	swipe,
	swipeUp,
	swipeDown,
	swipeLeft,
	swipeRight
}
