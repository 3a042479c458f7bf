/*
 * Completes the current Movement mission when an object tagged "Player" enters this trigger. It
 * acts only if the current mission's index equals IndexOfMission and its Target_Name equals this
 * object's name. Start disables the collider when that mission is already past.
 */
using UnityEngine;

public class MissionColliderHandler : MonoBehaviour 
{

    public int IndexOfMission;

    void Start()
    {
        if (Singleton<MissionManager>.Instance.CurrentMissionIndex > IndexOfMission)
        {
            collider.enabled = false;
        }   
    }

    void OnTriggerEnter(Collider collider)
    {
        if (Singleton<MissionManager>.Instance.CurrentMission.Index == IndexOfMission)
        {
            if (Singleton<MissionManager>.Instance.CurrentMission.Target_Name == gameObject.name)
            {
                if (Singleton<MissionManager>.Instance.CurrentMission.Type == MissionType.Movement)
                {
                    if (collider.gameObject.tag == "Player")
                    {
                        Singleton<MissionManager>.Instance.CompleteMission();
                        // The collider is disabled and this component removed, so the completion
                        // can fire only once.
                        this.collider.enabled = false;
                        Destroy(this);
                    }

                }
            }
        }
    }
}
