/*
 * Makes a scene object react to taps: it subscribes to InputManager's Tap event in Awake and
 * unsubscribes in OnDestroy. HandleTap ignores taps aimed at other objects and taps made while the
 * environment is locked, then applies an optional cooldown, plays particles and raises an
 * attention event. It then runs either a single-tap or a multitap animation and sound. Scare
 * events are sent after 0.25 seconds through SelbevelUtils.Invoke, and OnDestroy cancels any that
 * are still pending. AnimationEventControl plays the particles paired by index with the clip that
 * is currently playing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnvironmentActorController : AnimatorController
{
	public enum ScaryLevel
	{
		NotScary,
		Scary,
		VeryScary,
		ExtremelyScary,
		Friendly
	}
	public string AnimationTrigger = "Tap";
	public AnimationClip animationClip;

#region Particles
	[Space (10)]
	[Header ("Particles")]
	public bool enableParticles;
	/// <summary>
	/// particles and animationParticles are paired by index. AnimationEventControl uses them only
	/// when both lists have the same count, and HandleTap plays every particle only when
	/// animationParticles is empty.
	/// </summary>
	public List<ParticleSystem> particles;          
	public List<AnimationClip> animationParticles;

	public bool cancelInputUntilTimeOut;
	public float timeOutSeconds;
	/// <summary>
	/// Time.time of the last accepted tap; it stays zero until then, which lets the first tap
	/// through.
	/// </summary>
	protected float lastInputTime;
#endregion

#region Taps MULTITAP
	[Space (10)]
	[Header ("MultiTap")]
	public bool enableMultitap;
	[Tooltip ("Tiempo maximo en segundos entre taps para poder contar como multitap")]
	public float timeRangeForMultiTap = 2f;
	[Tooltip ("Numero de taps seguidos para contar como multitap")]
	public float multiTapCount = 3f;
	public AnimationClip multiTapAnimationClip;
	public string multiTapTrigger = "Tap2";
	/// <summary>
	/// Start time of the current multitap window; count is the number of taps counted in it.
	/// </summary>
	private float timeFirstTap;
	private int count;
#endregion

	// Audio
	public AudioClip TapSound;
	public AudioClip MultitapSound;
	[Range (0f, 1f)]
	public float Volume;

	public ScaryLevel scaryTap;
	public ScaryLevel scaryMultiTap;

	public bool lookAtMe = true;

	public override void Awake ()
	{
		InputManager.Instance.Tap += HandleTap;
		base.Awake ();
	}

	private void HandleTap (InputEventArgs obj)
	{               
		if (obj.gesture.Selection != gameObject)
			// esta tap no es para mi
			return;

		if (SelbevelUtils.Instance.isEnvironmentLocked ()) {
						return;
		}

		// no hago nada si no ha pasado el timeout
		if (cancelInputUntilTimeOut) {                
				// Example: with timeOutSeconds 2 and the last accepted tap at 5s, taps up to 7s
				// are dropped; only accepted taps move lastInputTime.
				if (lastInputTime + timeOutSeconds >= Time.time && lastInputTime > 0)
						return;
				lastInputTime = Time.time;
		}

		if (enableParticles && animationParticles.Count <= 0) {                 
				foreach (ParticleSystem particle in particles) {
						particle.Play (true);
				}
		}

		if (lookAtMe)
				EventManager.TriggerOnCallAtention (new EventManagerArgs{ sender = gameObject });                                
		else
				EventManager.TriggerOnCallAtention (null); 

		// Si no se requiere multitap simplemente hacemos la animacion del tap y ya
		if (enableMultitap) {
				// Si el primer tap es mas vieje que el maximo, resetear
				if (Time.timeSinceLevelLoad - timeFirstTap > timeRangeForMultiTap) {
						// With timeRangeForMultiTap 2, a tap 2.5s after timeFirstTap starts a new
						// window with count 0.
						timeFirstTap = Time.timeSinceLevelLoad;
						count = 0;
				}

				// With multiTapCount 3, counts 0 and 1 play the tap animation and the third tap in
				// the window (count 2) plays the multitap. This branch does not increment count,
				// so further taps keep triggering the multitap until the window expires or count
				// is reset.
				if (count >= (multiTapCount - 1)) {
						// MULTITAP!!

						if (!SoundManager.Instance.SfxIsPlaying (MultitapSound))
								SoundManager.Instance.playSfx (MultitapSound, Volume);

						//If we are in any other animation, reset the counter
						AnimationInfo[] infos = myAnimator.GetCurrentAnimationClipState (0);
						// Any clip on layer 0 other than the multitap clip resets count to zero,
						// so the next tap goes back to a single tap; the multitap animation still
						// plays this time.
						foreach (AnimationInfo info in infos) {
								if (multiTapAnimationClip != null && info.clip.name != multiTapAnimationClip.name) {
										count = 0;
								}
						}

						if (multiTapAnimationClip != null)
								DoAnimation (multiTapTrigger, multiTapAnimationClip.name);  

						if (scaryMultiTap != ScaryLevel.NotScary) {
								SelbevelUtils.Instance.Invoke (this, MultiTapScare, 0.25f);
						}
				} else {
						count++;
						// no es multitap aun, hacemos el tap
						if (animationClip != null)
								DoAnimation (AnimationTrigger, animationClip.name);

						if (scaryTap != ScaryLevel.NotScary) {
								SelbevelUtils.Instance.Invoke (this, Scare, 0.25f);
						}
				}

		} else {
				// no hay multitap posible, hacer animacion de tap y ya
				if (animationClip != null)
						DoAnimation (AnimationTrigger, animationClip.name);      

				if (scaryTap != ScaryLevel.NotScary) {
						SelbevelUtils.Instance.Invoke (this, Scare, 0.25f);
				}

				// TapSound plays only in this branch; a single tap while multitap is enabled plays
				// no sound.
				if (!SoundManager.Instance.SfxIsPlaying (TapSound))
						SoundManager.Instance.playSfx (TapSound, Volume);
		}
	}

	private void Scare ()
	{
		Scare (false);
	}

	private void MultiTapScare ()
	{
		Scare (true);
	}

	/// <summary>
	/// Picks scaryMultiTap or scaryTap from the flag and sends it with this object as the sender.
	/// </summary>
	private void Scare (bool multitap)
	{
		ScaryEventArgs scaryTapEvent = new ScaryEventArgs (gameObject, multitap ? scaryMultiTap : scaryTap);
		EventManager.TriggerOnScare (scaryTapEvent);
	}


	public virtual void OnDestroy ()
	{               
		// Removing delegate to scoobyutils.Instance.Invoke() to avoid memory leaks and error with delegates in next scene at SelbevelUtils.Instance
		if (SelbevelUtils.Instance != null) {
				SelbevelUtils.Instance.CancelInvoke (this, Scare);
				SelbevelUtils.Instance.CancelInvoke (this, MultiTapScare);
		}
		if (InputManager.Instance != null) {
				InputManager.Instance.Tap -= HandleTap;
		}

	}

	private void AnimationEventControl ()
	{
		if (enableParticles && animationParticles.Count == particles.Count) {
				Debug.Log ("afasdf");
				AnimationInfo[] infos = myAnimator.GetCurrentAnimationClipState (0);
				// Takes the first entry on layer 0 as the current clip, and plays each particle
				// whose paired clip has the same name.
				string currentAnimation = infos [0].clip.name;
				for (int i = 0; i < particles.Count; i++) {
						if (animationParticles [i].name == currentAnimation) {
								particles [i].Play ();
						}
				}
		}
	}
}
