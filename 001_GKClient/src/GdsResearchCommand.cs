/*
 * Seeds research data into ResearchProxy, then queues initResearchNotification, which requests the
 * player's own research from the game server.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;

public class GdsResearchCommand : SimpleCommand
{
    public GdsResearchCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitGdsResearchCommand----");
        ResearchProxy.Instance.SeedGdsResearchs();
        CoroutineSystem.Instance.DelaySendNotification("initResearchNotification");
    }
}
