/*
 * Popup window that hosts one content at a time over a full-screen mask, with slide tweens. Show
 * loads the content by id, sizes the window from the content's ReportLayout, registers with the
 * main frame and plays the tweens forward. OnClose reverses this and runs a one-shot hide
 * callback. isShowUI blocks a second Show, and allowClose can block closing until forceHide is
 * called.
 */
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO;

[RegisterAttribute(typeof(QuickWindowMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class QuickWindow : GKWindow
{
    [HideInInspector]
    public static QuickWindow instance;

    public GameObject mask;
    public UISprite right;
    public TweenPosition leftTween;
    public TweenPosition rightTween;
    public UITexture border;
    public UISprite borderbg;
    GKContent subContent;
    System.Action hideCallBack;

	bool isShowUI = false;
    bool allowClose = true;

    public virtual void Awake()
    {
        mask.SetActive(false);
        if ((Object)leftTween != null)
        {
            // Utils.setNpc may return a replacement tween; the field is swapped only when it does.
            TweenPosition newLeftTween = Utils.setNpc(leftTween.gameObject, transform, true);
            if ((Object)newLeftTween != null)
            {
                leftTween = newLeftTween;
            }
        }
        init();

        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            // Mirrors the whole window horizontally for the right-to-left layout.
            transform.localScale = new Vector3(-1, 1, 1);
        }

        Adjust();
    }

    protected virtual void Adjust()
    {
        if (ScreenInfo.IsFullScreen)
        {
            // Example: a design width of 1280 gives halfOld 640, so the right panel slides at x =
            // -640 and the border sits at x = 640; the tween's end y and the content's parent both
            // rise by AdjustHeight.
            float halfOld = ScreenInfo.currDesignWidth * 0.5f;
            int heightStep = this.AdjustHeight;

			rightTween.from = new Vector3(-halfOld, rightTween.from.y, rightTween.from.z);
			rightTween.to = new Vector3(-halfOld, rightTween.to.y+heightStep, rightTween.to.z);


            border.width = ScreenInfo.currDesignWidth;
            borderbg.width = ScreenInfo.currDesignWidth;
			Vector3 bPos = border.transform.localPosition;
			bPos.x = halfOld;
            border.transform.localPosition = bPos;

            Vector3 cPos = content.transform.parent.localPosition;
            cPos.y += heightStep;
            content.transform.parent.localPosition = cPos;

            if((Object)leftTween != null)
            {
                leftTween.to = new Vector3(-556, 0, 0);
            }
        }
    }

    virtual protected int AdjustHeight
    {
        get { return 40; }
    }

    protected virtual void init()
    {
        instance = this;
        leftTween.enabled = rightTween.enabled = false;
        id = "quick_window";
    }

    virtual protected void showTween(bool forward)
    {
        leftTween.Play(forward);
        rightTween.Play(forward);
    }

    public void Show(string contentId, object data, System.Action hideCallBack, bool allowClose = true)
    {
        Show(contentId, data);
        // Set after the inner Show, so they replace the stored values even when the window was
        // already open and Show returned early.
        this.allowClose = allowClose;
        this.hideCallBack = hideCallBack;
    }

    public override void Show(string contentId, object data = null)
    {
        if (isShowUI)
        {
            return;
        }

		isShowUI = true;
        MainGame.Instance.frame.AddQuickWindow(this);

        string path = PrefabManager.Instance.GetContentPath(contentId);

        GKContent quick = (content.Add(path) as GKContent);
        if (quick != null)
        {
            quick.window = this;
            quick.Show(data, false);
            subContent = quick;
        }

        ///update child depth
        ReportLayout layout = quick.GetComponent<ReportLayout>();
        // The content's ReportLayout decides the window size; the mask is then stretched over the
        // whole screen.
        content.SetSize(layout.width, layout.height);
        UpdateWindowDepth(subContent.gameObject, this);

        MainGame.Instance.frame.ShowMask();
        showTween(true);
        mask.SetActive(true);
        mask.GetComponent<UISprite>().width = Utils.screenWidth;
        mask.GetComponent<UISprite>().height = Utils.screenHeight;
    }

    public void forceHide()
    {
        // Clears the lock so OnClose cannot refuse.
        allowClose = true;
        OnClose();
    }

    public override void Hide()
    {
        if (isShowUI)
        {
            OnClose();
        }        
    }

    public override void OnClose()
    {
        // While allowClose is false, neither Hide nor the close path does anything; only forceHide
        // gets through.
        if(!allowClose)
        {
            return;
        }

        isShowUI = false;
        showTween(false);

        if (subContent != null)
        {
            content.Remove(subContent);
        }

        mask.SetActive(false);

        if (hideCallBack != null)
        {
            hideCallBack();
            // Cleared after the call so each callback runs at most once.
            hideCallBack = null;
        }
        MainGame.Instance.frame.RemoveQuickWindow(id);
    }

    public override int ContentCount
    {
        get { return 1; }
    }

    public bool IsShowUI
    {
        get { return this.isShowUI; }
    }

    //TweenPosition delegate receiver
    public void OnTweenFinished()
    {
    }
}
