using UnityEngine;

/// <summary>
/// Shakes its transform (the camera) around where it is: each frame a random offset of up to
/// the intensity, which then drops by shake_decay, until it is gone. The offset is taken off
/// again before the next one, so the camera's own movement is kept.
/// </summary>
public class CameraShake : MonoBehaviour
{
	public float shake_decay = 0.002f;

	private float shake_intensity;
	private bool shakeRotation;
	private Vector3 lastOffset = Vector3.zero;
	private Quaternion lastRotation = Quaternion.identity;

	/// <summary>
	/// rotate: also tilt the transform a little while shaking.
	/// </summary>
	public void Shake(float intensity, bool rotate)
	{
		shake_intensity = intensity;
		shakeRotation = rotate;
	}

	void LateUpdate()
	{
		transform.localPosition -= lastOffset;
		transform.localRotation = transform.localRotation * Quaternion.Inverse(lastRotation);
		lastOffset = Vector3.zero;
		lastRotation = Quaternion.identity;

		if (shake_intensity <= 0)
			return;

		lastOffset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * shake_intensity;
		if (shakeRotation)
			lastRotation = Quaternion.Euler(Random.Range(-1f, 1f) * shake_intensity * 10f, Random.Range(-1f, 1f) * shake_intensity * 10f, Random.Range(-1f, 1f) * shake_intensity * 10f);
		transform.localPosition += lastOffset;
		transform.localRotation = transform.localRotation * lastRotation;
		shake_intensity -= shake_decay;
	}
}
