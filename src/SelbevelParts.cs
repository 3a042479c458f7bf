/// <summary>
/// The parts of the pet's body, for touch animations and camera zooms.
/// </summary>
public enum SelbevelParts
{
	Nothing,
	Global,
	Head,
	HeadFront,
	HeadRear,
	Neck,
	Chest,
	Back,
	FrontQuad,
	RearQuad,
	LeftArm,
	RightArm,
	LeftHand,
	RightHand,
	LeftLeg,
	RightLeg,
	LeftFoot,
	RightFoot
}
