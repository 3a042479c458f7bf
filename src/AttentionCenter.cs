/*
 * Moves this object every frame in one of two modes. In input-following mode it moves toward the
 * latest drag position, projected to the camera's near plane. In reference mode it eases toward an
 * external transform set by ChangeReference. The Drag handler only stores the latest event args,
 * and Update uses them once and then clears them. In both modes, a position that lands inside the
 * radius around the centre of SelbevelCollidersReference's global bounds is pushed back out onto
 * that radius. Start must run first, because FollowInput and ChangeReference both use
 * cachedTransform.
 */
using UnityEngine;

public class AttentionCenter : Singleton<AttentionCenter>
{
    public Transform externalReference;
    protected Transform cachedTransform;
    private bool isMoving;
    private bool isFollowingInput;
    /// <summary>
    /// Latest drag event, or null once Update has used it.
    /// </summary>
    private InputEventArgs inputArgs;
    public float speedTranslation = 30;
    /// <summary>
    /// Scales the horizontal drag offset from screen centre; see the x formula in Update.
    /// </summary>
    private float inputMultiplier = 1;
    void Start()
    {
        cachedTransform = transform;
        InputManager.Instance.Tap += HandleTap;
        InputManager.Instance.Drag += HandleDrag;
    }

    void HandleDrag(InputEventArgs obj)
    {
        inputArgs = obj;
    }
    

    void HandleTap(InputEventArgs obj)
    {
    }

    void OnDestroy()
    {
        if (InputManager.Instance != null)
        {
            
            InputManager.Instance.Tap -= HandleTap;
            InputManager.Instance.Drag -= HandleDrag;
        }
    }

    void Update()
    {
        if (isFollowingInput)
        {
            // Each drag event moves the object for only one frame. On frames with no new drag, the
            // else branch pulls it toward the bottom-centre of the screen.
            if (inputArgs != null)
            {
                // x maps to (2m-1)x - W(m-1), which keeps the screen centre fixed and scales
                // offsets by 2m-1. With m=2 and W=1000, x=500 stays 500 and x=0 becomes -1000. y
                // maps to 4y-4H, so the top edge maps to the bottom and lower touches go below the
                // screen. Lerp's t is speedTranslation*deltaTime, which is 0.5 at 30 and 1/60 s.
                cachedTransform.position = Vector3.Lerp(cachedTransform.position
                    , Camera.main.ScreenToWorldPoint(
                        new Vector3(((2.0f * inputMultiplier - 1.0f) * inputArgs.gesture.Position.x) - (Screen.width * (inputMultiplier - 1.0f)),
                                    inputArgs.gesture.Position.y*4-Screen.height*4, Camera.main.nearClipPlane)),
                            speedTranslation*Time.deltaTime);
                inputArgs = null;
            }
            else
            {
                cachedTransform.position = Vector3.Lerp(cachedTransform.position, Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2f, 0, Camera.main.nearClipPlane)), speedTranslation * Time.deltaTime);
            }


            Vector3 difference = cachedTransform.position - SelbevelCollidersReference.Instance.global.bounds.center;
            if (difference.magnitude < SelbevelCollidersReference.Instance.global.radius)
            {
                // Keeps the object from entering the sphere defined by the global bounds centre
                // and radius.
                cachedTransform.position = SelbevelCollidersReference.Instance.global.bounds.center + difference.normalized * SelbevelCollidersReference.Instance.global.radius;
            }
        }
        else
        {
            if (isMoving && externalReference != null)
            {
                // A squared distance under 0.01 means it is within 0.1 units, so it snaps the mode
                // off. After that, parenting keeps it attached to the reference.
                if ((cachedTransform.position - externalReference.position).sqrMagnitude < 0.01f)
                {
                    isMoving = false;
                }
                else
                {
                    cachedTransform.position = Vector3.Lerp(cachedTransform.position, externalReference.position, speedTranslation * Time.deltaTime);
                    Vector3 difference = cachedTransform.position - SelbevelCollidersReference.Instance.global.bounds.center;
                    if (difference.magnitude < SelbevelCollidersReference.Instance.global.radius)
                    {
                        cachedTransform.position = SelbevelCollidersReference.Instance.global.bounds.center + difference.normalized * SelbevelCollidersReference.Instance.global.radius;
                    }
                }
            }
        }
    }
    public void FollowInput(float multiplier = 1.0f)
    {
        Debug.Log("Start following Input");
        isFollowingInput = true;
		// Detaches it so that input positions are not affected by a parent's movement.
		cachedTransform.parent = null;
        inputMultiplier = multiplier;

		Debug.Log("Look at camera");
		cachedTransform.position = Vector3.Lerp(cachedTransform.position, Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2f, 0, Camera.main.nearClipPlane)), speedTranslation * Time.deltaTime);
    }

    public void UnfollowInput()
    {
        isFollowingInput = false;
    }

    public void ChangeReference(Transform t)
    {
        externalReference = t;
        // With a null reference, isMoving is set but Update does nothing, because it also requires
        // a non-null externalReference.
        isMoving = true;
        if (externalReference != null)
        {
            // Parenting makes the object follow the reference's movement once it has arrived and
            // isMoving is false.
            cachedTransform.parent = externalReference;
        }
        else
        {
            cachedTransform.parent = null;
        }
    }
}
