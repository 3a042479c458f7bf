using UnityEngine;

/// <summary>
/// Watches one animation on an AnimatorController, which updates it every frame and drops it once
/// markAsDestroy is set (when its check is done or its lifeSpan, in seconds, runs out).
/// Start: raises OnAnimationExecuted as soon as the animation plays (its start was already raised
/// by the caller), and is done.
/// End: raises OnAnimationEnded once the animation, having played, is no longer playing.
/// </summary>
public class AnimationStateChecker
{
	public enum ConditionToCheck
	{
		Start,
		End
	}

	public string animation;
	public ConditionToCheck Condition;
	public bool markAsDestroy;

	private AnimatorController owner;
	private float lifeSpan;
	private bool started;

	public AnimationStateChecker(string _animation, ConditionToCheck _condition, AnimatorController _owner, float _lifeSpan)
	{
		animation = _animation;
		Condition = _condition;
		owner = _owner;
		lifeSpan = _lifeSpan;
	}

	public void UpdateChecker()
	{
		if (markAsDestroy)
			return;

		lifeSpan -= Time.deltaTime;
		bool playing = owner != null && owner.isInState(animation);

		if (Condition == ConditionToCheck.Start)
		{
			if (playing)
			{
				markAsDestroy = true;
				EventManager.TriggerOnAnimationExecuted(new AnimationEventArgs() { sender = owner.gameObject, animationName = animation });
			}
		}
		else if (playing)
		{
			started = true;
		}
		else if (started)
		{
			markAsDestroy = true;
			EventManager.TriggerOnAnimationEnded(new AnimationEventArgs() { sender = owner.gameObject, animationName = animation });
		}

		if (lifeSpan <= 0)
			markAsDestroy = true;
	}
}
