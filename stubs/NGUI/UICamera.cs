// Stand-in for NGUI's UICamera: sends OnPress/OnClick/OnDrag by name to the object the host points at, as NGUI's event dispatch does; not NGUI's code.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // NGUI only reaches objects whose collider a ray can hit.
    static bool Hittable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider c = go.collider;
        return c != null && c.enabled;
    }

    public static bool SimulateClick(GameObject go)
    {
        if (!Hittable(go)) return false;
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        return true;
    }

    public static bool SimulateDrag(GameObject go, Vector2 delta, int steps = 5)
    {
        if (!Hittable(go)) return false;
        // The pointer presses on the object (as the UI camera sees it), moves by delta over a few
        // frames with an OnDrag for each move, and is let go there.
        UICamera ui = FindObjectOfType<UICamera>();
        Camera cam = ui != null ? ui.cachedCamera : Camera.main;
        Input.mousePosition = cam.WorldToScreenPoint(go.collider.bounds.center);
        Notify(go, "OnPress", true);
        for (int i = 0; i < steps; i++)
        {
            UnityEngine.Simulation.Runtime.Step();
            Input.mousePosition += new Vector3(delta.x, delta.y, 0f) / steps;
            Notify(go, "OnDrag", delta / steps);
        }
        Notify(go, "OnPress", false);
        return true;
    }
}
