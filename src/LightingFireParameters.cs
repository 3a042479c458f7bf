/*
 * Tunes the fire minigame: Launch copies one of the easy, normal or hard pairs into
 * currentDifficulty, the per-second progress drain, and into currentTime.
 */
using UnityEngine;

public class LightingFireParameters : AbstractMGParameters {
	#region TAPPING STATE VARIABLES
	[Range(0.0f, 1.0f)]
	//Itinial difficulty
	public float currentDifficulty = 0.1f;
	#endregion
	[Range(0.0f, 1.0f)]
	public float difficultyEasy = 0.1f;
	[Range(0.0f, 1.0f)]
	public float difficultyNormal = 0.2f;
	[Range(0.0f, 1.0f)]
	public float difficultyHard = 0.3f;

	//GAME TIME VARIABLES
	public float currentTime = 10.0f;
	public float easyTime = 45.0f;
	public float normalTime = 20.0f;
	public float hardTime = 15.0f;
}
