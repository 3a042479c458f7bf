/*
 * Plays its configured animation clip whenever a mine explosion event is raised. It subscribes in
 * Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class VultureAnimatorController : EnvironmentActorController 
{
	public override void Awake()
	{
		EventManager.OnMineExplosion += HandleOnMineExplosion;
		
		base.Awake();
	}
	
	void HandleOnMineExplosion (ShakeEventArgs obj)
	{
		if(animationClip != null)
		{
			DoAnimation(AnimationTrigger, animationClip.name);	
		}
	}
	
	public override void OnDestroy()
	{
		EventManager.OnMineExplosion -= HandleOnMineExplosion;
		base.OnDestroy();
	}
}
