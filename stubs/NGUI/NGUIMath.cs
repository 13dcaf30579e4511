// Stand-in for the NGUI UI kit's NGUIMath: the bounds that widgets take up.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>The bounds of the widgets in content and below it, in world space.</summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform content)
    {
        return Calculate(null, content);
    }

    /// <summary>The bounds of the widgets in content and below it, in relativeTo's space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        return Calculate(relativeTo, content);
    }

    private static Bounds Calculate(Transform relativeTo, Transform content)
    {
        if (content == null) return new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            Vector4 r = w.localRect;
            Vector3[] corners =
            {
                new Vector3(r.x, r.y, 0f),
                new Vector3(r.x + r.z, r.y + r.w, 0f),
            };
            foreach (Vector3 c in corners)
            {
                Vector3 p = w.transform.TransformPoint(c);
                if (relativeTo != null) p = relativeTo.InverseTransformPoint(p);
                if (!any) min = max = p;
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                any = true;
            }
        }
        if (!any)
        {
            Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(content.position) : content.position;
            return new Bounds(p, Vector3.zero);
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
