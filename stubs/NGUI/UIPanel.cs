// Stand-in for the NGUI UI kit's UIPanel: the container that draws its widgets, keeping their
// depth, alpha, render queue and the clipping region that scroll views move.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public delegate void OnClippingMoved(UIPanel panel);

    public int depth;
    public float alpha = 1f;
    public int startingRenderQueue = 3000;
    /// <summary>The clipping region: x, y = its centre, z, w = its size; no clipping where z is 0.</summary>
    public Vector4 baseClipRegion;
    public Vector2 clipSoftness;
    /// <summary>Called with the panel each time its clipping region moves.</summary>
    public OnClippingMoved onClipMove;

    [SerializeField] private Vector2 mClipOffset;

    /// <summary>How far the content was scrolled: moves the clipping region.</summary>
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset == value) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    /// <summary>The region shown: the clipping region moved by clipOffset, or the screen's size
    /// (from the UIRoot above, else the screen) where the panel does not clip.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (baseClipRegion.z > 0f)
                return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w);
            UIRoot root = GetComponentInParent<UIRoot>();
            if (root != null) return new Vector4(clipOffset.x, clipOffset.y, root.manualWidth, root.activeHeight);
            return new Vector4(clipOffset.x, clipOffset.y, Screen.width, Screen.height);
        }
    }

    /// <summary>Clips to the rectangle of that bottom left corner and size.</summary>
    public void SetRect(float x, float y, float width, float height)
    {
        baseClipRegion = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
    }

    /// <summary>The size of the region shown, less the soft edges.</summary>
    public Vector2 GetViewSize()
    {
        Vector4 r = finalClipRegion;
        if (baseClipRegion.z > 0f) return new Vector2(r.z - clipSoftness.x * 2f, r.w - clipSoftness.y * 2f);
        return new Vector2(r.z, r.w);
    }

    /// <summary>Whether any of the widget lies inside the region shown.</summary>
    public bool IsVisible(UIWidget w)
    {
        if (w == null) return false;
        if (baseClipRegion.z <= 0f) return true;
        Vector4 clip = finalClipRegion;
        Vector4 r = w.localRect;
        Vector3 pos = transform.InverseTransformPoint(w.transform.position);
        float left = pos.x + r.x, bottom = pos.y + r.y;
        return left < clip.x + clip.z * 0.5f && left + r.z > clip.x - clip.z * 0.5f &&
               bottom < clip.y + clip.w * 0.5f && bottom + r.w > clip.y - clip.w * 0.5f;
    }
}
