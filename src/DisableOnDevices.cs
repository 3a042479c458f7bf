/*
 * Keeps this object active in Awake only when the current device level is at least the configured
 * minimum.
 */
using UnityEngine;

public class DisableOnDevices : MonoBehaviour {

	public QualityConfig.DeviceLevel minDeviceLevelAvailable = QualityConfig.DeviceLevel.Low;
	
	void Awake()
	{
		gameObject.SetActive( Singleton<QualityConfig>.Instance.CurrentDeviceLevel >= minDeviceLevelAvailable);
	}
}
