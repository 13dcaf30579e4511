/*
 * Lazily created wrapper around the Helpshift support SDK. initHelpshift must run first: it
 * fetches the SDK instance, installs it, registers delegates, requests the unread message count
 * and sets Arabic for the Arabic build, and the other methods do nothing while the SDK field is
 * null.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;

public class HelpshiftProxy
{
    private static HelpshiftProxy _instance = null;
    private Helpshift.HelpshiftSdk _support;
    public HelpshiftProxy() { }

    public static HelpshiftProxy Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HelpshiftProxy();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void initHelpshift()
    {
        // Any exception is swallowed; if one occurs after getInstance returned, _support stays set
        // even though the later setup steps were skipped.
        try
        {
            _support = Helpshift.HelpshiftSdk.getInstance();

            if (_support != null)
            {
                _support.install();
                _support.registerDelegates();
                _support.requestUnreadMessagesCount(true);
                if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
                {
                    _support.setSDKLanguage("ar");
                }
            }
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// 打开FAQ
    /// </summary>
    public void showFAQs()
    {
        if (_support != null)
        {
            // The FAQ and conversation screens both pass a config asking for full screen on iPad.
            Dictionary<string, object> config = new Dictionary<string, object>();
            config.Add("presentFullScreenOniPad", "yes");
            _support.showFAQs(config);
        }
    }

    public void showAlertToRateAppWithURL()
    {
        if (_support != null)
        {
            _support.showAlertToRateAppWithURL(GKPlatformConsts.RATEAPPWITHURL_ANDROID);
        }
    }

    /// <summary>
    /// 打开聊天窗口
    /// </summary>
    public void showConversation()
    {
        if (_support != null)
        {
            Dictionary<string, object> config = new Dictionary<string, object>();
            config.Add("presentFullScreenOniPad", "yes");
            _support.showConversation(config);
        }
    }

    /// <summary>
    /// Exposes the stored SDK instance, which is null until initHelpshift has fetched it.
    /// </summary>
    public Helpshift.HelpshiftSdk HelpshiftSdk
    {
        get { return _support; }
    }
}
