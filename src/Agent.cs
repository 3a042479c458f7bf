/*
 * Moves a character along a NavMeshAgent path while a Locomotion helper drives its animation, and
 * FixedUpdate runs one of four modes: walking to the agent's destination, turning toward the
 * camera point, turning toward a given point, or turning by a set number of degrees. Taps on
 * objects tagged "Interactive" or "Navigation" pick a destination. SetDestinationShovel also flags
 * the next arrival so that HandleOnAgentDone plays a dig animation. When the agent arrives, the
 * agent-done event is raised once and a turn toward the camera is scheduled. The Animator's root
 * motion is fed back to the NavMeshAgent as velocity and rotation, and Start must run first
 * because it fetches the agent and builds the locomotion helper.
 */
using UnityEngine;

public class Agent : MonoBehaviour
{
    public enum AgentState
    {
        Navigating,
        Centering,
        LookingAt,
        Rotating
    }

    public Transform lookingPoint;
    public string touchGroundParticleName;
    public string digGroundParticleName;

    public NavMeshAgent MyNavMeshAgent;
    private bool isCenterEnabled = true;
    protected Animator animator;
    protected Locomotion locomotion;

    // AnimationCurve for calculating speed
    public AnimationCurve speedByDistance;
    /// <summary>
    /// Compared against the squared horizontal distance to a target, so a value of 1 means targets
    /// within 1 unit do not start a walk.
    /// </summary>
    public float minSquaredDistanceToStartWalk = 1;

    // Center to this characters
    public Vector3 lookingCenterOffset;
    public Vector3 lookAtThis;
    protected float degreesToRotate;
    private AgentState currentState;

    /// <summary>
    /// Each EnableInput call adds one more HandleTap subscription to the multicast Tap event, so
    /// this count tells DisableInput and OnDestroy how many to remove.
    /// </summary>
    private int subscriptionsCounter = 0;
    protected float timeLastDestination;
    /// <summary>
    /// Set by SetDestinationShovel, and cleared by SetDestination or after the dig animation has
    /// been started.
    /// </summary>
    private bool haveToDigOnArrival = false;

    #region AgentMovement
    /// <summary>
    /// Starts true so that no arrival event fires before any destination is set; NavigateTo clears
    /// it, which arms a single agent-done event for the next arrival.
    /// </summary>
    private bool agentWasStopped = true;
    #endregion

    private void SetState (AgentState _state)
    {
        currentState = _state;
    }

    void Start ()
    {
        MyNavMeshAgent = GetComponent<NavMeshAgent> ();
        // Rotation comes from the Animator's root rotation in OnAnimatorMove, so the agent must
        // not turn the transform itself.
        MyNavMeshAgent.updateRotation = false;
        animator = GetComponent<Animator>();
    locomotion = new Locomotion(animator);

        // Centering turns toward this point plus lookingCenterOffset, so it falls back to the main
        // camera.
        if (lookingPoint == null) {
            lookingPoint = Camera.main.transform;
        }
        EventManager.OnAgentDone += HandleOnAgentDone;
    }

    /// <summary>
    /// Runs on every agent-done event, including the one SetDestinationMove raises for a target
    /// that is too close; the flag is reset here so the dig plays only once.
    /// </summary>
    void HandleOnAgentDone(AnimationEventArgs obj)
    {
        Debug.Log("HandleOnAgentDone " + haveToDigOnArrival);
        if (haveToDigOnArrival)
        {
            //invocar escarbar
            this.GetComponent<SelbevelAnimatorController>().DoAnimation("Dig", "Mapa - Escarbando");
            haveToDigOnArrival = false;
        }
    }

    // Methods
    public void Rotate (float degrees)
    {
        degreesToRotate = degrees;
        // Rotating measures how far the character has turned by comparing against this stored
        // forward direction.
        fwd_init = this.transform.forward;
        SetState (AgentState.Rotating);
    }

    public void LookAtPoint (Vector3 point)
    {
        lookAtThis = point;
        SetState (AgentState.LookingAt);
    }

