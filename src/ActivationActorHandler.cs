/*
 * Keeps an object and its children hidden and inert until a mission threshold, a show-actor event
 * matching its name, or a cinematic end turns them on, then removes itself. Start applies the
 * state IsActive derives from the current mission, without the appear animation. Each later
 * trigger calls Activate(true, true), which enables the children's components, calls
 * ScaleOnEnableBehaviour.Appear if present, and destroys this handler so OnDestroy drops its
 * subscriptions.
 */
using UnityEngine;

public class ActivationActorHandler : MonoBehaviour {

    public int world;
    public int missionActivation;
    public int missionUnactivation;
    public bool isActivateWithEvent;
    public bool isUnactivateWithEvent;

    void Start()
    {
        if (isActivateWithEvent)
            EventManager.OnShowActorInScene += HandleOnShowActorInScene;
        else
            Singleton<MissionManager>.Instance.OnMissionAccomplished += HandleOnMissionAccomplished;
        EventManager.OnCinematicEnd += HandleOnCinematicEnd;
        // Deactivating leaves this component in place, so a later event can still switch the
        // object on.
        Activate(IsActive(), false);
    }

    void HandleOnCinematicEnd(int obj)
    {
        // Only handlers whose activation mission is 0 react to a cinematic ending; the event's int
        // argument is not read.
        if (missionActivation == 0)
            Activate(true, true);
    }

    void HandleOnShowActorInScene(string actorName, bool active)
    {
        // The event's active flag is not read, so this handler only ever activates.
        if (actorName == gameObject.name)
            Activate(true, true);
    }

    void OnDestroy()
    {
        EventManager.OnShowActorInScene -= HandleOnShowActorInScene;
        EventManager.OnCinematicEnd -= HandleOnCinematicEnd;
        if(Singleton<MissionManager>.Instance != null)
            Singleton<MissionManager>.Instance.OnMissionAccomplished -= HandleOnMissionAccomplished;
    }

    void HandleOnMissionAccomplished(MissionEventArgs obj)
    {
        if (obj.MissionAccomplish.Index >= missionActivation)
            Activate(true, true);
    }

    void Activate(bool activate, bool scale = false)
    {
        // World 0 matches every world; in any other world nothing changes, and OnActivated is not
        // raised either.
        if (world != Singleton<GameManager>.Instance.actualScene.worldIndex && world != 0)
            return;

        EventManager.TriggerOnActivated();

        foreach (var item in gameObject.GetComponentsInChildren<MonoBehaviour>())
        {
            // This handler and MapInitiator stay enabled, so this handler keeps receiving events
            // while the rest is switched off.
            if (item.GetType() != typeof(ActivationActorHandler) && item.GetType() != typeof(MapInitiator))
                item.enabled = activate;
        }
        foreach (var item in gameObject.GetComponentsInChildren<Renderer>())
        {
            item.enabled = activate;
        }
        foreach (var item in gameObject.GetComponentsInChildren<Collider>())
        {
            item.enabled = activate;
        }
        foreach (var item in gameObject.GetComponentsInChildren<SpriteRenderer>())
        {
            item.enabled = activate;
        }
        foreach (var item in gameObject.GetComponentsInChildren<Animator>())
        {
            item.enabled = activate;
        }

        if (activate && scale)
        {
            ScaleOnEnableBehaviour s = GetComponent<ScaleOnEnableBehaviour>();
            if(s != null)
            {
              s.enabled = true;
              s.Appear();
            }
        }

        // Destroying the component makes activation one-shot, and OnDestroy then unsubscribes
        // every handler.
        if (activate)
            Destroy(this);
    }

    bool IsActive()
    {
        // Example: activation 5 and unactivation 10 give true only for indices 6 to 9; when
        // unactivation is not above activation, any index above 5 counts as active.
        bool active = Singleton<MissionManager>.Instance.CurrentMission.Index > missionActivation;
        if (missionActivation < missionUnactivation && active)
            active = Singleton<MissionManager>.Instance.CurrentMission.Index < missionUnactivation;
        return active;
    }

}
