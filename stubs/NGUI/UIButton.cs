// Stand-in for NGUI's small components (UIButtonColor, UIButton, EventDelegate, UIPlaySound, UIDragDropItem, UIDragScrollView, UIGrid, UIAnchor, UIAtlas): plain working replacements, not NGUI's code.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    // A button is enabled when it and its collider are; setting it switches the collider.
    public virtual bool isEnabled
    {
        get { Collider c = collider; return enabled && c != null && c.enabled; }
        set { Collider c = collider; if (c != null) c.enabled = value; }
    }
}

// Calls the methods its "On Click" list names (set in the inspector) when clicked while enabled.
public class UIButton : UIButtonColor
{
    public System.Collections.Generic.List<EventDelegate> onClick = new System.Collections.Generic.List<EventDelegate>();

    void OnClick()
    {
        if (isEnabled) foreach (EventDelegate d in onClick) d.Execute();
    }
}

// A method, by name, on a target component: what an inspector "Notify" entry holds.
[System.Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate() { }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public void Execute()
    {
        if (target == null) return;
        System.Reflection.MethodInfo m = target.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (m != null) m.Invoke(target, null);
    }
}

// A button's click sound, turned on and off by the game; nothing gives it a clip, so it plays nothing.
public class UIPlaySound : MonoBehaviour
{
}

public class UIDragDropItem : MonoBehaviour
{
    // NGUI calls it when the dragged item is let go over surface; no simulated input here drops an item.
    protected virtual void OnDragDropRelease(GameObject surface) { }
}

public class UIDragScrollView : MonoBehaviour { }

public class UIGrid : MonoBehaviour { }

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
    public GameObject container;
}

public class UIAtlas : MonoBehaviour { }
