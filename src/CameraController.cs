/*
 * Moves a Unity camera in one of three modes that Update picks each frame from currentCameraState:
 * free panning from drag input, a curve-driven move to a stored offset from a scene center, and a
 * scripted out-and-back animation. In free mode, drag, auto-centering and inertia all push and
 * clamp the shared idealPos, and the real position lerps toward it. Zoom and a look-at rotation
 * advance every frame whatever the mode. Awake reads its settings from LevelConfig and applies
 * config 0. Start subscribes to input and game events, and OnDestroy removes them. Events report
 * when a zoom, a zoom-back or an offset move finishes.
 */
using UnityEngine;

#pragma warning disable 618, 219, 168, 1591, 1592, 1573, 659, 693, 1723, 169, 114

[AddComponentMenu("FingerGestures/Toolbox/Camera/Pan")]
public class CameraController : MonoBehaviour {
	#region Delegates

	public delegate void OnZoomCompleteDelegate(float zoom);
	/// <summary>
	/// Raised by UpdateZoom once the field of view is within 0.1 of customFov. It passes the final
	/// value.
	/// </summary>
	public event OnZoomCompleteDelegate Zoomed;

	public delegate void OnZoomBackCompleteDelegate(float zoom);
	/// <summary>
	/// Raised by UpdateZoom once the field of view is within 0.05 of originalCameraFov.
	/// </summary>
	public event OnZoomBackCompleteDelegate ZoomedBack;

	public delegate void OnEndedMovingToOffsetDelegate(int targetIndex);
	/// <summary>
	/// Raised from StopMovingToOffset with the target index. An index outside positionOffsetLevels
	/// means the move went back to the origin.
	/// </summary>
	public event OnEndedMovingToOffsetDelegate EndedMovingOffset;

	#endregion
	#region Enum

	/// <summary>
	/// Changed only through ChangeCameraState, which also resets playingState to Stop.
	/// </summary>
	public enum CameraState {
		free,
		movingToOffset,
		playingAnimation
	}

	#endregion

	/// <summary>
	/// Multiplies each frame's drag delta after it is scaled to a 768-pixel screen height.
	/// ConfigCameraController overwrites it.
	/// </summary>
	public float sensitivity = 1f;
	public float smoothSpeed = 10f;
	/// <summary>
	/// Inertia samples this curve with a clock running at ten times real time. Coasting lasts while
	/// the sampled value is above zero.
	/// </summary>
	public AnimationCurve speedDampCurve;
	[Range( 0, 0.1f )]
	public float speedDamp = 0.01f;
	public Transform cachedTransform;
	public CameraControllerConfig[] configs;


	public BoxCollider moveArea;
	public bool allowDrag;
	/// <summary>
	/// The xyz part is an offset from SelbevelCollidersReference's center and w is a field of view.
	/// An index outside the array sends the camera back to the origin.
	/// </summary>
	public Vector4[] positionOffsetLevels;
	public GameObject flashLight;

	public Projector flashLightProjector;

	protected float originalCameraFov;
	protected float customFov = 1f;
	protected bool zooming;
	protected float zoomSpeed = 1f;
	protected bool zoomingBack;

	/// <summary>
	/// Target position that free-mode input steers. The transform lerps or coasts toward it and
	/// ConstrainToMoveArea keeps it inside moveArea.
	/// </summary>
	private Vector3 idealPos;
	private DragGesture dragGesture;

	private bool centeringToDestination;
	private Vector3 destination;
	/// <summary>
	/// CenteringToDestination gives up 4 seconds after this time.
	/// </summary>
	private float timeStartCentering;

	private Camera myCamera;
	private DragGesture drag;
	private Ray ray;
	private RaycastHit hit;
	/// <summary>
	/// Point hit on the "Camera Drag" layer where the drag began. It is the zero vector when the
	/// ray hits nothing.
	/// </summary>
	private Vector3 startDragWorldPosition;

