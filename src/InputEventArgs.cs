/// <summary>
/// A FingerGestures gesture on the world (tap or drag): Selection, Position, State...
/// </summary>
public class InputEventArgs
{
	public Gesture gesture;

	public InputEventArgs(Gesture _gesture)
	{
		gesture = _gesture;
	}
}
