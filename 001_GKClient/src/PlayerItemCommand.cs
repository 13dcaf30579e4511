/*
 * Requests the player's inventory from the game server and seeds ItemProxy from the reply.
 * gdsBuffNotification is sent right after the request, outside the callback, so the buff step does
 * not wait for the reply.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using GKServer;

public class PlayerItemCommand : SimpleCommand
{
    public PlayerItemCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----PlayerItemCommand----");

        var data = new Dictionary<string, object>();

        GKNet.Instance.Send<ReceiveInitItemVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.INIT_PLAYER_ITEM, data, obj => {
            ItemProxy.Instance.SeedPlayerItems(obj.inventory);
        }, null, false);

        SendNotification(new DefaultNotication("gdsBuffNotification"));
    }
}
