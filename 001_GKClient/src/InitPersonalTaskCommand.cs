/*
 * Makes the same request as the alliance task step but with type 2, then moves on to the VIP task
 * step without waiting for the reply.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using System.Collections.Generic;
using GKServer;

public class InitPersonalTaskCommand : SimpleCommand
{
    public InitPersonalTaskCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitPersonalTaskCommand----");

        // Type 2 selects the personal list, and the callback captures it so TaskProxy stores the
        // refresh time and the tasks under 2.
        int type = 2;
        var data = new Dictionary<string, object>();
        data.Add("type", type);
        GKNet.Instance.Send<GetAllianceTaskListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_QUEST_GET_LIST, data, receive => {
            TaskProxy.Instance.updateTimeTaskRefreshTime(receive.refresh, type);
            // Tasks are built only if both lists came back; the refresh time above is stored
            // either way.
            if (receive.list != null && receive.gds_list != null) {
                TaskProxy.Instance.initPlayerTimeTasks(receive.list, receive.gds_list, type);
            }
        }
        , null, false);

        SendNotification(new DefaultNotication("initVipTaskNotification"));
    }
}
