/*
 * Lets the player choose amounts of food, wood, stone and iron to send to another player's city as
 * resource help. Each MarketViewItem asks getCapacity for the amount it may hold. getCapacity caps
 * the total caravan load, weighted per resource, at the market's trade total, stores the amount in
 * ResourceDict and shows it after trade tax. The mediator reads ResourceDict and the target_
 * properties to start the march, then calls Clear once the march callback runs.
 */
using SELSAVIO.MVC;

[ContentID("market_content")]
[Register(typeof(MarketViewMediator))]
[UnityEngine.RequireComponent(typeof(__RegisterMediator))]
public class MarketView : GKContent
{
    public UnityEngine.GameObject Stone;
    public UnityEngine.GameObject Ore;
    public UILabel lblCaravan;
    public UILabel lblRate;
    public UILabel[] lblRes;
    public UILabel lblTime;
    public UILabel lblCaravanText;
    public UILabel lblTaxRateText;
    public UILabel lblActualSendText;
    public UILabel lblRsourceBtnText;
    public UIButton btnSend;
    public MarketViewItem[] itemList;
    /// <summary>
    /// Amounts chosen before tax, keyed by resource number; Start seeds keys 1 to 4 with zero.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, long> ResourceDict = new System.Collections.Generic.Dictionary<int, long>();
    public MarketHelpInfo helpInfo;
    

    public event System.Action<int, string> OnResHelpHandler;
    protected override void Start()
    {
        foreach (MarketViewItem item in itemList)
        {
            // Items call back here with each requested amount and receive the capped amount.
            item.getCapacityFunc = getCapacity;
        }

        ResourceDict.Add(1, 0);//food
        ResourceDict.Add(2, 0);//wood
        ResourceDict.Add(3, 0);//stone
        ResourceDict.Add(4, 0);//iron
        lblRsourceBtnText.text = SELSAVIO.I18N.I18n.T("common.resourcehelp");
        UpdateUnLockAttr();
        CheckSendState();
    }

    public void initData(MarketHelpInfo data)
    {        
        window.head.lblTitle.text = SELSAVIO.I18N.I18n.T("common.resourcehelp");
        // helpInfo must be set before any amount is entered, because getCapacity and the target
        // properties read it.
        this.helpInfo = data;
        lblCaravan.text = string.Format("{0}/{1}", getCurrentTotalCaravan().FormatWithComma(), total.FormatWithComma());
        lblRate.text = formatRate(taxRate);
        lblTime.text = Formatter.FormatTime(MarchProxy.Instance.GetResourceHelpMarchTime(helpInfo.posX,helpInfo.posY));
        lblCaravanText.text = SELSAVIO.I18N.I18n.T("market.caravan") + ": ";
        lblActualSendText.text = SELSAVIO.I18N.I18n.T("market.actual.send");
        lblTaxRateText.text = SELSAVIO.I18N.I18n.T("effect.trade_tax_rate") + ": ";
        Utils.ConnectLabel(lblCaravanText, lblCaravan, 0, false, 0);
        Utils.ConnectLabel(lblTaxRateText, lblRate, 0, false, 0);

    }

    string formatRate(float taxRate)
    {
        // Below 10 the rate is scaled to a percent by hand, so 0.25 gives 25%; larger values use
        // the 00% format.
        return taxRate < 10 ? (taxRate * 100) + "%" : taxRate.ToString("00%");
    }


    long getCapacity(int type, long currentCount)
    {
        // A resource not shown for the target city's level is refused with a toast, and the method
        // returns 0 without touching ResourceDict.
        if (!CityProxy.Instance.IsResDisplay(this.helpInfo.CityLevel, (ResourceConstants)type))
        {
            ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.market.target.resource.unlock"), "ico_resourcehelp", 0);
            return 0;
        }

        //未计算前的运输数량
        int caravan_count = getCaravan(type, currentCount);
        // Load of every other resource: the current total minus this resource's previously stored
        // load.
        int current_other_capacity = getCurrentTotalCaravan() - getCaravan(type, ResourceDict[type]);

        // If the new amount would reach the trade total, it is cut to the load that is left,
        // divided by this resource's weight. For example, with a total of 1000, other resources at
        // 400 and a wood weight of 2, a request for 400 wood gives a load of 800. Since 400 + 800
        // >= 1000, the amount becomes (1000 - 400) / 2 = 300, and with a 20% tax the label then
        // shows 240.
        if (current_other_capacity + caravan_count >= total)
            currentCount = (total - current_other_capacity) / getWidget(type);

        ResourceDict[type] = currentCount;

        int count = (int)(tax_after * currentCount);
        lblRes[type - 1].text = count.FormatWithComma();
        CheckSendState();
        lblCaravan.text = string.Format("{0}/{1}", getCurrentTotalCaravan().FormatWithComma(), total.FormatWithComma());
        Utils.ConnectLabel(lblCaravanText, lblCaravan, 0, false, 0);
        return currentCount;
    }

    public void OnResourceHelp()
    {
        if (OnResHelpHandler != null)
        {
            OnResHelpHandler(this.helpInfo.PlayerID, helpInfo.name);
        }
    }

