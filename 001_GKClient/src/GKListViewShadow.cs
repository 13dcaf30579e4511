using UnityEngine;

/// <summary>
/// The shadows at the edges of a scroll view: topshadow shows while content lies beyond the
/// clipping's top (or left) edge, bottomshadow while content lies beyond its bottom (or right)
/// edge. The view tells where its first and last items are through the GetItemPos delegates, in
/// the scroll view's local space.
/// </summary>
public class GKListViewShadow : MonoBehaviour
{
    public delegate float GetItemPos();

    public UIScrollView scrollView;
    public UISprite topshadow;
    public UISprite bottomshadow;

    public GetItemPos GetTopItemY;
    public GetItemPos GetBottomItemY;
    public GetItemPos GetBottomItemHeight;
    public GetItemPos GetLeftItemX;
    public GetItemPos GetRightItemX;
    public GetItemPos GetRightItemWidth;

    private bool hooked;

    private void Start()
    {
        if (scrollView == null)
        {
            scrollView = GetComponentInParent<UIScrollView>();
        }
        if (scrollView != null && scrollView.panel != null)
        {
            scrollView.panel.onClipMove += OnClipMove;
            hooked = true;
        }
        UpdateShadow();
    }

    private void OnDestroy()
    {
        if (hooked && scrollView != null && scrollView.panel != null)
        {
            scrollView.panel.onClipMove -= OnClipMove;
        }
    }

    private void OnClipMove(UIPanel panel)
    {
        UpdateShadow();
    }

    public void UpdateShadow()
    {
        if (scrollView == null || scrollView.panel == null)
        {
            return;
        }
        Vector4 clip = scrollView.panel.finalClipRegion;
        bool before = false;
        bool after = false;
        if (GetLeftItemX != null && GetRightItemX != null)
        {
            float left = GetLeftItemX();
            float right = GetRightItemX() + (GetRightItemWidth != null ? GetRightItemWidth() : 0);
            before = left < clip.x - clip.z * 0.5f;
            after = right > clip.x + clip.z * 0.5f;
        }
        else if (GetTopItemY != null && GetBottomItemY != null)
        {
            float top = GetTopItemY();
            float bottom = GetBottomItemY() - (GetBottomItemHeight != null ? GetBottomItemHeight() : 0);
            before = top > clip.y + clip.w * 0.5f;
            after = bottom < clip.y - clip.w * 0.5f;
        }
        if (topshadow != null)
        {
            topshadow.gameObject.SetActive(before);
        }
        if (bottomshadow != null)
        {
            bottomshadow.gameObject.SetActive(after);
        }
    }
}
