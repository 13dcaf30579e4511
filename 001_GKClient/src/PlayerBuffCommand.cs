/*
 * Requests the player's buffs from the game server and seeds BuffProxy from the reply. It sends
 * initStoreNotification straight away, so the store step does not depend on this reply.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using System.Collections.Generic;
using GKServer;

public class PlayerBuffCommand : SimpleCommand
{
    public PlayerBuffCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----PlayerBuffCommand----");

        var data = new Dictionary<string, object>();

        GKNet.Instance.Send<ReceiveInitBuffVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.INIT_PLAYER_BUFF, data, obj => {
            BuffProxy.Instance.SeedPlayerBuffs(obj.buff_list);
        }, null, false);

        SendNotification(new DefaultNotication("initStoreNotification"));
    }
}
