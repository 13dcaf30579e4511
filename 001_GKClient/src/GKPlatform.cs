/*
 * Routes platform services through one IPlatForm implementation held by a lazily created
 * singleton. These services are login, account switching, tracking events, in-app purchases and
 * Android scene hooks. RegisterPlatform creates an ELVAZAPlatformCaller and stores it. Every other
 * instance method forwards its arguments to that object and returns its result unchanged.
 * RegisterPlatform must run first: until then m_platformIns is null and any forwarding call throws
 * NullReferenceException. Calling RegisterPlatform again replaces the implementation for all later
 * calls.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
/**
 * 游戏平台类
 */
public class GKPlatform
{
    /// <summary>
    /// volatile, so the unlocked read in Instance never sees a reference to an object whose
    /// construction on another thread is not yet visible.
    /// </summary>
    protected static volatile GKPlatform m_instance;
    protected static readonly object m_staticSyncRoot = new object();

    /// <summary>
    /// Set only by RegisterPlatform. No method checks it for null before forwarding.
    /// </summary>
    private IPlatForm m_platformIns;
    //注册平台
    public void RegisterPlatform()
    {
        m_platformIns = new ELVAZAPlatformCaller();
    }

    //启动后打开窗口
    public void Login()
    {
        m_platformIns.ILoginPlatForm();
    }

    public int OS()
    {
        return m_platformIns.IGetOS();
    }

    // 用于切换账号
    public void SwitchUser(Action callback)
    {
        m_platformIns.ISwitchUser(callback);
    }

    /// <summary>
    /// Returns the implementation's dictionary itself.
    /// </summary>
    public Dictionary<string, object> LineSvrArgs()
    {
        return m_platformIns.ILineSvrArgs();
    }

    //平台登陆回调
    public void LoginCallBack(string Userinfo)
    {
        m_platformIns.ILoginPlatFormCallBack(Userinfo);
    }

    //上传用户信息
    public void UploadUserData()
    {
        m_platformIns.IUploadUserData();
    }

    //多语言切换
    public void ChangeSDKLanguage(int lang)
    {
        m_platformIns.IChangeLanguage(lang);
    }

    #region Tracking

    public void TrackEvent(string eventname, Dictionary<string, string> parameters)
    {
        m_platformIns.ITrackEvent(eventname, parameters);
    }

    public void TrackCastleLevelEvent(int level)
    {
        m_platformIns.ITrackCastleLevelEvent(level);
    }

    public void TrackCastleLevel6Event(int level, long exp)
    {
        m_platformIns.ITrackCastleLevel6Event(level, exp);
    }

    public void TrackHeroleLevelEvent(int level)
    {
        m_platformIns.ITrackHeroLevelEvent(level);
    }

    public void TrackLoginGameServerEvent()
    {
        m_platformIns.ITrackLoginGameServerEvent();
    }

    public void TrackPaymentSuccessEvent()
    {
        m_platformIns.ITrackPaymentSuccessEvent();
    }

    public void TrackPurchaseEvent(string contentID, string contentType, string revenue, string currency)
    {
        m_platformIns.ITrackPurchaseEvent(contentID, contentType, revenue, currency);
    }

    public void TrackTutorialCompletionEvent(string af_success, string af_content_id)
    {
        m_platformIns.ITrackTutorialCompletionEvent(af_success, af_content_id);
    }

    #endregion

    #region 内购

    //SDK内部初始化商品信息
    public void InitIAPForLogic()
    {
        m_platformIns.IInitIAPForLogic();
    }

    public string localizedPriceString(string productID)
    {
        return m_platformIns.IlocalizedPriceString(productID);
    }

    /// <summary>
    /// percent is forwarded untouched; the implementation works out the original price from it.
    /// </summary>
    public string originalPriceString(string productID, float percent)
    {
        return m_platformIns.IoriginalPriceString(productID, percent);
    }

    //激活购买流程productID:平台商品
    public void BuyProductID(string productID, int iap_id, GKClient.IapVO iapVO)
    {
        m_platformIns.IBuyProductID(productID, iap_id, iapVO);
    }

    public bool isIAPInitialized()
    {
        return m_platformIns.IisIAPInitialized();
    }

    /// <summary>
    /// 在游戏恢复到前台时初始化支付状态
    /// </summary>
    public void ReceivePaymentRefresh()
    {
        m_platformIns.IReceivePaymentRefresh();
    }

    public void NotifyPaymentSuccess()
    {
        m_platformIns.INotifyPaymentSuccess();
    }

    //支付回调
    public void PaymentCallBack(string result)
    {
        m_platformIns.IPaymentCallBack(result);
    }

    public string GetProductID(string OriginID)
    {
        return m_platformIns.IGetProductID(OriginID);
    }

    public void ClearPendingIapDic()
    {
        m_platformIns.IClearPendingIapDic();
    }
    #endregion

    #region Android

    public void EntranceSceneHandler()
    {
        m_platformIns.IEntranceSceneHandler();
    }

    public void RestartGameHandler()
    {
        m_platformIns.IRestartGameHandler();
    }
    #endregion


    #region 单例

    /// <summary>
    /// Double-checked locking. The outer check skips the lock once the instance exists. The inner
    /// check under m_staticSyncRoot stops two threads that both saw null from each creating an
    /// instance.
    /// </summary>
    public static GKPlatform Instance
    {
        get
        {
            if (m_instance == null)
            {
                lock (m_staticSyncRoot)
                {
                    if (m_instance == null)
                        m_instance = new GKPlatform();
                }
            }
            return m_instance;
        }
    }
    #endregion

}
