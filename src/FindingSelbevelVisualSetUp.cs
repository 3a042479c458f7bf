/*
 * Drives the camera, flashlight, colour LUT and vignette for the finding-Selbevel step of a pet
 * level. InitController looks up scene transforms by name and caches the camera, light,
 * colour-effect and vignette components. It must run before Launch, SetState or Stop, because all
 * three dereference those components. Launch subscribes to hideout events and records the
 * flashlight's starting transform. SetState then reacts to each FindingSelbevelController state by
 * placing the camera, swapping to the dark LUT and toggling input. Stop undoes this: it detaches
 * handlers, cancels a pending gradient restore, writes back the LUT captured at init and
 * reactivates the colliders object that Hide switched off.
 */
using UnityEngine;

public class FindingSelbevelVisualSetUp : AbstractMGVisualSetUp {

	private WhackAGhostParameters Params;
	public Agent actorAgent;
	/// <summary>
	/// These three are public, but InitController overwrites them with scene objects found by name,
	/// so inspector values do not survive initialisation.
	/// </summary>
	public Transform findingSelbevelCameraTransform;
	public Transform findingSelbevelSelbevelTransform;
    public Transform findingSelbevelHideTransform;

    protected CameraController cameraController;
    protected LightController lightController;
	public AmplifyColorEffect amplifyColor;
    /// <summary>
    /// Inspector-assigned LUT that is swapped in when the countDown state begins.
    /// </summary>
    public Texture2D darkGradient;
    /// <summary>
    /// LUT that is active when InitController runs; Stop and BackToNormalGradient both write it
    /// back.
    /// </summary>
    protected Texture2D normalGradient;
    protected Vignetting vignetting;

	public override void InitController()
	{
        findingSelbevelCameraTransform = GameObject.Find("FindingSelbevelCameraTransform").transform;
        findingSelbevelSelbevelTransform = GameObject.Find("FindingSelbevelSelbevelTransform").transform;
        findingSelbevelHideTransform = GameObject.Find("FindingSelbevelHideTransform").transform;

        actorAgent = SelbevelCollidersReference.Instance.GetComponent<Agent>();
        // The Selbevel agent takes no player input for the whole step; Hide later also stops its
        // movement.
        actorAgent.DisableInput();

		amplifyColor = FindObjectOfType<AmplifyColorEffect>();
		normalGradient = amplifyColor.LutTexture;

        cameraController = FindObjectOfType<CameraController>();
        // The light controller is taken from the camera controller's flashLight object, so
        // SetState's flashLight.SetActive calls switch this controller's object on and off.
        lightController = cameraController.flashLight.GetComponent<LightController>();
		vignetting = cameraController.GetComponent<Vignetting>();
        // When quality settings turn vignetting off, the component is destroyed outright. Unity
        // then reports the destroyed component as null, so the null checks in EnableVignetting,
        // Stop and BackToNormalGradient skip it.
        if (!Singleton<QualityConfig>.Instance.VignettingEnabled) {
            Debug.Log("DESTROY VIGNET ");
           vignetting = cameraController.GetComponent<Vignetting>();
            if (vignetting != null) {
                GameObject.Destroy(vignetting);
            }
        }
	}

	private void EnableVignetting()
	{
        Debug.Log("LAUNCH VIGNET TRUE");
		if (vignetting != null)
		{
			vignetting.enabled = true;
		}
	}
	public override void Launch(PetLevelManager.PetGameStep lastState)
	{
        // Input stays off at launch; only the findingSelbevel state turns camera input and the
        // flashlight on.
        EnableCameraInput(false);

        EventManager.OnStartZoomingHideout += HandleOnStartZoomingHideout;
        EventManager.OnHideoutDown += HandleOnHideoutDown;
        EventManager.OnOpenHideOut += HandleOnOpenHideout;


        // Recorded before the countDown state calls HardReset and the hideout zoom coroutines move
        // the light.
        lightController.SaveOriginalTransform();
		EnableVignetting();
	}

	public override void Stop(PetLevelManager.PetGameStep nextState)
	{
        EnableCameraInput(false);
        // Reactivates the colliders object that Hide deactivates in closeCurtain, so the actor is
        // present again for the next step.
        SelbevelCollidersReference.Instance.gameObject.SetActive(true);

        EventManager.OnStartZoomingHideout -= HandleOnStartZoomingHideout;
        EventManager.OnHideoutDown -= HandleOnHideoutDown;
        EventManager.OnOpenHideOut -= HandleOnOpenHideout;
        // Subscribed only on entering findingSelbevel, but removed here as well so that leaving
        // mid-game does not leave the handler attached.
        EventManager.OnGhostGoingToOpenHideout -= HandleOnGhostGoingToOpenHideout;


        // Drops a BackToNormalGradient call still queued by the back state so it cannot run after
        // Stop; the LUT is restored here directly instead.
        SelbevelUtils.Instance.CancelInvoke(this,BackToNormalGradient);
        amplifyColor.LutTexture = normalGradient;
        Debug.Log("STOP VIGNET FALSE");
        if (vignetting != null)
        {
            vignetting.enabled = false;
        }
	}