    public void SetCenterEnabled (bool center)
    {
        isCenterEnabled = center;
    }

    public void CenterToCamera ()
    {
        if (isCenterEnabled) {
            SetState (AgentState.Centering);
        }
    }

	/// <summary>
	/// Calling this twice without DisableInput makes HandleTap run twice per tap.
	/// </summary>
	public void EnableInput()
	{
		subscriptionsCounter++;
		InputManager.Instance.Tap += HandleTap;
	}

	/// <summary>
	/// Removes one subscription, then lowers the count and removes that many more. For example, a
	/// count of 2 removes one, drops to 1 and removes one more, so both are gone.
	/// </summary>
	public void DisableInput()
	{
		InputManager.Instance.Tap -= HandleTap;

		if (subscriptionsCounter > 0)
		{
			subscriptionsCounter--;
		}
		for (int i = 0; i < subscriptionsCounter; i++) 
		{
			InputManager.Instance.Tap -= HandleTap;
		}
		subscriptionsCounter = 0;

	}

    public void StopMovement()
    {
        // Setting the destination to the current position drops remainingDistance to about zero,
        // so AgentDone reports an arrival on the next Navigating step.
        MyNavMeshAgent.destination = this.transform.position;
    }

    #region Destination
    public float TimeLastDestination 
    {
        get { return timeLastDestination; }
    }

    /// <summary>
    /// scriptedMovement is the inverse of visualFeedback, which lets event listeners tell
    /// tap-driven moves from moves started by code.
    /// </summary>
    private void NavigateTo(Vector3 target, bool visualFeedback)
    {
        this.MyNavMeshAgent.destination = target;
            // custom event for feedback
			EventManager.TriggerOnSetDestination(new MovementEventManagerArgs
			{
				position = target,
				scriptedMovement = !visualFeedback
			});
        agentWasStopped = false;
    }

    public void SetDestinationShovel (Vector3 target, bool visualFeedBack = true)
    {
        Quaternion rotation;
        if (SetDestinationMove (target, out rotation, visualFeedBack)) {
            if (visualFeedBack) {
                GameObject particle = ParticleManager.Instance.LaunchParticle(digGroundParticleName, target, new Vector3(-75,168,93),false);
                // The particle is launched at the target and then pinned to a fixed height just
                // above the ground.
                particle.transform.position = new Vector3(target.x, 0.061f, target.z);
            }
            
            Debug.Log("SetDestinationShovel" + haveToDigOnArrival);
            haveToDigOnArrival = true;
            // The dig spot is registered before navigation starts; the dig animation itself waits
            // for the agent-done event.
            ShovelModeManager.Instance.DigHere(target);
            NavigateTo(target, visualFeedBack);
       }
    }

    /// <summary>
    /// The distance check swaps the target's y for the agent's own y, so only horizontal distance
    /// counts. For example, an agent at (0,0,0) and a target at (0.5,3,0.5) give 0.5, which is
    /// under the default 1, so no walk starts.
    /// </summary>
    protected bool SetDestinationMove(Vector3 target, out Quaternion q, bool visualFeedBack = true)
    {
        q = new Quaternion();
        if ((this.transform.position - 
            new Vector3(target.x, this.transform.position.y, target.z)).sqrMagnitude 
            < minSquaredDistanceToStartWalk)
        {
            // Raising the done event here lets listeners carry on as if the agent had arrived,
            // even though no move was made.
            EventManager.TriggerOnAgentDone(null);
            return false;
        }

        this.SetState (AgentState.Navigating);
        if (!SelbevelCollidersReference.Instance.animController.myAnimator.GetBool("StandUp"))
        {
            SelbevelCollidersReference.Instance.animController.DoAnimation("StandUp", string.Empty);
        }
        // FeedBack 

        q.SetLookRotation (target, Vector3.forward);
        return true;
    }

