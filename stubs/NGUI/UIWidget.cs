// Stand-in for NGUI's rects and widgets (UIRect, UIWidget, UISprite, UI2DSprite, UITexture, UILabel): plain stored values, corners computed from size and pivot; not NGUI's code.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public float relative;
        public int absolute;
        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);

    public abstract float alpha { get; set; }

    // Corners in the rect's own transform space: bottom-left, top-left, top-right, bottom-right.
    public abstract Vector3[] localCorners { get; }

    internal static Vector3[] Corners(float x0, float y0, float x1, float y1)
    {
        return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    [SerializeField] int mDepth;
    [SerializeField] Color mColor = Color.white;
    [SerializeField] Pivot mPivot = Pivot.Center;
    [SerializeField] UIPanel mPanel;
    public bool autoResizeBoxCollider;

    /// <summary>
    /// NGUI keeps width and height at or above the widget's minimum size, but here any value is
    /// stored, even zero or a negative one.
    /// </summary>
    public int width { get { return mWidth; } set { mWidth = value; if (autoResizeBoxCollider) ResizeCollider(); } }
    public int height { get { return mHeight; } set { mHeight = value; if (autoResizeBoxCollider) ResizeCollider(); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Color color { get { return mColor; } set { mColor = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

    public UIPanel panel
    {
        get { if (mPanel == null) mPanel = GetComponentInParent<UIPanel>(); return mPanel; }
        set { mPanel = value; }
    }

    // Pivot as a fraction of the size: x 0 left .. 1 right, y 0 bottom .. 1 top.
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    public override Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = 0f - po.x * mWidth, y0 = 0f - po.y * mHeight;
            return Corners(x0, y0, x0 + mWidth, y0 + mHeight);
        }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
        if (autoResizeBoxCollider) ResizeCollider();
    }

    // Fits this object's BoxCollider to the widget's rectangle (the depth is kept).
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector3[] c = localCorners;
        box.center = new Vector3((c[0].x + c[2].x) * 0.5f, (c[0].y + c[2].y) * 0.5f, box.center.z);
        box.size = new Vector3(mWidth, mHeight, box.size.z);
    }
}

/// <summary>
/// Sprites, 2D sprites and textures here only store their fields, so nothing is drawn and
/// fillAmount changes nothing on screen; NGUI rebuilds the widget's geometry when these are set.
/// </summary>
public abstract class UIBasicSprite : UIWidget
{
    [SerializeField] float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UI2DSprite : UIBasicSprite
{
    [SerializeField] Sprite mSprite;
    public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    /// <summary>
    /// The widget's size never follows the text here, unlike an NGUI label whose overflow is set to
    /// resize with its text.
    /// </summary>
    public string text { get { return mText; } set { mText = value ?? ""; } }
}
