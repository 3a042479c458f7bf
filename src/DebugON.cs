/*
 * Logging and debug-draw calls that do nothing, since every method body is empty; isDebugBuild is
 * a public static flag that nothing here reads.
 */
using UnityEngine;

public class DebugON {

	public static bool isDebugBuild = true;

	public static void Log(object log)
	{
	}
	
	public static void LogError(object log)
	{
	}
	
	public static void LogError(object log, object log2)
	{
	}
	
	public static void LogWarning(object log)
	{
	}
	
	public static void LogWarning(object log, object log2)
	{
	}
	
	public static void DrawRay(Vector3 v, Vector3 v1, Color c)
	{
	}
	
	public static void DrawRay(Vector3 v, Vector3 v1, Color c, float f)
	{
	}
	
	public static void DrawLine(Vector3 v, Vector3 v1, Color c)
	{
	}
	
	public static void DrawLine(Vector3 v, Vector3 v1, Color c, float f)
	{
	}
}
