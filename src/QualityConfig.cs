/**
 * Control the effects level of a given device
 * Allow to enable or disable performance dependent effects
 */
using UnityEngine;

public class QualityConfig : Singleton<QualityConfig> 
{
	protected bool vignettingEnabled = false;
	protected bool dofEnabled = false;

	public enum DeviceLevel
	{
		Unknown = 0,
		Low = 1,
		Medium = 2,
		High = 3,
		VeryHigh = 4,
		NotSet = 5
	}

	/// <summary>
	/// NotSet means the level has not been picked yet; the getter picks it on first read.
	/// </summary>
	protected DeviceLevel deviceLevel = DeviceLevel.NotSet;

	public DeviceLevel CurrentDeviceLevel
	{
		get 
		{
			if(deviceLevel == DeviceLevel.NotSet)
				GetDeviceLevel();

			return deviceLevel;
		}
	}

	public bool VignettingEnabled
	{
		get {
			return vignettingEnabled;
		}
	}
	
	public bool DofEnabled 
	{
		get {
			return dofEnabled;
		}
	}

	void Awake () { 
		ConfigureValues();
	}




	/// <summary>
	/// Gets the device level.
	/// </summary>
	void GetDeviceLevel()
	{
		// Every device is rated Low, so neither depth of field nor vignetting is ever turned on
		// here.
		deviceLevel = DeviceLevel.Low;

		Debug.Log("QUALITY CONFIG Set Device Level as " + deviceLevel);
	}

	/// <summary>
	/// Configures the values based on device level
	/// </summary>
	void ConfigureValues()
	{
		//maximum for dof effect
		if (CurrentDeviceLevel == QualityConfig.DeviceLevel.VeryHigh)
		{
			dofEnabled = true;
		}

		//high or above for vignetting effect
		if (CurrentDeviceLevel >= QualityConfig.DeviceLevel.High)
		{
			vignettingEnabled = true;
		}
	}
}
