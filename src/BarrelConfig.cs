using UnityEngine;

/// <summary>
/// How one barrel rolls (BarrelLauncher.configs for low barrels and TNT, configsHigh for the high
/// ones the pet ducks under).
///  > speed : units per second along the launcher's direction
///  > height : lift above the launcher's origin
/// </summary>
[System.Serializable]
public class BarrelConfig
{
	public float speed = 5f;
	public float height;
}
