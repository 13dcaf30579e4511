/*
 * Loads game data through GDSManager and, inside that load's callback, starts the asset bundle
 * load and moves the chain to building setup.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.Net;
using SELSAVIO.MVC;
using GKServer;

public class GDSCommand : SimpleCommand
{
    public GDSCommand() {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GDSManager.Instance.Load(delegate {
            // The empty callback means the next step does not wait for the bundles to finish.
            AssetBundleProxy.Instance.LoadAssetBundle(delegate { });

            SendNotification(new DefaultNotication("initBuildingNotification"));
        });
    }
}