    /// <summary>
    /// Camera input and flashlight activation are always switched together through this helper.
    /// </summary>
    void EnableCameraInput(bool b)
    {
        Debug.Log((b ? "ENABLE" : "DISABLE") + " input");
        cameraController.EnableInput = b;
        lightController.Activate(b);
    }


    void HandleOnStartZoomingHideout(EventManagerArgs obj)
    {
        EnableCameraInput(false);
    }

    void HandleOnOpenHideout(EventManagerArgs obj)
    {

    }

    void HandleOnHideoutDown(EventManagerArgs obj)
    {

    }

    /// <summary>
    /// Freezes input and starts ZoomBack(0) and Zoom(8, 3.0f) as coroutines on this component. It
    /// then moves the camera to a fixed offset from the hideout: a hideout at (10, 0, 20) puts the
    /// camera at (10, 1.5, 11).
    /// </summary>
    void HandleOnGhostGoingToOpenHideout(FindingEventManagerArgs obj)
    {
        cameraController.EnableInput = false;
        lightController.Activate(false);
        StartCoroutine(lightController.ZoomBack(0));
        StartCoroutine(lightController.Zoom(8,3.0f));
        cameraController.SetTransformPosition(obj.hideout.position +new Vector3(0,1.5f,-9));
        
    }
    /// <summary>
    /// Receives each FindingSelbevelController state. OnGhostGoingToOpenHideout is attached only
    /// while searching: it is added in findingSelbevel and removed in win, gameover or Stop.
    /// </summary>
    public void SetState(FindingSelbevelController.FindingSelbevelState _state)
    {
        switch(_state)
        {
            case FindingSelbevelController.FindingSelbevelState.closeCurtain:
                cameraController.enabled = true;
                Hide();
                break;
            case FindingSelbevelController.FindingSelbevelState.countDown:
                //Ponemos nuestra camara y nuestra linterna en posicion
                cameraController.SetTransformPosition(findingSelbevelCameraTransform.position);
                // Rotation is copied straight onto the cached transform, while position goes
                // through SetTransformPosition.
                cameraController.cachedTransform.rotation = findingSelbevelCameraTransform.rotation;
                cameraController.flashLight.SetActive(true);
                // HardReset runs after the flashlight object is activated on the line above.
                lightController.HardReset();
                //Apagamos gradiente
                amplifyColor.LutTexture = darkGradient;
                EnableVignetting();
                break;
            case FindingSelbevelController.FindingSelbevelState.findingSelbevel:
                //Activamos Input y nuestra luz
                EventManager.OnGhostGoingToOpenHideout += HandleOnGhostGoingToOpenHideout;
                EnableCameraInput(true);
                break;
            case FindingSelbevelController.FindingSelbevelState.found:
                EnableCameraInput(false);
                break;
            case FindingSelbevelController.FindingSelbevelState.notFound:
                EnableCameraInput(false);
                StartCoroutine(lightController.ZoomBack(1));
                break;
            case FindingSelbevelController.FindingSelbevelState.win:
                EventManager.OnGhostGoingToOpenHideout -= HandleOnGhostGoingToOpenHideout;
                EnableCameraInput(false);
                break;
            case FindingSelbevelController.FindingSelbevelState.gameover:
                EventManager.OnGhostGoingToOpenHideout -= HandleOnGhostGoingToOpenHideout;
                EnableCameraInput(false);
                break;
            case FindingSelbevelController.FindingSelbevelState.back:
                // Restores the normal look after a 1.3 second delay; Stop cancels this if it is
                // still pending.
                SelbevelUtils.Instance.Invoke(this, BackToNormalGradient, 1.3f);
                break;
            default:
                Debug.Log("WTF???????????");
                break;
        }
    }

    /// <summary>
    /// Undoes the countDown look: the normal LUT comes back and the flashlight goes off. The
    /// vignette is also disabled, but only when quality settings kept it alive.
    /// </summary>
    void BackToNormalGradient()
    {
        amplifyColor.LutTexture = normalGradient;
        cameraController.flashLight.SetActive(false);
        if (Singleton<QualityConfig>.Instance.VignettingEnabled)
        {
            Debug.Log("DESACTIVANDO VIGNETTING");
            if (vignetting != null)
            {
                vignetting.enabled = false;
            }
            else
            {
                Debug.Log("Vignetting es nulo");
            }
        }
    }

	/// <summary>
	/// Stops the agent and deactivates the colliders object only when it is active. It always moves
	/// that object to the point RayCastToNavMesh gives for the hide transform, so the object is
	/// already in place when Stop reactivates it.
	/// </summary>
	private void Hide()
	{
		if(actorAgent.gameObject.activeInHierarchy)
		{
			actorAgent.StopMovement();
			SelbevelCollidersReference.Instance.gameObject.SetActive(false);
		}
		SelbevelCollidersReference.Instance.transform.position = SelbevelUtils.Instance.RayCastToNavMesh(findingSelbevelHideTransform.position);
	}
}
