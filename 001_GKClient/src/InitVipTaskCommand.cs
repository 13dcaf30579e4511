/*
 * Last of the three time task steps. It requests type 3 on the same endpoint as the alliance and
 * personal steps, then sends initIapListNotification without waiting for the reply.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using System.Collections.Generic;
using GKServer;

public class InitVipTaskCommand : SimpleCommand
{
    public InitVipTaskCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitVipTaskCommand----");

        // Type 3 is both sent and captured by the callback, so the refresh time and the tasks are
        // stored under 3.
        int type = 3;
        var data = new Dictionary<string, object>();
        data.Add("type", type);
        GKNet.Instance.Send<GetAllianceTaskListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_QUEST_GET_LIST, data, receive => {
            TaskProxy.Instance.updateTimeTaskRefreshTime(receive.refresh, type);
            // A reply missing either list still updates the refresh time but builds no tasks.
            if (receive.list != null && receive.gds_list != null) {
                TaskProxy.Instance.initPlayerTimeTasks(receive.list, receive.gds_list, type);
            }
        }
        , null, false);

        SendNotification(new DefaultNotication("initIapListNotification"));
    }
}
