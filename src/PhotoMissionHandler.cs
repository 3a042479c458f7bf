/*
 * On each photo-taken event, completes the current Photo mission when missions are enabled, the
 * target name matches and this object's first child renderer is visible. Without fatherTarget,
 * Target_Name is compared with this object's name. With it, the comparison uses fatherTarget's
 * name, with or without the "(Clone)" suffix that Unity gives to instantiated copies.
 */
using UnityEngine;

public class PhotoMissionHandler : MonoBehaviour
{
    protected Renderer rend;
    public GameObject fatherTarget;
  

	void Awake () 
    {

        rend =gameObject.GetComponentInChildren<Renderer>();
        EventManager.OnPhotoTaken += HandleOnPhotoTaken;
	}
   
   void HandleOnPhotoTaken()
   {
       if(fatherTarget == null)
       {
           if (Singleton<MissionManager>.Instance.EnabledMissions && Singleton<MissionManager>.Instance.CurrentMission.Type == MissionType.Photo)
           {
               if (Singleton<MissionManager>.Instance.CurrentMission.Target_Name == gameObject.name)
               {
                   // Renderer.isVisible is true when any camera renders the object, not only the
                   // camera taking the photo.
                   if (rend.isVisible)
                       Singleton<MissionManager>.Instance.CompleteMission();
               }
           }
       }
       else
       {
           if (Singleton<MissionManager>.Instance.EnabledMissions && Singleton<MissionManager>.Instance.CurrentMission.Type == MissionType.Photo)
           {
               if (Singleton<MissionManager>.Instance.CurrentMission.Target_Name + "(Clone)" == fatherTarget.name || Singleton<MissionManager>.Instance.CurrentMission.Target_Name == fatherTarget.name)
               {
                   if (rend.isVisible)
                   {
                       Singleton<MissionManager>.Instance.CompleteMission();
                   }
               }
           }

       }
   }

   void OnDestroy()
   {
	    EventManager.OnPhotoTaken -= HandleOnPhotoTaken;
   
   }

}
