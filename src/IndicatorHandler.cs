/*
 * Shows and hides an indicator object. It is either a 2D UI widget driven by the Animator triggers
 * "show" and "hide", or a 3D mesh faded through its material alpha. Awake detects which kind it is
 * from its components and starts it hidden. Start then subscribes, by eventType, to mission events
 * matched against missionIndex or to the tutorial show-indicator event matched against this
 * object's name. The Activate coroutine only sets a target alpha and a direction flag; LateUpdate
 * performs the 3D fade frame by frame. Tutorial indicators wait for a tap or UI click on
 * AsociatedTo to hide themselves.
 */
using UnityEngine;
using System.Collections;

public class IndicatorHandler : MonoBehaviour
{
    /// <summary>
    /// Selects which manager events Start and OnDestroy use. MissionTutorial subscribes like
    /// Mission in Start but is unsubscribed through the default branch in OnDestroy.
    /// </summary>
    public enum EventType
    {
        Mission,
        Tutorial,
        MissionTutorial,
        TutorialMission
    };

    /// <summary>
    /// Chosen by SetObjectType from the attached components, not set in the inspector.
    /// </summary>
    public enum ObjectType
    {
        Type2D,
        Type3D

    }
    
    /// <summary>
    /// The object whose tap (3D) or UI click (2D) dismisses a Tutorial indicator.
    /// </summary>
    public GameObject AsociatedTo;
    public EventType eventType;
    /// <summary>
    /// Compared with a mission's Index, or with CurrentMissionIndex for TutorialMission.
    /// </summary>
    public int missionIndex;
    /// <summary>
    /// Seconds waited before a fade-in begins. Fade-outs start without delay.
    /// </summary>
    public float delayToShow;
    public GameObject indicatorShadow;
    /// <summary>
    /// Read only for TutorialMission, to show the indicator at once when its mission is already
    /// current.
    /// </summary>
    public bool showInStartGame = true;

    private ObjectType objectType;
    /// <summary>
    /// Used as a per-frame lerp rate, not a duration. At 60 fps the factor is 1.5/60 = 0.025, so
    /// each frame closes 2.5% of the gap to newAlpha.
    /// </summary>
    private float fadeTime = 1.5f;

    private UIWidget sprite;
    private Animator myAnimator;
    /// <summary>
    /// Target alpha for the 3D fade: 1 while activating, 0 while deactivating.
    /// </summary>
    private float newAlpha;
    private bool activating = false;
    private bool deactivating = false;
    private bool itWasActive=false;

    void Awake()
    {
        myAnimator = gameObject.GetComponent<Animator>();
        SetObjectType();
        if (objectType == ObjectType.Type2D)
        {
            sprite = gameObject.GetComponent<UIWidget>();
            sprite.alpha = 0;
        }
        else if (objectType == ObjectType.Type3D)
        {
            SetAlpha(gameObject, 0.0f);
            // The renderer is also switched off so the mesh is fully hidden. LateUpdate turns it
            // back on when a fade-in starts.
            renderer.enabled = false;
        }
        if (indicatorShadow != null)
        {
            SetAlpha(indicatorShadow, 0.0f);
            indicatorShadow.renderer.enabled = false;
        }
      
    }
    void Start()
    {
        switch(eventType)
        {
            case EventType.Mission:
            case EventType.MissionTutorial:
                Singleton<MissionManager>.Instance.OnMissionStarted += HandleMissionChanged;
                Singleton<MissionManager>.Instance.OnMissionAccomplished += HandleOnMissionAccomplished;
                // Checks the mission that is already current, so the indicator appears even though
                // OnMissionStarted for it may have fired before this subscription.
                CheckMission(Singleton<MissionManager>.Instance.CurrentMission);
                break;

            case EventType.Tutorial:
                Singleton<TutorialManager>.Instance.OnShowIndicatorTutorialEvent += HandleOnShowIndicatorTutorialEvent;
                break;

            case EventType.TutorialMission:
                // Example with missionIndex 3: at CurrentMissionIndex 3 with showInStartGame it
                // shows now; at 0 to 3 it waits for the tutorial event; at 5 it is past its
                // mission and the component removes itself. Destroy(this) removes only this
                // component, not the game object.
                if(showInStartGame && Singleton<MissionManager>.Instance.CurrentMissionIndex == missionIndex)
                {
                    HandleOnShowIndicatorTutorialEvent(this.name);
                }
                else if(Singleton<MissionManager>.Instance.CurrentMissionIndex <= missionIndex)
                {
                    Singleton<TutorialManager>.Instance.OnShowIndicatorTutorialEvent += HandleOnShowIndicatorTutorialEvent;
                }
                else
                {
                    Destroy(this);
                }
            break;
        }
    }

