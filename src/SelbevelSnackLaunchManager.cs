/*
 * Spawns one snack object from a prefab, holds it at a reference point in front of the camera, and
 * turns a drag or tap on it into a physics throw the pet can chase. A four-state machine in
 * SetState adds and removes the input and event handlers for each state. The snack button moves
 * between Stop and Start while snacks remain. A drag or tap calls LaunchSnack, which moves to
 * Launch, and a landing event moves to Grounded and sends the pet's agent toward the snack. Update
 * returns Launch and Grounded to Stop after their time limits, and eating the snack also returns
 * to Stop.
 */
using UnityEngine;

public class SelbevelSnackLaunchManager : MonoBehaviour {

	/// <summary>
	/// Stop hides the snack; Start holds it ready for a gesture; Launch is the flight; Grounded is
	/// after landing, while the pet walks to it.
	/// </summary>
	public enum SnackLaunchState {
		Stop,
		Start,
		Launch,
		Grounded
	}

	#region SingleTon
	
	private static SelbevelSnackLaunchManager _instance;
	
	private static object _lock = new object();
	
	/// <summary>
	/// Looks up the scene instance once under a lock. If several instances exist, it returns the
	/// first one found. If none is found, it takes the component from the object named
	/// "PetLevelManager".
	/// </summary>
	public static SelbevelSnackLaunchManager Instance
	{
		get {
			lock(_lock) 
			{
				if (_instance == null) {
					_instance = FindObjectOfType(typeof(SelbevelSnackLaunchManager)) as SelbevelSnackLaunchManager;
					
					if (FindObjectsOfType(typeof(SelbevelSnackLaunchManager)).Length > 1) {
						
						return _instance;
					}
					
					if (_instance == null) {
						GameObject _singleton = GameObject.Find("PetLevelManager");
						_instance = _singleton.GetComponent<SelbevelSnackLaunchManager>();
					}
				}
				return _instance;
			}
		}
	}

	#endregion

	protected PetLevelMenuController menu;

	/// <summary>
	/// This field and timeOnLaunch store Time.realtimeSinceStartup, so the timeouts ignore
	/// Time.timeScale.
	/// </summary>
	float timeOnGround;
	public float maxTimeGrounded = 8;

	float timeOnLaunch;
	public float maxTimeLaunched = 5;

	public GameObject snackPrefab;
	protected Transform snackTransform;

	public Vector2 impulse;
	public Vector3 tapImpulse;
	/// <summary>
	/// Holds the last 16 pointer screen positions during a drag, newest at index 0.
	/// </summary>
	Vector2[] lastPositions;
	public Transform SnackTransformReference;
	public Collider floor;
	protected GameObject frontWall;

	public bool testMode = false;

	SelbevelSnackBehaviour snackBehaviour;

	Rigidbody snackRigidbody;

	public float minForce;
	public float maxForce;

	private SnackLaunchState state;

	public SnackLaunchState State{
		get{ return state; }
	}

	public AudioClip throwSound;

