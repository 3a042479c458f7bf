/*
 * Drives a light the player drags across the screen and a camera that zooms and turns toward a
 * tapped hideout. Taps and drags arrive from InputManager. A tap on an object carrying
 * HideoutManager starts a zoom, aims rotateTo at that object and, half a second later, raises the
 * open-hideout event. Update then slerps the camera toward rotateTo each frame, moving ZoomingTo
 * to Zoomed, or ZoomingBack to Start, once within 0.05 degrees. Starting a drag while Zoomed
 * returns the camera to the rotation stored by SaveOriginalTransform, which must run before
 * ResetCamera or HardReset can restore it.
 */
using UnityEngine;
using System.Collections;

public class LightController : MonoBehaviour {
    public enum LightState {
        Start,
        ZoomingTo,
        Zoomed,
        ZoomingBack
    }

    protected LightState state;
    protected bool activate;
	
	private Transform myTransform;
	private Color lightColour;
    private GameObject lastGOFlashed;
	/// <summary>
	/// -1 means no finger is dragging the light; otherwise it holds the index of the finger that
	/// started the drag on this object.
	/// </summary>
	private int dragFingerIndex = -1;
	public float zoomOrigin = 19.6f;
	public float zoomMax = 10;
	public float zoomInSpeed = 8;
	private CameraController cameraController;
    private Quaternion rotateTo;
    private Quaternion originalRotation;
    private Vector3 originalPosition;
    private bool zoomingToObject;

	#region"Properties"
	public bool Activated {
		get { return activate; }
	}
    /// <summary>
    /// Found in a parent the first time it is needed, because OnEnable runs before Start.
    /// </summary>
    public CameraController CamController {
        get {
            if (cameraController == null) cameraController = GetComponentInParent<CameraController>();
            return cameraController;
        }
    }
	#endregion

    #region "MonoBehaviour callbacks"
    // Use this for initialization
    void Start() {
		myTransform = transform;
		lightColour = RenderSettings.ambientLight;	
		lastGOFlashed = null;
        CamController.Zoom(zoomOrigin, 1, true);
	}

	public void Activate(bool b)
	{
		activate = b;
    }

    public void SaveOriginalTransform()
    {
        Debug.Log("Save original Rotation " + CamController.transform.rotation.eulerAngles);
        originalRotation = CamController.transform.rotation;
        originalPosition = CamController.transform.position;
    }

    void OnEnable()
	{
        CamController.Zoomed += HandleZoomed;
        InputManager.Instance.Drag += HandleDrag;
        InputManager.Instance.Tap += HandleTap; 
	}

	void OnDisable()
	{
        CamController.ZoomBack (1, false);
        CamController.Zoomed -= HandleZoomed;
        // Input unsubscription is skipped when the InputManager singleton is null, while OnEnable
        // assumes it exists.
        if (InputManager.Instance != null)
        {
            InputManager.Instance.Drag -= HandleDrag;
            InputManager.Instance.Tap -= HandleTap;
        }
	}
    #endregion

    #region "Utils"
    void SetState(LightState _nextState)
    {
        Debug.Log("Light State: " + _nextState);
        state = _nextState;
        switch (state)
        {
            case LightState.Start:
                break;
            case LightState.ZoomingTo:
                break;
            case LightState.Zoomed:
                break;
            case LightState.ZoomingBack:
                break;
        }
    }


    private void HandleZoomed(float zoomed)
    {
        Debug.Log("ZOOMED");
    }

    GameObject findHideout()
    {
        RaycastHit hit;
        // The mask 1 << layer limits the ray, cast from the main camera along its forward axis, to
        // the Hideout layer; the first object hit is returned, or null.
        if (Physics.Raycast(new Ray(Camera.main.transform.position, Camera.main.transform.forward), out hit, float.MaxValue, 1 << LayerMask.NameToLayer("Hideout")))
        {
            return hit.transform.gameObject;
        }
        return null;
    }

    bool isHideOut(GameObject o)
    {
        return o != null && o.GetComponent<HideoutManager>() != null;
    }

    void HandleTap(InputEventArgs obj)
    {
        // Taps are ignored until Activate(true) and in every state but Start, so a second tap
        // during a zoom does nothing.
        if (!Activated) return;
        switch (state)
        {
            case LightState.Start:
                bool wasHideOut = isHideOut(obj.gesture.StartSelection);
                if (wasHideOut) {
                    StartCoroutine(Zoom(10f));
                    // Aims at the centre of the tapped collider's bounds; RotateToObject, called
                    // from Update, turns the camera there.
                    rotateTo = Quaternion.LookRotation(obj.gesture.StartSelection.collider.bounds.center - Camera.main.transform.position);
                    Debug.Log("Tap over hideout: "+obj.gesture.StartSelection.name);
					EventManager.TriggerOnStartZoomingHideout(new EventManagerArgs () { sender = obj.gesture.StartSelection });
                    StartCoroutine (OpenHideout (obj.gesture.StartSelection, 0.5f));
                    zoomingToObject = wasHideOut;
                    SetState(LightState.ZoomingTo);
                }
                break;
        }
    }

