/*
 * Seeds alliance research data, then queues the regular research step through CoroutineSystem's
 * delayed send.
 */
using System;
using SELSAVIO.MVC;
using SELSAVIO;

public class GdsAllianceResearchCommand : SimpleCommand
{
    public GdsAllianceResearchCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitGdsAllianceResearchCommand----");
        // Any exception from seeding is swallowed, so the chain still reaches
        // gdsResearchNotification even if alliance research stays unseeded.
        try{
            AllianceResearchProxy.Instance.SeedGdsResearchs();
        }catch(Exception){
        }
        CoroutineSystem.Instance.DelaySendNotification("gdsResearchNotification");
    }
}
