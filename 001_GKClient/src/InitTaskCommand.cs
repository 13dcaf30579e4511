/*
 * Fetches the player's task list from the game server and passes mission_list to TaskProxy, then
 * starts the three time task steps with alliance tasks, type 1.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using System.Collections.Generic;
using GKServer;

public class InitTaskCommand : SimpleCommand
{
    public InitTaskCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitTaskCommand----");

        var data = new Dictionary<string, object>();
        GKNet.Instance.Send<ReceiveInitTaskVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_TASK_LIST, data, receive => {
            TaskProxy.Instance.initPlayerTasks(receive.mission_list);
        }, null, false);

        // This is sent outside the callback, so the alliance task step does not depend on this
        // reply.
        SendNotification(new DefaultNotication("initAllianceTaskNotification"));
    }
}
