// Stand-in for the NGUI UI kit's UIWidget: the base of the drawn UI elements. It keeps the state
// that the views set (color, alpha, size, depth, pivot, anchors); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    /// <summary>One edge's anchor: the target's edge at "relative" (0 bottom or left, 1 top or
    /// right) plus "absolute" pixels.</summary>
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public delegate void OnRenderCallback(Material mat);

    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    /// <summary>Called with the widget's material each frame it would be drawn.</summary>
    public OnRenderCallback onRender;

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    [SerializeField] protected Pivot mPivot = Pivot.Center;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; color = c; }
    }

    public virtual int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    /// <summary>The pivot's place in the rectangle: (0,0) bottom left, (1,1) top right.</summary>
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    /// <summary>The rectangle in the widget's own space: x, y = bottom left corner; z, w = size.</summary>
    public Vector4 localRect
    {
        get
        {
            Vector2 po = pivotOffset;
            return new Vector4(-po.x * width, -po.y * height, width, height);
        }
    }

    /// <summary>The nearest widget or panel above this widget's object, or null.</summary>
    public MonoBehaviour parent
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIWidget w = t.GetComponent<UIWidget>();
                if (w != null) return w;
                UIPanel p = t.GetComponent<UIPanel>();
                if (p != null) return p;
            }
            return null;
        }
    }

    public virtual Material material
    {
        get { return null; }
        set { }
    }

    /// <summary>Gives the widget the natural size of what it shows.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        transform.localPosition = pos;
    }

    /// <summary>Moves the bottom and top edges to their anchors' targets.</summary>
    public void UpdateAnchors()
    {
        float bottom, top;
        bool hasBottom = AnchorEdge(bottomAnchor, out bottom);
        bool hasTop = AnchorEdge(topAnchor, out top);
        if (!hasBottom && !hasTop) return;
        float py = pivotOffset.y;
        Vector3 pos = transform.localPosition;
        if (!hasBottom) bottom = hasTop ? top - height : pos.y - py * height;
        if (!hasTop) top = bottom + height;
        if (hasBottom && hasTop) height = Mathf.RoundToInt(top - bottom);
        pos.y = bottom + py * (top - bottom);
        transform.localPosition = pos;
    }

    protected virtual void Update()
    {
        if (bottomAnchor.target != null || topAnchor.target != null) UpdateAnchors();
        if (onRender != null && material != null) onRender(material);
    }

    private bool AnchorEdge(AnchorPoint anchor, out float edge)
    {
        edge = 0f;
        if (anchor == null || anchor.target == null) return false;
        Transform target = anchor.target;
        float bottom, size;
        UIWidget w = target.GetComponent<UIWidget>();
        UIPanel panel = target.GetComponent<UIPanel>();
        UIRoot root = target.GetComponent<UIRoot>();
        if (w != null)
        {
            Vector4 r = w.localRect;
            bottom = r.y;
            size = r.w;
        }
        else if (panel != null)
        {
            Vector4 r = panel.finalClipRegion;
            bottom = r.y - r.w * 0.5f;
            size = r.w;
        }
        else if (root != null)
        {
            size = root.activeHeight;
            bottom = -size * 0.5f;
        }
        else
        {
            bottom = 0f;
            size = 0f;
        }
        // The target is this widget's parent, or a sibling placed in the same parent.
        if (target != transform.parent) bottom += target.localPosition.y;
        edge = bottom + anchor.relative * size + anchor.absolute;
        return true;
    }
}
