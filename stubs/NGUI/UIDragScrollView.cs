// Stand-in for the NGUI UI kit's UIDragScrollView: passes presses and drags on an item to the
// scroll view that holds it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    protected virtual void Start()
    {
        if (scrollView == null) scrollView = GetComponentInParent<UIScrollView>();
    }

    protected virtual void OnPress(bool pressed)
    {
        if (scrollView != null && enabled) scrollView.Press(pressed);
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (scrollView != null && enabled) scrollView.Drag();
    }
}
