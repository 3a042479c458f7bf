// Stand-in for NGUI's UIPanel: stores alpha, depth, sorting order and clip region; its size is the clip region, or the screen when it does not clip. Not NGUI's code.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    public int depth;
    public int sortingOrder;
    // Clip region: x, y centre and z, w size; a zero size means the panel does not clip.
    public Vector4 baseClipRegion;
    public Vector2 clipOffset;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    bool clips { get { return baseClipRegion.z > 0f && baseClipRegion.w > 0f; } }

    public Vector2 GetViewSize()
    {
        return clips ? new Vector2(baseClipRegion.z, baseClipRegion.w) : new Vector2(Screen.width, Screen.height);
    }

    public float width { get { return GetViewSize().x; } }
    public float height { get { return GetViewSize().y; } }

    public override Vector3[] localCorners
    {
        get
        {
            Vector2 size = GetViewSize();
            Vector2 c = clips ? new Vector2(baseClipRegion.x, baseClipRegion.y) + clipOffset : Vector2.zero;
            return Corners(c.x - size.x * 0.5f, c.y - size.y * 0.5f, c.x + size.x * 0.5f, c.y + size.y * 0.5f);
        }
    }

    // Nothing is drawn here, so there is nothing to rebuild.
    public void Refresh() { }
}
