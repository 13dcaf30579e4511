using System;
using System.Collections.Generic;

/// <summary>
/// What a platform build does for GKPlatform: sign-in, the line server's login arguments,
/// in-app purchase and event tracking. A platform overrides what its SDKs provide; the rest does
/// nothing there (no tracking SDK: no events; no store: no purchases).
/// </summary>
public abstract class IPlatForm
{
	/// <summary>
	/// The os_type the servers get: 2, Android, whose asset bundles the client loads.
	/// </summary>
	protected int m_os = 2;

	public abstract void ILoginPlatForm();

	public abstract Dictionary<string, object> ILineSvrArgs();

	public virtual int IGetOS()
	{
		return m_os;
	}

	public virtual void ISwitchUser(Action callback)
	{
	}

	public virtual void ILoginPlatFormCallBack(string userInfo)
	{
	}

	public virtual void IUploadUserData()
	{
	}

	public virtual void IChangeLanguage(int lang)
	{
	}

	#region Tracking
	public virtual void ITrackEvent(string eventName, Dictionary<string, string> parameters)
	{
	}

	public virtual void ITrackCastleLevelEvent(int level)
	{
	}

	public virtual void ITrackCastleLevel6Event(int level, long exp)
	{
	}

	public virtual void ITrackHeroLevelEvent(int level)
	{
	}

	public virtual void ITrackLoginGameServerEvent()
	{
	}

	public virtual void ITrackPaymentSuccessEvent()
	{
	}

	public virtual void ITrackPurchaseEvent(string contentID, string contentType, string revenue, string currency)
	{
	}

	public virtual void ITrackTutorialCompletionEvent(string af_success, string af_content_id)
	{
	}
	#endregion

	#region In-app purchase
	public virtual void IInitIAPForLogic()
	{
	}

	public virtual string IlocalizedPriceString(string productID)
	{
		return string.Empty;
	}

	public virtual string IoriginalPriceString(string productID, float percent)
	{
		return string.Empty;
	}

	public virtual void IBuyProductID(string productID, int iap_id, GKClient.IapVO iapVO)
	{
	}

	/// <summary>
	/// Without a store, purchase never becomes ready.
	/// </summary>
	public virtual bool IisIAPInitialized()
	{
		return false;
	}

	public virtual void IReceivePaymentRefresh()
	{
	}

	public virtual void INotifyPaymentSuccess()
	{
	}

	public virtual void IPaymentCallBack(string result)
	{
	}

	public virtual string IGetProductID(string originID)
	{
		return originID;
	}

	public virtual void IClearPendingIapDic()
	{
	}
	#endregion

	public virtual void IEntranceSceneHandler()
	{
	}

	public virtual void IRestartGameHandler()
	{
	}
}
