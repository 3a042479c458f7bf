/*
 * Inspector settings for one swap difficulty level, with rate, speed and duration each kept within
 * a slider range.
 */
using UnityEngine;

[System.Serializable]
public class SwapDifficulty
{
	[Header("Swap Difficulty")]
	[Space(5)]
	public string name;

	[Space(5)]
	[Range(0,2)]
	public float rate;
	[Range(0,2000)]
	public float speed;
	[Range(0,20)]
	public float duration;
}
