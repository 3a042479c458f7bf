/*
 * Drives a reward chest's sounds and effects. Appear plays a sound and starts a looping
 * bounce-sound coroutine. OpenChest stops that loop, spawns an opening effect and raises the
 * open-chest event, and End raises the stop-touch event. The bouncing flag is the only link
 * between the loop and OpenChest.
 */
using UnityEngine;
using System.Collections;
using System;

public class RewardChestAnimatorController : AnimatorController {

    public ParticleSystem[] particles;
    public AudioClip appearSound;
    public AudioClip  openSound;

    public Vector2 TimeToBounce;

    public AudioClip bounceSound;
    protected bool bouncing = false;
    public float bouncingSoundDelay = 1.5f;

    private void Appear()
    {        
        SoundManager.Instance.playSfx(appearSound);
        bouncing = true;
        StartCoroutine(BounceSound());
    }

    private void OpenChest()
    {
		Debug.Log ("TriggerOnOpenChest");
		GameObject particle = ParticleManager.Instance.LaunchParticle("Particle_Open_Chest", Vector3.zero, this.transform);
        particle.transform.parent = null; 
        SoundManager.Instance.playSfx(openSound);        
        bouncing = false;
        EventManager.TriggerOnOpenChest();
    }

  	private void End()
	{
		EventManager.TriggerOnStopTouchObjectState(null);
	}
    private IEnumerator BounceSound()
    {
        UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
        // Each wait is bouncingSoundDelay plus a random value within TimeToBounce, e.g. 1.5 plus
        // 0.5 to 1 gives 2 to 2.5 seconds. The coroutine restarts itself only while bouncing is
        // true, so a wait still in progress plays nothing once OpenChest has run.
        yield return new WaitForSeconds(bouncingSoundDelay + UnityEngine.Random.Range(TimeToBounce.x, TimeToBounce.y));
        if (bouncing)
        {
            SoundManager.Instance.playSfx(bounceSound);
            StartCoroutine(BounceSound());
        }

      }
}
