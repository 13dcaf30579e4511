/*
 * Help panel with a title and a description, configured by SetAttr. SetAttr fits the description's
 * collider to its label and widens the title background to match the title. It resizes the mask
 * and its collider for a small window or an explicit size, and gives the shadow callbacks that
 * measure from the description label. Clicking the mask runs the stored callback.
 */
using UnityEngine;

public class UIHelpContent : MonoBehaviour {
    public UILabel lbltitle;
    public UILabel lblDesc;
    public UISprite titleBg;
    public UISprite mask;
    public GKListViewShadow shadow;
    private System.Action callback = null;
    public void SetAttr(string title,string desc,System.Action callback,bool isSmallWin = false,int[] Size = null)
    {
        lbltitle.text = title;
        lblDesc.text = desc;
        BoxCollider lblDescCollider = lblDesc.transform.GetComponent<BoxCollider>();
        if (lblDescCollider != null)
        {
            lblDescCollider.size = new Vector3(lblDesc.width, lblDesc.height, 0);
            // The collider extends right and down from the label's top-left origin. For example, a
            // 400 by 120 label gets center (200, -60). Shifting the negated odd height 121 rounds
            // down to -61.
            lblDescCollider.center = new Vector3(lblDesc.width >> 1, -lblDesc.height >> 1 ,0);
        }
        titleBg.width = lbltitle.width + 222;
        this.callback = callback;
        // isSmallWin takes priority over Size. When Size is given, it holds the width at index 0
        // and the height at index 1.
        if (isSmallWin)
        {
            mask.width = 1020;
            mask.height = 575;
        }
        else
        {
            if(Size != null){
                mask.width = Size[0];
                mask.height = Size[1];
            }
        }
        if (isSmallWin || Size != null)
        {
            BoxCollider c = mask.GetComponent<BoxCollider>();
            if(null != c)
            {
                Vector3 size  = c.size;
                Vector3 position = c.center;
                // Only when the mask size was just changed is its collider recentered on the mask
                // and resized to match it.
                position.x = position.y = 0;
                size.x = mask.width;
                size.y = mask.height;
                c.size = size;
                c.center = position;
            }
        }
        if (shadow != null)
        {
            // Top and bottom both report the description label's y, so the shadow measures against
            // that one label. The bottom height comes from the collider fitted earlier in this
            // method.
            shadow.GetTopItemY = GetTopItemY;
            shadow.GetBottomItemY = GetBottomItemY;
            shadow.GetBottomItemHeight = GetBottomItemHeight;
            shadow.UpdateShadow();
        }
    }
    public void OnClickMask()
    {
        if (callback != null)
            callback();
    }
    public void Show()
    {
        this.gameObject.SetActive(true);
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    private float GetTopItemY()
    {
        if (lblDesc != null)
        {
            return lblDesc.transform.localPosition.y;
        }
        return 0;
    }
    private float GetBottomItemY()
    {
        if (lblDesc != null)
        {
            return lblDesc.transform.localPosition.y;
        }
        return 0;
    }
    private float GetBottomItemHeight()
    {
        if (lblDesc != null)
        {
            return lblDesc.GetComponent<BoxCollider>().size.y;
        }
        return 0;
    }
}
