// Stand-in for the FingerGestures asset's FingerGestures class, plus the simulated input that host/ and tests enter: a plain working replacement so the game's code runs; not the asset's code.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Simulation;

public static class FingerGestures
{
    public enum SwipeDirection { None = 0, Right = 1, Left = 2, Up = 4, Down = 8 }

    public class Finger
    {
        public int Index { get; private set; }
        internal Finger(int index) { Index = index; }
    }

    public interface IFingerList
    {
        Finger this[int index] { get; }
    }

    class FingerList : IFingerList
    {
        readonly Finger[] fingers;
        public FingerList(params Finger[] fingers) { this.fingers = fingers; }
        public Finger this[int index] { get { return fingers[index]; } }
    }

    // One simulated finger; every simulated touch uses it.
    static readonly Finger finger = new Finger(0);
    static readonly IFingerList fingerList = new FingerList(finger);

    // Live recognizers and detectors (registered while enabled).
    static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
    internal static void Register(MonoBehaviour b) { if (!live.Contains(b)) live.Add(b); }
    internal static void Unregister(MonoBehaviour b) { live.Remove(b); }

    static bool Listens(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

    static IEnumerable<T> Listening<T>() where T : MonoBehaviour
    {
        foreach (MonoBehaviour b in live.ToArray())
            if (b is T t && Listens(t)) yield return t;
    }

    // Nearest hit through the raycaster's cameras (Camera.main when it has none).
    internal static ScreenRaycastData Raycast(ScreenRaycaster raycaster, Vector2 pos)
    {
        ScreenRaycastData data = new ScreenRaycastData();
        Camera[] cams = raycaster != null && raycaster.Cameras != null && raycaster.Cameras.Length > 0
            ? raycaster.Cameras : new[] { Camera.main };
        int mask = Physics.DefaultRaycastLayers & ~(raycaster != null ? raycaster.IgnoreLayerMask.value : 0);
        float best = float.MaxValue;
        foreach (Camera cam in cams)
        {
            if (cam == null || !cam.enabled || !cam.gameObject.activeInHierarchy) continue;
            RaycastHit hit;
            if (Physics.Raycast(cam.ScreenPointToRay(pos), out hit, Mathf.Infinity, mask) && hit.distance < best)
            {
                best = hit.distance;
                data.Hit3D = hit;
                data.GameObject = hit.collider.gameObject;
            }
            // 2D colliders too (they lie across z): hit where the ray crosses a collider's plane.
            Ray ray = cam.ScreenPointToRay(pos);
            if (ray.direction.z == 0f) continue;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                Bounds b = c.bounds;
                float d = (b.center.z - ray.origin.z) / ray.direction.z;
                Vector3 p = ray.GetPoint(d);
                if (!c.enabled || (mask & (1 << c.gameObject.layer)) == 0 || d < 0f || d >= best
                    || p.x < b.min.x || p.x > b.max.x || p.y < b.min.y || p.y > b.max.y) continue;
                best = d;
                data.Hit3D = new RaycastHit();
                data.GameObject = c.gameObject;
            }
        }
        return data;
    }

    internal static T Fill<T>(GestureRecognizer r, T g, Vector2 start, Vector2 pos, GestureRecognitionState state, float elapsed) where T : Gesture
    {
        ScreenRaycastData hit = Raycast(r.Raycaster, pos);
        g.StartPosition = start;
        g.StartSelection = (start == pos ? hit : Raycast(r.Raycaster, start)).GameObject;
        g.Position = pos;
        g.Selection = hit.GameObject;
        g.Raycast = hit;
        g.State = state;
        g.ElapsedTime = elapsed;
        g.Fingers = fingerList;
        return g;
    }

    // Every simulated touch begins with a finger down, as a real one does.
    public static void SimulateFingerDown(Vector2 pos)
    {
        foreach (FingerDownDetector d in Listening<FingerDownDetector>())
        {
            ScreenRaycastData hit = Raycast(d.Raycaster, pos);
            d.Raise(new FingerDownEvent { Selection = hit.GameObject, Raycast = hit });
        }
    }

    public static void SimulateTap(Vector2 screenPos)
    {
        SimulateFingerDown(screenPos);
        foreach (TapRecognizer r in Listening<TapRecognizer>())
            r.Raise(Fill(r, new TapGesture(), screenPos, screenPos, GestureRecognitionState.Recognized, 0f));
    }

    // Started at from, then `steps` InProgress moves of delta/steps, then Ended at from+delta;
    // one engine frame runs between two events, so the game's Update sees each of them.
    public static void SimulateDrag(Vector2 from, Vector2 delta, int steps = 5)
    {
        if (steps < 1) steps = 1;
        SimulateFingerDown(from);
        List<KeyValuePair<DragRecognizer, DragGesture>> drags = new List<KeyValuePair<DragRecognizer, DragGesture>>();
        foreach (DragRecognizer r in Listening<DragRecognizer>())
            drags.Add(new KeyValuePair<DragRecognizer, DragGesture>(r, Fill(r, new DragGesture(), from, from, GestureRecognitionState.Started, 0f)));
        float elapsed = 0f;
        for (int i = 0; i <= steps + 1; i++)
        {
            GestureRecognitionState state = i == 0 ? GestureRecognitionState.Started
                : i <= steps ? GestureRecognitionState.InProgress : GestureRecognitionState.Ended;
            Vector2 pos = from + delta * ((float)Mathf.Min(i, steps) / steps);
            foreach (KeyValuePair<DragRecognizer, DragGesture> d in drags)
            {
                if (!Listens(d.Key)) continue;
                DragGesture g = d.Value;
                ScreenRaycastData hit = Raycast(d.Key.Raycaster, pos);
                g.Position = pos;
                g.Selection = hit.GameObject;
                g.Raycast = hit;
                g.State = state;
                g.ElapsedTime = elapsed;
                g.DeltaMove = state == GestureRecognitionState.InProgress ? delta / steps : Vector2.zero;
                d.Key.Raise(g);
            }
            if (i <= steps) { Runtime.Step(); elapsed += Runtime.FrameTime; }
        }
    }

    // One stroke through the given screen points, matched by every live PointCloudRegognizer.
    public static void SimulateStroke(List<Vector2> points)
    {
        if (points == null || points.Count == 0) return;
        SimulateFingerDown(points[0]);
        foreach (PointCloudRegognizer r in Listening<PointCloudRegognizer>())
            r.Recognize(points);
    }
}
