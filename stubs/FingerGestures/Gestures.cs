// Stand-in for the FingerGestures asset's gesture and event data (Gesture, DragGesture, FingerEvent...): a plain working replacement so the game's code runs; not the asset's code.
using UnityEngine;

public enum GestureRecognitionState
{
    Ready, Started, InProgress, Failed, Ended,
    Recognized = Ended,
    Began = Started   // the game's CameraController names the start of a drag "Began"
}

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public class ScreenRaycastData
{
    public GameObject GameObject;
    public RaycastHit Hit3D;
}

public abstract class Gesture
{
    public Vector2 Position { get; internal set; }
    public Vector2 StartPosition { get; internal set; }
    public GameObject Selection { get; internal set; }
    public GameObject StartSelection { get; internal set; }
    public GestureRecognitionState State { get; internal set; }
    public float ElapsedTime { get; internal set; }
    public ScreenRaycastData Raycast { get; internal set; }
    public FingerGestures.IFingerList Fingers { get; internal set; }
}

public abstract class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase
    {
        get
        {
            switch (State)
            {
                case GestureRecognitionState.Started: return ContinuousGesturePhase.Started;
                case GestureRecognitionState.InProgress: return ContinuousGesturePhase.Updated;
                case GestureRecognitionState.Ended:
                case GestureRecognitionState.Failed: return ContinuousGesturePhase.Ended;
                default: return ContinuousGesturePhase.None;
            }
        }
    }
}

public class TapGesture : Gesture { }

public class DragGesture : ContinuousGesture
{
    public Vector2 DeltaMove;
}

public class SwipeGesture : Gesture
{
    public FingerGestures.SwipeDirection Direction { get; internal set; }
}

public class PointCloudGesture : Gesture
{
    public PointCloudGestureTemplate RecognizedTemplate { get; internal set; }
    public float MatchScore { get; internal set; }
}

public class FingerEvent
{
    public GameObject Selection { get; internal set; }
    public ScreenRaycastData Raycast { get; internal set; }
}

public class FingerDownEvent : FingerEvent { }
