/*
 * Runs the visual side of the moving-around step. It places and idles the agent, turns the camera
 * controller on and off, and animates a depth-of-field aperture as the controller's state changes.
 * InitController has to run before Launch, Stop, Update or SetState, because it fills actorAgent,
 * dof and originalAperture. Launch and Stop toggle input and the camera and manage an
 * EnterSelbevel handler that sends the agent to a nav-mesh point.
 */
using UnityEngine;

public class MovingAroundVisualSetUp : AbstractMGVisualSetUp
{
	private MovingAroundParameters Params;

	public Agent actorAgent;

	private DepthOfFieldScatter dof;

	private float originalAperture;

	private bool firstTime = true;

	private void Update()
	{
		switch(PetLevelManager.Instance.movingAroundState.Controller.MovingAroundCurrentState)
		{
			case MovingAroundController.MovingAroundState.moving:
				break;
			case MovingAroundController.MovingAroundState.transitionToTouching:
				UpdateDOF(true);
				break;
			case MovingAroundController.MovingAroundState.touching:
				break;
			case MovingAroundController.MovingAroundState.transitionFromTouching:
				UpdateDOF(false);
				break;
			default:
				Debug.Log("WTF???????????");
				break;
		}

	}

	private void UpdateDOF(bool increasing)
	{
        // When depth of field is off, InitController may already have destroyed dof, so nothing
        // here may touch it.
        if(!QualityConfig.Instance.DofEnabled)
		{
			return;
		}
		// The aperture moves by originalAperture per second, so a full ramp takes about one
		// second: with an original of 0.6 and a deltaTime of 0.02, each frame moves it by 0.012,
		// clamped to the range 0 to 0.6.
		dof.aperture = Mathf.Clamp(dof.aperture + Time.deltaTime * (increasing ? 1 : -1) * originalAperture, 0.0f, originalAperture);
	}

	public override void InitController()
	{
		if (PetLevelManager.Instance.logStates)
			Debug.Log ("InitController VISUAL SETUP " + gameObject.name);

        //Agent
        actorAgent = SelbevelCollidersReference.Instance.GetComponent<Agent>();
		actorAgent.DisableInput();

		SelbevelCollidersReference.Instance.GetComponent<Animator>().Play("Locomotion.Idle");
		SelbevelCollidersReference.Instance.transform.position = SelbevelUtils.Instance.RayCastToNavMesh(GameObject.Find("OriginSelbevelTransform").transform.position);

        //Subscribe to EnterSelbevelEvent
        Debug.Log("----> Subscribe EnterSelbevel in InitController MovingAroundVisualSetup");
        GameManager.Instance.EnterSelbevel += HandleEnterSelbevel;

		dof = Camera.main.GetComponent<DepthOfFieldScatter>();
        // With depth of field disabled, the component is removed and originalAperture stays 0.
        if (!QualityConfig.Instance.DofEnabled)
		{
			if(dof != null)
				Destroy(dof);
			return;
		}
		else
		{
			originalAperture = dof.aperture;
		}
	}

	//---------INITS--------------
	public override void Launch(PetLevelManager.PetGameStep lastState)
	{
        //Agent
		actorAgent.EnableInput();
		// InitController already subscribed the handler, so removing it first leaves a single
		// registration instead of two.
		GameManager.Instance.EnterSelbevel -= HandleEnterSelbevel;
		GameManager.Instance.EnterSelbevel += HandleEnterSelbevel;
		CameraController cam = FindObjectOfType<CameraController>();
		cam.enabled = true;

		// The camera is moved to the marker only on the first Launch; later launches keep its
		// current position.
		if (firstTime)
		{
			Vector3 camPosition = GameObject.Find("MovingAroundCameraTransform").transform.position;
			cam.SetTransformPosition(camPosition);
			firstTime = false;
		}
	}

	private void HandleEnterSelbevel()
	{
		Debug.Log("-----------> HandleEnterSelbevel <------------");
		actorAgent.SetDestination(SelbevelUtils.Instance.RayCastToNavMesh(GameObject.Find("MovingAroundSelbevelTransform").transform.position), false);
	}

	public override void Stop(PetLevelManager.PetGameStep nextState)
	{
        //Agent
        actorAgent.DisableInput();
        FindObjectOfType<CameraController>().enabled = false;

        //Un-subscribe from EnterSelbevelEvent
        GameManager.Instance.EnterSelbevel -= HandleEnterSelbevel;
	}
	
	/*====================================
		         CALLED BY FSM
	=====================================*/
	public void SetState(MovingAroundController.MovingAroundState _state)
	{
		switch(_state)
		{
			case MovingAroundController.MovingAroundState.moving:
                // The depth-of-field checks in this switch protect against a dof that was
                // destroyed during InitController.
                if (QualityConfig.Instance.DofEnabled)
				    dof.enabled = false;
				break;
			case MovingAroundController.MovingAroundState.transitionToTouching:
                if (QualityConfig.Instance.DofEnabled)
				    dof.enabled = true;
				break;
			case MovingAroundController.MovingAroundState.touching:
                if (QualityConfig.Instance.DofEnabled)
				    dof.enabled = true;
				break;
			case MovingAroundController.MovingAroundState.transitionFromTouching:
				// dof stays enabled here so that Update can ramp the aperture back down.
				break;
			default:
				Debug.Log("WTF???????????");
				break;
		}
	}

}
