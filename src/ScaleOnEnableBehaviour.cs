using UnityEngine;

/// <summary>
/// Pop-in: Appear() grows the object from nothing to its own scale over duration seconds, then
/// the behaviour turns itself off.
/// </summary>
public class ScaleOnEnableBehaviour : MonoBehaviour
{
	public float duration = 0.3f;

	private Vector3 targetScale;
	private float time = -1f;

	void Awake()
	{
		targetScale = transform.localScale;
	}

	public void Appear()
	{
		time = 0f;
		transform.localScale = Vector3.zero;
	}

	void Update()
	{
		if (time < 0f)
			return;

		time += Time.deltaTime;
		float t = Mathf.Clamp01(time / duration);
		transform.localScale = targetScale * t;
		if (t >= 1f)
		{
			time = -1f;
			enabled = false;
		}
	}
}
