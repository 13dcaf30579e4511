/*
 * Shows one hover tooltip with a title and a description near a screen position, and hides it once
 * the hovered NGUI object changes. Awake stores the instance in a static field so that the static
 * Show and Hide methods can reach it. Start caches the transform and the UI camera and starts the
 * tip hidden. SetText fills the labels, places the tip and sizes its backgrounds, and Update runs
 * the stored close callback when it hides the tip.
 */
using UnityEngine;
using System;
using SELSAVIO;
using SELSAVIO.APP_VERSION;

public class UIItemTip : MonoBehaviour
{
    public float appearSpeed = 10f;

    public UILabel lbltitle;
    public UILabel lblDesc;
    public UISprite background;
    public UISprite titleBg;

    /// <summary>
    /// Set by Awake. Show and Hide do nothing while it is null.
    /// </summary>
    private static UIItemTip mInstance;
    private GameObject mHover;
    private Transform mTrans;
    private Vector3 mPos;
    private Vector3 mSize = Vector3.zero;
    private System.Action callback;
    private Camera uiCamera;

    private int width;
    private static System.Action closeCallback;

    public void Awake()
    {
        mInstance = this;
        if (background != null)
        {
            background.spriteName = "toaster_bg_1";
            background.color = Color.white;
        }
    }

    public void OnDestory()
    {
        mInstance = null;
    }

    public void Start()
    {
        mTrans = transform;
        mPos = mTrans.localPosition;
        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs only while the tip is active, so deactivating it makes the close callback fire once per
    /// hide, not every frame.
    /// </summary>
    void Update()
    {
        if (mHover != UICamera.hoveredObject)
        {
            gameObject.SetActive(false);

            if (closeCallback != null)
            {
                closeCallback();
            }
        }
    }

    /// <summary>
    /// The width and closeCallback parameters shadow the fields, which is why the static field is
    /// qualified with the class name at the end. An empty title or description leaves the tip
    /// unchanged and keeps the earlier callback.
    /// </summary>
    private void SetText(string title, string desc, int width, Vector3 pos, bool isChangeWidth = true, System.Action closeCallback = null)
    {
        if (lbltitle == null || lblDesc == null || string.IsNullOrEmpty(title) || string.IsNullOrEmpty(desc))
        {
            return;
        }

        gameObject.SetActive(true);

        mHover = UICamera.hoveredObject;

        lbltitle.text = title;
        lblDesc.text = desc;

        mPos = pos;

        if (uiCamera != null)
        {
            // Converts pixels to viewport units from 0 to 1. For example, (960, 540) on a
            // 1920x1080 screen becomes (0.5, 0.5).
            mPos.x = Mathf.Clamp01(mPos.x / Screen.width);
            mPos.y = Mathf.Clamp01(mPos.y / Screen.height);

            float size = uiCamera.orthographicSize / mTrans.parent.lossyScale.y;
            float bottom = Screen.height * 0.5f / size;
            Vector2 b = new Vector2(bottom * mSize.x / Screen.width, bottom * mSize.y / Screen.height);
            mPos.x = Mathf.Min(mPos.x, 1f - b.x);
            mPos.y = Mathf.Max(mPos.y, b.y);
            mTrans.position = uiCamera.ViewportToWorldPoint(mPos);
            mPos = mTrans.localPosition;
            mPos.x = Mathf.Round(mPos.x);
            mPos.y = Mathf.Round(mPos.y);
            // After snapping to whole units, the tip moves right by half the width and up by the
            // background height plus 10. A width of 300 and a background 80 high shift it by 150
            // and 90.
            mPos.x += width / 2f;
            mPos.y += background.height + 10;
            mTrans.localPosition = mPos;
        }

        // A title 100 wide gives a title background of 322, a description width of 322 when
        // isChangeWidth is true, and an outer background of 342.
        titleBg.width = lbltitle.width + 222;
        if (isChangeWidth)
        {
            lblDesc.width = titleBg.width;
        }
        if (AppVersion.IS_ARABIC_VERSION)
        {
            lblDesc.alignment = NGUIText.Alignment.Right;
        }

        background.width = lblDesc.width + 20;

        UIItemTip.closeCallback = closeCallback;
    }

    public static void Show(string title, string desc, int width, Vector3 pos, bool isChangeWidth = true, Action closeCallback = null)
    {
        if (mInstance != null)
        {
            mInstance.SetText(title, desc, width, pos, isChangeWidth, closeCallback);
        }
    }

    /// <summary>
    /// Clearing mHover makes the next Update hide the tip, as long as some object is hovered.
    /// </summary>
    public static void Hide()
    {
        if (mInstance != null)
        {
            mInstance.mHover = null;
        }
    }
}
