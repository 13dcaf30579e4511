// Stand-in for the NGUI UI kit's UICenterOnChild: centres the scroll view that holds it on one of
// its children (its panel eases there), and tells onCenter which child that is.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
    public float springStrength = 8f;

    /// <summary>Moves the region shown so that target sits at its centre, along the scroll
    /// view's axis.</summary>
    public void CenterOn(Transform target)
    {
        UIScrollView scrollView = GetComponentInParent<UIScrollView>();
        UIPanel panel = scrollView != null ? scrollView.panel : GetComponentInParent<UIPanel>();
        if (panel == null || target == null) return;
        Vector4 clip = panel.finalClipRegion;
        Vector3 offset = panel.transform.InverseTransformPoint(target.position) - new Vector3(clip.x, clip.y, 0f);
        if (scrollView != null)
        {
            if (scrollView.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
            else offset.x = 0f;
        }
        offset.z = 0f;
        SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - offset, springStrength);
        if (onCenter != null) onCenter(target.gameObject);
    }
}
