/*
 * Seeds hospital state in HospitalProxy with no server call, then sends initTaskNotification
 * directly to start the task steps.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using GKServer;

public class InitHospitalCommand : SimpleCommand
{
    public InitHospitalCommand() {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitHospitalCommand----");
        HospitalProxy.Instance.SeedInitHospital();
        SendNotification(new DefaultNotication("initTaskNotification"));
    }
}