    void LateUpdate()
    {
        switch(objectType)
        {
            case ObjectType.Type2D:
            // 2D indicators are animated entirely by the Animator, so there is no per-frame work
            // here.
            return ;
            case ObjectType.Type3D:
            if (activating)
            {
                renderer.enabled = true;
                // The lerp approaches its target asymptotically, which is why the 0.9 threshold
                // below snaps alpha to exactly 1 and ends the fade.
                SetAlpha(gameObject, Mathf.Lerp(renderer.material.color.a, newAlpha, Time.deltaTime * fadeTime));
                if (indicatorShadow != null)
                {
                    indicatorShadow.renderer.enabled = true;
                    SetAlpha(indicatorShadow, Mathf.Lerp(indicatorShadow.renderer.material.color.a, newAlpha, Time.deltaTime * fadeTime));
                }

                // Only this object's alpha decides when the fade ends; the shadow just follows the
                // same lerp.
                if (renderer.material.color.a >= 0.9f)
                {
                    activating = false;
                    SetAlpha(gameObject, 1.0f);
                }
            }
            if (deactivating)
            {
                if (indicatorShadow != null)
                {
                    SetAlpha(indicatorShadow, Mathf.Lerp(indicatorShadow.renderer.material.color.a, newAlpha, Time.deltaTime * fadeTime));
                }
                SetAlpha(gameObject, Mathf.Lerp(renderer.material.color.a, newAlpha, Time.deltaTime * fadeTime));
                // Below 0.1 the alpha is snapped to 0 and both renderers are disabled, which
                // completes the hide that Awake also performs.
                if (renderer.material.color.a <= 0.1f)
                {
                    deactivating = false;
                    SetAlpha(gameObject, 0.0f);
                    renderer.enabled = false;
                    if (indicatorShadow != null)
                    {
                        indicatorShadow.renderer.enabled = false;
                    }
                }
            }
            break;
        }
    }
    /// <summary>
    /// The default branch covers MissionTutorial and TutorialMission and removes both kinds of
    /// subscription, because TutorialMission adds OnMissionAccomplished in
    /// HandleOnShowIndicatorTutorialEvent. The null checks cover managers that are already gone
    /// during teardown.
    /// </summary>
    void OnDestroy()
    {
        switch(eventType)
        {
            case EventType.Mission:
                if(Singleton<MissionManager>.Instance != null)
                {
                    Singleton<MissionManager>.Instance.OnMissionStarted -= HandleMissionChanged;
                    Singleton<MissionManager>.Instance.OnMissionAccomplished -= HandleOnMissionAccomplished;
                }
            break;

            case EventType.Tutorial:
                if (Singleton<TutorialManager>.Instance != null)
                {
                    Singleton<TutorialManager>.Instance.OnShowIndicatorTutorialEvent -= HandleOnShowIndicatorTutorialEvent;
                }
                break;

            default:
                if(Singleton<MissionManager>.Instance != null)
                    {
                        Singleton<MissionManager>.Instance.OnMissionStarted -= HandleMissionChanged;
                        Singleton<MissionManager>.Instance.OnMissionAccomplished -= HandleOnMissionAccomplished;
                    }
                    if (Singleton<TutorialManager>.Instance != null)
                    {
                        Singleton<TutorialManager>.Instance.OnShowIndicatorTutorialEvent -= HandleOnShowIndicatorTutorialEvent;
                    }
                break;
        }
        
        // These input handlers are removed whatever the eventType. In C#, removing a delegate that
        // was never added has no effect.
        if (InputManager.Instance != null)
        {
            InputManager.Instance.Tap -= HandleTap;
            InputManager.Instance.UIClick -= HandleUIClick;
        }
    }
   
