/*
 * Moves the pet onto the interactive object's marker and plays its animation for the touch-object
 * step. The controller calls SetState on each change: adjustPosition turns the pet to face along
 * the marker's forward axis, sends it toward the marker and arms a timed move. Animation plays the
 * pet's clip, and back clears a bool animation. Update polls the controller's state, moves the pet
 * each frame while adjusting, and calls the controller's LaunchAnimation when the move finishes.
 * Launch saves the pet's starting position and places the camera at the object's camera transform.
 */
using UnityEngine;

public class TouchObjectVisualSetUp : AbstractMGVisualSetUp
{
    protected SelbevelAnimatorController animatorController;

    private Quaternion lookRotation;
    private Quaternion originalRotation;
    private Vector3 originalPosition;
    private bool isAdjusting;
    private float count;
    private float speed;

    public void SetState(TouchObjectController.TouchObjectState _state)
    {
        switch (_state)
        {
            case TouchObjectController.TouchObjectState.adjustPosition:

                if (PetLevelManager.Instance.touchObjectState.haveToadjustRotationByAgent())
                {
                    // The look point is 100 units along the marker's forward, so the pet faces the
                    // way the marker faces rather than at the marker itself. The agent or the
                    // rotator turns the pet, depending on the object's setting.
                    SelbevelCollidersReference.Instance.agent.LookAtPoint(PetLevelManager.Instance.touchObjectState.getSelbevelTransform().position + PetLevelManager.Instance.touchObjectState.getSelbevelTransform().forward * 100f);
                }
                else
                {
                    SelbevelCollidersReference.Instance.rotator.SetLookAt(PetLevelManager.Instance.touchObjectState.getSelbevelTransform().position + PetLevelManager.Instance.touchObjectState.getSelbevelTransform().forward * 100f, 2f);
                }
                
                SelbevelCollidersReference.Instance.positionator.SetPosition(SelbevelUtils.Instance.RayCastToNavMesh(PetLevelManager.Instance.touchObjectState.getSelbevelTransform().position), 2.0f);
                // Arms Adjust with speed 2, so the move lasts 0.5 s. It runs inside the
                // controller's SetState, so isAdjusting is already true when Update first sees
                // adjustPosition.
                SetLookAt(SelbevelCollidersReference.Instance.transform, SelbevelCollidersReference.Instance.transform.position, PetLevelManager.Instance.touchObjectState.getSelbevelTransform().position + PetLevelManager.Instance.touchObjectState.getSelbevelTransform().forward * 100f, 2f);
                

                break;

            case TouchObjectController.TouchObjectState.animation:

                if (PetLevelManager.Instance.touchObjectState.SelbevelAnimationIsBool())
                {
                    animatorController.SetAnimationBool(PetLevelManager.Instance.touchObjectState.getSelbevelAnimTrigger(), true, PetLevelManager.Instance.touchObjectState.getSelbevelAnimation(), true);
                }
                else
                {
                    animatorController.DoAnimation(PetLevelManager.Instance.touchObjectState.getSelbevelAnimTrigger(), PetLevelManager.Instance.touchObjectState.getSelbevelAnimation());
                }

                break;

            case TouchObjectController.TouchObjectState.back:

                // Only bool animations are reset here; trigger-based animations get no call in
                // this state.
                if (PetLevelManager.Instance.touchObjectState.SelbevelAnimationIsBool())
                {
                    animatorController.SetAnimationBool(PetLevelManager.Instance.touchObjectState.getSelbevelAnimTrigger(), false, PetLevelManager.Instance.touchObjectState.getSelbevelAnimation(), true);
                }

                break;
        }
    }

    private void Update()
    {
        switch (PetLevelManager.Instance.touchObjectState.Controller.TouchObjectCurrentState)
        {
            case TouchObjectController.TouchObjectState.adjustPosition:

                Adjust();

                // isAdjusting stays true until Adjust completes, so the animation starts once the
                // pet has reached the marker.
                if (!isAdjusting)
                {
                    PetLevelManager.Instance.touchObjectState.Controller.LaunchAnimation();
                }

                break;

            case TouchObjectController.TouchObjectState.animation:

                break;

            case TouchObjectController.TouchObjectState.back:

                break;
        }
    }

    public override void InitController()
    {
        if (PetLevelManager.Instance.logStates)
        {
            Debug.Log("InitController VISUAL SETUP " + gameObject.name);
        }

        animatorController = FindObjectOfType<SelbevelAnimatorController>();
    }

    public override void Launch(PetLevelManager.PetGameStep lastState)
    {
        // The pet's position at Launch is the start point of the Lerp in Adjust.
        originalPosition = SelbevelCollidersReference.Instance.transform.position;
        Camera.main.GetComponent<CameraController>().SetTransformPosition(PetLevelManager.Instance.touchObjectState.getCameraTransform().position);
        Camera.main.GetComponent<CameraController>().cachedTransform.rotation = PetLevelManager.Instance.touchObjectState.getCameraTransform().rotation;
    }

    public override void Stop(PetLevelManager.PetGameStep nextState)
    {
        
    }

    private void SetLookAt(Transform _obj, Vector3 from, Vector3 to, float _speed)
    {
        lookRotation = SelbevelUtils.Instance.LookToSameY(from, to);
        originalRotation = _obj.rotation;
        speed = _speed;
        count = 0.0f;
        isAdjusting = true;
    }

    /// <summary>
    /// count grows by deltaTime × speed: at speed 2 it reaches 0.5 after 0.25 s, placing the pet
    /// halfway from originalPosition to the marker, and passes 1 after 0.5 s. Lerp clamps, so the
    /// last step lands on the marker before isAdjusting is cleared.
    /// </summary>
    private void Adjust()
    {
        if (isAdjusting)
        {
            count += Time.deltaTime * speed;
            SelbevelCollidersReference.Instance.transform.position = Vector3.Lerp(originalPosition, PetLevelManager.Instance.touchObjectState.getSelbevelTransform().position, count);
            
            if (count >= 1.0f)
            {
                isAdjusting = false;
            }
        }
    }
}
