/*
 * Owns the full-screen mask, blur panel and camera blur filters that sit behind open windows, and
 * is a singleton set in Awake. GKFrame drives ShowMask and HideMask with depths taken from its
 * windows, while showBlur and hideBlur switch the blur filters on the chrome, city and map
 * cameras. Content that must stay sharp over the blur is moved to local z ClearCameraZ by
 * showClear and returned to z 0 by hideClear. Each blur and clear step is gated on isBlurWindow,
 * read from game config in Awake, so with it off those calls do nothing.
 */
using UnityEngine;
using SELSAVIO.MVC;
using UnityStandardAssets.ImageEffects;
using SELSAVIO;

[SELSAVIO.MVC.Register(typeof(GKScreenMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class GKScreen : MonoBehaviour
{
    public UIPanel mask;
    public BoxCollider maskCollider;
    public UISprite imgMask;       //全屏遮罩，目前window时再出现
    public HUDText hud;       //提示文字
    public Cloud cloud;
    public GameObject indicatorMask;    //特殊遮罩
    public TransferImage transfer;
    public TweenAlpha transTween;
    public UIRoot root;
    public ToasterFactory toaster_factory;
    /// <summary>
    /// Set in Awake to the last GKScreen woken; Instance returns null before that.
    /// </summary>
    private static GKScreen _instance;

    public UITexture blurMask;          // 用于展示模糊图片
    public UIPanel blurPanel;           // 模糊遮罩，用来遮住摄影机的画面
    /// <summary>
    /// Static, so every GKScreen shares it; Awake overwrites it from config.
    /// </summary>
    public static bool isBlurWindow=true;   //是否启用模糊窗口
    /// <summary>
    /// HideMask compares the mask's z against this value to tell whether ShowMask had set up a
    /// blur.
    /// </summary>
    public const int ClearCameraZ = 5800;
    /// <summary>
    /// These stay null until initBlurCameras runs. showBlur, hideBlur and isBlur read them while
    /// blur is on, so initBlurCameras must be called first.
    /// </summary>
    private BlurOptimized chromeBlur;   // Blur filter of chrome layer
    private BlurOptimized cityBlur;     // Blur filter of city layer
    private BlurOptimized mapBlur;      // Blur filter of map layer

    private void Awake()
    {
        _instance = this;
        isBlurWindow = GameConfigGDS.ui_blur_effect_switch;
        // isBlurWindow is read first, so this HideMask call also hides the blur panel.
        HideMask();

        transTween.duration = 0.3f;
        transTween.to = 0.9f;

        Utils.root = root;

        //阿拉伯语版本x轴翻转
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            this.transform.localScale = new Vector3(-1, 1, 1);
        }
    }
    /// <summary>
    /// Shows the mask. Set its depth also.
    /// </summary>
    public void ShowMask(int topDepth, int bottomDepth, string styleID)
    {
        mask.gameObject.SetActive(true);
        mask.depth = topDepth;
        if (isBlurWindow == true)
        {
            blurPanel.gameObject.SetActive(true);
            // The blur panel takes the lower depth, so it sits under the mask at topDepth.
            blurPanel.depth = bottomDepth;
            //window的遮罩值要淡一点
            if (styleID == "bigtransformwindow" || styleID == "transformwindow")
            {
                // Transform styles get a darker overlay at alpha 0.8; every other style gets 0.2.
                imgMask.alpha = 0.8f;
            }
            else
            {
                imgMask.alpha = 0.2f;
            }

            // When blur is already active, the mask and blur panel move to the clear z too.
            // HideMask later relies on the mask's z to undo this.
            if (isBlur())
            {
                showClear(mask.transform);
                showClear(blurPanel.transform);
            }
        }
    }

    public void HideMask()
    {
        mask.gameObject.SetActive(false);
        //华为手机不触发打开一次Window时也会启动clear相机照成y轴上下偏移的处理
        if (isBlurWindow == true)
        {
            blurPanel.gameObject.SetActive(false);
            // The mask's z equals ClearCameraZ only after ShowMask moved it there, so the clear
            // positions, blur filters and blur texture are reset only after a blurred mask.
            if (mask.transform.localPosition.z == ClearCameraZ)
            {
                hideClear(mask.transform);
                hideClear(blurPanel.transform);
                hideBlur(null);
                HideBlurMask();
            }
        }
    }

    public void Update()
    {
        //We must update buttoncollider's size,because it's a widget and size may change.
        Vector3 colliderSize = maskCollider.size;
        // The collider follows the sprite's size each frame because the widget can be resized.
        // Sizes are compared as int, so a collider x of 100.4 against a width of 100 is kept.
        if ((int)colliderSize.x != imgMask.width)
        {
            colliderSize.x = imgMask.width;
        }
        if ((int)colliderSize.y != imgMask.height)
        {
            colliderSize.y = imgMask.height;
        }
        maskCollider.size = colliderSize;
    }

    public void ShowTrans()
    {
        transTween.PlayForward();
    }

    public void HideTrans()
    {
        transTween.PlayReverse();
    }

    public void setTransToEnd()
    {
        // Jumps the transition sprite straight to the tween's end alpha, 0.9 as set in Awake,
        // without playing the tween.
        transTween.GetComponent<UISprite>().alpha = transTween.to;
    }

    public bool isShowFullIndicator
    {
        get
        {
            return indicatorMask.activeSelf;
        }
    }

    public static GKScreen Instance
    {
        get { return _instance; }
    }

    public RenderTexture blurMaskRender
    {
        get;
        set;
    }

    /// <summary>
    /// Initialize the blur cameras and UI blur mask for different layers
    /// </summary>
    public void initBlurCameras()
    {
        chromeBlur = MainGame.Instance.chrome.chromeCamera.GetComponent<BlurOptimized>();
        cityBlur = MainGame.Instance.city.cityCamera.GetComponent<BlurOptimized>();
        mapBlur = MainGame.Instance.map.mapCamera.GetComponent<BlurOptimized>();

        if (isBlurWindow)
        {
            imgMask.alpha = 0.2f;
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)    //阿拉伯语的需要x轴翻转
            {
                blurMask.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        // Set the size of the blur mask directly, since UITexture's size may update with a delay.
        if (ScreenInfo.IsFullScreen)
        {
            // The size is set directly instead of waiting for UITexture to update; full screen
            // uses the design size.
            blurMask.width = ScreenInfo.currDesignWidth;
            blurMask.height = ScreenInfo.currDesignHeight;
        }
        else
        {
            blurMask.width = root.manualWidth + 2;     // 2 more, to ensure it coverred fully.
            blurMask.height = root.activeHeight + 2;
        }
    }


    /// <summary>
    /// Pop up the blur mask texture.Blur this window too
    /// </summary>
    public void showBlurMask(RenderTexture rt, BlurOptimized blurOptimized)
    {
        if (!isBlurWindow) { return; }
        // The temporary texture is created once, sized to the first rt, and reused by later calls,
        // with Blit scaling each new rt into it. OnDestroy releases it.
        if (blurMaskRender == null)
            blurMaskRender = RenderTexture.GetTemporary(rt.width, rt.height, 0, RenderTextureFormat.RGB565);
        Graphics.Blit(rt, blurMaskRender);
        blurMask.mainTexture = blurMaskRender;
        // The passed filter is disabled once its image has been copied into the mask texture.
        blurOptimized.enabled = false;
    }

    /// <summary>
    /// Dispose the blur mask texture.
    /// We need not hide the render texture, cause after next window pop up, it will update itself anyway.
    /// </summary>
    public void HideBlurMask()
    {
        if (!isBlurWindow) { return; }
        blurMask.mainTexture = null;
    }

    /// <summary>
    /// Blur the layers behind the given transform and keep it clear.
    /// </summary>
    public void showBlur(Transform clear,string styleId)
    {
        if (!isBlurWindow) { return; }
        chromeBlur.enabled = true;
        cityBlur.enabled = true;
        mapBlur.enabled = true;
        showClear(clear);
        // Pop windows also keep the frame's top chrome panels sharp; hideBlur moves them back for
        // every style.
        if (styleId == "popwindow")
        {
            showClear(GKFrameManager.Instance.GKFrame.top.transform);
            showClear(GKFrameManager.Instance.GKFrame.topright.transform);
        }
    }

    public void hideBlur(Transform clear)
    {
        if (!isBlurWindow) { return; }
        chromeBlur.enabled = false;
        cityBlur.enabled = false;
        mapBlur.enabled = false;
        if (clear != null)
        {
            hideClear(clear);
        }

        hideClear(GKFrameManager.Instance.GKFrame.top.transform);
        hideClear(GKFrameManager.Instance.GKFrame.topright.transform);
    }

    /// <summary>
    /// Whether the frame panel blur blur
    /// </summary>
    /// <returns></returns>
    public bool isBlur()
    {
        if (!isBlurWindow) { return false; }
        // Blur counts as active when the blur panel is shown or the chrome filter is on;
        // chromeBlur is read only when the panel is inactive.
        return blurPanel.gameObject.activeSelf || chromeBlur.enabled ;
    }

    /// <summary>
    /// Show what should be cleared in certain areas.
    /// </summary>
    public void showClear(Transform transform)
    {
        if (!isBlurWindow) { return; }
        Vector3 localPos = transform.localPosition;
        // Only z changes; x and y keep their values.
        localPos.z = ClearCameraZ;
        transform.localPosition = localPos;
    }

    /// <summary>
    /// hide what should be cleared in certain areas.
    /// </summary>
    public void hideClear(Transform transform)
    {
        if (!isBlurWindow) { return;}
        Vector3 localPos = transform.localPosition;
        localPos.z = 0;
        transform.localPosition = localPos;
    }

    //tweenpositionVersion
    public void showClear(TweenPosition tweenPos)
    {
        // Both tween endpoints are changed so the position stays at the clear z for the whole
        // tween.
        if (!isBlurWindow) { return; }
        Vector3 fromPos = tweenPos.from;
        fromPos.z = ClearCameraZ;
        tweenPos.from = fromPos;

        Vector3 toPos = tweenPos.to;
        toPos.z = ClearCameraZ;
        tweenPos.to = toPos;
    }

    //tweenpositionVersion
    public void hideClear(TweenPosition tweenPos)
    {
        if (!isBlurWindow) { return; }
        Vector3 fromPos = tweenPos.from;
        fromPos.z = 0;
        tweenPos.from = fromPos;

        Vector3 toPos = tweenPos.to;
        toPos.z = 0;
        tweenPos.to = toPos;
    }

    public void showQuickWindowdBlur(TweenPosition tweenPos)
    {
        // A quick window follows the current blur state: it sits at the clear z while anything is
        // blurred, and at z 0 otherwise.
        if (isBlur())
        {
            showClear(tweenPos);
        }
        else
        {
            hideClear(tweenPos);
        }
    }

    public void hideQuickWindowdBlur(TweenPosition tweenPos)
    {
        hideClear(tweenPos);
    }

    public void hideQuickWindowdBlur(Transform transform)
    {
        hideClear(transform);
    }

    public void setToasterPosition(GoTweenConfig config, float offsetX)
    {
        if (isBlur())
        {
            // Toasts sit at y 295 and take the clear z only while blur is active, so they stay
            // sharp above it.
            config.localPosition(new Vector3(offsetX, 295, ClearCameraZ), false);
        }
        else
        {
            config.localPosition(new Vector3(offsetX, 295, 0), false);
        }
    }

    /// <summary>
    /// Determine whether the window should blur the background scene the show or hide
    /// </summary>
    /// <param name="window"></param>
    public void showWindowBlur(GKWindow window)
    {
        if (window != null)
        {
            showBlur(window.transform, window.styleId);
        }
    }

    public float getWindowTweenPositionZ()
    {
        if (isBlurWindow)
        {
            // Windows tween at the clear z whenever blur is enabled in config, even if no blur is
            // currently shown.
            return ClearCameraZ;
        }
        return 0;
    }

    private void OnDestroy()
    {
        if (blurMaskRender != null)
        {
            // Returns the temporary texture from showBlurMask to Unity's pool.
            RenderTexture.ReleaseTemporary(blurMaskRender);
            blurMaskRender = null;
        }
    }

    public void SetIndicatorVisible(bool isVisible)
    {
        Vector3 localPos = indicatorMask.transform.localPosition;
        // The indicator's z follows the blur setting and is written only when its int value
        // differs from the target.
        if (isBlurWindow)
        {
            if ((int)localPos.z != ClearCameraZ)
            {
                localPos.z = ClearCameraZ;
                indicatorMask.transform.localPosition = localPos;
            }
        }
        else
        {
            if ((int)localPos.z != 0)
            {
                localPos.z = 0;
                indicatorMask.transform.localPosition = localPos;
            }
        }
    }
}
