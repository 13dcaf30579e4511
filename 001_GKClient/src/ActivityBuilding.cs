/*
 * Drives the event-center building in the city. It shows a shaking tip icon while ActivityProxy
 * reports an active event and pops up a tooltip bubble on a repeating schedule. ShowTip opens the
 * bubble and schedules HideTip ten seconds later, and HideTip plays the tweens in reverse.
 * TweenComplete hides the bubble once it has closed and re-runs CheckState to restore the icon. A
 * click raises ClickActivityBuildingHandler for the mediator and starts a highlight that
 * LateUpdate advances each frame.
 */
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System;

[RegisterAttribute(typeof(ActivityBuildingMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ActivityBuilding : BaseBuilding {
    public event Action ClickActivityBuildingHandler;
    public event Action<Boolean> UpdateCityTipHandler;

    public UIPanel lightPanel;
    /// <summary>
    /// Static, so every ActivityBuilding shares one FadeInAndOut, created lazily on the first hit
    /// or highlight removal.
    /// </summary>
    private static FadeInAndOut hitEffect;
    public UISprite tip;
    public GameObject[] objArray;

    public UISprite sprite;
    public UILabel lblName;
    public GameObject effect;
    public UILabel lblTips;
    public UISprite tipBG;
    public GameObject tipObj;
    public UISprite arrow;

    /// <summary>
    /// Set by a click; LateUpdate advances the shared effect only while this is true and clears it
    /// when the effect finishes.
    /// </summary>
    bool isHitted;

    void Awake() {
        base.Awake();
        // Raises the building material one queue step and starts the light panel one below it. For
        // example, 3000 becomes 3001 with the panel at 3000, so the panel renders before the
        // building.
        this.Material.renderQueue = this.Material.renderQueue + 1;
        lightPanel.startingRenderQueue = this.Material.renderQueue - 1;

        lblName.text = I18n.T("common.eventcenter");
        lblTips.text = I18n.T("activity.navigation.tips");
        CheckState();
    }


    /// <summary>
    /// 检查引导界面，是否有进行中的活动
    /// </summary>
    public void CheckState() {
        if (ActivityProxy.AttrActive) {
            // While the tooltip bubble is open the small tip icon stays hidden, so the two never
            // show together.
            if (tipObj.gameObject.activeSelf) {
                this.tip.gameObject.SetActive(false);
                StopShake();
            } else {
                this.tip.gameObject.SetActive(true);
                StopShake();
                // StopShake runs first so repeated calls replace the shake instead of stacking
                // another one on every call.
                this.tip.gameObject.AddComponent<TweenShake>();
            }
        } else {
            this.tip.gameObject.SetActive(false);
            StopShake();
        }
    }

    void StopShake() {
        TweenShake single = this.tip.gameObject.GetComponent<TweenShake>();
        if (null != single) {
            Destroy(single);
        }
        iTween itween = this.tip.gameObject.GetComponent<iTween>();
        if (null != itween) {
            Destroy(itween);
        }
    }

    void ShowTip() {
        // Sizes the background to the label plus padding, e.g. a 200x40 label gives a 218x60
        // background, and places the arrow from its half height.
        tipBG.width = lblTips.width + 18;
        tipBG.height = lblTips.height + 20;
        arrow.gameObject.transform.localPosition = new Vector3(-9.6f, -tipBG.height / 2 + 20, 0);
        Invoke("HideTip", 10);
        tipObj.SetActive(true);
        TweenScale tweenScale = tipObj.GetComponent<TweenScale>();
        tweenScale.PlayForward();
        TweenAlpha tweenAlpha = tipObj.GetComponent<TweenAlpha>();
        tweenAlpha.PlayForward();

        tip.gameObject.SetActive(false);
        StopShake();
    }

    void HideTip() {
        TweenScale tweenScale = tipObj.GetComponent<TweenScale>();
        tweenScale.PlayReverse();
        TweenAlpha tweenAlpha = tipObj.GetComponent<TweenAlpha>();
        tweenAlpha.PlayReverse();
    }

    /// <summary>
    /// Checks the scale tween's direction: the bubble is deactivated only after a reverse (closing)
    /// play, then CheckState decides whether the tip icon returns.
    /// </summary>
    public void TweenComplete() {
        TweenScale tweenScale = tipObj.GetComponent<TweenScale>();
        if (tweenScale.direction == UITweener.Direction.Reverse) {
            tipObj.SetActive(false);
        }
        CheckState();
    }

    void OnEnable() {
        // The adviser time serves as both first delay and repeat period; OnDisable cancels it so a
        // disabled building stops popping tips.
        InvokeRepeating("ShowTip", HelperProxy.GetAdviserTime(), HelperProxy.GetAdviserTime());
    }

    void OnDisable() {
        if (IsInvoking("ShowTip")) {
            CancelInvoke("ShowTip");
        }
    }

    protected void ShowActivityEffect() {
        effect.SetActive(ActivityProxy.AttrActive);
    }

    public void OnClick() {
        if (this.ClickActivityBuildingHandler != null) {
            ClickActivityBuildingHandler();
        }
        AddHitEffect(gameObject);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void OnCloseView() {
        RemoveHightLight(gameObject);
    }

    public override void UpdateColor(Color color) {
        base.UpdateColor(color);
        if (this.sprite != null) {
            this.sprite.color = color;
        }
    }

    public void AddHitEffect(GameObject hitObj) {
        if (hitEffect == null) {
            hitEffect = new FadeInAndOut();
        }

        isHitted = true;
        hitEffect.AddHightLight(hitObj, true);

    }

    void LateUpdate() {
        if (hitEffect != null && isHitted) {
            hitEffect.Update();
            if (hitEffect.finished()) {
                isHitted = false;
            }
        }
    }

    public void RemoveHightLight(GameObject hitObj) {
        if (hitEffect == null) {
            hitEffect = new FadeInAndOut();
        }
        hitEffect.RemoveHightLight(hitObj);
        isHitted = false;
    }

    //检测位置，通知首页界面修改显示状态
    void CheckCityTip() {
        UnityEngine.Camera camera = MainGame.Instance.city.cityCamera.gameObject.GetComponent<UnityEngine.Camera>();
        // objArray holds four markers, read in order as left, right, top and bottom, each
        // projected into the city camera's viewport.
        Vector3 left = camera.WorldToViewportPoint(objArray[0].transform.position);
        Vector3 right = camera.WorldToViewportPoint(objArray[1].transform.position);
        Vector3 top = camera.WorldToViewportPoint(objArray[2].transform.position);
        Vector3 down = camera.WorldToViewportPoint(objArray[3].transform.position);
        bool show = false;
        // If any marker is on screen the city tip is suppressed; only with all four off screen
        // does it follow whether an activity is active.
        if (isRange(left.x, left.y) || isRange(right.x, right.y) || isRange(top.x, top.y) || isRange(down.x, down.y)) {
            show = false;
        } else {
            show = ActivityProxy.AttrActive;
        }

        if (null != UpdateCityTipHandler) {
            UpdateCityTipHandler(show);
        }
    }

    private bool isRange(float x, float y) {
        // Strict bounds: a point exactly on the edge, with x or y equal to 0 or 1, counts as off
        // screen.
        if (x > 0 && x < 1 && y > 0 && y < 1) {
            return true;
        }
        return false;
    }

}
