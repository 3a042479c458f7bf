/// <summary>
/// The minigame a Game mission needs. Missions may store it as an int, so keep the order.
/// </summary>
public enum GameType
{
	Cactus,
	Fire,
	Ghosts,
	Horseshoe,
	Lantern,
	Pump,
	Shooting,
	Barrels
}
