/*
 * Moves a hand toward the mouse with a CCDIK solver and fades the IK weight in and out through a
 * four-state machine. Grab enters grabUp, which blends the weight toward 1 while the target chases
 * the cursor, then switches to Grabbing at full weight. Releasing the left mouse button or calling
 * Stop enters grabDown, which blends the weight toward 0 and settles in NoGrab. SetState applies
 * each transition's side effects, including telling the shared attention manager to follow or
 * unfollow input. Start must run first so the solver aims at inputTransform.
 */
using RootMotion.FinalIK;
using UnityEngine;

public class GrabSelbevelController : MonoBehaviour
{
    GrabState grabState;
    public enum GrabState
    {
        NoGrab, Grabbing, grabDown, grabUp
    }

    public Transform inputTransform;
    public CCDIK ik;

    public float speedTranslation = 1;
    public float weightSpeedUp = 4;
    public float weightSpeedDown = 8;
    public float inputZOffset = 1;

    // Use this for initialization
    void Start()
    {
        ik.solver.target = inputTransform;
        SetState(GrabState.NoGrab);
    }

    /// <summary>
    /// True while the weight is rising or full. False during the release fade and when idle.
    /// </summary>
    public bool IsGrabbing {
        get {
            return grabState == GrabState.Grabbing || grabState == GrabState.grabUp;
        }
    }

    public void Grab()
    {
        SetState(GrabState.grabUp);
    }

    /// <summary>
    /// Stop(false) fades the weight out and calls UnfollowInput on the attention manager.
    /// Stop(true) drops the weight to 0 at once and skips that call.
    /// </summary>
    public void Stop (bool inmediate = false)
    {
        if (!inmediate)
            SetState(GrabState.grabDown);
        else
            SetState(GrabState.NoGrab);
    }

    void SetState (GrabState _state)
    {
        grabState = _state;
        switch (_state)
        {
            case GrabState.NoGrab:
                ik.solver.IKPositionWeight = 0;
                break;
            case GrabState.grabDown:
                SelbevelCollidersReference.Instance.attentionManager.UnfollowInput();
                break;
            case GrabState.grabUp:
                grabState = GrabState.grabUp;
                SelbevelCollidersReference.Instance.attentionManager.FollowInput(1f);
                break;
            case GrabState.Grabbing:
                ik.solver.IKPositionWeight = 1;
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch (grabState)
        {
            case GrabState.NoGrab:
                break;
            case GrabState.grabDown:
                UpdateWeight(true);
                break;
            case GrabState.grabUp:
                UpdateWeight(false);
                UpdateFollowingInput();

                // A release during the fade-in starts the fade-out from whatever weight has been
                // reached so far.
                if (Input.GetMouseButtonUp(0))
                {
                    Stop();
                }

                break;
            case GrabState.Grabbing:
                UpdateFollowingInput();
                if (Input.GetMouseButtonUp(0))
                {
                    Stop();
                }
                break;
            default:
                break;
        }
    }

    void UpdateWeight (bool isDown)
    {
        if (isDown)
        {
            // Lerp with t = deltaTime * speed decays the weight exponentially. For example, at 60
            // fps with weightSpeedDown 8, t is about 0.133, so a weight of 1 falls to about 0.867
            // in one frame. Because it never reaches 0 exactly, the 0.01 threshold ends the fade.
            // Mathf.Lerp clamps t to 1, so a frame longer than 1/8 s jumps straight to 0.
            ik.solver.IKPositionWeight = Mathf.Lerp(ik.solver.IKPositionWeight, 0, Time.deltaTime * weightSpeedDown);
            
            if (ik.solver.IKPositionWeight <= 0.01f)
            {
                SetState(GrabState.NoGrab);
            }
        }
        else
        {
            ik.solver.IKPositionWeight = Mathf.Lerp(ik.solver.IKPositionWeight, 1, Time.deltaTime * weightSpeedUp);
            if (ik.solver.IKPositionWeight >= .99f)
            {
                SetState(GrabState.Grabbing);
            }
        }
    }

    void UpdateFollowingInput()
    {
        if (Input.GetMouseButton(0)) {
            // The z value puts the point nearClipPlane + inputZOffset in front of the camera. The
            // lerp makes the target trail the cursor at a rate set by speedTranslation. The target
            // only moves while the button is held.
            inputTransform.position = Vector3.Lerp(inputTransform.position, Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane + inputZOffset)), speedTranslation * Time.deltaTime);
        }
    }
}
