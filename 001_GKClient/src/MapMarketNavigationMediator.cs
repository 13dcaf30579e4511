/*
 * Opens the caravan tab bar and reacts to changes in a caravan's status by rebuilding the dialog.
 * On creation it builds the tabs and calls Utils.setVNavigationWindowPaper on the window, which
 * MapMarketNavigation.OnDisable pairs with resumeVNavigationWindowPaper.
 */
using SELSAVIO.MVC;
using System.Collections.Generic;
using UnityEngine;

public class MapMarketNavigationMediator : GKContentMediator
{
    public const string NAME = "MapMarketNavigationMediator";

    public MapMarketNavigationMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        MapMarketNavigation.initData();
        Utils.setVNavigationWindowPaper(this.MapMarketNavigation.window);
    }


    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<INotification>>
        {
        { "update_merchant_status", UpdateMarchant},  
        };
    }

    void UpdateMarchant(INotification noti)
    {
        GKClient.MapCellVO tmp = (noti as UpdateMapNotication).mapCell;

        if (MapMerchantProxy.Instance.CurrentMerchant != null)
        {
            // Whenever a current caravan exists the dialog is hidden, and it is reopened unless
            // the caravan is CLOSE. A closed caravan therefore leaves the dialog shut, and any
            // other status rebuilds it from fresh data.
            GKFrameManager.Instance.Hide("map_market_dialog");
            if (MapMerchantProxy.Instance.CurrentMerchant.status != MapMerchantStatus.CLOSE)
            {
                GKFrameManager.Instance.Show("map_market_dialog", "map_market_content", null, "popbigtabwindow");
            }
        }
    }
    public MapMarketNavigation MapMarketNavigation
    {
        get { return ViewComponent as MapMarketNavigation; }
    }
}
