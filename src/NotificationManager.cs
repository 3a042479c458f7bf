/*
 * Shows a timed mission-complete banner from a persistent, lazily created singleton, resolved like
 * MessageManager's. Each call sets the label, plays the show animation unless it is already
 * showing, plays sounds and restarts the hide timer. Repeated calls therefore keep one banner on
 * screen and extend its time.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
    static bool applicationIsQuitting = false;
    
    private static NotificationManager _instance;
    public static NotificationManager Instance
    {
        get
        {
            if (applicationIsQuitting) {
                return null;
            }
                
            if (!_instance)
            {
                _instance = (NotificationManager)FindObjectOfType(typeof(NotificationManager));
                
                if (!_instance)
                {
                    GameObject parent = GameObject.FindGameObjectWithTag("NotificationManager");
                     
                    if (parent == null) {
                        parent = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/NotificationManager"));
                    }
                    _instance = parent.GetComponent<NotificationManager>();
                }
            }
            return _instance;
        }
        
        set {}
    }
    
    public GameObject NotificationMission;    
    public UILabel lblMissionDescription;
    public float timeInScreen =  3f;
    
    public AudioClip missionCompleteSound;
    
    private Animator notificationMissionAnimator;
    
    void Awake()
    {
        DontDestroyOnLoad(gameObject);         
        notificationMissionAnimator = NotificationMission.GetComponent<Animator>();
    }

    public void ShowMissionNotification(string missionDescription) 
    {
        // Clears a hide trigger left pending from an earlier call, so it cannot close the banner
        // just re-shown.
        notificationMissionAnimator.ResetTrigger("hide");
        
        lblMissionDescription.text = missionDescription;
        
        // Triggering "show" while already in NotificationIn would queue a replay, so only the text
        // changes then.
        if(!notificationMissionAnimator.GetCurrentAnimatorStateInfo(0).IsName("NotificationIn"))
            notificationMissionAnimator.SetTrigger("show");
            
        SoundManager.Instance.playSfx(missionCompleteSound);
            
        // Cancelling first restarts the countdown: with timeInScreen 3, a second call at 2 s hides
        // it at 5 s, not 3 s.
        CancelInvoke("HideMissionNotification");
        Invoke("HideMissionNotification", timeInScreen);
        // The object must have an AudioSource; it plays in addition to missionCompleteSound, but
        // only while sound effects are unmuted.
        if(!SoundManager.Instance.IsSfxMuted()) gameObject.audio.Play();
    }
    
    public void HideMissionNotification()
    {
        notificationMissionAnimator.SetTrigger("hide");
    }
}
