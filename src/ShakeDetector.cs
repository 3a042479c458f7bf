using UnityEngine;

/// <summary>
/// Raises the shake event when raw acceleration departs from its low-passed average by at least the
/// threshold, at most once per timeBetweenShakes.
/// </summary>
public class ShakeDetector : MonoBehaviour {

	/// <summary>
	/// The accelerometer update interval in seconds.
	/// </summary>
	private float accelerometerUpdateInterval;
	
	/// <summary>
	/// The low pass kernel width in seconds.
	/// http://support.ptc.com/help/wildfire/creo_parametric_elm_direct_addons/usascr/r2.0_m090_f000_acceleration_low_pass_filter.html
	/// </summary>
	private float lowPassKernelWidthInSeconds = 1.0f;
	
	/// <summary>
	/// The low pass filter factor.
	/// </summary>
	private float lowPassFilterFactor;
	
	/// <summary>
	/// This next parameter is initialized to 2.0 per Apple's recommendation.
	/// </summary>
	private float shakeDetectionThreshold = 2.0f;
	public float timeBetweenShakes=2f;

	private Vector3 lowPassValue = Vector3.zero;
	private Vector3 acceleration;
	private Vector3 deltaAcceleration;
    private float lastShakeTime;
	
	/// <summary>
	/// Start squares the threshold (2 → 4) so Update can compare sqrMagnitude without a square
	/// root.
	/// </summary>
	void Start() {
		
		// Set fixed accelerometerUpdateInterval 60 Hz
		accelerometerUpdateInterval = 1.0f / 60.0f;
		
		// low shakeLowPassFilterFactor
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		
		// sqr shakeDetectionThreshold
		shakeDetectionThreshold *= shakeDetectionThreshold;
		
		// set initial acceleration to input.acceleration
		lowPassValue = Input.acceleration;
	}

	/// <summary>
	/// The filter factor is (1/60)/1 ≈ 0.0167 per frame, so the smoothing time only matches at 60
	/// frames per second. lastShakeTime starts at 0, so with the default 2 s gap no shake fires in
	/// the first 2 s after a level load.
	/// </summary>
	void Update() {
		// get input
		acceleration = Input.acceleration;
		
		// calculate shakeLowPassValue
		lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
		
		// calculate difference between shakeLowPassValue and raw input.acceleration
		deltaAcceleration = acceleration - lowPassValue;
		
		// exceeds threshold?
		if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold && ((lastShakeTime + timeBetweenShakes)<Time.timeSinceLevelLoad)) {
			
			lastShakeTime = Time.timeSinceLevelLoad;
			Debug.Log("Shake event detected at time "+Time.time);
			
			EventManager.TriggerOnShakeDevice();
		}
	}
}
