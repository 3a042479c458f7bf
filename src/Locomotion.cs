using UnityEngine;

/// <summary>
/// Feeds the Animator's locomotion blend: Speed and Direction (degrees, signed).
/// </summary>
public class Locomotion
{
	private Animator animator;

	public Locomotion(Animator _animator)
	{
		animator = _animator;
	}

	public void Do(float speed, float direction)
	{
		animator.SetFloat("Speed", speed);
		animator.SetFloat("Direction", direction);
	}
}
