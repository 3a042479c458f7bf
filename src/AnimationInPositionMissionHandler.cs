/*
 * Completes the current AnimationInPosition mission when a matching animation starts or ends while
 * the player stands inside this object's trigger. The trigger callbacks set or clear a flag. They
 * act only when this object's name equals the mission's Target_Name and the entering collider is
 * tagged "Player". The two animation handlers split the work by Animation_OnStart, so for a given
 * mission only one of them can complete it. The subscriptions made in Start are removed in
 * OnDestroy.
 */
using UnityEngine;

public class AnimationInPositionMissionHandler : MonoBehaviour
{

    /// <summary>
    /// True while the player is inside this trigger. It is set only during an AnimationInPosition
    /// mission that targets this object.
    /// </summary>
    bool isInPosition = false;

    void Start()
    {
        EventManager.OnAnimationEnded += HandleOnAnimationEnded;
        EventManager.OnAnimationStarted += HandleOnAnimationStarted;
    }
    void OnDestroy() 
    {
        EventManager.OnAnimationEnded -= HandleOnAnimationEnded;
        EventManager.OnAnimationStarted -= HandleOnAnimationStarted;
    }
    void HandleOnAnimationStarted(AnimationEventArgs obj)
    {
        // When Animation_OnStart is false, the mission belongs to HandleOnAnimationEnded instead,
        // which uses the inverted check.
        if (Singleton<MissionManager>.Instance.CurrentMission.Type != MissionType.AnimationInPosition || !Singleton<MissionManager>.Instance.CurrentMission.Animation_OnStart)
        {
            return;
        }

        // This is a substring match: a mission Animation_Name of "Jump" also matches an animation
        // named "JumpHigh".
        if (obj.animationName.Contains(Singleton<MissionManager>.Instance.CurrentMission.Animation_Name))
        {
            if (isInPosition)
            {
                Singleton<MissionManager>.Instance.CompleteMission();
            }    
        }
       
    }
    void HandleOnAnimationEnded(AnimationEventArgs obj)
    {
        if (Singleton<MissionManager>.Instance.CurrentMission.Type != MissionType.AnimationInPosition || Singleton<MissionManager>.Instance.CurrentMission.Animation_OnStart)
        {
            return;
        }

        if (obj.animationName.Contains(Singleton<MissionManager>.Instance.CurrentMission.Animation_Name))
        {
            if (isInPosition)
            {
                Singleton<MissionManager>.Instance.CompleteMission();

            }
        }
   
    }
    void OnTriggerEnter(Collider collider)
    {
        if(Singleton<MissionManager>.Instance.CurrentMission.Target_Name == gameObject.name && Singleton<MissionManager>.Instance.CurrentMission.Type == MissionType.AnimationInPosition)
        {
            if (collider.gameObject.tag == "Player")
            {
                isInPosition = true;
                Debug.Log("--------- IsInPosition!!!! ------");
            }
        }
        
    }
   
    void OnTriggerExit(Collider collider)
    {
        if (Singleton<MissionManager>.Instance.CurrentMission.Target_Name == gameObject.name && Singleton<MissionManager>.Instance.CurrentMission.Type == MissionType.AnimationInPosition)
        {
            if (collider.gameObject.tag == "Player")
            {
                isInPosition = false;
            }
        }
    }
}
