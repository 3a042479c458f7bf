using UnityEngine;

public class CameraBounds : MonoBehaviour
{
	Transform t;
	public AnimationCurve curve;
	
	void Start ()
	{
		t = gameObject.GetComponent<Transform>();
		// The float cast avoids integer division; 1920x1080 samples the curve at about 1.78.
		t.localScale = new Vector3(curve.Evaluate((float)Screen.width / Screen.height), t.localScale.y, t.localScale.z);
	}
}
