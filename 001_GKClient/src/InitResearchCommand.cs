/*
 * Requests the player's research from the game server and seeds it into ResearchProxy, then sends
 * initHospitalNotification at once.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using System.Collections.Generic;
using GKServer;

public class InitResearchCommand : SimpleCommand
{
    public InitResearchCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitResearchCommand----");

        var data = new Dictionary<string, object>();
        // The reply is handled only inside this callback, and the hospital step below is sent
        // outside it, so that step does not depend on the reply.
        GKNet.Instance.Send<ReceiveInitResearchVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.RESEARCH_INIT, data, obj => {
            ResearchProxy.Instance.SeedPlayerResearchs(obj.techs, true);
        }, null, false);

        SendNotification(new DefaultNotication("initHospitalNotification"));
    }
}