	private IEnumerator OpenHideout(GameObject hideout, float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		FindingEventManagerArgs args = new FindingEventManagerArgs();
		args.sender = hideout;
		args.finder = null;
		EventManager.TriggerOnOpenHideOut (args);
	}

    public void ResetCamera()
    {
        CamController.Zoom(zoomOrigin, 5, false);
        rotateTo = originalRotation;
    }

    public void HardReset()
    {
        Debug.Log("Hard reset to "+ originalRotation.eulerAngles);
        SetState(LightState.Start);
        CamController.Zoom(zoomOrigin, 5, false);
        CamController.cachedTransform.rotation = originalRotation;
        CamController.SetTransformPosition(originalPosition);
    }

    /// <summary>
    /// Waits, zooms at zoomInSpeed and enters ZoomingTo, so Update starts rotating toward whatever
    /// rotateTo holds.
    /// </summary>
    public IEnumerator Zoom(float zoom, float waitSeconds = 0)
    {
        yield return new WaitForSeconds(waitSeconds);
        CamController.Zoom(zoom, zoomInSpeed);
        SetState(LightState.ZoomingTo);
    }

    /// <summary>
    /// ResetCamera points rotateTo back at the saved rotation before ZoomingBack lets Update turn
    /// toward it.
    /// </summary>
    public IEnumerator ZoomBack(float waitSeconds = 0)
    {
        yield return new WaitForSeconds(waitSeconds);
        ResetCamera();
        SetState(LightState.ZoomingBack);
    }

    void HandleDrag(InputEventArgs args)
	{

        // No drag is handled without activation or while the camera is turning in either
        // direction.
        if (!Activated || state == LightState.ZoomingBack || state == LightState.ZoomingTo) return;

		DragGesture gesture = args.gesture as DragGesture;
        switch (state)
        {
            case LightState.Zoomed:
                if (gesture.Phase == ContinuousGesturePhase.Started)
                {
                    Debug.Log("Start Dragging");
                    // Only the start of a drag triggers the zoom back; handling continues below,
                    // so the same gesture can also begin moving the light.
                    StartCoroutine(ZoomBack());
                }
                break;
            default:
                break;
        }

		FingerGestures.Finger finger = gesture.Fingers[0];
		if( gesture.Phase == ContinuousGesturePhase.Started )
		{
			if( gesture.Selection != gameObject ) // not on this game object?
				return;

			// store the index of the finger that's moving this gameobject
			dragFingerIndex = finger.Index;
		}
		else if( finger.Index == dragFingerIndex )
		{
			if( gesture.Phase == ContinuousGesturePhase.Updated ) {
                if (state == LightState.Zoomed) SetState(LightState.ZoomingBack);
                // Moves the light only in x and y, to the world point under the finger at the
                // light's own depth, then points it along the camera ray through that point.
                myTransform.position = new Vector3(GetWorldPos(gesture.Position, this.gameObject.transform).x, GetWorldPos(gesture.Position, this.gameObject.transform).y, myTransform.position.z);
                myTransform.LookAt(this.transform.position + Camera.main.ScreenPointToRay(gesture.Position).direction);
            } else {
				// Any phase other than Updated for the tracked finger ends the drag.
				dragFingerIndex = -1;
            }
		}
        
	}

    /// <summary>
    /// Unprojects a screen point at a depth equal to the z gap between the object and the main
    /// camera: an object at z 0 with the camera at z -10 gives depth 10.
    /// </summary>
    public static Vector3 GetWorldPos(Vector2 screenPos, Transform objectPosition)
    {
        float distance = Mathf.Abs(objectPosition.position.z - Camera.main.transform.position.z);
        return Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, distance));
    }

    void RotateToOrigin() {
        // Each frame covers a fraction deltaTime*3 of the remaining angle, about 5% per frame at
        // 60 fps; the state changes once less than 0.05 degrees remain.
        CamController.cachedTransform.rotation = Quaternion.Slerp(CamController.cachedTransform.rotation, rotateTo, Time.deltaTime * 3f);
        if (Quaternion.Angle(CamController.cachedTransform.rotation, rotateTo) < 0.05f)
        {
            SetState(LightState.Start);
        }
    }

    void RotateToObject()
    {
        CamController.cachedTransform.rotation = Quaternion.Slerp(CamController.cachedTransform.rotation, rotateTo, Time.deltaTime * 3f);
        if (Quaternion.Angle(CamController.cachedTransform.rotation, rotateTo) < 0.05f)
        {
            SetState(LightState.Zoomed);
        }
    }

    #endregion


    #region "MonoBehaviour callbacks"
    // Update is called once per frame
    void Update() {
        switch (state)
        {
            case LightState.Start:
                break;
            case LightState.ZoomingTo:
                RotateToObject();
                break;
            case LightState.Zoomed:
                break;
            case LightState.ZoomingBack:
                RotateToOrigin();

                break;
        }
	}
	#endregion
}
