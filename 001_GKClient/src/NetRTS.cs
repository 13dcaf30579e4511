/*
 * Turns server error codes into alerts and carries out the restart and socket reactivation those
 * alerts can lead to. In-game codes go through HandleSvrCode, which shows GKAlert dialogs.
 * Loading-time codes go through HandleLoadingSvrCode, which wraps its alerts in a
 * NetErrorNotication through ShowLoadingAlert. RestartGame is shared by both paths and by the
 * command classes.
 */
using System;
using System.Collections.Generic;

using SELSAVIO.Net;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

using UnityEngine;

public sealed class NetRTS
{
    /// <summary>
    /// HandleSvrCode gives these four codes special handling and sends any other code to the
    /// generic alert.
    /// </summary>
    private const int BAN_USER_MSG_ID = 10004;

    private const int CLEAR_USER_INFO = 20064;

    private const int SECOND_BUILDING_NOT_ENOUGH = 13053;

    private const int OTHER_LOGIN = 11004;

    public static void HandleSvrCode(int code, string reason)
    {
        switch (code) {
            case BAN_USER_MSG_ID:
                PlayerProxy.Instance.ShowSilence();
            break;
            case CLEAR_USER_INFO:
                // Account reset and restart sit in the confirm callback, so both happen only when
                // the player confirms.
                GKAlert.Show(I18n.T("net.error.connect"), I18n.T("common.warning"), GKClient.ALERT_LEVEL.ERROR, 2, I18n.T("common.try.again"), () => {
                    AccountProxy.ResetAccountInfo();
                    RestartGame();
                });
            break;
            case SECOND_BUILDING_NOT_ENOUGH:
                GKAlert.Show(I18n.T("alert.notice.paybuilding.time.notenough"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, 6,  I18n.T("common.confirm"), () => {
                    Utils.ExpandSecondBuilding();
                }, () => {
                }, I18n.T("common.cancel"));
            break;
            case OTHER_LOGIN:
                // Any open alert is hidden first, so the other-login warning replaces it; confirm
                // opens support chat and cancel restarts.
                GKFrameManager.Instance.Hide("alert");
                GKAlert.Show(I18n.T("another.login.warning"),
                             I18n.T("common.warning"), GKClient.ALERT_LEVEL.ERROR, 6,
                             I18n.T("common.contact"), () => HelpshiftProxy.Instance.showConversation(),
                             () => {
                    RestartGame();
                             },
                             I18n.T("common.restart"));
                break;
            default:
                // A reason that is a known translation key is translated directly. Otherwise a
                // generic message is filled in with the code, so code 500 gives errorcode = 500.
                var dic = new Dictionary<string, object>();
                dic.Add("errorcode", code);
                var content = I18n.Contain(reason) ? I18n.T(reason) : I18n.T("alert.server.error.message", dic);
                GKAlert.Show(content, string.Empty, GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null);
            break;
        }
    }

    public static void HandleLoadingSvrCode(int code, string reason)
    {
        // During loading, every code except CLEAR_USER_INFO ends with a quit option. Here reason
        // goes to I18n.T without the Contain check that HandleSvrCode uses.
        if (code != CLEAR_USER_INFO) {
            Action cancelCallback = () => {
                UnityEngine.Application.Quit();
            };
            ShowLoadingAlert(I18n.T("common.warning"), I18n.T(reason), 6,
                             I18n.T("common.contact"), () => HelpshiftProxy.Instance.showConversation(),
                             cancelCallback, I18n.T("common.quit.game"));
        }
        else {
            // The confirm callback resets the account, asks for the start-up error to be hidden,
            // then restarts.
            ShowLoadingAlert(I18n.T("common.warning"), I18n.T("net.error.connect"), 2, I18n.T("common.try.again"), () => {
                AccountProxy.ResetAccountInfo();
                Facade.Instance.SendNotification(new NetErrorNotication("hide_start_up_net_error"));
                RestartGame();
            }, null, string.Empty);
        }
    }

    /// <summary>
    /// Does not show a dialog itself: it packs the fields into an AlertInfo and sends it inside a
    /// NetErrorNotication, leaving display to whatever handles that notification.
    /// </summary>
    public static void ShowLoadingAlert(string title = "Alert", string desc = "",
                                 int flag = 2, string confirmLabel = "",
                                 Action confirmCallback = null, Action cancelCallback = null, string cancelLabel = "")
    {
        Facade.Instance.SendNotification(new NetErrorNotication(new AlertInfo(
            title, desc, flag, confirmLabel, confirmCallback,cancelCallback, cancelLabel), 0));
    }

    public static void RestartGame()
    {
        // When the platform helper reports that it handled the restart, none of the local teardown
        // below runs.
        if(GKHuawei.restartGame())
        {
            return;
        }
        // Unity applies the scene load after the current frame, so the teardown below still runs
        // first. Setting InitDone to false makes NetRTSCommand treat later errors as loading-time
        // errors.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
        Settings.InitDone = false;
        GKWancms.closeFloatView();
        GKWancms.setEnterSence(false);

        GKNet.Instance.CloseAll();

        GKPlatform.Instance.RestartGameHandler();
        GKPlatform.Instance.ClearPendingIapDic();
        SoundManager.Instance.StopAllSound();
        VersionSystem.Instance.Clear();
        WordFilterSystem.Ins.Clear();

        // All mediators, commands and proxies leave the facade, so registrations such as those
        // made by MainGameCommand are gone until they are made again.
        Facade.Instance.RemoveAllMediator();
        Facade.Instance.RemoveAllCommand();
        Facade.Instance.RemoveAllProxy();
    }

    /// <summary>
    /// Shows the screen indicator, then opens the game server socket. In the open callback it
    /// re-subscribes to server broadcasts, starts the reconnect protocol and then calls Callback;
    /// restarting the indicator and clearing indicators happen in the reconnect's own callback.
    /// </summary>
    public static void ActiveSocket(Action Callback)
    {
        SocketProxy.Instance.ShowScreenIndicator(false, true);
        GKNet.Instance.Open<Dictionary<string, string>>(NetAPI.GAME_SERVER, (payload) => {
           
            NetProxy.Instance.ReceiveServerBroadCast(NetAPI.GAME_SERVER); 
            NetProxy.Instance.ReconnectGameServer(() => {                    
                SocketProxy.Instance.ReStartScreenIndicator(0);
                NetIndicatorManager.Instance.Clear();
            });

            Callback();
            
        }, false);
    }
}
