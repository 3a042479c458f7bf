using UnityEngine;


/// <summary>
/// Awake reads the Animator through GetComponent, so the attribute keeps it present on the same
/// object.
/// </summary>
[RequireComponent (typeof(Animator))]
public class CharControlAnimator : MonoBehaviour {
	public  float Speed ;		// The current speed of the figure.
	public  float Direction ;	// The current direction the figure is running in. (-1 .. 1)
	public float moveAnimSpeed;

	public float animSpeed = 1.5f;
	public Animator anim ;	
	private AnimatorStateInfo currentBaseState ;
	
	/// <summary>
	/// These inspector defaults hash full layer paths, but Start always overwrites them with short
	/// names before any frame runs.
	/// </summary>
	public int idleState = Animator.StringToHash("Base Layer.Idle");
	public int runState = Animator.StringToHash("Base Layer.WalkRun");
	private Collider col;
	
	
	private Transform myTransform;							// reference to the transform of our character
	private Vector3 destinationPosition;					// used in calculations
	private float destinationDistance;						// used for distance to destination calculation
	private float finalPosition;							// used for distance to destination calculation
	private float finalAngle;								// used for distance to destination calculation
	private float destinationAngle;							// used for smooth angle change towards the destinationPoint
	private Locomotion locomotion;
	
	public float followTightness = 2f;
	
	
	[HideInInspector]public NavMeshAgent agent;				// reference to the NavMeshAgent component
	[HideInInspector]public Animator animator;				// reference to the Animator component
	
	
	/// <summary>
	/// Prefab that is spawned as a separate follower; its position and forward drive the walk,
	/// while this transform is moved only by the animation.
	/// </summary>
	public NavMeshAgent navdummy;						// reference to the agent representing our destination point
	
	// Use this for initialization
	void Awake() {
		
		//set animator component
		anim = GetComponent<Animator>();	
		myTransform = transform;
		
		// Spawned at our own position and rotation so the first LateUpdate sees zero distance and
		// an aligned forward.
		agent = Instantiate(navdummy, myTransform.position, myTransform.rotation) as NavMeshAgent;
		// Subscribed in Awake and never removed, so the handler outlives this object unless the
		// input side drops it.
		InputManager.Instance.Tap += HandleTap;
	}
	
	void Start(){
		locomotion = new Locomotion(anim);
		idleState = Animator.StringToHash("Idle");
		runState = Animator.StringToHash("Run");
	}

	/// <summary>
	/// Taps on objects tagged anything other than Interactive or Navigation are ignored and leave
	/// the current destination unchanged.
	/// </summary>
	private void HandleTap (InputEventArgs args)
	{
		Debug.Log(args.gesture);
		Debug.Log("Touched: " + args.gesture.Selection);
		Vector3 destination;
		if(args.gesture.Selection.tag == "Interactive")
		{
			// Interactive objects must have a child named ApproachPosition; the walker heads there
			// rather than to the object's centre.
			destination = args.gesture.Selection.transform.Find("ApproachPosition").position;
			agent.destination = destination;
		}	
		else if(args.gesture.Selection.tag == "Navigation")
		{
			ScreenRaycastData desc = args.gesture.Raycast;
			destination = desc.Hit3D.point;
			agent.destination = destination;
		}
	}
	
	void LateUpdate(){
		float distance = Vector3.Distance(myTransform.position, agent.transform.position);
		float speed = 0.0f;
		float direction = 0.0f;
		GetDirection(myTransform, Camera.main.transform, ref speed, ref direction);
		if(distance < 0.05f)
			distance = 0.0f;
		// Speed is at most 1 already; direction is scaled from -1..1 to degrees, so 0.5 becomes
		// 90.
		locomotion.Do(Mathf.Clamp(speed, 0, 1), direction * 180f);
	}
	
	private void GetDirection (Transform root, Transform camera, ref float speed, ref float direction)
	{
		Vector3 characterForward = root.forward;						// character forward
		Vector3 clickedForward = agent.transform.forward;				// follower forward
		Vector3 cameraForward = camera.forward;							// camera forward
		
		// Flattening keeps camera pitch out of the heading, so tilting the device does not turn
		// the character.
		cameraForward.y = 0;											// no rotations around the y axis
		
		Quaternion cameraRotation = Quaternion.FromToRotation(Vector3.forward, cameraForward);					// calculate the orientation of the camera
		Vector3 targetDirection = cameraRotation * clickedForward;												// aply the camera rotation to the clicked point forward
		
		// Normalizing then taking magnitude gives 1 whenever the follower wants to move and 0 when
		// it has stopped, never a partial speed.
		speed = agent.desiredVelocity.normalized.magnitude;
		
		Vector3 normal = Vector3.Cross(characterForward, targetDirection);	// calculate the normal which determines if the angle is + or -
		// The angle is 0..180 divided by 180, and the cross product's y picks the side; a target
		// at 90 degrees to the left yields -0.5.
		direction = Vector3.Angle(characterForward, targetDirection) / 180f * (normal.y < 0 ? -1 : 1);
	}
	
	void Update(){
	}
	
	
	public void Stop() {
		anim.SetFloat("Speed", 0);
		destinationPosition  = myTransform.position;		// update our transform.position as destination
		agent.ResetPath();
		finalPosition = Vector3.Distance(destinationPosition , myTransform.position); // update their distance

	}
	
	/// <summary>
	/// Only colliders on the layer named Bounds stop the walker; other hits are ignored.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		if (collision.gameObject.layer == LayerMask.NameToLayer("Bounds"))
		{
			Debug.Log("Collision with: "+collision.gameObject.name);
			Stop();
		}
	}
	
	
}
