/*
 * Sets up the main game when run: it reports game start to a platform helper, registers commands
 * for notification names, registers four proxies, then requests job info and sends
 * playerItemNotification from that request's callback. Commands are registered as factories, so
 * every matching notification builds a fresh command object.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

public class MainGameCommand: SimpleCommand
{
    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKHuawei.upLoadUserGameDataStartGame();

        AddGameCommand();
        AddGameProxy();
        InitOtherCommand();
    }

    private void AddGameCommand()
    {
        // Several names share one command: check_upgrade_command, worker_start,
        // UpdateBuildingNotication and resource_change all build CheckUpgradeCommand, and
        // restart_game and reconnect_game both build RecoveryCommand, which branches on the
        // notification name.
        Facade.RegisterCommand("main_scene_loaded", () => new MainSceneLoadedCommand());
        Facade.RegisterCommand("cityCommand", () => new CityCommand());
        Facade.RegisterCommand("mapCommand", () => new MapCommand());
        Facade.RegisterCommand("check_upgrade_command", () => new CheckUpgradeCommand());
        Facade.RegisterCommand("worker_start", () => new CheckUpgradeCommand());
        Facade.RegisterCommand("UpdateBuildingNotication", () => new CheckUpgradeCommand());
        Facade.RegisterCommand("resource_change", () => new CheckUpgradeCommand());
        Facade.RegisterCommand(PushNoticeNotication.PUSH_NOTICE, () => new CheckPushNoticeCommand());
        Facade.RegisterCommand("restart_game", () => new RecoveryCommand());
        Facade.RegisterCommand("reconnect_game", () => new RecoveryCommand());
        Facade.RegisterCommand("playRewardsEffect", () => new CollectRewardsEffectCommand());

        Facade.RegisterCommand("start_join_alliance_fte", () => new JoinAllianceFTECommand());

        Facade.RegisterCommand("goto_smallgame_position_fte", () => new SmallGameFTECommand());

        Facade.RegisterCommand("goto_dragon_position_fte", () => new DragonFTECommand());

    }

    private void AddGameProxy()
    {
        // Each proxy is a single instance created here and held by the facade until
        // NetRTS.RestartGame removes all proxies.
        Facade.RegisterProxy(new PrefabManager());
        Facade.RegisterProxy(new GKFrameManager());
        Facade.RegisterProxy(new HeartBeatProxy());
        Facade.RegisterProxy(new HelperProxy());
    }

    private void InitOtherCommand()
    {
        // playerItemNotification is sent only from the completion callback, so whatever reacts to
        // it waits on this job info request.
        NetProxy.Instance.InitJobInfo(() =>
        {
            GKLog.Printf("----MainGameCommand----");
            this.SendNotification(new DefaultNotication("playerItemNotification"));
        });
    }

}