	#region Rotation
	/// <summary>
	/// Rotation captured by StartLookingAt. Both stopping paths return to it.
	/// </summary>
	private Quaternion originalRotation;

	/// <summary>
	/// The look-at moves through three phases: starting (slerp driven by lookingStep), holding, and
	/// stopping (easing back).
	/// </summary>
	private bool isStartingLookingAt;
	private bool isLookingAt;
	private bool isStoppingLookingAt;
	private Vector3 lookAtThis;
	private float lookingStep;
	private float speedRotation = 5f;
	#endregion

	private bool enableInput = true;
	public bool EnableInput
	{
		get
		{
			return enableInput;
		}
		set
		{
			enableInput = value;
		}
	}
	#region Unity_Methods

	private void Awake()
	{
		lastPosition = transform.position;
		cachedTransform = transform;
		myCamera = camera;
		// Needs LevelConfig.Instance to exist and an AmplifyColorEffect on the same GameObject
		// before this runs.
		camera.fieldOfView = LevelConfig.Instance.defaultFov;
		originalCameraFov = LevelConfig.Instance.defaultFov;
		configs = LevelConfig.Instance.configs;
		AmplifyColorEffect ce = GetComponent<AmplifyColorEffect>();
		ce.enabled = LevelConfig.Instance.applyGradient;
		if (LevelConfig.Instance.applyGradient)
		{
			ce.LutTexture = LevelConfig.Instance.normalGradient;
		}
		// configs must hold at least one entry, because config 0 is applied at wake.
		ConfigCameraController(0);
	}

	/// <summary>
	/// Copies the i-th config into the live fields. i is not range-checked, so it must index
	/// configs.
	/// </summary>
	public void ConfigCameraController(int i)
	{
		sensitivity = configs[i].sensitivity;
		smoothSpeed = configs[i].smoothSpeed;
		moveArea = configs[i].moveArea;
		allowDrag = configs[i].allowDrag;
		speedDamp = configs[i].speedDamp;
	}
	private void Start()
	{
		// Seeded from the current position so the first free-mode frames do not pull the camera
		// away.
		idealPos = cachedTransform.position;

		InputManager.Instance.Drag += HandleDrag;
		InputManager.Instance.UIDrag += HandleOnDragOverUI;
		InputManager.Instance.UIDragEnd += HandleOnDragEndUI;
		EventManager.OnSetDestination += HandleOnSetDestination;
		EventManager.OnEndCinematicState += HandleOnEndCinematicState;
	}
    private void OnDestroy()
    {
        // InputManager may already be destroyed at teardown. EventManager events are static and
        // are removed unconditionally.
        if((InputManager.Instance != null)) 
        {
            InputManager.Instance.Drag -= HandleDrag;
            InputManager.Instance.UIDrag -= HandleOnDragOverUI;
            InputManager.Instance.UIDragEnd -= HandleOnDragEndUI;
            
        }
		EventManager.OnSetDestination -= HandleOnSetDestination;
		EventManager.OnEndCinematicState -= HandleOnEndCinematicState;
    }
	private void HandleOnEndCinematicState(PetLevelManagerEventArgs obj)
	{
		// Resyncs idealPos after a cinematic so free mode does not drag the camera back to its
		// pre-cinematic spot.
		if(obj.nextStep == PetLevelManager.PetGameStep.MovingAround)
		    idealPos = cachedTransform.position;
	}

	private void HandleOnSetDestination(MovementEventManagerArgs obj)
	{
		// Scripted movements never trigger auto-centering.
		if(!obj.scriptedMovement)
		{
			CenterToPosition(obj.position);
		}
	}

	/// <summary>
	/// The free branch of Update performs the centering, and only while no drag is active.
	/// </summary>
	public void CenterToPosition(Vector3 pos)
	{
		centeringToDestination = true;
		timeStartCentering = Time.timeSinceLevelLoad;
		destination = pos;
	}
	