	/// <summary>
	/// State is assigned before the switch, so an early return in the Start case still leaves State
	/// reading Start.
	/// </summary>
	public void SetState (SnackLaunchState _state) {
		state = _state;
		switch (_state) {
		case SnackLaunchState.Stop:
			// Removing a handler that was never added has no effect in C#, so Stop can run from
			// any state.
			InputManager.Instance.Drag -= handleDrag;
			InputManager.Instance.Tap -= HandleTap;
			EventManager.OnSnackEaten -= HandleOnSnackEaten;
			EventManager.OnGrounded -= HandleOnGrounded;
			snackBehaviour.gameObject.SetActive(false);
			CallAttention(false);
			EventManager.TriggerOnToggleSnackMode();
			break;
		case SnackLaunchState.Start:
			if(PetLevelManager.Instance.CurrentGameStep != PetLevelManager.PetGameStep.MovingAround)
				return;
			InputManager.Instance.Drag += handleDrag;
			InputManager.Instance.Tap += HandleTap;
			// Stops a landing event that arrives before the next throw from switching to Grounded.
			EventManager.OnGrounded -= HandleOnGrounded;
			EventManager.OnSnackEaten += HandleOnSnackEaten;
			EventManager.TriggerOnToggleSnackMode();
			ResetSnack();
			break;
		case SnackLaunchState.Launch:
			InputManager.Instance.Tap -= HandleTap;
			InputManager.Instance.Drag -= handleDrag;
			EventManager.OnGrounded += HandleOnGrounded;
			// If no landing event arrives within maxTimeLaunched seconds, Update falls back to
			// Stop.
			timeOnLaunch = Time.realtimeSinceStartup;
			frontWall.SetActive(false);
			break;
		case SnackLaunchState.Grounded:
			// Unsubscribing keeps later landing events, such as bounces, from calling
			// SetState(Grounded) again and restarting the grounded timer.
			EventManager.OnGrounded -= HandleOnGrounded;
			timeOnGround = Time.realtimeSinceStartup;
			frontWall.SetActive(true);
			// Projects the snack's position onto the nav mesh and sends the pet's agent there.
			SelbevelCollidersReference.Instance.agent.SetDestination(SelbevelUtils.Instance.RayCastToNavMesh(snackTransform.position), false);
			break;
		default:
			break;
		}
	}

