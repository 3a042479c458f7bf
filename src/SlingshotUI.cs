/*
 * Turns a drag on this object into slingshot aiming for a horseshoe throw. Drags count only after
 * OnDoPickHorseshoe sets readyToThrow. The first drag event records startPosition and enables the
 * ProjectileMotion preview, and every drag event refreshes the trajectory, raises the hold event
 * and sets the aiming loop's pitch. Releasing hides the preview and raises the release event with
 * the start-to-release vector; OnDoThrowHorseshoe clears readyToThrow.
 */
using UnityEngine;

public class SlingshotUI : MonoBehaviour
{
    protected bool isDragging;
    protected bool readyToThrow;

    protected Vector3 downPosition;
    protected Vector3 upPosition;

    public AudioSource aimingLoop;


	public AnimationCurve pitchCurve;

    public ProjectileMotion projectileMotion;

    Vector2 direction;

    Vector3 startPosition;


    protected float audioPitch = 1.0f;

    /// <summary>
    /// Drag start to release in screen pixels; this is what the release event sends.
    /// </summary>
    public Vector3 LastVector
    {
        get { return upPosition - startPosition;}
    }

    public Vector3 CurrentVector
    {
        get { return upPosition - downPosition; }
    }

    void Awake()
    {
        InputManager.Instance.UIDrag += HandleUIDrag;
        InputManager.Instance.UIDragEnd += HandleUIDragEnd;
        EventManager.OnDoThrowHorseshoe += HandleOnDoThrowHorseshoe;
        EventManager.OnDoPickHorseshoe += HandleOnDoPickHorseshoe;

        // A ProjectileMotion must exist in the scene, since OnEnable, which follows Awake, uses it
        // unchecked.
        projectileMotion = FindObjectOfType<ProjectileMotion>();
    }
    
    void StartPlaying()
    {
        if (!SoundManager.Instance.IsSfxMuted())
        {
            aimingLoop.loop = true;
            aimingLoop.Play();
        }
    }

	private void ChangePitch(Vector3 direction)
	{
        if (SoundManager.Instance.IsSfxMuted())
        {
            aimingLoop.Stop();
        }
        else if (!aimingLoop.isPlaying)
        {
            aimingLoop.Play();
        }

		// Drag length is scaled to a 768-pixel-high screen and divided by 600 for the curve, e.g.
		// 300 px on a 1536 px screen gives 150/600 = 0.25.
		float val = direction.magnitude * (768f/Screen.height)/600;
		audioPitch = pitchCurve.Evaluate(val);
		aimingLoop.pitch = audioPitch;
	}

    void StopPlaying()
    {
        aimingLoop.Stop();
    }
    
    void HandleOnDoPickHorseshoe()
    {
        readyToThrow = true;
    }
    
    void HandleOnDoThrowHorseshoe()
    {
        readyToThrow = false;
    }

    void OnEnable()
    {
        isDragging = false;
        readyToThrow = false;
        projectileMotion.enabled = false;
    }

    void OnDisable()
    {
        if (projectileMotion != null)
        {
            projectileMotion.enabled = false;
        }
    }  
	
    void HandleUIDragEnd (UIInputEventArgs obj)
    {
        if (obj.sender != gameObject)
        {
         	return;
        }
        
        isDragging = false;
        projectileMotion.enabled = false;

        upPosition = Input.mousePosition;

        StopPlaying ();

        EventManager.TriggerOnReleaseHorseshoe(LastVector);
    }

    void RefreshProjectileMotionCurve()
    {
        // Points opposite the pull, from the drag point back to the start, scaled to 768 px height
        // and divided by 42, e.g. an 84 px pull left on 768 px gives (2, 0).
        direction = new Vector2(
            startPosition.x - downPosition.x,
            startPosition.y - downPosition.y 
        ) / 42f * (768f / Screen.height);
        
        projectileMotion.RefreshCurve(new Vector3(direction.x, direction.y, 0) * 1.2f, 0.04f, 10);
        projectileMotion.UpdateLineColor(direction.magnitude);
    }
    
    void HandleUIDrag (UIInputEventArgs obj)
    {
        if (obj.sender != gameObject || !readyToThrow)
        {
            return;
        }
        
        if (!isDragging)
        {
            startPosition = Input.mousePosition;
            isDragging = true;
            projectileMotion.enabled = true;
            
            StartPlaying ();
        }
#region dibujo linea
        RefreshProjectileMotionCurve();
#endregion
        // Updated after the curve refresh, so that refresh uses the previous drag event's point.
        downPosition = Input.mousePosition;

        EventManager.TriggerOnHoldHorseshoe(downPosition - startPosition);

		ChangePitch (downPosition - startPosition);
    }

    void OnDestroy()
    {
        if (InputManager.Instance != null)
        {
            InputManager.Instance.UIDrag -= HandleUIDrag;
            InputManager.Instance.UIDragEnd -= HandleUIDragEnd;
        }

        EventManager.OnDoThrowHorseshoe -= HandleOnDoThrowHorseshoe;
        EventManager.OnDoPickHorseshoe -= HandleOnDoPickHorseshoe;
    }
}
