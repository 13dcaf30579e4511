// Stand-in for the NGUI UI kit's UIScrollView: scrolls the content of its panel. Scrolling moves
// the panel's transform and the opposite way its clipOffset, so the region shown stays in place;
// the content is kept within the region (or its top or left edge at the region's). Its vertical
// scroll bar's value follows where the content lies (0 its top at the region's top, 1 its bottom at
// the region's bottom), and the bar's value set (dragged) moves the content there.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    /// <summary>Called when a drag of the content begins.</summary>
    public OnDragNotification onDragStarted;
    /// <summary>Called when a drag of the content ends.</summary>
    public OnDragNotification onDragFinished;
    /// <summary>Whether content that fits in the region shown can't be dragged.</summary>
    public bool disableDragIfFits;
    /// <summary>The bar that shows, and dragged sets, how far the content is scrolled along y.</summary>
    public UIProgressBar verticalScrollBar;

    private UIPanel mPanel;
    private bool mBoundsSet;
    private Bounds mBounds;
    private bool mPressed;
    private bool mDragStarted;
    private bool mIgnoreCallbacks;

    /// <summary>Whether the content is being dragged now.</summary>
    public bool isDragging
    {
        get { return mPressed && mDragStarted; }
    }

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    /// <summary>The content's bounds in the panel's space: those set, else those of its widgets.</summary>
    public Bounds bounds
    {
        get { return mBoundsSet ? mBounds : NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
        set { mBounds = value; mBoundsSet = true; UpdateScrollbars(); }
    }

    private void Start()
    {
        if (verticalScrollBar == null || panel == null) return;
        panel.onClipMove += clipped => UpdateScrollbars();
        verticalScrollBar.onChange.Add(new EventDelegate(OnScrollBar));
        UpdateScrollbars();
    }

    /// <summary>Sets the bar's value from where the content lies; not while the bar moves it.</summary>
    private void UpdateScrollbars()
    {
        if (verticalScrollBar == null || panel == null || mIgnoreCallbacks) return;
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        float range = b.size.y - clip.w;
        mIgnoreCallbacks = true;
        verticalScrollBar.value = range != 0f ? (b.center.y + b.size.y * 0.5f - (clip.y + clip.w * 0.5f)) / range : 0f;
        mIgnoreCallbacks = false;
    }

    /// <summary>The bar dragged: moves the content to the place that its value stands for.</summary>
    private void OnScrollBar()
    {
        if (mIgnoreCallbacks) return;
        mIgnoreCallbacks = true;
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        float top = clip.y + clip.w * 0.5f + verticalScrollBar.value * (b.size.y - clip.w);
        MoveRelative(new Vector3(0f, top - (b.center.y + b.size.y * 0.5f), 0f));
        mIgnoreCallbacks = false;
    }

    /// <summary>Drops bounds that were set: the widgets' bounds are used again.</summary>
    public void InvalidateBounds()
    {
        mBoundsSet = false;
    }

    /// <summary>Moves the content so that its top (vertical) or left (horizontal) edge meets the
    /// region shown.</summary>
    public void ResetPosition()
    {
        if (panel == null) return;
        Bounds b = bounds;
        Vector3 min = b.center - b.size * 0.5f, max = b.center + b.size * 0.5f;
        Vector4 clip = panel.finalClipRegion;
        Vector3 delta = Vector3.zero;
        if (movement == Movement.Vertical) delta.y = (clip.y + clip.w * 0.5f) - max.y;
        else delta.x = (clip.x - clip.z * 0.5f) - min.x;
        MoveRelative(delta);
    }

    /// <summary>Moves the content back within the region shown; false where it was already.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        if (panel == null) return false;
        Bounds b = bounds;
        Vector3 min = b.center - b.size * 0.5f, max = b.center + b.size * 0.5f;
        Vector4 clip = panel.finalClipRegion;
        Vector3 delta = Vector3.zero;
        if (movement == Movement.Horizontal)
            delta.x = ConstrainAxis(min.x, max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f, true);
        else
            delta.y = ConstrainAxis(min.y, max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f, false);
        if (Mathf.Abs(delta.x) + Mathf.Abs(delta.y) < 0.01f) return false;
        if (instant) MoveRelative(delta);
        else SpringPanel.Begin(gameObject, transform.localPosition + delta, 13f);
        return true;
    }

    /// <summary>A press (true) or release (false) on the content; a release puts it back within
    /// the region.</summary>
    public void Press(bool pressed)
    {
        bool dragged = mPressed && mDragStarted;
        mPressed = pressed;
        mDragStarted = false;
        if (dragged && onDragFinished != null) onDragFinished();
        if (pressed)
        {
            SpringPanel sp = GetComponent<SpringPanel>();
            if (sp != null) sp.enabled = false;
        }
        else
        {
            RestrictWithinBounds(false);
        }
    }

    /// <summary>Scrolls by the drag being sent (UICamera.currentDrag) along the movement's axis.</summary>
    public void Drag()
    {
        if (!enabled || !mPressed || (disableDragIfFits && Fits())) return;
        if (!mDragStarted)
        {
            mDragStarted = true;
            if (onDragStarted != null) onDragStarted();
        }
        Vector2 d = UICamera.currentDrag;
        MoveRelative(movement == Movement.Horizontal ? new Vector3(d.x, 0f, 0f) : new Vector3(0f, d.y, 0f));
    }

    /// <summary>Moves the panel by delta and its clipOffset back by it.</summary>
    public void MoveRelative(Vector3 delta)
    {
        transform.localPosition += delta;
        if (panel != null) panel.clipOffset -= new Vector2(delta.x, delta.y);
    }

    /// <summary>Whether the content fits in the region shown along the movement's axis.</summary>
    private bool Fits()
    {
        if (panel == null) return false;
        Vector3 size = bounds.size;
        Vector4 clip = panel.finalClipRegion;
        return movement == Movement.Horizontal ? size.x <= clip.z : size.y <= clip.w;
    }

    /// <summary>How far content [min, max] must move to lie within region [lo, hi]; content
    /// larger than the region keeps its top (vertical) or left (horizontal) edge at the region's.</summary>
    private static float ConstrainAxis(float min, float max, float lo, float hi, bool horizontal)
    {
        if (max - min > hi - lo)
        {
            if (horizontal) return min > lo ? lo - min : (max < hi ? hi - max : 0f);
            return max < hi ? hi - max : (min > lo ? lo - min : 0f);
        }
        if (min < lo) return lo - min;
        if (max > hi) return hi - max;
        return 0f;
    }
}
