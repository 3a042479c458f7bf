/// <summary>
/// What a mission asks for. Missions may store it as an int, so keep the order.
/// </summary>
public enum MissionType
{
	Anim,
	AnimationInPosition,
	Game,
	Movement,
	Photo,
	TouchCharacter,
	TouchEnvironment
}
