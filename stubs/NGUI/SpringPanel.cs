// Stand-in for the NGUI UI kit's SpringPanel: eases a scroll view's panel to a target position
// (moving its clipOffset the other way, as scrolling does), then turns itself off and runs
// onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    /// <summary>Called when the panel arrives.</summary>
    public OnFinished onFinished;

    /// <summary>Starts easing go's panel to pos.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    protected virtual void Update()
    {
        Vector3 before = transform.localPosition;
        float step = Mathf.Clamp01(strength * Time.deltaTime);
        Vector3 after = before + (target - before) * step;
        Vector3 left = target - after;
        if (Mathf.Abs(left.x) + Mathf.Abs(left.y) + Mathf.Abs(left.z) < 0.1f)
        {
            after = target;
            enabled = false;
        }
        Vector3 delta = after - before;
        transform.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset -= new Vector2(delta.x, delta.y);
        if (!enabled && onFinished != null) onFinished();
    }
}
