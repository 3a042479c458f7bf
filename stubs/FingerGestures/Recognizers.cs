// Stand-in for the FingerGestures asset's recognizers, detector and raycaster: a plain working replacement so the game's code runs; not the asset's code.
using System;
using UnityEngine;

public class ScreenRaycaster : MonoBehaviour
{
    public Camera[] Cameras;   // null or empty: Camera.main
    public LayerMask IgnoreLayerMask;
}

public abstract class GestureRecognizer : MonoBehaviour
{
    public ScreenRaycaster Raycaster;
    public string EventMessageName;
    public bool UseSendMessage = true;

    protected virtual void OnEnable() { FingerGestures.Register(this); }
    protected virtual void OnDisable() { FingerGestures.Unregister(this); }
    protected virtual void OnDestroy() { FingerGestures.Unregister(this); }
}

public abstract class GestureRecognizerTS<T> : GestureRecognizer where T : Gesture
{
    public event Action<T> OnGesture;

    internal void Raise(T gesture)
    {
        if (OnGesture != null) OnGesture(gesture);
        if (UseSendMessage && !string.IsNullOrEmpty(EventMessageName))
            gameObject.SendMessage(EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
    }
}

public class TapRecognizer : GestureRecognizerTS<TapGesture> { public TapRecognizer() { EventMessageName = "OnTap"; } }
public class DragRecognizer : GestureRecognizerTS<DragGesture> { public DragRecognizer() { EventMessageName = "OnDrag"; } }

public class FingerDownDetector : MonoBehaviour
{
    public ScreenRaycaster Raycaster;
    public string MessageName = "OnFingerDown";
    public bool UseSendMessage = true;
    public event Action<FingerDownEvent> OnFingerDown;

    protected virtual void OnEnable() { FingerGestures.Register(this); }
    protected virtual void OnDisable() { FingerGestures.Unregister(this); }
    protected virtual void OnDestroy() { FingerGestures.Unregister(this); }

    internal void Raise(FingerDownEvent e)
    {
        if (OnFingerDown != null) OnFingerDown(e);
        if (UseSendMessage && !string.IsNullOrEmpty(MessageName))
            gameObject.SendMessage(MessageName, e, SendMessageOptions.DontRequireReceiver);
    }
}