	public void DisableAutoCenterToDestination()
	{
		// The guard means TriggerOnCameraStopCentering fires once per centering run.
		if(centeringToDestination)
		{
			centeringToDestination = false;
			EventManager.TriggerOnCameraStopCentering(null);
		}
	}

	private void HandleDrag(InputEventArgs args)
	{
		// The drag is accepted when allowDrag is set and the gesture did not start on an object in
		// the "Physic Objects" layer.
		if(allowDrag)
			if(args.gesture.StartSelection == null)
				Savedrag(args);
			else if(args.gesture.StartSelection.layer != LayerMask.NameToLayer("Physic Objects"))
				Savedrag(args);
	}

	void Savedrag (InputEventArgs args)
	{
		drag = args.gesture as DragGesture;
		// An Ended gesture stores null, which Update reads as released and hands over to Inertia.
		dragGesture = drag.State == GestureRecognitionState.Ended ? null : drag;
		if(drag.State == GestureRecognitionState.Began)
		{
			startDragWorldPosition = ScreenToWorldPositition(drag.StartPosition, "Camera Drag");
		}
	}

	private Vector3 ScreenToWorldPositition(Vector2 startPosition , string recognizedLayermask)
	{
		ray = myCamera.ScreenPointToRay( new Vector3(startPosition.x, startPosition.y,0 ) );
		hit = new RaycastHit();
		// Only the named layer is tested. hit is reset first, so a miss returns the zero vector
		// and not a stale point.
		Physics.Raycast(ray, out hit, float.MaxValue,1 << LayerMask.NameToLayer(recognizedLayermask));
		return hit.point;
	}

	private void HandleOnDragEndUI(UIInputEventArgs obj)
	{
		// Restores dragging after a UI drag, whatever allowDrag value the current config set.
		allowDrag = true;
	}

	private void HandleOnDragOverUI(UIInputEventArgs obj)
	{
		allowDrag = false;
	}
    public void LookAtInmediate(Vector3 worldPosition)
    {
        cachedTransform.LookAt(worldPosition);
    }
	/// <summary>
	/// Update slerps from the captured rotation toward worldPosition, with lookingStep growing
	/// _speed per second. The default of 5 finishes in 0.2 s.
	/// </summary>
	public void StartLookingAt (Vector3 worldPosition, float _speed = 5)
	{
		originalRotation = transform.rotation;
		lookAtThis = worldPosition;
		isStartingLookingAt = true;
		isStoppingLookingAt = false;
		speedRotation = _speed;
		lookingStep = 0;
	}

	/// <summary>
	/// With inmediate set, the original rotation is restored now. Otherwise Update eases back to
	/// it.
	/// </summary>
	public void StopLookingAt (bool inmediate = false)
	{
		if(inmediate)
		{
			isLookingAt = false;
			isStartingLookingAt = false;
			isStoppingLookingAt = false;
			transform.rotation = originalRotation;
		}
		else
		{
			isLookingAt = false;
			isStartingLookingAt = false;
			isStoppingLookingAt = true;
		}
	}
    
	#region Update_Methods

	private void CenteringToDestination()
	{
		// Timeout check. The lines below still run this frame.
		if(Time.timeSinceLevelLoad - timeStartCentering > 4)
		{
			DisableAutoCenterToDestination();
		}
		coords = camera.WorldToViewportPoint(destination);
		// Only the horizontal viewport coordinate is tested. A destination within 5% of screen
		// center horizontally ends the centering.
		if(coords.x < 0.55f && coords.x > 0.45f)
		{
			DisableAutoCenterToDestination();
		}
		else
		{
			// For a destination at viewport (0.8, 0.5) the step is 0.3·right·-0.05 = -0.015·right.
			// Subtracting it moves idealPos 0.015 units right each frame.
			worldSpaceMove = ((coords.x - 0.5f) * cachedTransform.right + (coords.y - 0.5f) * cachedTransform.up) * -.05f;
			idealPos -= worldSpaceMove;
			idealPos = ConstrainToMoveArea( idealPos );

		}
	}

