/*
 * Drives the character and pump visuals for the water-pumping minigame from the controller's state
 * changes. SetState picks the work for each state: facing the pump, moving onto it, toggling the
 * pumping and panic animation bools, and on Lose or Win stopping water and the looping pump sound
 * before playing the end animations. While the controller is in pumping, the drag input subscribed
 * in Launch scales both animators' speed through speedCurve. A drag end, or entering tapping,
 * Lose, Win or back, resets that speed to 1. Stop undoes the shared visual state (animations,
 * sound, water, speed) and removes the drag handlers that Launch added, so Launch and Stop must be
 * called in pairs.
 */
using UnityEngine;

public class PumpWaterVisualSetUp : AbstractMGVisualSetUp
{
    public AnimationCurve speedCurve;
    public AudioClip pumpSound;
    public AudioClip[] panicSounds;

    /// <summary>
    /// Called with each new pump state. Every non-default case reaches shared singletons, so those
    /// instances must exist. getReady, adjusting and back look up the pump transform by scene name
    /// on every call, and GameObject.Find returning null would make the .transform access throw.
    /// </summary>
    public void SetState (PumpWaterController.PumpWaterState _state)
    {
            switch (_state) {
            		case PumpWaterController.PumpWaterState.getReady:
                        Transform pumpTransform = GameObject.Find("PumpSelbevelTransform").transform;
                        // Aims at a point 100 units out along the pump transform's forward axis,
                        // far enough that the look direction follows that axis.
                        SelbevelCollidersReference.Instance.agent.LookAtPoint(pumpTransform.position + pumpTransform.forward *100);
            		break;
                    
            		case PumpWaterController.PumpWaterState.adjusting:
                        Transform pumpTransform2 = GameObject.Find("PumpSelbevelTransform").transform;
                        // Turns toward the same far point and moves onto the pump transform's
                        // position; 6 and 10 are passed through unchanged to the rotator and
                        // positionator.
                        SelbevelCollidersReference.Instance.rotator.SetLookAt(pumpTransform2.position + pumpTransform2.forward *100, 6);
                        SelbevelCollidersReference.Instance.positionator.SetPosition(pumpTransform2.position, 10);
                        PlayAnimationPlaceOnPumping();
            		break;
                    
            		case PumpWaterController.PumpWaterState.pumping:
                        // Entering pumping only clears the panic bool. The pumping loop itself is
                        // started by the public PlayAnimationDoPumping, which SetState does not
                        // call.
                        PlayAnimationStopPanic();
            		break;
                    
            		case PumpWaterController.PumpWaterState.tapping:
                        PlayAnimationStopPumping();
                        // A drag may have left the animator speed changed, so it is reset to 1
                        // before the panic clip plays.
                        SetAnimationSpeed(1f);
                        PlayAnimationPanic();

                        // The int overload of Random.Range excludes its upper bound, giving an
                        // index from 0 to Length-1; panicSounds must be non-empty.
                        SoundManager.Instance.playSfx(panicSounds[Random.Range(0,panicSounds.Length)]);
            		break;
                    
                    case PumpWaterController.PumpWaterState.Lose:
                        PlayAnimationStopPumping();
                        SetAnimationSpeed(1f);

                        PlayAnimationLose();

                        PumpBehaviour.Instance.StopEmitingWater();
                        // Stops the looping pump clip only when it is playing, so this has no
                        // effect if pumping never started.
                        if(SoundManager.Instance.SfxIsPlaying(pumpSound)){
                            SoundManager.Instance.getPlayingSfxSource(pumpSound).Stop();
                        }
                        
            		break;
                    case PumpWaterController.PumpWaterState.Win:
                        PlayAnimationStopPumping();
                        SetAnimationSpeed(1f);
                        PlayAnimationWin();
                        PumpBehaviour.Instance.StopEmitingWater();

                        if(SoundManager.Instance.SfxIsPlaying(pumpSound)){
                            SoundManager.Instance.getPlayingSfxSource(pumpSound).Stop();
                        }
  
            		break;

            		case PumpWaterController.PumpWaterState.back:
                        SetAnimationSpeed(1f);
                        Transform pumpTransform3 = GameObject.Find("PumpSelbevelTransform").transform;
                        // Steps the character half a unit behind the pump transform, against its
                        // forward axis.
                        SelbevelCollidersReference.Instance.positionator.SetPosition(pumpTransform3.position - pumpTransform3.forward *0.5f, 5);
                        PlayAnimationEnd();
            		break;
            		
            		default:
            		break;
            	}
    }
    /// <summary>
    /// Raises the character's minigame flag and triggers the pump's start animation, using the same
    /// third string argument on both controllers.
    /// </summary>
    void PlayAnimationPlaceOnPumping ()
    {
        SelbevelCollidersReference.Instance.animController.SetAnimationBool("PumpingMinigame",true,"Incorporarse");
        PumpBehaviour.Instance.pumpAnimatorController.DoAnimation("StartPumping","Incorporarse");
    }
    /// <summary>
    /// Sets the pumping loop on both animators. Water and the looping pump sound start only while
    /// the controller is in pumping, and the sound starts only when it is not already playing, so
    /// repeated calls do not stack copies.
    /// </summary>
    public void PlayAnimationDoPumping ()
    {
        SelbevelCollidersReference.Instance.animController.SetAnimationBool("Pumping",true,"Loop Sacar Agua");
        PumpBehaviour.Instance.pumpAnimatorController.SetAnimationBool("Pumping",true,"Loop sacar agua");
        if (PetLevelManager.Instance.pumpState.Controller.PumpWaterCurrentState == PumpWaterController.PumpWaterState.pumping) {
            PumpBehaviour.Instance.EmitWater();

            if(!SoundManager.Instance.SfxIsPlaying(pumpSound)){
                SoundManager.Instance.playSfx(pumpSound, 1, true);
                Debug.Log("play pumpsound");
            }
        }
        
    }
    /// <summary>
    /// Undoes PlayAnimationDoPumping by clearing both pumping bools and stopping the water and the
    /// pump loop. It is used by tapping, Lose, Win and PlayAnimationEnd.
    /// </summary>
    public void PlayAnimationStopPumping ()
    {
        SelbevelCollidersReference.Instance.animController.SetAnimationBool("Pumping",false,"Loop Sacar Agua");
        PumpBehaviour.Instance.pumpAnimatorController.SetAnimationBool("Pumping",false,"Loop sacar agua");
        PumpBehaviour.Instance.StopEmitingWater();

        if(SoundManager.Instance.SfxIsPlaying(pumpSound)){
                            SoundManager.Instance.getPlayingSfxSource(pumpSound).Stop();
        }
    }
    /// <summary>
    /// Sets LosingWater on both animators and halts the water and pump sound.
    /// </summary>
    void PlayAnimationPanic ()
    {
        SelbevelCollidersReference.Instance.animController.SetAnimationBool("LosingWater",true,"Transicion manos a cabeza");
        PumpBehaviour.Instance.pumpAnimatorController.SetAnimationBool("LosingWater",true,"Transición manos a cabeza");
        PumpBehaviour.Instance.StopEmitingWater();

        if(SoundManager.Instance.SfxIsPlaying(pumpSound)){
                            SoundManager.Instance.getPlayingSfxSource(pumpSound).Stop();
        }
    }
    void PlayAnimationStopPanic ()
    {
        SelbevelCollidersReference.Instance.animController.SetAnimationBool("LosingWater",false,"Transicion manos a cabeza");
        PumpBehaviour.Instance.pumpAnimatorController.SetAnimationBool("LosingWater",false,"Transición manos a cabeza");
    }
    /// <summary>
    /// Plays the lose clips on both animators and clears the minigame flag that
    /// PlayAnimationPlaceOnPumping set.
    /// </summary>
    void PlayAnimationLose()
    {
        SelbevelCollidersReference.Instance.animController.DoAnimation("PumpLose","Perder");
        PumpBehaviour.Instance.pumpAnimatorController.DoAnimation("Lose","Perder");
        SelbevelCollidersReference.Instance.animController.SetAnimationBool("PumpingMinigame",false,"Incorporarse");
    }
    void PlayAnimationWin()
    {
        SelbevelCollidersReference.Instance.animController.DoAnimation("PumpWin","Ganar");
        PumpBehaviour.Instance.pumpAnimatorController.DoAnimation("Win","Ganar");
        SelbevelCollidersReference.Instance.animController.SetAnimationBool("PumpingMinigame",false,"Incorporarse");
    }
    /// <summary>
    /// Clears each flag this class sets (minigame, panic and pumping). It is used by both back and
    /// Stop.
    /// </summary>
    void PlayAnimationEnd()
    {
        SelbevelCollidersReference.Instance.animController.SetAnimationBool("PumpingMinigame",false,"Incorporarse");
        PlayAnimationStopPanic();
        PlayAnimationStopPumping();
    }

