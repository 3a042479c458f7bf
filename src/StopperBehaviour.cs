/*
 * A plug on a hole in the pump-water game. SetHole links the hole and the pump. A tap on this
 * object while Off asks the pump to close the hole; a tap while On does nothing. SetState(On)
 * hides the UI sprite, plays "Plugin" and stops the water. SetState(Off) shows the UI, plays
 * "Unplug", plays the open sound after 0.2 s and starts the water particle after 0.3 s if the pump
 * still holds water. A water-empty event also stops the particle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StopperBehaviour : MonoBehaviour
{
    public AnimatorController animController;
    public ParticleSystem waterFlooding;
    public SphereCollider sphereCollider;
    public PumpBehaviour myPump;
    public RenderOverObject mySpriteUI;
    protected Transform myHole;
    public AudioClip openSound;
    public AudioClip closeSound;

    public enum StopperState {
        On,
        Off
    }

    public StopperState state;

    public void SetHole (Transform hole, PumpBehaviour pump)
    {
        myHole = hole;
        myPump = pump;
    }

    /// <summary>
    /// Unity calls Reset in the editor, so these are default links filled in from this object and
    /// its children.
    /// </summary>
    void Reset ()
    {
        animController = GetComponent<AnimatorController>();
        waterFlooding = GetComponentInChildren<ParticleSystem>();
        sphereCollider = GetComponent<SphereCollider>();
    }

    public StopperState State {
        get { return state; }
    }

    // Use this for initialization
    void Start ()
    {
        InputManager.Instance.Tap += HandleTap;
        EventManager.OnWaterEmpty += HandleOnWaterEmpty;
    }

    void HandleTap ( InputEventArgs obj )
    {
        if (obj == null)
            return;

        // Every stopper receives every tap, so each one ignores taps on other objects.
        if (obj.gesture.Selection != gameObject)
            return;

        Debug.Log ("Touched stopper: " + this.gameObject.name);

        switch (state) {
        case StopperState.On:                
            break;
        case StopperState.Off:
            // The pump decides how to close the hole; this object's own state is changed through
            // SetState.
            myPump.CloseHole (this);
            break;
        }
    }

    void OnDisable ()
    {
        if (InputManager.Instance != null) {
            InputManager.Instance.Tap -= HandleTap;
        }
        EventManager.OnWaterEmpty -= HandleOnWaterEmpty;
    }

    void OnDestroy ()
    {
        if (InputManager.Instance != null) {
            InputManager.Instance.Tap -= HandleTap;
        }
        EventManager.OnWaterEmpty -= HandleOnWaterEmpty;
    }

    public void PlayCloseSound()
    {
        SoundManager.Instance.playSfx( closeSound );
    }

    public void SetState (StopperState _nextState)
    {
        state = _nextState;
        switch (_nextState) {
        case StopperState.On:
            // The sprite is disabled before the UI object is deactivated; Off only reactivates the
            // object.
            mySpriteUI.uiSprite.enabled = false;
            mySpriteUI.gameObject.SetActive( false );
            if (animController != null)
            {
                animController.DoAnimation( "Plugin", "Idle" );
            }
            StopWater ();
            break;
        case StopperState.Off:
            mySpriteUI.gameObject.SetActive( true );
            if (animController != null)
            {
                animController.DoAnimation( "Unplug", "Touch" );
            }
            StartCoroutine(playSound(openSound));
            StartCoroutine( EmitWaterWithDelay ( .3f ) );
            break;
        }
    }

    private IEnumerator playSound(AudioClip clip)
    {
        yield return new WaitForSeconds(0.2f);
        SoundManager.Instance.playSfx( clip );
    }

    void HandleOnWaterEmpty ()
    {
        StopWater ();
    }

    void StopWater ()
    {
        if (waterFlooding != null) {
            waterFlooding.Stop (true);
        }
    }

    IEnumerator EmitWaterWithDelay ( float time )
    {

        yield return new WaitForSeconds ( time );
        // Water is checked again after the delay, so a pump already emptied does not start
        // flooding.
        if (myPump != null && myPump.WaterContained > 0 && waterFlooding != null) {
            waterFlooding.Play(true);
        }
    }
}
