/// <summary>
/// A FingerGestures finger event on the world (finger down), with its Selection.
/// </summary>
public class InputFingerEventArgs
{
	public FingerEvent fingerEvent;

	public InputFingerEventArgs(FingerEvent _fingerEvent)
	{
		fingerEvent = _fingerEvent;
	}
}
