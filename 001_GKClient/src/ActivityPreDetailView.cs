/*
 * Shows details of an upcoming activity: the title, a localized start and end time, the
 * description, and an optional banner texture loaded from an asset bundle. The list shadow takes
 * its top and bottom positions from the description label alone. A click on the label that lands
 * on a link raises OnClickHandler with the link's address, which the mediator subscribes to.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;

[ContentID("activity_pre_detail_content")]
[Register(typeof(ActivityPreDetailViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ActivityPreDetailView : GKContent {
    public event Action<string> OnClickHandler;
    public UILabel lblDesc;
    public UILabel lblTitle;
    public UILabel lblTime;
    public UITexture image;
    public UISprite title_bg;
    public GameObject indicator;
    
    public GKListViewShadow shadow;
    public ActivityPreDetailView() {
        
	}
	private void Awake() {
        shadow.GetTopItemY = GetTopItemY;
        shadow.GetBottomItemY = GetBottomItemY;
        shadow.GetBottomItemHeight = GetBottomItemHeight;
    }
    
    /// <summary>
    /// The description label is the only scrolled item, so its position serves as both the top and
    /// the bottom item, and its collider height as the bottom height.
    /// </summary>
    protected virtual float GetTopItemY(){
        return lblDesc.transform.localPosition.y;
    }
    protected virtual float GetBottomItemY(){
        return lblDesc.transform.localPosition.y;
    }
    protected virtual float GetBottomItemHeight(){
        return lblDesc.GetComponent<BoxCollider>().size.y;
    }
    public void OnClick() {
        // UICamera.lastHit is the hit point of the current click. An empty result means the click
        // missed any link.
        var url = lblDesc.GetUrlAtPosition(UICamera.lastHit.point);
        if(!string.IsNullOrEmpty(url)) {
            OnClickHandler(url);
        }
    }
    
    public void SetData(GKClient.ActivityVO vo) {
        lblTitle.text = vo.activity_name;
        lblTime.text = SELSAVIO.I18N.I18n.T("event.duration.name", new Dictionary<string, object>{{"start", Utils.formatterTimestampUTC(vo.start_time)}, {"end", Utils.formatterTimestampUTC(vo.end_time)}});
        // For the Arabic build the text is converted by GKRTL.MultilineConvert to the label's
        // width. The label's own rtlConvert is switched off so the text is not converted twice.
        if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
            lblDesc.rtlConvert = false;
            lblDesc.text = "[242217]" +  GKRTL.MultilineConvert(lblDesc, vo.activity_desc, lblDesc.width, null, 3);
        } else {
            lblDesc.text = "[242217]" + vo.activity_desc;
        }
        // The title background is 230 units wider than the title text.
        title_bg.width = lblTitle.width + 230;
        // Without an asset name the method stops here, so no indicator is shown and no texture is
        // requested.
        if(string.IsNullOrEmpty(vo.asset_name)) {
            return;
        }
        NetIndicatorManager.Instance.ShowIndicator("PreActivityIndicator", new NetIndicatorVO(){
		  trigger = indicator, POS = INDICATOR_POS.CUSTOM, Mask = true });
        // The asset name is captured now. The callback checks it against vo's current name, and if
        // they differ the result is ignored.
        var asseet_name = vo.asset_name;
        ResourceManager.Instance.getBundleAssets(this, asseet_name, typeof(Texture2D), delegate(UnityEngine.Object result) {
            if(asseet_name != vo.asset_name) {
                return;
            }
            // A null result keeps the current texture, but the indicator is still hidden.
            if(result != null) {
                image.mainTexture = result as Texture2D;
            }
            NetIndicatorManager.Instance.HideIndicator("PreActivityIndicator");
        });

    }
}
