/*
 * Runs the step where the pet walks to an interactive object, plays an animation with it, then
 * returns to free roaming. Launch enters adjustPosition, and the visual setup calls
 * LaunchAnimation once the pet has arrived. The animation ends by time, tap, end of the object's
 * animation or end of the pet's animation, per the object's stopMethod. Back then waits
 * backToMovingTime and switches the level to MovingAround. Every state change is forwarded to the
 * visual setup, and the object in use is read from PetLevelManager's touch-object state, which
 * must be set first.
 */
using UnityEngine;

public class TouchObjectController : AbstractMGController
{
    public enum TouchObjectState { adjustPosition, animation, back }
    protected TouchObjectState currentState;

    public TouchObjectState TouchObjectCurrentState
    {
        get { return currentState; }
    }

    private void SetState(TouchObjectState _state)
    {
        if (PetLevelManager.Instance.logStates)
        {
            Debug.Log("Change State of " + gameObject.name + " to " + _state);
        }
        // The state is stored before the switch and before forwarding, because the visual setup's
        // Update polls TouchObjectCurrentState and needs the new value.
        currentState = _state;
        switch (currentState)
        {
            case TouchObjectState.adjustPosition:
                break;

            case TouchObjectState.animation:

                ProgramStopByTime();

                // Only objects set to ByReach start their own animation here; for other values
                // this step plays nothing on the object.
                InteractiveObject IO = PetLevelManager.Instance.touchObjectState.IObject;
                if (IO.objectAnimationMethod == InteractiveObject.TriggerObjectAnimMethod.ByReach)
                {
                    IO.objectAnimatorController.DoAnimation(IO.objectTriggerAnim, IO.objectNameAnim);
                }

                break;

            case TouchObjectState.back:

                SelbevelUtils.Instance.Invoke(this, BackToMovingAround, PetLevelManager.Instance.touchObjectState.IObject.backToMovingTime);

                break;
        }
        PetLevelManager.Instance.touchObjectState.VisualSetUp.SetState(currentState);
    }

    public override void InitController()
    {
        if (PetLevelManager.Instance.logStates)
        {
            Debug.Log("InitController CONTROLLER " + gameObject.name);
        }
    }

    public override void Launch(PetLevelManager.PetGameStep lastState)
    {
        EventManager.OnStopTouchObjectState += HandleOnStopTouchObjectState;
        InputManager.Instance.Tap += HandleTap;
        EventManager.OnAnimationEnded += HandleOnAnimationEnded;
        EventManager.OnMineExplosion += HandleOnMineExplosion;

        SetState(TouchObjectState.adjustPosition);
    }

    /// <summary>
    /// Sets the decay before calling Shake so the shake uses the explosion's decay, then vibrates
    /// the device.
    /// </summary>
    private void HandleOnMineExplosion(ShakeEventArgs obj)
    {
        CameraShake cameraShake = FindObjectOfType<CameraShake>();

        cameraShake.shake_decay = obj.decay;
        cameraShake.Shake(obj.intensity, true);
        Handheld.Vibrate();
    }

    public override void Stop(PetLevelManager.PetGameStep nextState)
    {
        EventManager.OnStopTouchObjectState -= HandleOnStopTouchObjectState;
        InputManager.Instance.Tap -= HandleTap;
        EventManager.OnAnimationEnded -= HandleOnAnimationEnded;
        EventManager.OnMineExplosion -= HandleOnMineExplosion;

        // Cancels a pending ByTime stop and a pending return so neither fires after the step has
        // ended.
        SelbevelUtils.Instance.CancelInvoke(this, StopAnimation);
        SelbevelUtils.Instance.CancelInvoke(this, BackToMovingAround);
    }

    public void LaunchAnimation()
    {
        SetState(TouchObjectState.animation);
    }

    private void ProgramStopByTime()
    {
        if (PetLevelManager.Instance.touchObjectState.IObject.stopMethod == InteractiveObject.StopMethod.ByTime)
        {
            SelbevelUtils.Instance.Invoke(this, StopAnimation, PetLevelManager.Instance.touchObjectState.IObject.stopTime);
        }
    }

    private void HandleTap(InputEventArgs obj)
    {
        // Taps outside the animation state, or for objects not stopped by tap, are ignored. The
        // stop goes through the event, which lands in HandleOnStopTouchObjectState.
        if (currentState == TouchObjectState.animation && PetLevelManager.Instance.touchObjectState.IObject.stopMethod == InteractiveObject.StopMethod.ByTap)
        {
            EventManager.TriggerOnStopTouchObjectState(null);
        }
    }

    private void HandleOnAnimationEnded(AnimationEventArgs obj)
    {
        Debug.Log("ANIMATION ENDED " + obj.animationName);

        // At most one of the two checks can match, since stopMethod holds one value. Each compares
        // the ended animation's name with a configured name: the object's animation for
        // ByAnimationEnd and the pet's endAnimation for BySelbevelAnimationEnd.
        if (PetLevelManager.Instance.touchObjectState.IObject.stopMethod == InteractiveObject.StopMethod.ByAnimationEnd)
        {
            if (obj.animationName == PetLevelManager.Instance.touchObjectState.getEndObjectAnimation())
            {
                EventManager.TriggerOnStopTouchObjectState(null);
            }
        } 
        if (PetLevelManager.Instance.touchObjectState.IObject.stopMethod == InteractiveObject.StopMethod.BySelbevelAnimationEnd)
        {            
            if (obj.animationName == PetLevelManager.Instance.touchObjectState.getSelbevelAnimation())
            {
                EventManager.TriggerOnStopTouchObjectState(null);
            }
        }
    }

    private void HandleOnStopTouchObjectState(EventManagerArgs obj)
    {
        StopAnimation();
    }

    private void StopAnimation()
    {
        SetState(TouchObjectState.back);

        if (PetLevelManager.Instance.touchObjectState.IObject.disableAtEnd)
        {
            PetLevelManager.Instance.touchObjectState.IObject.gameObject.SetActive(false);
        }
    }

    public void BackToMovingAround()
    {
        PetLevelManager.Instance.LaunchMiniGameFromLauncher(PetLevelManager.PetGameStep.MovingAround);
    }
}
