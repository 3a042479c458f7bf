// Stand-in for NGUI's small components (UIButtonColor, UIButton, UIPlaySound, UIDragDropItem, UIDragScrollView, UIGrid, UIAnchor, UIAtlas): plain working replacements, not NGUI's code.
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

public class UIButton : UIButtonColor { }

// Plays its clip through NGUITools when the object is clicked, while enabled.
public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;
    public float volume = 1f;
    public float pitch = 1f;

    void OnClick()
    {
        if (enabled) NGUITools.PlaySound(audioClip, volume, pitch);
    }
}

public class UIDragDropItem : MonoBehaviour
{
    // Called when the dragged item is let go over surface (UICamera.SimulateDrop).
    protected virtual void OnDragDropRelease(GameObject surface) { }

    internal void Release(GameObject surface) { OnDragDropRelease(surface); }
}

public class UIDragScrollView : MonoBehaviour { }

// Lays its active children out in cells, row by row (or column by column), in child order.
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public void Reposition()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (!t.gameObject.activeSelf) continue;
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int pos = maxPerLine > 0 ? i % maxPerLine : i;
            Vector3 p = arrangement == Arrangement.Horizontal
                ? new Vector3(pos * cellWidth, -line * cellHeight, t.localPosition.z)
                : new Vector3(line * cellWidth, -pos * cellHeight, t.localPosition.z);
            t.localPosition = p;
            i++;
        }
    }
}

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
    public GameObject container;
}

public class UIAtlas : MonoBehaviour { }
