/*
 * Handles both SDK setup and the SDK login result in one command. Any notification name other than
 * SDK_LOGIN_SUCCESS registers the platform and starts login, and SDK_LOGIN_SUCCESS then connects
 * to the game server or reports a login failure.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.Net;
using SELSAVIO.MVC;

public class SDKCommand : SimpleCommand
{
    public SDKCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        switch (notification.Name)
        {
            case "SDK_LOGIN_SUCCESS":
                SDKNotification ntf = notification as SDKNotification;
                NetProxy proxy = Facade.RetrieveProxy("NetProxy") as NetProxy;
                if (ntf.result)
                {
                    // Dev builds connect to LINE_TEST_SERVER, and all other builds connect to
                    // LINE_SERVER.
                    if (GKVersion.IsDev)
                    {
                        proxy.ConnectServer(NetAPI.LINE_TEST_SERVER);
                    }
                    else
                    {
                        proxy.ConnectServer(NetAPI.LINE_SERVER);
                    }
                    // The handler is unregistered after a successful connect, so a repeated
                    // SDK_LOGIN_SUCCESS does not connect again. On failure it stays registered.
                    Facade.RemoveCommand("SDK_LOGIN_SUCCESS");
                    GKHuawei.closeFloatView();
                }
                else {
                    SendNotification(new NetErrorNotication(null, GKWebSocketErrors.LOGIN_FAILURE, null));
                }
                break;
            // Reached when this runs as a start-up sub-command. It registers this class for
            // SDK_LOGIN_SUCCESS before login starts, so the result already has a handler.
            default:
                GKPlatform.Instance.RegisterPlatform();
                Facade.RegisterCommand("SDK_LOGIN_SUCCESS", () => { return new SDKCommand(); });
                SDKTrackerCallbacks.Instance.Login();

                JsonUtil.InitJsonConfig();
                break;
        }
    }
}
