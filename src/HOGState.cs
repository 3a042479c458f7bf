/// <summary>
/// The state of a hidden-object level (HOGLevelController's, HOGEventArgs).
/// </summary>
public enum HOGState
{
	Playing,	// listed objects can be tapped
	Penalized,	// too many taps on nothing: the penalization screen is up, taps are ignored
	Finished,	// every object found
	Exit		// leaving for the world
}
