/*
 * Reacts to network error notifications, first by name and then by socket error state. Handling
 * splits on InGame, which reads Settings.InitDone. When it is true, errors show GKAlert dialogs or
 * reconnect in place. When it is false, as during loading or after RestartGame clears the flag,
 * errors go through NetRTS.ShowLoadingAlert and usually end in a restart or a quit. Server
 * maintenance and login bans use the loading-style alert in both states.
 */
using System;
using System.Collections.Generic;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using UnityEngine;
using SELSAVIO.I18N;

public class NetRTSCommand : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        // Names other than the three listed are ignored. Every case casts with as, so the
        // notification must be a NetErrorNotication.
        switch (notification.Name) {
            case "netErrorNotification":
                ExcuteNetError(notification as NetErrorNotication);
                break;
            case "server_maintance":
                var noti = notification as NetErrorNotication;
                ExcuteMaintance(noti.time);
                break;
            case "forbid_login":
                NetErrorNotication mnoti = notification as NetErrorNotication;
                // The ban end time is converted to local time and substituted into the message
                // under the key time.
                string desc = I18n.T("common.ban.msg", new Dictionary<string, object>
                            {
                     {"time", Utils.formatterTimestampToLocal(mnoti.time)}
                });
                Action cancelCallback = () => {
                    UnityEngine.Application.Quit();
                };
                NetRTS.ShowLoadingAlert(I18n.T("common.warning"),desc, 6,
                               I18n.T("common.contact"), () => HelpshiftProxy.Instance.showConversation(),
                               cancelCallback, I18n.T("common.quit.game"));
            break;
        }
    }

    /// <summary>
    /// Shows the server-closed message: confirm opens support chat and cancel quits the app.
    /// </summary>
    private void ExcuteMaintance(int time)
    {
        Action cancelCallback = () => {
            UnityEngine.Application.Quit();
        };
        NetRTS.ShowLoadingAlert(I18n.T("common.warning"), I18n.T("common.svr.close"), 6,
                           I18n.T("common.contact"), () => HelpshiftProxy.Instance.showConversation(),
                           cancelCallback, I18n.T("common.quit.game"));
    }

    private void ExcuteNetError(NetErrorNotication noti)
    {
        
        switch (noti.state)
        {
            case GKWebSocketErrors.Receive:
                // The server's error_type is read as an ALERT_LEVEL and picks the handling below.
                // Levels other than NOTICE and FORCE_UPGRADE get no new alert in either state.
                var type = (GKClient.ALERT_LEVEL)noti.error.error_type;
                if (InGame)
                {
                    // Any open alert is closed before a new one may be shown, even when the level
                    // leads to no new alert.
                    GKFrameManager.Instance.Hide("alert");
                    switch (type)
                    {
                        case GKClient.ALERT_LEVEL.NOTICE:
                            NetRTS.HandleSvrCode(noti.error.error_no, noti.error.errStr);
                            break;
                        case GKClient.ALERT_LEVEL.FORCE_UPGRADE:
                            // The dialog uses ERROR level whatever the server sent; its cancel
                            // action opens the upgrade page rather than closing anything.
                            GKAlert.Show(I18n.T("alert.warning.forceupgrade"), I18n.T("common.warning"), GKClient.ALERT_LEVEL.ERROR, 6,
                                  I18n.T("common.contact"), () => HelpshiftProxy.Instance.showConversation(),
                                  () => UnityEngine.Application.OpenURL(NetAPI.UPGRADE_SERVER), I18n.T("common.upgrade"));
                            break;
                    }
                }
                else
                {
                    Action cancelCallback;
                    
                    switch (type)
                    {
                        case GKClient.ALERT_LEVEL.FORCE_UPGRADE:
                            cancelCallback = () => {
                                UnityEngine.Application.OpenURL(NetAPI.UPGRADE_SERVER);
                            };

                            NetRTS.ShowLoadingAlert(I18n.T("common.warning"), I18n.T("alert.warning.forceupgrade"), 6,
                                I18n.T("common.contact"), () => HelpshiftProxy.Instance.showConversation(),
                                cancelCallback, I18n.T("common.upgrade"));
                            break;
                        // During loading, NOTICE codes go to NetRTS.HandleLoadingSvrCode, which
                        // offers a quit option for every code except the clear-user-info one.
                        case GKClient.ALERT_LEVEL.NOTICE:
                            NetRTS.HandleLoadingSvrCode(noti.error.error_no, noti.error.errStr);
                            break;
                    }
                }
                break;
            // A connect timeout during loading asks the player to retry, and retry restarts the
            // game. In game it shows the screen indicator and asks the socket that failed to
            // reconnect.
            case GKWebSocketErrors.Connect_Timeout:
                if (!InGame)
                {
                    Action cancelCallback = () => {
                        this.SendNotification(new NetErrorNotication("hide_start_up_net_error"));
                        NetRTS.RestartGame();
                    };
                    NetRTS.ShowLoadingAlert(I18n.T("common.warning"), I18n.T("net.error.connect"), 6,
                                       I18n.T("common.contact"), () => HelpshiftProxy.Instance.showConversation(),
                                       cancelCallback, I18n.T("common.try.again"));
                }
                else
                {
                    SocketProxy.Instance.ShowScreenIndicator(false, true);
                    noti.socket.TryToReconnect();
                }
                break;
            // Receive timeouts are handled only in game; during loading nothing happens.
            case GKWebSocketErrors.Receive_Timeout:
                if (InGame)
                {
                    SocketProxy.Instance.ShowScreenIndicator(false, true);
                    noti.socket.TryToReconnect();

                }
                break;
            // A closed socket only shows the indicator in game; no reconnect is started here.
            case GKWebSocketErrors.Socket_Close:
                if (InGame)
                {
                    SocketProxy.Instance.ShowScreenIndicator(false, true);                
                }
                break;
            // Socket_Error takes no action in either state.
            case GKWebSocketErrors.Socket_Error:
                break;
            case GKWebSocketErrors.Error:
                // Same loading dialog as the connect timeout, but labelled restart instead of try
                // again.
                if (!InGame)
                {
                    Action cancelCallback = () => {
                        this.SendNotification(new NetErrorNotication("hide_start_up_net_error"));
                        NetRTS.RestartGame();
                    };
                    NetRTS.ShowLoadingAlert(I18n.T("common.warning"), I18n.T("net.error.connect"), 6,
                                       I18n.T("common.contact"), () => HelpshiftProxy.Instance.showConversation(),
                                       cancelCallback, I18n.T("common.restart"));
                }
                else
                {
                    // In game, indicators are cleared and the screen indicator restarted with -999
                    // before the alert. Restart goes through the restart_game notification, which
                    // MainGameCommand maps to RecoveryCommand and so to NetRTS.RestartGame.
                    NetIndicatorManager.Instance.Clear();
                    SocketProxy.Instance.ReStartScreenIndicator(-999);
                    Action cancelCallback = () => {
                        this.SendNotification(new DefaultNotication("restart_game"));
                    };
                    GKAlert.Show(I18n.T("net.error.connect"), I18n.T("common.warning"), GKClient.ALERT_LEVEL.ERROR, 6,
                                  I18n.T("common.contact"), () => HelpshiftProxy.Instance.showConversation(),
                                  cancelCallback, I18n.T("common.restart"));
                }
                break;
            // On Seq_Error any alert is closed first. In game the reconnect protocol runs and its
            // callback restarts the indicator; during loading the game restarts at once.
            case GKWebSocketErrors.Seq_Error:
                GKFrameManager.Instance.Hide("alert");
                if (InGame)
                {
                    NetProxy.Instance.ReconnectGameServer(() => {                    
                        SocketProxy.Instance.ReStartScreenIndicator(0);
                        NetIndicatorManager.Instance.Clear();
                    });
                }
                else
                {
                    NetRTS.RestartGame();
                }
                break;
        }
    }

    /// <summary>
    /// Mirrors Settings.InitDone, which NetRTS.RestartGame sets to false, so errors that arrive
    /// after a restart are handled as loading-time errors.
    /// </summary>
    private bool InGame
    {
        get { return Settings.InitDone; }
    }
}