    public void SetDestination (Vector3 target, bool visualFeedBack = true)
    {
        Debug.Log("try to SetDestination ");
        Quaternion rotation;
        if (SetDestinationMove (target, out rotation, visualFeedBack)) {
            if (visualFeedBack) {
               ParticleManager.Instance.LaunchParticle(touchGroundParticleName, target, rotation.eulerAngles,false);
            }
            
            Debug.Log("SetDestination " + haveToDigOnArrival);
            // Clears any dig still pending from an earlier shovel destination, so a plain walk
            // never ends in a dig.
            haveToDigOnArrival = false;
            NavigateTo(target, visualFeedBack);
        }

    }
    #endregion

    void OnDestroy()
    {
        // Removes the base subscription plus one for each counted EnableInput call, and skips this
        // step when the input manager is already gone.
        if (InputManager.Instance != null) 
        {
            InputManager.Instance.Tap -= HandleTap;

            for (int i = 0; i < subscriptionsCounter; i++) 
            {
                InputManager.Instance.Tap -= HandleTap;
            }
        }

        EventManager.OnAgentDone -= HandleOnAgentDone;
    }

    void HandleTap( InputEventArgs args )
    {
        // Cancels a CenterToCamera call still scheduled from the last arrival, so it cannot turn
        // the character mid-walk.
        SelbevelUtils.Instance.CancelInvoke( this, CenterToCamera );

        Vector3 target;
        if (args.gesture.Selection.tag == "Interactive") {
            SetState (AgentState.Navigating);
            // Interactive objects are approached at their child "ApproachPosition", not at their
            // own position; tags other than the two checked are ignored.
            target = args.gesture.Selection.transform.Find( "ApproachPosition" ).position;
            SetDestination(target);
        } else if (args.gesture.Selection.tag == "Navigation") {
            SetState (AgentState.Navigating);
            ScreenRaycastData data = args.gesture.Raycast;
            target = data.Hit3D.point;
            SetDestination(target);
        }
    }

    #region Locomotion
    /// <summary>
    /// On arrival, the done event and the 2-second delayed CenterToCamera fire only on the change
    /// from moving to stopped, and an idle (0,0) is sent every step after that. While moving, speed
    /// is the agent's desired speed scaled by a curve of squared distance, and angle is the heading
    /// relative to the character's facing. For example, a desired velocity straight behind gives
    /// local (0,0,-1), Atan2 returns 180, and speed is clamped to 0..1.
    /// </summary>
    protected void SetupAgentLocomotion ()
    {
        // is close enough?
        if (AgentDone())
        {
            // expose Change state
            if (!agentWasStopped) {
                EventManager.TriggerOnAgentDone (null);
                SelbevelUtils.Instance.Invoke( this, CenterToCamera, 2 );
            }
            locomotion.Do (0, 0);
            agentWasStopped = true;
        } 
        else 
        {
            agentWasStopped = false;
            // Calculate how fast should it be when approaching target
            sqrDistance = 
                (MyNavMeshAgent.destination - transform.position).sqrMagnitude;
            speed = MyNavMeshAgent.desiredVelocity.magnitude * speedByDistance.Evaluate( sqrDistance );
            // feed animations
            velocity = (Quaternion.Inverse( transform.rotation ) * MyNavMeshAgent.desiredVelocity);
            angle = Mathf.Atan2( velocity.x, velocity.z ) * Mathf.Rad2Deg;

            locomotion.Do (Mathf.Abs( angle ) > 90 ? Mathf.Clamp(speed,0,1) : speed, angle );

        }

    }

    void OnAnimatorMove ()
    {
        // Sync agent to animation
        MyNavMeshAgent.velocity = animator.deltaPosition / Time.deltaTime;

        this.transform.rotation = animator.rootRotation;
    }

