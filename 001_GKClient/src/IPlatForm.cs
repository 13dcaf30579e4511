using System;
using System.Collections.Generic;

/// <summary>
/// What GKPlatform forwards to the platform the game runs on. Each platform caller overrides the
/// parts its SDK handles; the rest keep these defaults.
/// </summary>
public abstract class IPlatForm
{
	/// <summary>
	/// The os_type sent to the line server: 2, the Android build whose store keys this client uses.
	/// </summary>
	protected int m_os = 2;

	public virtual void ILoginPlatForm() { }

	public virtual int IGetOS() {
		return m_os;
	}

	public virtual void ISwitchUser(Action callback) { }

	public abstract Dictionary<string, object> ILineSvrArgs();

	public virtual void ILoginPlatFormCallBack(string Userinfo) { }

	public virtual void IUploadUserData() { }

	public virtual void IChangeLanguage(int lang) { }

	public virtual void ITrackEvent(string eventname, Dictionary<string, string> parameters) { }

	public virtual void ITrackCastleLevelEvent(int level) { }

	public virtual void ITrackCastleLevel6Event(int level, long exp) { }

	public virtual void ITrackHeroLevelEvent(int level) { }

	public virtual void ITrackLoginGameServerEvent() { }

	public virtual void ITrackPaymentSuccessEvent() { }

	public virtual void ITrackPurchaseEvent(string contentID, string contentType, string revenue, string currency) { }

	public virtual void ITrackTutorialCompletionEvent(string af_success, string af_content_id) { }

	public virtual void IInitIAPForLogic() { }

	public virtual string IlocalizedPriceString(string productID) {
		return string.Empty;
	}

	public virtual string IoriginalPriceString(string productID, float percent) {
		return string.Empty;
	}

	public virtual void IBuyProductID(string productID, int iap_id, GKClient.IapVO iapVO) { }

	public virtual bool IisIAPInitialized() {
		return false;
	}

	/// <summary>
	/// Listens again for the payment replies that the game server pushes, when the game comes back.
	/// </summary>
	public virtual void IReceivePaymentRefresh() {
		NetProxy.Instance.OnReceivePaymentRefresh();
	}

	public virtual void INotifyPaymentSuccess() {
		ITrackPaymentSuccessEvent();
	}

	public virtual void IPaymentCallBack(string result) { }

	public virtual string IGetProductID(string OriginID) {
		return OriginID;
	}

	public virtual void IClearPendingIapDic() { }

	public virtual void IEntranceSceneHandler() { }

	public virtual void IRestartGameHandler() { }
}
