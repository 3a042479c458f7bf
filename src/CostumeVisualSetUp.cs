/*
 * Drives the scene side of the costume mini-game as its state changes. SetState receives each
 * CostumeController state and does one of several things: turns the pet agent toward the main
 * camera, moves the camera to a costume or menu viewpoint, plays the costume's animation, or shows
 * or hides the SelbevelCollidersReference object. The camera controller is cached from the main
 * camera in InitController, so InitController must run before SetState reaches curtainUp. Launch
 * and Stop do nothing.
 */
using UnityEngine;

public class CostumeVisualSetUp : AbstractMGVisualSetUp
{
    protected CameraController camController;

    /// <summary>
    /// Only adjustPosition, menuSelection, curtainUp, playAnim and unLoadSelbevel have effects;
    /// curtainDown, loadSelbevel and any other value fall through with no action.
    /// </summary>
    public void SetState(CostumeController.CostumeState _state)
    {

        switch (_state)
        {
            case CostumeController.CostumeState.adjustPosition:
                // The target is the camera's world position at the moment of the call, so a camera
                // that moves later is not followed.
                SelbevelCollidersReference.Instance.agent.LookAtPoint(Camera.main.transform.position);
                break;
            case CostumeController.CostumeState.menuSelection:
                RotateTo();
                break;
            case CostumeController.CostumeState.curtainDown:
                break;
            case CostumeController.CostumeState.loadSelbevel:
                break;
            case CostumeController.CostumeState.curtainUp:
                // For a chosen costume, the colliders object is hidden and the camera snaps to the
                // GameObject named by CostumeData.cameraTransformRef. GameObject.Find runs twice,
                // once for rotation and once for position, and gives null when no active object
                // has that name.
                if (!PetLevelManager.Instance.costumeState.Controller.IsBackingToMenu)
                {
                    SelbevelCollidersReference.Instance.gameObject.SetActive(false);
                    CostumeData costumeData = PetLevelManager.Instance.costumeState.Controller.CurrentCostume.GetComponentInChildren<CostumeData>();
                    this.camController.transform.rotation = GameObject.Find(costumeData.cameraTransformRef).transform.rotation;
                    camController.SetTransformPosition(GameObject.Find(costumeData.cameraTransformRef).transform.position);
                }
                else
                {
                    // When going back to the menu, the camera takes the viewpoint that the
                    // moving-to-minigame controller keeps for the Costume step.
                    this.camController.transform.rotation = PetLevelManager.Instance.movingToMGState.Controller.GetCameraTransformForState(PetLevelManager.PetGameStep.Costume).rotation;
                    camController.SetTransformPosition(PetLevelManager.Instance.movingToMGState.Controller.GetCameraTransformForState(PetLevelManager.PetGameStep.Costume).position);
                }
                break;
            case CostumeController.CostumeState.playAnim:
                // If the costume has no CostumeData or no animator controller, an error is logged
                // and the method returns before animating.
                CostumeData _costumeData = PetLevelManager.Instance.costumeState.Controller.CurrentCostume.GetComponentInChildren<CostumeData>();
                if (_costumeData == null)
                {
                    Debug.LogError("Data is null!!!");
                    return;
                }
                if (_costumeData.animController == null)
                {
                    Debug.LogError("NO Animator controller ");
                    return;
                }
                _costumeData.animController.DoAnimation(_costumeData.triggerName, _costumeData.animName);
                break;
            case CostumeController.CostumeState.unLoadSelbevel:
                // Reactivates the colliders object that curtainUp hid for a chosen costume.
                SelbevelCollidersReference.Instance.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// The look target is the camera position plus the agent's lookingCenterOffset; 1f and the
    /// animation state string are passed to SetLookAt unchanged.
    /// </summary>
    private void RotateTo()
    {
        SelbevelCollidersReference.Instance.rotator.SetLookAt(Camera.main.transform.position + SelbevelCollidersReference.Instance.agent.lookingCenterOffset, 1f, "Locomotion.Turn Left - ctrl_General off");
    }

    //*****************************	ABSTRACT OVERRIDES



public override void InitController()
    {
        if (PetLevelManager.Instance.logStates)
            Debug.Log("InitController VISUAL SETUP " + this.gameObject.name);
        // curtainUp reads this field; a main camera without a CameraController leaves it null.
        this.camController = Camera.main.GetComponent<CameraController>();
    }

    public override void Launch(PetLevelManager.PetGameStep lastState) 
    {
        
    }
    public override void Stop(PetLevelManager.PetGameStep nextState) 
    {
        
    }
}