    void HandleOnMissionAccomplished(MissionEventArgs obj)
    {
        CheckMissionAccomplished(obj.MissionAccomplish);
    }
    void HandleMissionChanged(Mission obj)
    {
        CheckMission(obj);
    }
    void HandleTap(InputEventArgs obj)
    {
        if (obj.gesture.Selection == AsociatedTo)
        {
            // With false, Activate starts the fade-out immediately and does not wait for
            // delayToShow.
            StartCoroutine("Activate", false);
        }

    }
    void HandleUIClick(UIInputEventArgs obj)
    {
        if (obj.sender == AsociatedTo)
        {
            // The handler unsubscribes itself, so only the first click on AsociatedTo hides the
            // indicator.
            InputManager.Instance.UIClick -= HandleUIClick;
            // Clears any pending "show" trigger so it cannot fire again after "hide".
            myAnimator.ResetTrigger("show");
            myAnimator.SetTrigger("hide");
            Singleton<TutorialManager>.Instance.TriggerOnIndicatorDeactivated();
        }
    }
    void HandleOnShowIndicatorTutorialEvent(string indicatorName)
    {
        // Every indicator receives this event; only the one whose object name matches reacts.
        if(gameObject.name != indicatorName)
        {
            return;    
        }
        
        // Tutorial indicators are dismissed by input on AsociatedTo. TutorialMission indicators
        // are instead hidden when the mission with missionIndex is accomplished.
        switch (eventType)
        {
            case EventType.Tutorial:
            switch(objectType)
            {
                case ObjectType.Type2D:
                    InputManager.Instance.UIClick += HandleUIClick;
                    break;
                    
                case ObjectType.Type3D:
                    InputManager.Instance.Tap += HandleTap;
                    break;
            }
            
            break;
            
            case EventType.TutorialMission:
                Singleton<MissionManager>.Instance.OnMissionAccomplished += HandleOnMissionAccomplished;
                
            break;

        }
        // 2D indicators are shown by the Animator and report activation to the TutorialManager; 3D
        // indicators fade in after delayToShow.
        switch(objectType)
        {
            case ObjectType.Type2D:
                myAnimator.SetTrigger("show");
                Singleton<TutorialManager>.Instance.TriggerOnIndicatorActivated();
            break;
            case ObjectType.Type3D:
                StartCoroutine("Activate", true);
            break;
        }
    }
    void CheckMission(Mission newMission)
    {
        if (newMission.Index == missionIndex)
        {
            StartCoroutine("Activate", true);
        }
    }
    void CheckMissionAccomplished(Mission missionAccomplished)
    {
        if (missionAccomplished.Index == missionIndex)
        {
            StartCoroutine("Activate", false);
        }
    }

    /// <summary>
    /// Sets only the target and the direction flag; the fading itself happens in LateUpdate.
    /// </summary>
    IEnumerator Activate(bool activate)
    {
        if (activate)
        {
            yield return new WaitForSeconds(delayToShow);
            newAlpha = 1.0f;
            activating = true;
        }
        else
        {
            newAlpha = 0.0f;
            deactivating = true;
        }

        yield return null;
    }
    /// <summary>
    /// Reading renderer.material gives this renderer its own material instance, so fading here does
    /// not change other objects that share the material. The rgb values are kept and only alpha is
    /// replaced.
    /// </summary>
    private void SetAlpha(GameObject go,float alpha)
    {
        go.renderer.material.color = new Color(go.renderer.material.color.r, go.renderer.material.color.g, go.renderer.material.color.b, alpha);
    }

    private void SetObjectType()
    {
        // UIWidget is checked first, so an object with both a widget and a MeshRenderer is treated
        // as 2D.
        if (gameObject.GetComponent<UIWidget>() != null)
        {
            objectType = ObjectType.Type2D;
        }
        else if (gameObject.GetComponent<MeshRenderer>() != null)
        {
            objectType = ObjectType.Type3D;
        }
        else
            Debug.LogError("This Object haven't Mesh Renderer for 3D or SpriteRenderer for 2D");
    }
}
