/*
 * Maps each loading-step notification name to a factory that builds a new command object of the
 * matching type, so later notifications can drive the start-up loading chain. Run order comes from
 * the name each command sends next, not from the order of this list. loadGDS leads to initBuilding
 * and mainGame. From playerItem the chain runs through buffs, store, skills, alliance and regular
 * research, hospital, the regular, alliance, personal and VIP task steps, and the IAP list, and it
 * ends at gdsPurchase.
 */
using UnityEngine;
using SELSAVIO;
using GKServer;
using SELSAVIO.MVC;
using SELSAVIO.Net;

public class AfterNetConnectCommand : SimpleCommand
{
    public AfterNetConnectCommand() {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        // Each lambda builds a fresh command when it is called, so no command instance carries
        // state from one run to the next.
        Facade.RegisterCommand("loadGDSNotification", () => { return new GDSCommand(); });
        Facade.RegisterCommand("initBuildingNotification", () => { return new InitBuildingCommand(); });
        Facade.RegisterCommand("mainGameNotification", () => { return new MainGameCommand(); });
        Facade.RegisterCommand("playerItemNotification", () => { return new PlayerItemCommand(); });
        Facade.RegisterCommand("gdsBuffNotification", () => { return new GdsBuffCommand(); });
        Facade.RegisterCommand("playerBuffNotification", () => { return new PlayerBuffCommand(); });
        Facade.RegisterCommand("initStoreNotification", () => { return new InitStoreCommand(); });
        Facade.RegisterCommand("gdsSkillNotification", () => { return new GdsSkillCommand(); });
        Facade.RegisterCommand("playerSkillNotification", () => { return new PlayerSkillCommand(); });
        Facade.RegisterCommand("gdsAllianceResearchNotification", () => { return new GdsAllianceResearchCommand(); });
        Facade.RegisterCommand("gdsResearchNotification", () => { return new GdsResearchCommand(); });
        Facade.RegisterCommand("initResearchNotification", () => { return new InitResearchCommand(); });
        Facade.RegisterCommand("initHospitalNotification", () => { return new InitHospitalCommand(); });
        Facade.RegisterCommand("initTaskNotification", () => { return new InitTaskCommand(); });
        Facade.RegisterCommand("initAllianceTaskNotification", () => { return new InitAllianceTaskCommand(); });
        Facade.RegisterCommand("initPersonalTaskNotification", () => { return new InitPersonalTaskCommand(); });
        Facade.RegisterCommand("initVipTaskNotification", () => { return new InitVipTaskCommand(); });
        Facade.RegisterCommand("initIapListNotification", () => { return new InitIaplistCommand(); });
        // InitPurchaseCommand is the last step, and it removes every name registered here.
        Facade.RegisterCommand("gdsPurchaseNotification", () => { return new InitPurchaseCommand(); });

    }
}
