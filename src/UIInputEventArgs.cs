using UnityEngine;

/// <summary>
/// An NGUI event forwarded by UIEventsLauncher:
///  > sender : the widget that got the event
///  > target : the object dropped on (drop only)
///  > dragDelta : the pointer's move (drag only)
/// </summary>
public class UIInputEventArgs
{
	public GameObject sender;
	public GameObject target;
	public Vector2 dragDelta;

	public UIInputEventArgs(GameObject _sender, GameObject _target = null, Vector2 _dragDelta = default(Vector2))
	{
		sender = _sender;
		target = _target;
		dragDelta = _dragDelta;
	}
}
