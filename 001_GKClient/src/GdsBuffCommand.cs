/*
 * Seeds buff data into BuffProxy, then queues the player buff request through CoroutineSystem's
 * delayed send instead of sending it at once.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;

public class GdsBuffCommand : SimpleCommand
{
    public GdsBuffCommand() {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitGdsBuffCommand----");
        BuffProxy.Instance.SeedGdsBuffs();
        CoroutineSystem.Instance.DelaySendNotification("playerBuffNotification");
    }
}
