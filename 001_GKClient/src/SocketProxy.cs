/*
 * Drives the main screen's full-screen network indicator from device reachability and raises a
 * net_no_signal error while the socket is inactive. The indicator methods only send notifications.
 */
using SELSAVIO.Net;
using SELSAVIO.MVC;
using GKClient;
using System;
using UnityEngine;

public class SocketProxy : SELSAVIO.MVC.Proxy
{
    public const string NAME = "SocketProxy";

    private float _lastHeartBeat = 0.0f;

    public SocketProxy()
        : base(NAME, null)
    {

    }

    public override void OnRegister()
    {

    }

    public override void OnRemove()
    {

    }

    public static SocketProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as SocketProxy;
        }
    }

    public void CheckNetSignal()
    {
        // The indicator is the main scene's screen's: none before it (the heartbeat starts in the loading scene).
        if (GKScreen.Instance == null)
        {
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Shows the indicator only once; repeated calls while unreachable do not resend it.
            if (!GKScreen.Instance.isShowFullIndicator)
            {
                ShowScreenIndicator(false, true);
                  
            }
        }
        else
        {
            // Hides the indicator only when the network is reachable and the socket is running
            // again, so it stays up until the socket reconnects.
            if (GKScreen.Instance.isShowFullIndicator && GKNet.Instance.SocketRunning())
            {
                HideScreenIndicator(false);
            }
        }
        // Runs whether or not a screen exists. When called every frame with no socket, the error
        // goes out at most once per 5 seconds of Time.time. Abs also lets it fire if Time.time
        // falls below the stored value.
        if (!GKNet.Instance.SocketActive() && Mathf.Abs(Time.time - _lastHeartBeat) > 5f)
        {
            _lastHeartBeat = Time.time;
            GKLog.PrintfWarning("CheckNetSignal: Socket Empty !!!!");
            SendNotification(new NetErrorNotication(null, SELSAVIO.Net.GKWebSocketErrors.net_no_signal, null));
        }
    }
    public void ShowScreenIndicator(bool isCount = false, bool isNet = true)
    {
        SendNotification(new ScreenIndicatorNotification("show_screen_indicator", isCount, isNet));
    }

    public void HideScreenIndicator(bool isCount)
    {
        SendNotification(new ScreenIndicatorNotification("hide_screen_indicator", isCount, false));
    }

    public void ReStartScreenIndicator(Int32 count = 0)
    {
        SendNotification(new ScreenIndicatorNotification("restart_screen_indicator", count));
    }
}
