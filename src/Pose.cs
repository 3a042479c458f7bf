/// <summary>
/// The pet's body pose.
/// </summary>
public enum Pose
{
	None,
	Sit,
	LieDown,
	StandUp,
	HighFive
}
