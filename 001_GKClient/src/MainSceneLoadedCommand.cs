/*
 * Runs after the main scene loads. If the social service is enabled, it logs the player in with
 * their player id and loads the avatar on success. It then starts FTE, hooks platform and server
 * broadcast handlers, and only once FTE is complete sets up push notifications and fetches throne
 * state.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;

public class MainSceneLoadedCommand : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        if (KTPlay.IsEnabled())
        {
            KTPlay.SetLanguage("ar", "en");
            KTAccountManager.LoginWithGameUser(PlayerProxy.Instance.playerId.ToString(), new KTAccountManager.KTLoginWithGameUserDelegate(
            (KTUser user, KTError error) =>
            {
                // A failed login is ignored and the avatar is not loaded.
                if (error == null)
                {
                    KtProxy.Instance.InitAvatar();
                }
                else
                {

                }
            }
         ));
        }
        
        this.SendNotification(new DefaultNotication("StartFTE"));

        GKPlatform.Instance.EntranceSceneHandler();

        NetProxy.Instance.ReceiveServerBroadCast(NetAPI.GAME_SERVER);

        GKPlatform.Instance.ReceivePaymentRefresh();

        if (PlayerProxy.Instance.FTEComplete)
        {
            PushNotificationProxy.Instance.initPushNotification();
        }

        // Schedules thirty methods named MainSceneLoadedCommand_0 to MainSceneLoadedCommand_29 on
        // MainGame by name. The += runs before each call, so the first fires at 0.066 s and the
        // last at 30 × 0.066 = 1.98 s.
        float invokeTime = 0;
        for (int i = 0; i < 30; ++i)
        {
            MainGame.Instance.Invoke("MainSceneLoadedCommand_" + i, invokeTime += 0.066f);
        }

        if (PlayerProxy.Instance.FTEComplete)
        {
            // throne_state_change is sent only after the throne info request calls back.
            ThroneBattleProxy.Instance.GetThroneInfo(()=> {
            this.SendNotification(new DefaultNotication("throne_state_change"));
            });
        }
    }
}