	void Update () {
		switch (state) {
		case SnackLaunchState.Stop:
			break;
		case SnackLaunchState.Start:
			break;
		case SnackLaunchState.Launch:
			// With maxTimeLaunched 5 and a launch at realtime 100.0, the first Update at 105.0 or
			// later stops the throw.
			if(maxTimeLaunched <= Time.realtimeSinceStartup-timeOnLaunch){
				SetState(SnackLaunchState.Stop);
			}
			break;
		case SnackLaunchState.Grounded:
			if(maxTimeGrounded <= Time.realtimeSinceStartup-timeOnGround){
				SetState(SnackLaunchState.Stop);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Restores the wall that Launch hid and drops the handlers added in Init and Start.
	/// </summary>
	void OnDisable(){
		if(frontWall != null)
			frontWall.SetActive(true);
		EventManager.OnSnackEaten -= HandleOnSnackEaten;
		if(InputManager.Instance != null){
			InputManager.Instance.UIClick -= HandleUIClick;
		}
	}

	void OnDestroy(){
		if(frontWall != null)
			frontWall.SetActive(true);
		EventManager.OnSnackEaten -= HandleOnSnackEaten;
		if(InputManager.Instance!= null){
			InputManager.Instance.UIClick -= HandleUIClick;
		}
	}
	
	/// <summary>
	/// Kinematic mode keeps physics from moving the snack while it is parented; the zero local pose
	/// snaps it onto SnackTransformReference.
	/// </summary>
	void ResetSnack() {
		snackRigidbody.isKinematic = true;
		snackTransform.parent = SnackTransformReference;
		snackTransform.localPosition = Vector3.zero;
		snackTransform.localRotation = Quaternion.identity;

		snackBehaviour.gameObject.SetActive(true);
	}

	/// <summary>
	/// Init runs here, so the snack exists and State is Stop before any Start method calls
	/// Instance.
	/// </summary>
	void Awake () {
		Init();
	}

	void Start () {
		menu = FindObjectOfType<PetLevelMenuController>();
	}

	void HandleOnSnackEaten (EventManagerArgs obj)
	{
		Animator snackGlowAnimator = UIController.Instance.mainUI.GetComponent<PetLevelMenuController>().SnackBtn.transform.GetChild(0).GetComponent<Animator>();
		snackGlowAnimator.SetTrigger("Passive");
		SetState(SnackLaunchState.Stop);
	}

	void handleDrag (InputEventArgs args)
	{
		// Ignores gestures that did not begin on the snack, gestures made while the pet is not
		// MovingAround, and gestures outside the Start state.
		if(args.gesture.StartSelection != snackTransform.gameObject || PetLevelManager.Instance.CurrentGameStep != PetLevelManager.PetGameStep.MovingAround || state != SnackLaunchState.Start)
			return;
		if(args.gesture.State == GestureRecognitionState.Started){
			CallAttention(true);
		}
		if(args.gesture.State == GestureRecognitionState.InProgress){
			// A depth of 1.5 times the near clip distance keeps the dragged snack just in front of
			// the camera, under the pointer.
			Vector3 panPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane*1.5f));
			snackTransform.position = panPos;
			// Tilts the snack by where the pointer is on screen: at the centre both angles are
			// Lerp(-30,30,0.5)=0, and at the top edge the x angle is 30.
			snackTransform.localEulerAngles = new Vector3 (Mathf.Lerp (-30, 30, Input.mousePosition.y / Screen.height), 0, Mathf.Lerp (-30, 30, Input.mousePosition.x / Screen.width));
			UpdateLastPosition();
		}
		if(args.gesture.State == GestureRecognitionState.Ended){
			Vector2 s, e;
			// An upward swipe uses its real normalized start and end. Otherwise the end y becomes
			// the start y times 4, so a swipe starting at y 0.2 ends at 0.8, giving dir.y 0.6 and
			// an upward throw.
			if (args.gesture.StartPosition.y < args.gesture.Position.y) {
			
				s = new Vector2(args.gesture.StartPosition.x / Screen.width, args.gesture.StartPosition.y / Screen.height);
				e = new Vector2(args.gesture.Position.x / Screen.width, args.gesture.Position.y / Screen.height);
				
				LaunchSnack(Camera.main, s, e);
			} else {
				s 	= new Vector2(args.gesture.StartPosition.x /  Screen.width, args.gesture.StartPosition.y /  Screen.height);
				e 	= new Vector2(args.gesture.Position.x /  Screen.width, args.gesture.StartPosition.y /  Screen.height * 4f);

				LaunchSnack (Camera.main, s, e);
			}
		}
	}
	
	void HandleTap (InputEventArgs obj)
	{
		if(obj.gesture.StartSelection != snackTransform.gameObject || PetLevelManager.Instance.CurrentGameStep != PetLevelManager.PetGameStep.MovingAround || state != SnackLaunchState.Start)
			return;
		Vector2 s = new Vector2(obj.gesture.StartPosition.x / Screen.width, obj.gesture.StartPosition.y / Screen.height);
		// The end x works out to 1 minus the start x, so a tap at x 0.3 aims at 0.7. The end y is
		// the start y times 4, as in a downward drag.
		Vector2 e = new Vector2(obj.gesture.StartPosition.x / Screen.width + ((Screen.width*0.5f) - obj.gesture.StartPosition.x)/Screen.width*2, obj.gesture.StartPosition.y / Screen.height * 4f);
		LaunchSnack(Camera.main, s, e);
		CallAttention(true);
	}

	/// <summary>
	/// A null argument clears the attention target; otherwise the snack becomes the target.
	/// </summary>
	void CallAttention (bool lookAtThis)
	{
		if(lookAtThis)
			EventManager.TriggerOnCallAtention(new EventManagerArgs{sender = snackTransform.gameObject});
		else
			EventManager.TriggerOnCallAtention(null);
	}

	/// <summary>
	/// Shifts every entry one slot toward the end, dropping the one at index 15, then writes the
	/// current pointer at index 0.
	/// </summary>
	void UpdateLastPosition(){
		for(int i=lastPositions.Length-2;i >= 0;i--){
			lastPositions[i+1] = lastPositions[i];
		}
		lastPositions[0] = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}

	void HandleOnGrounded (EventManagerArgs obj)
	{
		if(PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround)
			SetState(SnackLaunchState.Grounded);
		else
			SetState(SnackLaunchState.Stop);
	}
	
	/// <summary>
	/// Takes normalized screen points. The vertical part of dir pushes along the line halfway
	/// between the camera's forward and up, and the sideways part pushes along the snack's right.
	/// The summed length is clamped to [minForce, maxForce] without changing direction. For
	/// example, dir.y 0.6 with impulse.y 10 gives 6, which a minForce of 8 raises to 8.
	/// </summary>
	public void LaunchSnack(Camera camera, Vector2 initDrag, Vector2 endDrag){
		Vector3 dir = endDrag-initDrag;
		SoundManager.Instance.playSfx(throwSound);
		
		
		Vector3 finalUp = (Camera.main.transform.forward + Camera.main.transform.up).normalized * dir.y * impulse.y;
		Vector3 finalRight = snackTransform.right * dir.x * impulse.x;
		Vector3 finalImpulse = (finalUp+finalRight).normalized * Mathf.Clamp((finalUp+finalRight).magnitude, minForce, maxForce);
		// The snack is detached before physics is enabled, so it flies in world space and not
		// relative to the camera rig.
		snackTransform.parent = null;
		snackRigidbody.isKinematic = false;
		snackRigidbody.AddForce(finalImpulse, ForceMode.Impulse);
		// The impulse vector is reused as torque to make the snack spin.
		snackRigidbody.AddTorque(finalImpulse, ForceMode.Impulse);
		
		InputManager.Instance.Drag -= handleDrag;
		InputManager.Instance.Tap -= HandleTap;
		EventManager.TriggerOnSetSnack(UIController.Instance.petLevelMenu.SnackBtn.transform.position, -1, false);
		SetState(SnackLaunchState.Launch);
	}
	
	/// <summary>
	/// Finds scene references by name when they are not assigned and creates the snack only once.
	/// ResetSnack and SetState(Stop) here both use the snack, so it must be created first.
	/// </summary>
	void Init(){
		if(SnackTransformReference == null)
			SnackTransformReference = GameObject.Find("SnackTransformReference").transform;
		if(frontWall == null)
			frontWall = GameObject.Find("WallB");
		if(snackTransform == null){
			GameObject snackGO = Instantiate(snackPrefab, SnackTransformReference.position, SnackTransformReference.rotation) as GameObject;
			snackTransform = snackGO.transform;
			snackRigidbody = snackGO.GetComponent<Rigidbody>();
			snackBehaviour = snackGO.GetComponent<SelbevelSnackBehaviour>();
		}
		ResetSnack();
		// ResetSnack activates the snack, so it is hidden again until Start.
		snackBehaviour.gameObject.SetActive(false);
		if(testMode){
			InputManager.Instance.AddNewCameraForRaycast(camera);
		}
		// Fills the history buffer with zeros before the first drag.
		lastPositions = new Vector2[16];
		for(int i=0;i < lastPositions.Length ;i++){
			lastPositions[i] = Vector2.zero;
		}
		SetState(SnackLaunchState.Stop);
		InputManager.Instance.UIClick += HandleUIClick;
	}

	void HandleUIClick (UIInputEventArgs obj)
	{
		// Only the snack button toggles the mode; clicks during Launch or Grounded are ignored.
		if (obj.sender == menu.SnackBtn) {
			switch (state) {
			case SnackLaunchState.Stop:
				if(SelbevelUtils.Instance.isEnvironmentLocked())
					return;
				// The stored NumSnacks count defaults to 0 when missing, which makes the pet
				// refuse.
				if(Singleton<DataManager>.Instance.GetData<int>("NumSnacks", 0) > 0){
					SetState(SnackLaunchState.Start);
				} else {
					EventManager.TriggerOnSelbevelRefuses();
				}
				break;
			case SnackLaunchState.Start:
				SetState(SnackLaunchState.Stop);
				break;
			case SnackLaunchState.Launch:
				break;
			case SnackLaunchState.Grounded:
				break;
			default:
				break;
			}
		}
	}
}
