/*
 * Drives the slingshot shooting minigame's visuals: a slingshot version of the pet is spawned and
 * the regular pet is hidden, while the camera glides between two named scene anchors. SetState
 * receives the shooting minigame's state. On getReady it spawns the slingshot and schedules a
 * glide to the second anchor after a delay; win and lose schedule a glide back; back removes the
 * slingshot and shows the pet again. Update advances the glide every frame through a four-value
 * camera state, and InitController must run first because it fills the three transforms
 * UpdateCamera reads.
 */
using System.Collections;
using UnityEngine;

public class ShootingMiniGameVisualSetUp : AbstractMGVisualSetUp
{
    public GameObject selbevelSlingshotPrefab;

    protected GameObject selbevelSlingshot;
    protected AnimatorController slingshotAnimController;

    public float transitionTime = 2.0f;

    protected Transform cameraTransform, camera1Reference, camera2Reference;
    /// <summary>
    /// Seconds spent in the current glide. It is zeroed each frame while the camera rests on an
    /// anchor, so a glide starts from zero only after at least one resting Update.
    /// </summary>
    protected float currentTime;

    protected enum CameraState { OnCamera1, TransitionTo2, OnCamera2, TransitionTo1 };
    protected CameraState cameraState;

    protected void SetCameraState(CameraState _nextState)
    {
        cameraState = _nextState;
        switch (_nextState)
        {
            case CameraState.OnCamera1:

                break;

            case CameraState.TransitionTo2:

                break;

            case CameraState.OnCamera2:

                break;

            case CameraState.TransitionTo1:

                break;
        }
    }

    /// <summary>
    /// Both glides share one formula, t = currentTime / transitionTime: with the default 2 s, after
    /// 1 s the camera sits halfway between the anchors in position and rotation. Lerp clamps t to
    /// 1, so the last frame, which may pass 2 s, lands exactly on the target before the state flips
    /// to resting.
    /// </summary>
    private void UpdateCamera()
    {
        switch (cameraState)
        {
            case CameraState.OnCamera1:

                currentTime = 0;

                break;

            case CameraState.TransitionTo2:

                currentTime += Time.deltaTime;

                cameraTransform.position = Vector3.Lerp(camera1Reference.position, camera2Reference.position, currentTime / transitionTime);

                cameraTransform.rotation = Quaternion.Lerp(camera1Reference.rotation, camera2Reference.rotation, currentTime / transitionTime);

                if (currentTime >= transitionTime)
                {
                    SetCameraState(CameraState.OnCamera2);
                }

                break;

            case CameraState.OnCamera2:

                currentTime = 0;

                break;

            case CameraState.TransitionTo1:

                currentTime += Time.deltaTime;

                cameraTransform.position = Vector3.Lerp(camera2Reference.position, camera1Reference.position, currentTime / transitionTime);

                cameraTransform.rotation = Quaternion.Lerp(camera2Reference.rotation, camera1Reference.rotation, currentTime / transitionTime);

                if (currentTime >= transitionTime)
                {
                    SetCameraState(CameraState.OnCamera1);
                }

                break;
        }
    }

    /// <summary>
    /// Delays the state change by waitTime seconds. Entering getReady uses the default 1 s before
    /// gliding to the second anchor, while the return glide defaults to no wait.
    /// </summary>
    public IEnumerator ProgramTransitionTo2(float waitTime = 1.0f)
    {
        yield return new WaitForSeconds(waitTime);

        SetCameraState(ShootingMiniGameVisualSetUp.CameraState.TransitionTo2);
    }
    public IEnumerator ProgramTransitionTo1(float waitTime = 0.0f)
    {
        yield return new WaitForSeconds(waitTime);

        SetCameraState(ShootingMiniGameVisualSetUp.CameraState.TransitionTo1);
    }

    private void Start()
    {

    }

    private void Update()
    {
        UpdateCamera();
    }

    /// <summary>
    /// Finds the camera and both anchors by object name; if a named object is missing,
    /// GameObject.Find returns null and the .transform access throws.
    /// </summary>
    public override void InitController()
    {
        cameraTransform = FindObjectOfType<CameraController>().cachedTransform;
        camera1Reference = GameObject.Find("ShootingCameraTransform").transform;
        camera2Reference = GameObject.Find("ShootingCameraTransform2").transform;
    }

    public override void Launch(PetLevelManager.PetGameStep lastState)
    {
        EventManager.OnShoot += HandleOnShoot;
    }

    public void SetState(ShootingMiniGameController.ShootingMiniGameState _state)
    {
        if (PetLevelManager.Instance.logStates)
        {
            Debug.Log("Change State of " + gameObject.name + " to " + _state);
        }
        switch (_state)
        {
            case ShootingMiniGameController.ShootingMiniGameState.getReady:

                SpawnSelbevelSlingshot();

                HideSelbevel();

                // Putting the camera state on the first anchor makes Update zero currentTime
                // before the delayed glide to the second anchor begins.
                SetCameraState(CameraState.OnCamera1);

                StartCoroutine(ProgramTransitionTo2());

                break;

            case ShootingMiniGameController.ShootingMiniGameState.shooting:


                break;

            case ShootingMiniGameController.ShootingMiniGameState.win:

                StartCoroutine(ProgramTransitionTo1());

                break;

            case ShootingMiniGameController.ShootingMiniGameState.lose:

                StartCoroutine(ProgramTransitionTo1());

                break;

            case ShootingMiniGameController.ShootingMiniGameState.back:

                DestroySelbevelSlingshot();

                ShowSelbevel();

                break;

            default:
                Debug.Log("WTF???????????");
                break;
        }
    }

    public override void Stop(PetLevelManager.PetGameStep nextState)
    {
        EventManager.OnShoot -= HandleOnShoot;
    }

    private void SpawnSelbevelSlingshot()
    {
        // Spawns only when no slingshot exists, so repeated getReady calls reuse it. Once
        // DestroySelbevelSlingshot has taken effect, Unity's null comparison succeeds again and
        // the next round spawns a fresh one; the cursor is pointed at the slingshot on every call.
        if (selbevelSlingshot == null)
        {
            Transform refTransform = GameObject.Find("ShootingSelbevelTransform").transform;
            selbevelSlingshot = Instantiate(selbevelSlingshotPrefab, refTransform.position, refTransform.rotation) as GameObject;
            slingshotAnimController = selbevelSlingshot.GetComponent<AnimatorController>();
        }

        ShootingCursorBehaviour.Instance.SetCursor(selbevelSlingshot.transform);        
    }

    private void HideSelbevel()
    {
        SelbevelCollidersReference.Instance.gameObject.SetActive(false);
    }

    private void ShowSelbevel()
    {
        SelbevelCollidersReference.Instance.gameObject.SetActive(true);
    }

    private void DestroySelbevelSlingshot()
    {
        Destroy(selbevelSlingshot);
    }

    private void HandleOnShoot(ShootingEventManagerArgs obj)
    {
        // Null while no slingshot has been spawned or when the prefab lacks an AnimatorController;
        // in that case a shot plays no animation.
        if (slingshotAnimController != null)
        {
            slingshotAnimController.DoAnimation("Shoot", "disparo");
        }
    }
}