	private Vector2 screenSpaceMove;
	private Vector3 worldSpaceMove;
	private Vector3 coords;
	private Vector3 lastPosition  = Vector3.zero;
	private Vector3 direction = Vector3.zero;
	private Vector3 currentDragWorldPosition;
	private bool wasDragging = false;
	/// <summary>
	/// On the first released frame after a drag, direction is last frame's movement (current
	/// position minus the pre-lerp position) with z dropped, and the curve clock restarts.
	/// </summary>
	private void Inertia()
	{
		if(wasDragging) 
		{

			direction = cachedTransform.position - lastPosition;
					
			direction = new Vector3(direction.x, direction.y, 0);
			speedDampTime = 0;
		}
		wasDragging = false;
		if(speedDampCurve.Evaluate(speedDampTime) > 0 && direction.sqrMagnitude > 0)
		{

			speedDampTime += Time.deltaTime * 10f;
					
			cachedTransform.Translate( direction * speedDampCurve.Evaluate(speedDampTime)  * Time.deltaTime); 
			idealPos = cachedTransform.position;
			cachedTransform.position = ConstrainToMoveArea(cachedTransform.position);
		}
		idealPos = ConstrainToMoveArea(idealPos);
	}

	private float speedDampTime=0;
	private bool released = true;
	

	private CameraBehaviourData currentCameraBehaviour;
	public CameraState currentCameraState;
	public PlayingState playingState;
	private void Update()
	{
		switch(currentCameraState)
		{
		case CameraState.free:
			if(dragGesture != null && enableInput)
			{
				// dragging?
	
		 		if( dragGesture.DeltaMove.SqrMagnitude() > 0)
				{
					released = false;
					wasDragging = true;
					// Delta scaling example: on a 1536-pixel-high screen a 20-pixel delta with
					// sensitivity 1 becomes 10.
					screenSpaceMove = sensitivity * (768f / Screen.height) *  dragGesture.DeltaMove;
					worldSpaceMove = screenSpaceMove.x * cachedTransform.right + screenSpaceMove.y * cachedTransform.up ;
					// Subtracting moves the camera opposite to the finger so the scene follows it.
					idealPos -= worldSpaceMove;
					// The gesture is released here only once it has ended. While it is active its
					// delta is applied each frame, and Update falls into the released branch after
					// the drag ends.
					if(dragGesture.State == GestureRecognitionState.Ended) dragGesture = null;
				}
				// Any active drag cancels auto-centering.
				if(centeringToDestination) DisableAutoCenterToDestination();
			}
			else
			{
				released = true;
				if(centeringToDestination)
				{
					CenteringToDestination();
					// During centering the position lerps here. The block below is skipped while
					// centeringToDestination stays true.
					cachedTransform.position = Vector3.Lerp(cachedTransform.position, idealPos, Time.deltaTime * smoothSpeed);
				}
			}
			if(enableInput && !centeringToDestination)
			{

				idealPos = ConstrainToMoveArea( idealPos );
				if(!released)
				{

					// Recorded before the lerp so Inertia can take the final frame's velocity when
					// the drag ends.
					lastPosition = cachedTransform.position;
					cachedTransform.position = Vector3.Lerp( cachedTransform.position, idealPos, Time.deltaTime * smoothSpeed );
				}
				else
				{
					Inertia();
				}
			}
			break;
		case CameraState.movingToOffset:
			UpdateMovingOffset();
			break;
		case CameraState.playingAnimation:
			UpdatePlayingAnimation();
			break;
		}
		// Zoom and the look-at below run in every camera state.
		UpdateZoom();

		if(isStartingLookingAt)
		{
			// The end rotation is recomputed each frame from the current position, so it tracks
			// camera movement.
			Quaternion tempEndRotation = Quaternion.LookRotation(lookAtThis - transform.position);
			if(lookingStep >= 1f)
			{
				transform.rotation = tempEndRotation;
				isStartingLookingAt = false;
				isLookingAt = true;
			}
			else
			{
				lookingStep += Time.deltaTime * speedRotation; 
				cachedTransform.rotation = Quaternion.Slerp(originalRotation, tempEndRotation, lookingStep);
			}

		}
		else if(isStoppingLookingAt)
		{
			// Stopping eases back at double speed until within 0.1 degrees, then snaps.
			if(Quaternion.Angle (transform.rotation, originalRotation)<0.1f)
			{
				transform.rotation = originalRotation;
				isStoppingLookingAt = false;
			}
			else
			{
				transform.rotation = Quaternion.Slerp(transform.rotation, originalRotation, Time.deltaTime * speedRotation * 2f); 

			}
		}

	}
	
