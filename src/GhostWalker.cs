/*
 * Shows a ghost that fades in when enabled, moans on a timer and dies when tapped. Update runs one
 * fade at a time, chosen by the fadingIn and fadingOut flags. SetFadeIn also starts the Moan loop,
 * and SetFadeOut schedules FadeOutDelayed through SelbevelUtils. A tap plays the die animation and
 * sound, disables the collider, fades out and raises a snack event at the ghost's position. Hide
 * fades out without dying, so Resume can bring the ghost back.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable 618

public class GhostWalker : MonoBehaviour 
{
	protected bool fadingIn = true;
	protected bool fadingOut;
	protected bool isDying;
	protected float currentTime;

	public Renderer myRenderer;
	public EnvironmentActorController.ScaryLevel scaryLevel;
	public float fadeInTime = 1f;
	public float fadeOutTime = 2f;
	public AnimatorController myAnimatorController;
	public AudioClip dieSound;
	public AudioClip idleSound;
	public AudioSource source;
	public float moanEverySeconds = 10;
	protected float myOriginalAlpha;

	private void Start()
	{
		// Strips the "(Clone)" suffix that Unity adds to instantiated copies.
		gameObject.name = gameObject.name.Replace("(Clone)",string.Empty);

		foreach(Material material in myRenderer.materials)
		{
			myOriginalAlpha = material.GetFloat("_Transparency");
			SetAlpha(0f, material);
		}
	}

	void OnEnable()
	{
		InputManager.Instance.Tap += HandleTap;
		SetFadeIn();
	}

	private void HandleTap(InputEventArgs obj)
	{
		if (obj.gesture.Selection != gameObject) return;
		if (SelbevelUtils.Instance.isEnvironmentLocked()) return;
		
		Die();
		EventManager.TriggerOnSetSnack(transform.position, 1, true);
	}

	private void OnDisable()
	{
		Unsubscriber();
	}

	private void OnDestroy()
	{
		Unsubscriber();
	}

	private void Unsubscriber()
	{
		if (InputManager.Instance != null)
		{
			InputManager.Instance.Tap -= HandleTap;
		}
		
		if (SelbevelUtils.Instance)
		{
			SelbevelUtils.Instance.CancelInvoke(this, FadeOutDelayed);
		}
		// Disabling also stops the Moan loop; OnEnable starts it again through SetFadeIn.
		StopAllCoroutines();
	}

	private void PlayAudio(AudioClip clip)
	{
		if (SoundManager.Instance.IsSfxMuted()) return;
		
		SoundManager.Instance.playSfx(clip);
	}

	private IEnumerator Moan()
	{
		yield return new WaitForSeconds(moanEverySeconds);
		
		// Each pass starts the next one, but only while the ghost is not dying and its second
		// child is active. The loop ends the first time this check fails.
		if (!isDying && transform.GetChild(1).gameObject.activeSelf)
		{
			PlayAudio(idleSound);
			StartCoroutine(Moan());
		}
	}

	private void Die()
	{
		myAnimatorController.DoAnimation("Die", "Dead");
		collider.enabled = false;
		isDying = true;
		
		SetFadeOut();
		PlayAudio(dieSound);
	}

	public void Hide()
	{
		collider.enabled = false;
		SetFadeOut();
	}

	public void Resume()
	{
		// A dying ghost can't be resumed. Reactivating runs OnEnable, which subscribes the tap
		// handler again.
		if (!isDying)
		{
			this.gameObject.SetActive(true);
			collider.enabled = true;
			SetFadeIn();
		}
	}
	
	private void Update()
	{
		if (fadingIn)
		{
			FadeIn();
		}
		else if (fadingOut)
		{
			FadeOut();
		}
	}
	
	private void FadeOut()
	{
		currentTime += Time.deltaTime;
		
		if (currentTime < fadeOutTime)
		{
			foreach(Material material in myRenderer.materials)
			{
				SetAlpha(Mathf.Lerp(1.0f, 0.0f, currentTime / fadeOutTime), material);
			}
		}
		else
		{
			foreach(Material material in myRenderer.materials)
			{
				SetAlpha(0f, material);
			}
			this.gameObject.SetActive(false);
			
			// Only a dying ghost is destroyed; a hidden one stays inactive so that Resume can
			// reuse it.
			if (isDying)
			{
				GameObject.Destroy(this.gameObject,1f);
			}
		}
	}

	private void FadeIn()
	{
		currentTime += Time.deltaTime;

		if (currentTime < fadeInTime)
		{
			foreach(Material material in myRenderer.materials)
			{
				SetAlpha(Mathf.Lerp(0.0f, 1.0f, currentTime / fadeInTime), material);
			}
		}
		else
		{
			foreach(Material material in myRenderer.materials)
			{
				SetAlpha(1f, material);
			}
		}
	}

	private void SetFadeIn()
	{
		currentTime = 0.0f;
		fadingIn = true;
		fadingOut = false;
		StartCoroutine(Moan());
	}
	
	private void SetFadeOut()
	{
		// FadeOutDelayed runs on SelbevelUtils after fadeOutTime and sets the spline speed to 1.
		SelbevelUtils.Instance.Invoke(this, FadeOutDelayed, fadeOutTime);
		currentTime = 0.0f;
		fadingIn = false;
		fadingOut = true;
		StopCoroutine(Moan());
	}

	private void FadeOutDelayed()
	{
		gameObject.GetComponent<SplineMover>().speed = 1f;
	}

	void SetAlpha(float a, Material m)
	{
		myOriginalAlpha = a;
		m.SetFloat("_Transparency", myOriginalAlpha);
	}
}
