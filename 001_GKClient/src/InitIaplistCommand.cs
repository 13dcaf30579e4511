/*
 * Calls NetProxy's IAP list and random IAP list handlers directly with null and zero arguments,
 * then sends gdsPurchaseNotification, the last loading step.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;

public class InitIaplistCommand : SimpleCommand
{
    public InitIaplistCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitIaplistCommand----");
        NetProxy.Instance.OnIapList(null, null, 0, 0);
        NetProxy.Instance.OnIapRandomList(null, null);
        SendNotification(new DefaultNotication("gdsPurchaseNotification"));

    }
}
