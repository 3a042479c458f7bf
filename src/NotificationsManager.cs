/// <summary>
/// \defgroup SupportScripts Support Scripts
/// \ingroup Scripts
/// Support Scripts are not used directly as a Generator component,
/// but are used to support its functionality
/// </summary>
/// \ingroup Scripts

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Notification manager.<br>
/// Schedules local notifications and cancels the pending ones when the application comes back<br>
/// Simply add this to an object on a scene that is always Active
/// </summary>


public class NotificationsManager : MonoBehaviour {
		
	
	public string soundFxPath;
	
	public bool testMode;
	
	public string LaunchImagePath;  //for iPhone4

    protected static List<int> androidLocalNotifications = new List<int>();
	
	/// <summary>
	/// Cancels the notifications stored from a previous session
	/// </summary>
    public void Awake()
	{
        cancelNotifications();
    }
   
    private void saveAndroidNotifications()
    {		
        PlayerPrefs.SetInt("NumOfAndroidNotifications", androidLocalNotifications.Count);
        for (int i = 0; i < androidLocalNotifications.Count; i++)
        {
            PlayerPrefs.SetInt("AndroidNotification" + i, androidLocalNotifications[i]);
        }
    }
	
	
	protected void cancelNotifications(){
		int numOfNotifications = PlayerPrefs.GetInt ("NumOfAndroidNotifications", 0);
        for (int i = 0; i < numOfNotifications; i++)
        {
			int storedInt = PlayerPrefs.GetInt("AndroidNotification" + i, -1);
			if (storedInt >= 0)
			{
				Debug.Log("Cancelling Notification ID = " + storedInt);
				EtceteraAndroid.cancelNotification(storedInt);
				PlayerPrefs.SetInt("AndroidNotification" + i, -1);
			}
		}
		PlayerPrefs.SetInt("NumOfAndroidNotifications", 0);
	}
	
	#if UNITY_IPHONE
	public void SetBadgeNumberZero() {
		LocalNotification.SetApplicationIconBadgeNumber(0);
	}
	#else
	public void SetBadgeNumberZero() {}
	#endif
	
	
	#region Schedule

	public void ScheduleNotification( float secondsFromNow, string alertMsg ) {
		#if UNITY_ANDROID
			androidLocalNotifications.Add(EtceteraAndroid.scheduleNotification( (long)secondsFromNow, alertMsg, string.Empty, alertMsg, string.Empty ));
		#elif UNITY_IPHONE
		var notification = new LocalNotification();
		notification.fireDate = System.DateTime.Now.AddSeconds( secondsFromNow );
		notification.alertBody = alertMsg;
		notification.applicationIconBadgeNumber = 1;
	
		NotificationServices.ScheduleLocalNotification( notification );
		#endif
	}
	
	#endregion
	
	
	#region application events
	
	void OnApplicationPause( bool pauseStatus )
	{
		if( pauseStatus )
		{
			#if UNITY_ANDROID
				Test();
				saveAndroidNotifications();
			#endif
		}
		else
		{
			#if UNITY_ANDROID
				cancelNotifications();
			#elif UNITY_IPHONE
				if( NotificationServices.localNotificationCount > 0 )
					NotificationServices.CancelAllLocalNotifications();
			
				NotificationServices.ClearLocalNotifications();
				LocalNotification.SetApplicationIconBadgeNumber( -1 );
			#endif
		}
	}

	
	void OnApplicationQuit()
	{
		Test();
		#if UNITY_ANDROID
			saveAndroidNotifications();
		#endif
	}
	
	#endregion
	
	private void Test(){
		if (Debug.isDebugBuild && testMode) {
			Debug.Log("Notifications: Launching tests....");
			ScheduleNotification( 3, "Testing Notification 3 seconds (2 to go)" );
			ScheduleNotification( 15, "Testing Notification 15 seconds (1 to go)" );
			ScheduleNotification( 120, "Testing Notification 120f");
		}
	}
	
}
