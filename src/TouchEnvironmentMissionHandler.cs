/*
 * Completes the current TouchEnvironment mission when this game object is tapped and its name
 * equals the mission's Target_Name. Taps on other objects are ignored first. The Start
 * subscription is removed in OnDestroy if InputManager still exists.
 */
using UnityEngine;

public class TouchEnvironmentMissionHandler : MonoBehaviour
{
    void Start()
    {    
        InputManager.Instance.Tap += HandleTap;      
    }

    void HandleTap(InputEventArgs tap)
    {
        if (tap.gesture.Selection != gameObject)
            return;

        if (Singleton<MissionManager >.Instance.CurrentMission.Type == MissionType.TouchEnvironment)
       {
           if (Singleton<MissionManager>.Instance.CurrentMission.Target_Name == gameObject.name)
           {
              Singleton<MissionManager>.Instance.CompleteMission();
           }
       }
    }

    void OnDestroy()
    {
        if (InputManager.Instance != null)
            InputManager.Instance.Tap -= HandleTap;
    }
}
