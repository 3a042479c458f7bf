/*
 * Shows a ghost beside the Selbevel transform that fades in, scares and fades away. On each enable
 * it picks a horizontal offset, faces the Selbevel transform and restarts the fade-in. Update then
 * keeps the ghost at that offset every frame. When the fade-in completes, it raises a scare event
 * at a random level with a sound and animation, unless the environment is locked. It then fades
 * out, deactivates and is destroyed a second later.
 */
using UnityEngine;

#pragma warning disable 618

public class GhostScarer : MonoBehaviour 
{
	protected bool fadingIn = true;
	protected bool fadingOut;
	protected float currentTime;
	protected Vector3 randomOffset;
	protected EnvironmentActorController.ScaryLevel scaryLevel;

	public Renderer myRenderer;
	public float fadeInTime = 1f;
	public float fadeOutTime = 2f;
	public float distanceToSelbevel = 1.5f;
	public AnimatorController myAnimatorController;
	public string scareTrg;
	public string scareAnim;
	public AudioClip scarySound;
	protected float myOriginalAlpha;

	private void Start()
	{
		foreach(Material material in myRenderer.materials)
		{
			myOriginalAlpha = material.GetFloat("_Transparency");
			SetAlpha(0f, material);
		}
	}

	void OnEnable()
	{
		SetPosition();
		SetFadeIn();
	}

	void SetPosition()
	{
		randomOffset = Random.onUnitSphere;
		// Dropping y keeps the offset horizontal, and flipping a negative z keeps it on the +z
		// side. Its length is at most distanceToSelbevel.
		randomOffset = new Vector3(randomOffset.x, 0, randomOffset.z * (randomOffset.z < 0 ? -1 : 1));
		randomOffset = randomOffset * distanceToSelbevel;
		
		transform.position = SelbevelCollidersReference.Instance.myTransform.position + randomOffset;
		// Rotation is set only here; UpdatePosition moves the ghost without turning it.
		transform.rotation = Quaternion.LookRotation(SelbevelCollidersReference.Instance.myTransform.position - transform.position);
	}

	void UpdatePosition()
	{
		transform.position = SelbevelCollidersReference.Instance.myTransform.position + randomOffset;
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
		UpdatePosition();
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
			GameObject.Destroy(this.gameObject,1f);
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
			// The fade-out starts whether or not Scare ran, so in a locked environment the ghost
			// still leaves.
			if (!SelbevelUtils.Instance.isEnvironmentLocked())
				Scare();
			
			SetFadeOut();
		}
	}

	private EnvironmentActorController.ScaryLevel getRandomScaryLevel()
	{
		EnvironmentActorController.ScaryLevel randomScaryLevel = EnvironmentActorController.ScaryLevel.Scary;

		// The integer Range excludes its maximum, so this picks 1, 2 or 3 with equal chance.
		int random = Random.Range(1, 4);
		switch(random)
		{
		case 1:
			randomScaryLevel = EnvironmentActorController.ScaryLevel.Scary;
			break;
		case 2:
			randomScaryLevel = EnvironmentActorController.ScaryLevel.VeryScary;
			break;
		case 3:
			randomScaryLevel = EnvironmentActorController.ScaryLevel.ExtremelyScary;
			break;
		}

		return randomScaryLevel;
	}
	
	private void Scare()
	{
		scaryLevel = getRandomScaryLevel();

		ScaryEventArgs eventData = new ScaryEventArgs(this.gameObject, scaryLevel);
		EventManager.TriggerOnScare(eventData);

		SoundManager.Instance.playSfx( scarySound );

		myAnimatorController.DoAnimation(scareTrg, scareAnim);
	}
	
	private void SetFadeIn()
	{
		currentTime = 0.0f;
		fadingIn = true;
		fadingOut = false;
	}
	
	private void SetFadeOut()
	{
		currentTime = 0.0f;
		fadingIn = false;
		fadingOut = true;
	}
	
	/// <summary>
	/// Writes the "_Transparency" float on each material. Start sets it to 0 so nothing shows
	/// before the fade-in.
	/// </summary>
	void SetAlpha(float a, Material m)
	{
		myOriginalAlpha = a;
		m.SetFloat("_Transparency", myOriginalAlpha);
	}
}