    int getCurrentTotalCaravan()
    {
        int count = 0;
        foreach (var item in ResourceDict)
        {
            count += getCaravan(item.Key, item.Value);
        }
        return count;
    }

    int getCaravan(int type, long count)
    {
        return UnityEngine.Mathf.CeilToInt((count * getWidget(type)));
    }

    /// <summary>
    /// Maps a resource number to its carrying weight from PlayerProxy; any other number weighs 1.
    /// </summary>
    public static int getWidget(int type)
    {
        if(type == (int)ResourceConstants.WOOD)
        {
            return PlayerProxy.Instance.GetResWeightByType(MapTypeConstants.WOOD);
        }else if(type == (int)ResourceConstants.GOLD)
        {
            return PlayerProxy.Instance.GetResWeightByType(MapTypeConstants.GOLD);
        }else if(type == (int)ResourceConstants.STONE)
        {
            return PlayerProxy.Instance.GetResWeightByType(MapTypeConstants.STONE);
        }else if(type == (int)ResourceConstants.ORE)
        {
            return PlayerProxy.Instance.GetResWeightByType(MapTypeConstants.ORE);
        }
        if(type == (int)ResourceConstants.FOOD)
        {
            return PlayerProxy.Instance.GetResWeightByType(MapTypeConstants.FOOD);
        }
        return 1;
    }

    int total
    {
        get
        {
            // The market's building effect is passed into the trade-total property, and the result
            // is the load limit used by getCapacity.
            int buildingeffect = (int)BuildingProxy.Instance.GetBuildingsEffects((int)BuildingConstants.MARKET, PropertyConstants.TRADE_TOTAL);
            return (int)PropertyProxy.Instance.GetProperty(PropertyConstants.TRADE_TOTAL, buildingeffect);
        }
    }

    float taxRate
    {
        get
        {
            var buildingeffect = BuildingProxy.Instance.GetBuildingsEffects((int)BuildingConstants.MARKET, PropertyConstants.TRADE_TAX_RATE);
            // The property is a percentage, so 20 becomes 0.2 and tax_after is then 0.8.
            return (PropertyProxy.Instance.GetProperty(PropertyConstants.TRADE_TAX_RATE, buildingeffect)) / 100f;
        }
    }

    float tax_after
    {
        get
        {
            return (1f - taxRate);
        }
    }

    public int tax_wood
    {
        get
        {
            // Post-tax amounts are truncated to whole units, and CheckSendState enables sending
            // only if at least one of them reaches 1.
            return (int)(ResourceDict[(int)ResourceConstants.WOOD] * tax_after);
        }
    }

    public int tax_food
    {
        get
        {
            return (int)(ResourceDict[(int)ResourceConstants.FOOD] * tax_after);
        }
    }

    public int tax_stone
    {
        get
        {
            return (int)(ResourceDict[(int)ResourceConstants.STONE] * tax_after);
        }
    }

    public int tax_ore
    {
        get
        {
            return (int)(ResourceDict[(int)ResourceConstants.ORE] * tax_after);
        }
    }
    public int target_posX
    {
        get
        {
            return this.helpInfo.posX;
        }
    }
    public int target_posY
    {
        get
        {
            return this.helpInfo.posY;
        }
    }

    public long target_cityID
    {
        get
        {
            return this.helpInfo.CityID;
        }
    }

    void CheckSendState()
    {
        if (tax_food > 0 || tax_wood > 0 || tax_stone > 0 || tax_ore > 0)
        {
            Utils.enabledButton(btnSend);
        }
        else
        {
            Utils.disabledButton(btnSend);
        }
    }

    public void Clear()
    {
        // The keys are copied first because assigning through the indexer while enumerating Keys
        // would invalidate the enumerator.
        foreach (int key in new System.Collections.Generic.List<int>(ResourceDict.Keys))
        {
            ResourceDict[key] = 0;
        }

        lblCaravan.text = string.Format("{0}/{1}", getCurrentTotalCaravan().FormatWithComma(), total.FormatWithComma());
        lblRate.text = formatRate(taxRate);
        Utils.ConnectLabel(lblCaravanText, lblCaravan, 0, false, 0);
        Utils.ConnectLabel(lblTaxRateText, lblRate, 0, false, 0);
        foreach (var item in lblRes)
        {
            item.text = "0";
        }
        foreach (var item in itemList)
        {
            item.Clear();
        }

        CheckSendState();
    }

    public void UpdateUnLockAttr()
    {
        // These rows use the one-argument IsResDisplay check, while getCapacity checks against the
        // target city's level.
        Stone.gameObject.SetActive(CityProxy.Instance.IsResDisplay(ResourceConstants.STONE));
        Ore.gameObject.SetActive(CityProxy.Instance.IsResDisplay(ResourceConstants.ORE));
    }
}

/// <summary>
/// Target of the help, passed to initData: the player, map position, city id and city level.
/// </summary>
public class MarketHelpInfo
{
    public int PlayerID;
    public string name;
    public int posX;
    public int posY;
    public long CityID;
    public int CityLevel;
}
