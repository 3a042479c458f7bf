/*
 * Completes the current mission when an agent-done event arrives while that mission has index
 * IndexOfMission and type Movement. The subscription is made in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class MissionMovementHandler : MonoBehaviour 
{
    public int IndexOfMission;

    void Awake()
    {
        EventManager.OnAgentDone += HandleOnAgentDone;
    }

    void HandleOnAgentDone(AnimationEventArgs obj)
    {
        if (Singleton<MissionManager>.Instance.CurrentMission.Index == IndexOfMission)
        {
                if (Singleton<MissionManager>.Instance.CurrentMission.Type == MissionType.Movement)
                {
                        Singleton<MissionManager>.Instance.CompleteMission();
                }
        }
    }

    void OnDestroy()
    {
        EventManager.OnAgentDone -= HandleOnAgentDone;
    }
}
