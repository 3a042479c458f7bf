using System;
using UnityEngine;

/// <summary>
/// One camera mode of a level (LevelConfig.configs), copied into CameraController when applied.
/// </summary>
[Serializable]
public class CameraControllerConfig
{
	public bool allowDrag;
	public BoxCollider moveArea;
	public float sensitivity = 1f;
	public float smoothSpeed = 10f;
	public float speedDamp = 0.01f;
}