    protected bool AgentDone ()
    {
        /*
         * # 1. Después que fue seteado el destino le lleva un poco calcular el pathPending.
         *     En este periodo de tiempo devolverá false la propiedad remainingDistance puesto a
         *     que aún no sabe el camino a seguir.
         * # 2. Luego ya lo tiene pero aún no ha comenzado a moverse. Devolverá true;
         * # 3. Empieza a moverse. Devuelve true.
         * # 4. Se va acercando. La propiedad "remainingDistance" se va acercando a cero devolverá true.
         * # 5. Llegó a destino. remainingDistance="stopingDistance" y devolverá false.
         */
        return !MyNavMeshAgent.pathPending && AgentStopping();
    }

    protected bool AgentStopping ()
    {
        return MyNavMeshAgent.remainingDistance <= MyNavMeshAgent.stoppingDistance;
    }

    private void LookingAt ()
    {
        right_l = Vector3.Dot( transform.right, lookAtThis );
        distance_l = (lookAtThis - transform.position) * MyNavMeshAgent.radius * 2;
        angle_l = Vector3.Angle( distance_l, transform.forward );
        // Vector3.Angle is unsigned (0 to 180), so the sign of the turn is taken from the dot
        // product of the right vector with the point.
        if (right_l <= -1) {
            angle_l = angle_l * -1;
        }
        locomotion.Do( 0f, angle_l );
        // Once the remaining angle is within 45 degrees, control goes back to Navigating, which
        // sends idle locomotion if the agent has already arrived.
        if (Mathf.Abs( angle_l ) <= 45) {
            SetState (AgentState.Navigating);
        }

    }

    private void Centering ()
    {
        // Same steps as LookingAt, but aimed at the camera point plus lookingCenterOffset, which
        // is read anew on every step.
        right_c = Vector3.Dot( transform.right, lookingCenterOffset + lookingPoint.position );
        distance_c = lookingCenterOffset + lookingPoint.position - transform.position;
        angle_c = Vector3.Angle( distance_c, transform.forward );
        if (right_c <= -1) {
            angle_c = angle_c * -1;
        }
        locomotion.Do( 0f, angle_c );
        if (Mathf.Abs( angle_c ) <= 45) {
            SetState (AgentState.Navigating);
        }
    }

    private void Rotating ()
    {
        // The angle is measured from the forward direction at the previous step and
        // subtracted from the remainder on every step.
        angle_rotated = Vector3.Angle( fwd_init, this.transform.forward );
        fwd_init = this.transform.forward;
        // The amount left always moves toward zero and never past it. For example, 90 minus steps
        // of 30 gives 60, then 30, then 0; a negative request counts up the same way.
        if (degreesToRotate > 0) {
            degreesToRotate -= angle_rotated;
            if (degreesToRotate <= 0) {
                degreesToRotate = 0;
            }
        } else if (degreesToRotate < 0) {
            degreesToRotate += angle_rotated;
            if (degreesToRotate >= 0) {
                degreesToRotate = 0;
            }
        }
        locomotion.Do( 0, degreesToRotate );
        // A remainder of 5 degrees or less ends the turn, so the final few degrees are not chased.
        if (Mathf.Abs( degreesToRotate ) <= 5) {
            SetState (AgentState.Navigating);
        }
    }

    private void RotateDegrees (float angle)
    {
        locomotion.Do( 0, angle );
    }

    /// <summary>
    /// Navigating also covers standing still, since SetupAgentLocomotion sends idle locomotion once
    /// the agent is done.
    /// </summary>
    void FixedUpdate ()
    {
        
        switch (currentState) {
        case AgentState.Navigating:
            SetupAgentLocomotion ();
            break;
        case AgentState.Centering:
            Centering ();
            break;
        case AgentState.LookingAt:
            LookingAt ();
            break;
        case AgentState.Rotating:
            Rotating ();
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Scratch values for each step, kept as fields and overwritten on every FixedUpdate call.
    /// </summary>
    private float sqrDistance;
    private float speed;
    private Vector3 velocity;
    private float angle;
    private float right_l;
    private Vector3 distance_l;
    private float angle_l;
    private float right_c;
    private Vector3 distance_c;
    private float angle_c;
    private Vector3 fwd_init;
    private float angle_rotated;
    #endregion
}