	#region Cinematics
	/// <summary>
	/// Stop means idle, Playing moves toward the target, and Ending returns to the start.
	/// </summary>
	public enum PlayingState
	{
		Stop,
		Playing,
		Ending
	}
	
	
	private Vector3 startPosition;
	private Vector3 animTargetPosition;
	private float playTime;
	public void StartPlayingAnimation(CameraBehaviourData _cameraBehaviour, Vector3 _originPosition)
	{
		// A request is ignored while another animation is playing or ending.
		if(playingState != PlayingState.Stop) return ;
		// ChangeCameraState sets playingState to Stop, so Playing must be assigned after it.
		ChangeCameraState( CameraState.playingAnimation );
		currentCameraBehaviour = _cameraBehaviour;
		startPosition = _originPosition;
		playingState = PlayingState.Playing;
		playTime = 0;
		// The target is the scene center plus the behaviour's offset. It is fixed at start.
		animTargetPosition = SelbevelCollidersReference.Instance.center.position + currentCameraBehaviour.toOffsetPosition;
	}
	private void UpdatePlayingAnimation()
	{
		if(playingState == PlayingState.Playing)
		{
			playTime += Time.deltaTime;
			if(currentCameraBehaviour.activateMovement)
			{
				// movementSpeed is sampled at normalized time playTime/animationTime, which
				// reaches 1 at the end.
				cachedTransform.position = Vector3.Lerp( startPosition, animTargetPosition ,currentCameraBehaviour.movementSpeed.Evaluate(playTime / currentCameraBehaviour.animationTime));
			}
			if(currentCameraBehaviour.activateZoom)
			{
			}
			if(playTime >= currentCameraBehaviour.animationTime)
			{
				// The clock restarts for the return leg, which is timed by backFromAnimationTime.
				playingState = PlayingState.Ending;
				playTime = 0;
			}
		}
		else if(playingState == PlayingState.Ending)
		{
			playTime += Time.deltaTime;
			if(currentCameraBehaviour.activateMovement)
			{
				cachedTransform.position = Vector3.Lerp( animTargetPosition, startPosition,currentCameraBehaviour.backMovementSpeed.Evaluate(playTime / currentCameraBehaviour.backFromAnimationTime));
			}
			if(currentCameraBehaviour.activateZoom)
			{
			}
			if(playTime >= currentCameraBehaviour.backFromAnimationTime)
			{
				StopPlayingAnimation();
			}
		}
	}
	public void CancelPlayingAnimation()
	{
		if(playingState == PlayingState.Playing)
		{
			// ChangeCameraState resets playingState to Stop, so it runs first and the Ending value
			// set below survives, and the return movement plays after a cancel.
			ChangeCameraState(CameraState.playingAnimation);
			playingState = PlayingState.Ending;
			playTime = 0;
		}
	}
	private void StopPlayingAnimation()
	{
		currentCameraBehaviour = null;
		playingState = PlayingState.Stop;
		// Hands control back to free mode. idealPos is not changed here.
		ChangeCameraState(CameraState.free);
	}
	#endregion

