/*
 * Registers a new instance of each model proxy with the facade in one pass, so later start-up
 * steps can reach them. StartUpCommand adds this as its first sub-command. SoundCommand,
 * SDKCommand and the loading chain all use proxies registered here, so it must run before them.
 * Unlike the loading-chain commands, it does not call base.Execute.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;

public class ModelCommand : SimpleCommand
{
    public ModelCommand() {
    }

    public override void Execute(INotification notification)
    {
        // StartUpProxy holds the loading step that SoundCommand, InitBuildingCommand and
        // InitPurchaseCommand set. InitPurchaseCommand removes a proxy named "StartUpProxy" once
        // loading is done.
        Facade.RegisterProxy(new StartUpProxy());
        // SDKCommand looks this up by the name "NetProxy" to connect to the server, and
        // InitIaplistCommand calls its IAP handlers.
        Facade.RegisterProxy(new NetProxy());
        // GDSManager performs the game data load that GDSCommand waits on before building setup.
        Facade.RegisterProxy(new GDSManager());
        Facade.RegisterProxy(new PlayerProxy());
        Facade.RegisterProxy(new CityProxy());
        Facade.RegisterProxy(new WorkerProxy());
        Facade.RegisterProxy(new ServerProxy());
        Facade.RegisterProxy(new SimpleTimerInvokeProxy());
        Facade.RegisterProxy(new BuildingProxy());
        Facade.RegisterProxy(new MapProxy());
        Facade.RegisterProxy(new ItemProxy());
        Facade.RegisterProxy(new StoreProxy());
        Facade.RegisterProxy(new BuffProxy());
        Facade.RegisterProxy(new BookmarkProxy());
        Facade.RegisterProxy(new HospitalProxy());
        Facade.RegisterProxy(new WatcherTowerProxy());
        Facade.RegisterProxy(new MonsterProxy());
        Facade.RegisterProxy(new QuickShopProxy());
        Facade.RegisterProxy(new TroopProxy());
        Facade.RegisterProxy(new MessageProxy());
        Facade.RegisterProxy(new SkillProxy());
        Facade.RegisterProxy(new ResearchProxy());
        Facade.RegisterProxy(new PropertyProxy());
        Facade.RegisterProxy(new MarchProxy());
        Facade.RegisterProxy(new AllianceProxy());
        Facade.RegisterProxy(new AllianceHelpProxy());
        Facade.RegisterProxy(new AllianceStoreProxy());
        Facade.RegisterProxy(new AllianceTipProxy());
        Facade.RegisterProxy(new ChatProxy());
        Facade.RegisterProxy(new SceneProxy());
        Facade.RegisterProxy(new TutorialProxy());
        Facade.RegisterProxy(new WishingTreeProxy());
        // TaskProxy receives the regular task list and all three time task types during loading.
        Facade.RegisterProxy(new TaskProxy());
        Facade.RegisterProxy(new ToasterProxy());
        Facade.RegisterProxy(new RankProxy());
        Facade.RegisterProxy(new SocketProxy());
        Facade.RegisterProxy(new VIPProxy());
        Facade.RegisterProxy(new BlockListProxy());
        // AssetBundleProxy and PaymentProxy are used at the two ends of the chain: bundle loading
        // in GDSCommand and purchase setup in InitPurchaseCommand.
        Facade.RegisterProxy(new AssetBundleProxy());
        Facade.RegisterProxy(new PaymentProxy());

        Facade.RegisterProxy(new ActivityProxy());
        Facade.RegisterProxy(new AllianceGiftProxy());
        Facade.RegisterProxy(new PushNotificationProxy());
        Facade.RegisterProxy(new MapFogProxy());

        Facade.RegisterProxy(new AccountProxy());
        Facade.RegisterProxy(new CircleMenuProxy());
        Facade.RegisterProxy(new ActivityLoginProxy());
        Facade.RegisterProxy(new GameRewardsProxy());
        Facade.RegisterProxy(new KtProxy());
        Facade.RegisterProxy(new ThroneBattleProxy());
        Facade.RegisterProxy(new EquipProxy());
        Facade.RegisterProxy(new SevenDaysLoginProxy());
        Facade.RegisterProxy(new MapMerchantProxy());

        Facade.RegisterProxy(new BroadcastProxy());

        Facade.RegisterProxy(new SmallGameProxy());
        Facade.RegisterProxy(new EvaGiftProxy());
        Facade.RegisterProxy(new AllianceTerritoryProxy());
        // AllianceResearchProxy is seeded by GdsAllianceResearchCommand, which swallows any
        // exception from that seeding.
        Facade.RegisterProxy(new AllianceResearchProxy());

        Facade.RegisterProxy(new DragonProxy());

        Facade.RegisterProxy(new RuneProxy());

        Facade.RegisterProxy(new CrossKVKProxy());
    }
}