    public override void InitController(){}

    /// <summary>
    /// Drag handlers stay subscribed until Stop removes them.
    /// </summary>
    public override void Launch (PetLevelManager.PetGameStep lastState)
    {
        InputManager.Instance.UIDrag += HandleUIDrag;
        InputManager.Instance.UIDragEnd += HandleUIDragEnd;
    }
    public override void Stop (PetLevelManager.PetGameStep nextState)
    {
        PlayAnimationEnd();
        if(SoundManager.Instance.SfxIsPlaying(pumpSound)){
                            SoundManager.Instance.getPlayingSfxSource(pumpSound).Stop();
        }
        SetAnimationSpeed(1f);
        PumpBehaviour.Instance.StopEmitingWater();

        if(SoundManager.Instance.SfxIsPlaying(pumpSound)){
                            SoundManager.Instance.getPlayingSfxSource(pumpSound).Stop();
        }
        
        // InputManager may already be gone during teardown, so the unsubscribe is guarded.
        if(InputManager.Instance != null)
        {
           InputManager.Instance.UIDrag -= HandleUIDrag;
           InputManager.Instance.UIDragEnd -= HandleUIDragEnd; 
        }
           
    }

    /// <summary>
    /// Applies the same speed to both animators so the character and pump play at the same rate.
    /// </summary>
    void  SetAnimationSpeed (float _speed)
    {
        SelbevelCollidersReference.Instance.animController.myAnimator.speed = _speed;
        PumpBehaviour.Instance.pumpAnimatorController.myAnimator.speed = _speed;
    }

    void HandleUIDrag (UIInputEventArgs obj)
    {
        if(obj == null) return;
        if (PetLevelManager.Instance.pumpState.Controller.PumpWaterCurrentState == PumpWaterController.PumpWaterState.pumping) {
            // dragDelta.y is scaled by 768/Screen.height to a 768-pixel reference height. For
            // example, on a 1536-pixel-tall screen a 40-pixel drag evaluates the curve at 20.
            SetAnimationSpeed(speedCurve.Evaluate(obj.dragDelta.y * (768f/Screen.height)));  
        }
    }
    void HandleUIDragEnd (UIInputEventArgs obj)
    {
        if(obj == null) return;
        // Any drag end resets the speed, whatever the current state.
        SetAnimationSpeed(1f);
    }
}