	#region Move_Offsets
	private Vector4 originPosition;
	private Vector4 targetPosition;
	private bool inOrigin = true;
	private bool isIgnoringX;
	public AnimationCurve movementOffsetCurve;
	public float movingToOffsetSpeed = 5f;
	public float movingToOffsetTolerance = 0.05f;
	private float progression;

	public void StartMovingToOffset(int i, bool ignoreX = false)
	{
		// The origin is recorded only when leaving it, so chained offset moves all return to the
		// first spot.
		if(inOrigin)
		{
			originPosition = new Vector4(cachedTransform.position.x, cachedTransform.position.y, cachedTransform.position.z, camera.fieldOfView);
		}
		ChangeCameraState ( CameraState.movingToOffset );
		inOrigin = false;



		targetPositionIndex = i;
		isIgnoringX = ignoreX;
		progression = 0f;
		// A negative or out-of-range index targets the stored origin.
		if(i >=0 && positionOffsetLevels.Length > i)
		{
			targetPosition = positionOffsetLevels[i];
		}
		else
		{
			targetPosition = originPosition;
		}
	}
	private void ChangeCameraState(CameraState _newState)
	{
		// Logs every state change.
		Debug.Log ("Changed CameraState from "+currentCameraState+" to " + _newState);
		playingState = PlayingState.Stop;
		currentCameraState = _newState;
	}

	private int targetPositionIndex;
	
	public void StopMovingToOffset()
	{
		ChangeCameraState(CameraState.free);
		if(targetPositionIndex >= 0 && positionOffsetLevels.Length > targetPositionIndex)
		{
			// Snaps exactly onto the target at the end of a move.
			cachedTransform.position = new Vector3 ( (isIgnoringX==false)? SelbevelCollidersReference.Instance.center.position.x + targetPosition.x : cachedTransform.position.x, SelbevelCollidersReference.Instance.center.position.y + targetPosition.y, SelbevelCollidersReference.Instance.center.position.z + targetPosition.z);
			camera.fieldOfView = targetPosition.w;
		}
		else
		{
			cachedTransform.position = new Vector3( (isIgnoringX==false)? originPosition.x : cachedTransform.position.x, originPosition.y, originPosition.z);
			// In this branch targetPosition was set to originPosition, so w restores the original
			// field of view.
			camera.fieldOfView = targetPosition.w;
		}
		// inOrigin becomes true only after a return to the origin.
		if((targetPositionIndex >=0 && positionOffsetLevels.Length > targetPositionIndex) == false)
		{
			inOrigin = true;
		}
		else
			inOrigin = false;

		if(EndedMovingOffset != null) EndedMovingOffset(targetPositionIndex);
	}



	private void UpdateMovingOffset()
	{
		// progression grows movingToOffsetSpeed per second. The curve value is a lerp factor
		// applied to the current position each frame, so the approach eases in.
		progression += Time.deltaTime * movingToOffsetSpeed;
		if(targetPositionIndex >=0 && positionOffsetLevels.Length > targetPositionIndex)
		{
			cachedTransform.position = Vector3.Lerp( cachedTransform.position, new Vector3( (isIgnoringX==false)? SelbevelCollidersReference.Instance.center.position.x + targetPosition.x : cachedTransform.position.x, SelbevelCollidersReference.Instance.center.position.y + targetPosition.y, SelbevelCollidersReference.Instance.center.position.z + targetPosition.z), movementOffsetCurve.Evaluate(progression));

			camera.fieldOfView = Mathf.Lerp( camera.fieldOfView, targetPosition.w, movementOffsetCurve.Evaluate(progression));
		
			// Compares squared distance, so a tolerance of 0.05 stops within about 0.22 units.
			if((cachedTransform.position - new Vector3( (isIgnoringX==false)? SelbevelCollidersReference.Instance.center.position.x + targetPosition.x : cachedTransform.position.x , SelbevelCollidersReference.Instance.center.position.y + targetPosition.y ,SelbevelCollidersReference.Instance.center.position.z + targetPosition.z)).sqrMagnitude < movingToOffsetTolerance)
			{
				StopMovingToOffset();
			}
		}
		else
		{
			// The Vector4 origin converts to a Vector3 here, dropping w.
			cachedTransform.position = Vector3.Lerp( cachedTransform.position, originPosition, movementOffsetCurve.Evaluate(progression));
			
			camera.fieldOfView = Mathf.Lerp( camera.fieldOfView, originPosition.w, movementOffsetCurve.Evaluate(progression));
			
			if((cachedTransform.position - new Vector3(originPosition.x , originPosition.y ,originPosition.z)).sqrMagnitude < movingToOffsetTolerance)
			{
				StopMovingToOffset();
			}
		}

	}
	#endregion
	
