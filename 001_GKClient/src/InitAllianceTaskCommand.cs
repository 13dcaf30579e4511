/*
 * Requests time task list type 1 from the game server and hands the reply to TaskProxy, then moves
 * straight on to the personal task step.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using System.Collections.Generic;
using GKServer;

public class InitAllianceTaskCommand : SimpleCommand
{
    public InitAllianceTaskCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitAllianceTaskCommand----");

        // The type is sent in the request and captured by the callback, so the refresh time and
        // the tasks are stored under the same type. The personal and VIP steps use 2 and 3 on the
        // same endpoint.
        int type = 1;
        var data = new Dictionary<string, object>();
        data.Add("type", type);
        GKNet.Instance.Send<GetAllianceTaskListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_QUEST_GET_LIST, data, receive => {
            TaskProxy.Instance.updateTimeTaskRefreshTime(receive.refresh, type);
            // The refresh time is stored on every reply, but tasks are built only when both list
            // and gds_list are present.
            if (receive.list != null && receive.gds_list != null) {
                TaskProxy.Instance.initPlayerTimeTasks(receive.list, receive.gds_list, type);
            }
        }
        , null, false);

        // This is sent outside the callback, so the chain does not depend on this reply.
        SendNotification(new DefaultNotication("initPersonalTaskNotification"));
    }
}
