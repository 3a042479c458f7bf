/*
 * A UI button over a stopper. Clicks on this object raise the stopper-UI-plugged event, but only
 * during the PumpWaterMG step. Enabling the object starts the entry tween and disabling it stops
 * the loop tween; PlayLoop starts the loop from outside.
 */
using UnityEngine;

public class StopperUIBehaviour : MonoBehaviour {

    private RenderOverObject renderOver;
    public TweenScale loopTween;
    public TweenScale entryTween;
    // Use this for initialization
    void Reset () {
        renderOver = GetComponent<RenderOverObject>();
    }

    void Start () {
        InputManager.Instance.UIClick += HandleUIClick;
    }

    void HandleUIClick(UIInputEventArgs obj) {
        // Every UIClick is broadcast to all listeners, so each button checks that it is the
        // sender.
        if (obj.sender != gameObject) {
            return;
        }

        // Clicks outside the pump-water step are ignored, so the stopper cannot be plugged at
        // other times.
        if (PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.PumpWaterMG) {

            EventManager.TriggerOnStopperUIPlugged( new EventManagerArgs {sender = obj.sender});
        }
    }

    public void PlayLoop()
    {
        loopTween.enabled = true;
    }

    protected void StopLoop()
    {
        loopTween.enabled = false;
    }

    protected void StartEntry()
    {
        entryTween.enabled = true;
    }

    void OnEnable()
    {
        StartEntry();
    }
    void OnDisable()
    {
        StopLoop();
    }

    void OnDestroy () {
        // The input manager may already be destroyed when this object goes, so it is checked
        // before unsubscribing.
        if (InputManager.Instance != null) {
            InputManager.Instance.UIClick -= HandleUIClick;
        }
    }


}