	#endregion

	#region Methods

	/// <summary>
	/// Setting both values keeps free-mode smoothing from pulling the camera back.
	/// </summary>
	public void SetTransformPosition(Vector3 pos)
	{
		cachedTransform.position = pos;
		idealPos = pos;
	}

	/// <summary>
	/// Clamps each axis to the collider's world bounds. With no moveArea assigned, the point passes
	/// through unchanged.
	/// </summary>
	private Vector3 ConstrainToMoveArea( Vector3 p )
	{
		if( moveArea)
		{
			Vector3 min = moveArea.bounds.min;
			Vector3 max = moveArea.bounds.max;

			p.x = Mathf.Clamp( p.x, min.x, max.x );
			p.y = Mathf.Clamp( p.y, min.y, max.y );
			p.z = Mathf.Clamp( p.z, min.z, max.z );
		}
		return p;
	}

	public void Zoom( float fov, float speed = 10, bool inmediateZoom = false)
	{
		ZoomToCustomFov( fov, speed, inmediateZoom);
	}

	/// <summary>
	/// Cancels any zoom-back. An immediate zoom sets the field of view without raising Zoomed.
	/// </summary>
	private void ZoomToCustomFov( float _customFov, float _zoomSpeed = 1, bool inmediateZoom = false )
	{
		customFov = _customFov;
		zoomSpeed = _zoomSpeed;
		zoomingBack = false;
		if(inmediateZoom)
		{
			myCamera.fieldOfView = _customFov;
		}
		else
		{
			zooming = true;
		}
	}
	/// <summary>
	/// Cancels any zoom-in. An immediate return does not raise ZoomedBack.
	/// </summary>
	public void ZoomBack(float _zoomSpeed = 1,  bool inmediateZoom = false)
	{
		zoomSpeed = _zoomSpeed;
		zooming = false;
		if(inmediateZoom)
		{
			myCamera.fieldOfView = originalCameraFov;
		}
		else
		{
			zoomingBack = true;
		}
	}

	private void UpdateZoom()
	{
		if(zooming)
		{
			if(Mathf.Abs(myCamera.fieldOfView - customFov) < 0.1f)
			{
				myCamera.fieldOfView = customFov;
				zooming = false;
				if(Zoomed != null) Zoomed(customFov);
			}
			else
			{
				// Each frame blends from the current value. With dt 0.016 and speed 10, t = 0.16
				// and the SmoothStep weight is about 0.069, so roughly 7% of the remaining gap
				// closes per frame.
				myCamera.fieldOfView = Mathf.SmoothStep(myCamera.fieldOfView, customFov, Time.deltaTime * zoomSpeed);
			}
		}
		if(zoomingBack)
		{
			if(Mathf.Abs(myCamera.fieldOfView - originalCameraFov) < 0.05f)
			{
				myCamera.fieldOfView = originalCameraFov;
				zoomingBack = false;
				if(ZoomedBack != null) ZoomedBack(originalCameraFov);
			}
			else
			{
				myCamera.fieldOfView = Mathf.SmoothStep(myCamera.fieldOfView, originalCameraFov, Time.deltaTime * zoomSpeed);
			}
		}
	}
#endregion
	#endregion
	
}
