/// <summary>
/// The body zone a TouchCharacter mission targets; Arms, Legs, Hands (and Head) also stand for
/// both of their zones. Missions may store it as an int, so keep the order.
/// </summary>
public enum TouchZoneCollider
{
	Global,
	Chest,
	Head,
	Back,
	Left_Arm,
	Right_Arm,
	Left_Hand,
	Right_Hand,
	Left_Leg,
	Right_Leg,
	HeadFront,
	HeadRear,
	Arms,
	Legs,
	Hands
}
