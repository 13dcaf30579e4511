/*
 * Seeds store data through StoreProxy with no server call, then queues gdsSkillNotification
 * through CoroutineSystem's delayed send.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;

public class InitStoreCommand : SimpleCommand
{
    public InitStoreCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitStoreCommand----");
        StoreProxy.Instance.SeedStore();
        CoroutineSystem.Instance.DelaySendNotification("gdsSkillNotification");
    }
}
