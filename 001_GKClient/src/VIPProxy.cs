/*
 * VIPProxy answers VIP questions: whether the VIP worker is running, and how much a VIP service
 * row adds to a given income property. WatcherTowerProxy keeps the watchtower alert list, filling
 * it from login data or from a march list, and forwards attack notices to observers. Both are
 * registered with the Facade under their NAME and fetched through a static accessor.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;
using GKClient;
using BuildingType = BuildingConstants;

public class VIPProxy : Proxy
{
    public const string NAME = "VIPProxy";
    public const int VIP_MAX = 10;
    public int sfte_vip_active; //海外激活状态
    public VIPVO vipVO;
    public VIPProxy() : base(NAME, null)
    {

    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {


    }

    public static VIPProxy Instance
    {
        get
        {
            // The as cast yields null if the object under this name is not a VIPProxy.
            return Facade.Instance.RetrieveProxy(NAME) as VIPProxy;
        }
    }
    public Worker VipWorker
    {
        get
        {
            return CityProxy.Instance.GetVIPWorker();
        }
    }

	public bool isVipActive()
	{
		Worker worker = VipWorker;
		// VIP counts as active only while its worker exists, is BUSY and has time left; a worker
		// at zero seconds counts as inactive.
		return worker != null && worker.status==WorkerStatus.BUSY && worker.Lefttime>0;
	}

    /// <summary>
    /// Seed VIP
    /// </summary>
    public void SeedVIP()
    {
    }

    public void SeedGdsVIP()
    {
    }

    /// <summary>
    /// 计算VIP资源产量加成
    /// </summary>
    public float getVIPResourceIncomeBonus(float baseValue, VIPServiceGDS vipGDS)
    {
        //资源加成
        return getVIPPropertyBonus(PropertyConstants.RESOURCE_INCOME, baseValue, vipGDS);
    }

    /// <summary>
    /// 计算VIP粮食产量加成
    /// </summary>
    public float getVIPFoodIncomeBonus(float baseValue, VIPServiceGDS vipGDS)
    {
        // These wrappers only choose the property; all matching and summing is done in
        // getVIPPropertyBonus.
        return getVIPPropertyBonus(PropertyConstants.FOOD_INCOME, baseValue, vipGDS);
    }

    /// <summary>
    /// 计算VIP木材产量加成
    /// </summary>
    /// <param name="baseValue"></param>
    public float getVIPWoodIncomeBonus(float baseValue, VIPServiceGDS vipGDS)
    {
        return getVIPPropertyBonus(PropertyConstants.WOOD_INCOME, baseValue, vipGDS);
    }

    /// <summary>
    /// 计算VIP石料产量加成
    /// </summary>
    /// <param name="baseValue"></param>
    public float getVIPStoneIncomeBonus(float baseValue, VIPServiceGDS vipGDS)
    {
        return getVIPPropertyBonus(PropertyConstants.STONE_INCOME, baseValue, vipGDS);
    }

    /// <summary>
    /// 计算VIP金矿产量加成
    /// </summary>
    /// <param name="baseValue"></param>
    public float getVIPOreIncomeBonus(float baseValue, VIPServiceGDS vipGDS)
    {
        return getVIPPropertyBonus(PropertyConstants.ORE_INCOME, baseValue, vipGDS);
    }

    /// <summary>
    /// 计算特权加成值
    /// </summary>
    /// <param name="property"></param>
    /// <param name="baseValue"></param>
    public float getVIPPropertyBonus(PropertyConstants property, float baseValue, VIPServiceGDS vipGDS)
    {
        // Checks all sixteen privilege slots in turn. A slot with an id of zero or less is
        // skipped. Otherwise its effect id is looked up, and it adds its value only if that effect
        // is the requested property. Example: if slots 1 and 4 both map to FOOD_INCOME and return
        // 5 and 3 for baseValue, the result is 8. With no match the result is 0. vipGDS must not
        // be null.
        float addValue = 0;
        //特权1
        if (vipGDS.VIP_PRIVILEGE_1 > 0)
        {
            PropertyConstants type1 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_1);
            if (type1 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_1, vipGDS.VIP_PRIVILEGE_NUM_1, baseValue);
            }
        }
        //特权2
        if (vipGDS.VIP_PRIVILEGE_2 > 0)
        {
            PropertyConstants type2 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_2);
            if (type2 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_2, vipGDS.VIP_PRIVILEGE_NUM_2, baseValue);
            }
        }
        //特权3
        if (vipGDS.VIP_PRIVILEGE_3 > 0)
        {
            PropertyConstants type3 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_3);
            if (type3 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_3, vipGDS.VIP_PRIVILEGE_NUM_3, baseValue);
            }
        }
        //特权4
        if (vipGDS.VIP_PRIVILEGE_4 > 0)
        {
            PropertyConstants type4 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_4);
            if (type4 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_4, vipGDS.VIP_PRIVILEGE_NUM_4, baseValue);
            }
        }
        //特权5
        if (vipGDS.VIP_PRIVILEGE_5 > 0)
        {
            PropertyConstants type5 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_5);
            if (type5 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_5, vipGDS.VIP_PRIVILEGE_NUM_5, baseValue);
            }
        }
        //特权6
        if (vipGDS.VIP_PRIVILEGE_6 > 0)
        {
            PropertyConstants type6 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_6);
            if (type6 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_6, vipGDS.VIP_PRIVILEGE_NUM_6, baseValue);
            }
        }
        //特权7
        if (vipGDS.VIP_PRIVILEGE_7 > 0)
        {
            PropertyConstants type7 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_7);
            if (type7 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_7, vipGDS.VIP_PRIVILEGE_NUM_7, baseValue);
            }
        }
        //特权8
        if (vipGDS.VIP_PRIVILEGE_8 > 0)
        {
            PropertyConstants type8 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_8);
            if (type8 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_8, vipGDS.VIP_PRIVILEGE_NUM_8, baseValue);
            }
        }
        //特权9
        if (vipGDS.VIP_PRIVILEGE_9 > 0)
        {
            PropertyConstants type9 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_9);
            if (type9 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_9, vipGDS.VIP_PRIVILEGE_NUM_9, baseValue);
            }
        }
        //特权10
        if (vipGDS.VIP_PRIVILEGE_10 > 0)
        {
            PropertyConstants type10 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_10);
            if (type10 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_10, vipGDS.VIP_PRIVILEGE_NUM_10, baseValue);
            }
        }
        //特权11
        if (vipGDS.VIP_PRIVILEGE_11 > 0)
        {
            PropertyConstants type11 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_11);
            if (type11 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_11, vipGDS.VIP_PRIVILEGE_NUM_11, baseValue);
            }
        }
        //特权12
        if (vipGDS.VIP_PRIVILEGE_12 > 0)
        {
            PropertyConstants type12 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_12);
            if (type12 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_12, vipGDS.VIP_PRIVILEGE_NUM_12, baseValue);
            }
        }
        //特权13
        if (vipGDS.VIP_PRIVILEGE_13 > 0)
        {
            PropertyConstants type13 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_13);
            if (type13 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_13, vipGDS.VIP_PRIVILEGE_NUM_13, baseValue);
            }
        }
        //特权14
        if (vipGDS.VIP_PRIVILEGE_14 > 0)
        {
            PropertyConstants type14 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_14);
            if (type14 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_14, vipGDS.VIP_PRIVILEGE_NUM_14, baseValue);
            }
        }
        //特权15
        if (vipGDS.VIP_PRIVILEGE_15 > 0)
        {
            PropertyConstants type15 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_15);
            if (type15 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_15, vipGDS.VIP_PRIVILEGE_NUM_15, baseValue);
            }
        }
        //特权16
        if (vipGDS.VIP_PRIVILEGE_16 > 0)
        {
            PropertyConstants type16 = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_16);
            if (type16 == property)
            {
                addValue += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_16, vipGDS.VIP_PRIVILEGE_NUM_16, baseValue);
            }
        }

        return addValue;
    }
}

/// <summary>
/// 哨塔
/// </summary>
public class WatcherTowerProxy : Proxy
{
    public const string NAME = "WatcherTowerProxy";


    /// <summary>
    /// The list object is created once and returned directly by WatchtowerList, so callers see
    /// every later Seed.
    /// </summary>
    List<GKView.WatchTowerVO> watchList = new List<GKView.WatchTowerVO>();

    public WatcherTowerProxy() : base(NAME, null)
    {

    }

    public override void OnRegister()
    {

    }

    public override void OnRemove()
    {

    }

    public static WatcherTowerProxy Instapnce
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as WatcherTowerProxy;
        }
    }

    //警报列表
    public List<GKView.WatchTowerVO> WatchtowerList
    {
        get
        {
            return watchList;
        }
    }

    /// <summary>
    /// 登陆时的数据
    /// </summary>
    /// <param name="watchTower"></param>
    public void Seed(GKServer.ServerResponseWatcherTowerObjVO watchTower)
    {
        // Appends one alert without clearing, so alerts seeded one at a time at login add up.
        GKView.WatchTowerVO watchVO = new GKView.WatchTowerVO();
        watchVO.Seed(watchTower);
        watchList.Add(watchVO);
    }

    //通知监听
    public void SeedWatchNotify(GKServer.ApiWatchTowerNotify watchtower_notify_attack)
    {
        // Only passes the notice to observers; the alert list is not changed.
        SendNotification(new WatchTowerNotification(watchtower_notify_attack));
    }

    public void Seed(List<GKServer.ApiMarchInfo> march_infos)
    {
        // Replaces the whole list, discarding earlier alerts, including any added one at a time.
        watchList.Clear();
        foreach (GKServer.ApiMarchInfo marchInfo in march_infos)
        {
            GKView.WatchTowerVO watchVO = new GKView.WatchTowerVO();
            watchVO.Seed(marchInfo);
            watchList.Add(watchVO);
        }
    }


    public void ShowWatchTower()
    {
        GKFrameManager.Instance.Show("water_tower_dialog", "watch_tower_list", null, "popwindow");
    }


    public int watchtowerLevel
    {
        get
        {
            // Reads the first watchtower found, so the city must have one or indexing throws.
            List<BuildingVO> towerList = CityProxy.Instance.City.FindBuildingsByType((int)BuildingType.WATCHTOWER);
            return towerList[0].level;
        }
    }

}
