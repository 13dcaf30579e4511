/*
 * Ends the loading chain. It sets up the purchase logic, marks loading as finished, and loads the
 * main scene. It then unregisters the start-up proxy and every loading command so that none of
 * them can run again.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;

public class InitPurchaseCommand : SimpleCommand
{
    public InitPurchaseCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitPurchaseCommand----");
        PaymentProxy.Instance.InitIAPForLogic();
        // This is set before StartUpProxy is removed below, while that proxy is still registered
        // with the facade.
        StartUpProxy.Instance.LoadingStep = LoadingStep.LOADING_OK;
        StartUp.instance.LoadMainScene();
        RemoveInitProxy();
        RemoveInitCommand();
    }

    private void RemoveInitProxy()
    {
        Facade.RemoveProxy("StartUpProxy");
    }

    /// <summary>
    /// Removes startUpNotification plus each name AfterNetConnectCommand registers. This runs
    /// inside this command's own Execute, after gdsPurchaseNotification has already been
    /// dispatched.
    /// </summary>
    private void RemoveInitCommand()
    {
        Facade.RemoveCommand("startUpNotification");
        Facade.RemoveCommand("loadGDSNotification");
        Facade.RemoveCommand("initBuildingNotification");

        Facade.RemoveCommand("playerItemNotification");

        Facade.RemoveCommand("gdsBuffNotification");
        Facade.RemoveCommand("playerBuffNotification");
        Facade.RemoveCommand("initStoreNotification");

        Facade.RemoveCommand("gdsPurchaseNotification");
        Facade.RemoveCommand("initIapListNotification");

        Facade.RemoveCommand("gdsSkillNotification");
        Facade.RemoveCommand("playerSkillNotification");

        Facade.RemoveCommand("gdsResearchNotification");
        Facade.RemoveCommand("gdsAllianceResearchNotification");
        Facade.RemoveCommand("initResearchNotification");
        Facade.RemoveCommand("initHospitalNotification");

        Facade.RemoveCommand("initTaskNotification");
        Facade.RemoveCommand("initAllianceTaskNotification");
        Facade.RemoveCommand("initPersonalTaskNotification");
        Facade.RemoveCommand("initVipTaskNotification");


        Facade.RemoveCommand("mainGameNotification");
    }
}
