// Stand-in for NGUI's UICamera: sends OnPress/OnClick/OnDrag/OnDrop by name to the object the host points at, as NGUI's event dispatch does; not NGUI's code.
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

    public static bool SimulateDrag(GameObject go, Vector2 delta)
    {
        if (!Hittable(go)) return false;
        Notify(go, "OnPress", true);
        Notify(go, "OnDrag", delta);
        Input.mousePosition += new Vector3(delta.x, delta.y, 0f);   // the pointer is let go where the drag ends
        Notify(go, "OnPress", false);
        return true;
    }

    // The dragged object is let go over target: target gets OnDrop(dragged), a drag-drop item its release.
    public static bool SimulateDrop(GameObject dragged, GameObject target)
    {
        if (!Hittable(target)) return false;
        Notify(target, "OnDrop", dragged);
        if (dragged != null)
            foreach (UIDragDropItem item in dragged.GetComponents<UIDragDropItem>()) item.Release(target);
        return true;
    }
}
