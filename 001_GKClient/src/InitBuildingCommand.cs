/*
 * Marks the loading step and asks the game server for the player's buildings. On a successful
 * reply it seeds CityProxy and queues mainGameNotification.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using GKServer;

public class InitBuildingCommand : SimpleCommand
{
    public InitBuildingCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitBuildingCommand----");
        StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_BUILDING_INFO;
        // The request carries no fields.
        var data = new Dictionary<string, object>();
        GKNet.Instance.Send<ReceiveInitBuildingVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.INIT_BUILDING_INFO, data, obj => {
            // Only succ equal to 1 moves the chain on. Any other reply leaves loading at this
            // step, because this command sends no further notification.
            if (obj.succ == 1) {
                CityProxy.Instance.SeedBuildings(obj.list);
                CoroutineSystem.Instance.DelaySendNotification("mainGameNotification");
            }
        }, null, false);


    }
}
