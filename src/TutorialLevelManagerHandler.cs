/*
 * Lives only while a tutorial step of one world and mission is pending. Start removes the
 * component when the world differs or the current mission is already past `mission`; otherwise it
 * listens for transition ends. It removes itself once a transition reaches `step` while `mission`
 * is current. OnDestroy always unsubscribes, which does nothing if it never subscribed.
 */
using UnityEngine;

public class TutorialLevelManagerHandler : MonoBehaviour 
{

    public int world;
    public int mission;
    public int tutorial;
    public PetLevelManager.PetGameStep step;

	void Start () 
    {
        if (Singleton<GameManager>.Instance.actualScene.worldIndex != world || Singleton<MissionManager>.Instance.CurrentMissionIndex > mission)
        {
            Destroy(this);
        }
        else
        {
            EventManager.OnTransitionEnded += HandleOnTransitionEnded;
        }
     
	}

    void HandleOnTransitionEnded(PetLevelManagerEventArgs obj)
    {
        if (step == obj.nextStep && Singleton<MissionManager>.Instance.CurrentMissionIndex == mission)
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        EventManager.OnTransitionEnded -= HandleOnTransitionEnded;
    }

}
