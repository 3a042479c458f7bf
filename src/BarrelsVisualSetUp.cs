/*
 * Drives the character's animations and camera feedback for the barrels minigame. Launch
 * subscribes to the barrel-hit, jump and bend-down events and turns on the "Barrels" animator
 * bool. Stop clears that bool through StandUp and removes the same handlers, plus the
 * animation-ended handler that the win state adds. Jump and bend-down only act while the barrels
 * controller reports barrelsComing. SetState is called with each new barrels state to turn the
 * character or play the win animation.
 */
using System;
using HutongGames.PlayMaker;


public class BarrelsVisualSetUp : AbstractMGVisualSetUp
{
	private BarrelsParameters Params;

	public UnityEngine.Transform barrelsCameraTransform;
	
	public UnityEngine.Transform barrelsSelbevelTransform;

    /// <summary>
    /// Index of the next jump variant, cycling 0, 1, 2. triggerName and animationName hold the
    /// variant started last, so the in-state check in HandleOnJump looks at that one.
    /// </summary>
    private int animCounter;
    private string triggerName = "Jump";
    private string animationName = "Barriles - Salto";

    public override void InitController()
	{
		// Both transforms are resolved once here by scene object name, so the named objects must
		// be active in the scene when the controller is initialised.
		barrelsCameraTransform = UnityEngine.GameObject.Find("BarrelsCameraTransform").transform;
        barrelsSelbevelTransform = UnityEngine.GameObject.Find("BarrelsSelbevelTransform").transform;
	}
	
	public override void Launch(PetLevelManager.PetGameStep lastState)
	{
        EventManager.OnBarrelHitSelbevel += HandleOnBarrelHitSelbevel;
        EventManager.OnJump += HandleOnJump;
        EventManager.OnBendDown += HandleOnBendDown;
        SelbevelCollidersReference.Instance.animController.SetAnimationBool("Barrels", true, string.Empty, true);
	}

    private void HandleOnBendDown(EventManagerArgs obj)
    {
        if (PetLevelManager.Instance.barrelsGameState.Controller.BarrelsCurrentState == BarrelsController.BarrelsState.barrelsComing)
        {
            // As with jumping, a press during the crouch animation is only logged and the
            // animation is not restarted.
            if (SelbevelCollidersReference.Instance.animController.isInState("Barriles - Agacharse", 0))
            {
                UnityEngine.Debug.Log("Is bending down");

            }
            else
            {
                SelbevelCollidersReference.Instance.animController.DoAnimation("BendDown", "Barriles - Agacharse");
            }
        }
    }

    private void HandleOnJump(EventManagerArgs obj)
    {
        if (PetLevelManager.Instance.barrelsGameState.Controller.BarrelsCurrentState == BarrelsController.BarrelsState.barrelsComing)
        {
            // A jump press is ignored while the most recently started jump animation is still
            // playing on layer 0, so rapid presses do not restart it.
            if (SelbevelCollidersReference.Instance.animController.isInState(animationName, 0))
            {
                UnityEngine.Debug.Log("Is jumping");

            }
            else
            {
                // Picks the next of three trigger and state pairs. The first press uses Jump with
                // Barriles - Salto and leaves the counter at 1. The second uses Jump1 and leaves
                // 2. The third uses Jump2, the counter becomes 3 and wraps to 0, so the fourth
                // press starts over with Jump.
                if (animCounter == 0)
                {
                    triggerName = "Jump";
                    animationName = "Barriles - Salto";
                }
                else if (animCounter == 1)
                {
                    triggerName = "Jump1";
                    animationName = "Barriles - Salto 0";
                }
                else if (animCounter == 2)
                {
                    triggerName = "Jump2";
                    animationName = "Barriles - Salto 1";
                }

                animCounter++;
                if (animCounter > 2)
                {
                    animCounter = 0;
                }

                SelbevelCollidersReference.Instance.animController.DoAnimation(triggerName, animationName);
            }
        }
    }
    
    public override void Stop(PetLevelManager.PetGameStep nextState)
	{
        // Standing up before unsubscribing clears the Barrels animator bool whatever state the
        // game ended in.
        StandUp();

        EventManager.OnBarrelHitSelbevel -= HandleOnBarrelHitSelbevel;
        EventManager.OnJump -= HandleOnJump;
        EventManager.OnBendDown -= HandleOnBendDown;
        // Removes the win-state handler added in SetState; removing a handler that was never added
        // leaves the event unchanged.
        EventManager.OnAnimationEnded -= HandleOnAnimationEnded;

        // Drops a StandUp that may still be pending from the win state's 0.2 second delay.
        SelbevelUtils.Instance.CancelInvoke(this, StandUp);

    }

    private void HandleOnBarrelHitSelbevel(EventManagerArgs obj)
    {
        // Plays the crash state directly on the Animator rather than through DoAnimation, then
        // shakes the camera. The CameraShake is searched for again on every hit.
        SelbevelCollidersReference.Instance.animController.myAnimator.Play("Barriles - Crash");

        CameraShake shaker = UnityEngine.Object.FindObjectOfType<CameraShake>();

        shaker.shake_decay = 0.001f;
        shaker.Shake(0.04f, true);
    }

    public void SetState(BarrelsController.BarrelsState _state)
	{
		switch(_state)
		{
		case BarrelsController.BarrelsState.getReady:
            SelbevelCollidersReference.Instance.agent.LookAtPoint(BarrelLauncher.Instance.transform.position);
			break;
		case BarrelsController.BarrelsState.barrelsComing:
			SelbevelCollidersReference.Instance.rotator.SetLookAt(BarrelLauncher.Instance.transform.position, 2f, string.Empty);
			break;
		// Win starts the win animation, queues StandUp after 0.2 seconds and turns toward the main
		// camera. It also listens for the end of the win animation, which calls StandUp again.
		case BarrelsController.BarrelsState.win:
			SelbevelCollidersReference.Instance.animController.DoAnimation("Win Barrels","Fantasmas - Win");
            SelbevelUtils.Instance.Invoke(this, StandUp, 0.2f);
            SelbevelCollidersReference.Instance.rotator.SetLookAt(UnityEngine.Camera.main.transform.position, 3f, string.Empty);
            EventManager.OnAnimationEnded += HandleOnAnimationEnded;
			break;
	    case BarrelsController.BarrelsState.gameover:
            StandUp();
	        break;
		case BarrelsController.BarrelsState.back:
			break;
		default:
			UnityEngine.Debug.Log("WTF???????????");
			break;
		}
	}

    private void HandleOnAnimationEnded(AnimationEventArgs obj)
    {
        // Only the end of the win animation stands the character up; other finished animations are
        // ignored.
        if(obj.triggerName == "Fantasmas - Win")
        {
            StandUp();
        }
    }

    private void StandUp()
    {
        SelbevelCollidersReference.Instance.animController.SetAnimationBool("Barrels", false, string.Empty, true);
    }
}
