/*
 * Implements IPlatForm for this platform. Login sends an SDKNotification through the MVC facade.
 * Line-server arguments are built from the stored account IDs and carry a salted MD5 check value.
 * Every in-app purchase call is handed straight to the GKPayment singleton, and every tracking
 * call to AppsFlyer. Product IDs are returned unchanged, and switching user only runs the given
 * callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;


public class ELVAZAPlatformCaller : IPlatForm
{
	public ELVAZAPlatformCaller() {
	}

	public override void ILoginPlatForm() {
        SDKNotification cmd = new SDKNotification(true);
        Facade.Instance.SendNotification(cmd);
	}


	public override Dictionary<string, object> ILineSvrArgs() {

        Dictionary<string, object> lineSvrArgsDic = new Dictionary<string, object>();

		int userId = AccountProxy.UserID;
		string mobileId = AccountProxy.MobileID;
		string orgMobileId = AccountProxy.OrgMobileID;
		string googleId = AccountProxy.GooglePlusID;
		string facebookId = AccountProxy.FacebookID;
        int ts = Utils.UnixTimeStamp();
		// The check value is the MD5 of the user ID, mobile ID and timestamp joined as text,
		// followed by a fixed salt. For example, user 42, mobile "abc" and ts 1000 hash
		// "42abc1000" plus the salt. The same ts goes out as "t", so the two values always match.
		string valid = Utils.Md5Sum( userId.ToString() + mobileId + ts + "YOUR_SIGNING_SALT");

        lineSvrArgsDic["user_id"] = userId;
        lineSvrArgsDic["mobile_id"] = mobileId;
        lineSvrArgsDic["org_mobile_id"] = orgMobileId;
        lineSvrArgsDic["gg_id"] = googleId;
        lineSvrArgsDic["fb_id"] = facebookId;
        lineSvrArgsDic["wx_id"] = AccountProxy.WechatID;
        lineSvrArgsDic["t"] = ts;
        lineSvrArgsDic["v"] = valid;
        // m_os comes from the IPlatForm base.
        lineSvrArgsDic["os_type"] = m_os;
        lineSvrArgsDic["is_new_game"] = GKPrefs.GetNewGameFlag();
        lineSvrArgsDic["platform"] = 2;
        
        return lineSvrArgsDic;
    }

    /// <summary>
    /// There is nothing to switch here, so the callback runs at once. A null callback is simply
    /// skipped.
    /// </summary>
    public override void ISwitchUser(Action callback) {
        if (callback != null) {
            callback();
        }
    }

    public override void IInitIAPForLogic() {
        GKPayment.Instance.InitIAPForLogic();
    }

    public override String IlocalizedPriceString(string productID) {
        return GKPayment.Instance.localizedPriceString(productID);
    }

    public override String IoriginalPriceString(string productID, float percent) {
        return GKPayment.Instance.originalPriceString(productID, percent);
    }

    public override void IBuyProductID(string productID, int iap_id, GKClient.IapVO iapVO) {
        GKPayment.Instance.BuyProductID(productID, iap_id, iapVO);
    }

    public override bool IisIAPInitialized() {
        return GKPayment.Instance.isIAPInitialized();
    }

    /// <summary>
    /// Identity mapping: product IDs need no translation on this platform.
    /// </summary>
    public override string IGetProductID(string OriginID) {
        return OriginID;
    }
    public override void IClearPendingIapDic() {
        GKPayment.Instance.ClearPendingIapDic();
    }

    /// <summary>
    /// AppsFlyer takes level and experience as strings, so both are converted first.
    /// </summary>
    public override void ITrackCastleLevel6Event(int level, long exp) {
        AppsFlyer.trackLevelAchievedEvent(level.ToString(), exp.ToString());
    }

    public override void ITrackPurchaseEvent(string contentID, string contentType, string revenue, string currency) {
        AppsFlyer.trackPurchaseEvent(contentID, contentType, revenue, currency);
    }

    public override void ITrackTutorialCompletionEvent(string af_success, string af_content_id) {
        AppsFlyer.trackTutorialCompletionEvent(af_success, af_content_id);
    }
}
