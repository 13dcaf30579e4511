/*
 * Converts remaining time or resource amounts into gold prices through the Utils helpers and sends
 * instant-finish requests to the server. OnInstantJob picks the price by worker type. Building
 * workers go through CostGoldDeductFreeTime and other workers through CostTimeGold. When the
 * server succeeds, a "finishworker" notification is broadcast first and the caller's callback runs
 * after it; on failure only the error callback runs.
 */
using GKClient;
using UnityEngine;
using System;
using SELSAVIO.MVC;
using GKServer;
using GKClient;
using SELSAVIO.Net;

public class QuickShopProxy : Proxy
{
    public new const string NAME = "QuickShopProxy";


    public QuickShopProxy()
        : base(NAME, null)
    {
    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {

    }

    public static QuickShopProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(QuickShopProxy.NAME) as QuickShopProxy;
        }
    }

    #region quick_shop

    /// <summary>
    /// The conversion is left entirely to Utils.Time2Gold, so zero or negative times are not
    /// clamped here.
    /// </summary>
    public int GetInstantGoldByTime(int leftTime)
    {
        return Utils.Time2Gold(leftTime);
    }


    /// <summary>
    /// Zero or negative amounts return 0 without calling the converter; the wood, stone and ore
    /// methods below follow the same rule.
    /// </summary>
    public int GetInstantGoldByFood(int food)
    {
        if (food > 0)
        {
            return Utils.Food2Gold(food);
        }
        return 0;
    }

    public int GetInstantGoldByWood(int wood)
    {
        if (wood > 0)
        {
            return Utils.Wood2Gold(wood);
        }
        return 0;
    }

    public int GetInstantGoldByStone(int stone)
    {
        if (stone > 0)
        {
            return Utils.Stone2Gold(stone);
        }
        return 0;
    }

    public int GetInstantGoldByOre(int ore)
    {
        if (ore > 0)
        {
            return Utils.Ore2Gold(ore);
        }
        return 0;
    }

    /// <summary>
    /// The worker must not be null, because its type is read before any check. Its current Lefttime
    /// is sent to the server along with the computed gold.
    /// </summary>
    public void OnInstantJob(Worker worker, Action callback, Action error)
    {
        int gold = worker.type == WorkerType.BUILDING ? CostGoldDeductFreeTime(worker) : CostTimeGold(worker);
        NetProxy.Instance.OnInstantJob(worker, worker.Lefttime, gold,
                delegate()
                {
                    SendNotification(new WorkerNotication("finishworker", worker));
                    callback();
                }
                , delegate(SELSAVIO.Net.ServerPacket.Error obj)
                {
                    error();
                }
                );
    }

    public int CostTimeGold(Worker worker)
    {
        int gold = 0;
        if (worker != null && worker.Lefttime > 0)
        {
            gold = Instance.GetInstantGoldByTime(worker.Lefttime);
        }
        return gold;
    }

    /// <summary>
    /// Charges only the time beyond the free building time. With Lefttime 400 and free time 300,
    /// cutTime is 100 and the price is Time2Gold(100); a null worker or a cutTime of zero or less
    /// costs 0.
    /// </summary>
    public int CostTimeGoldForFree(Worker worker)
    {
        int gold = 0;
        int cutTime = worker == null ? 0 : worker.Lefttime - ItemProxy.Instance.getBuildingFreeTime();
        if (worker != null && cutTime > 0)
        {
            gold = Utils.Time2Gold(cutTime);
        }
        return gold;
    }

    /// <summary>
    /// The free time acts only as a threshold. With Lefttime 400 and free time 300, the price is
    /// CostTimeGold for the full 400 seconds; at 300 or less it is 0.
    /// </summary>
    public int CostGoldDeductFreeTime(Worker worker)
    {
        if (worker.Lefttime - ItemProxy.Instance.getBuildingFreeTime() > 0)
        {
            return CostTimeGold(worker);
        }
        return 0;
    }

    #endregion
}
