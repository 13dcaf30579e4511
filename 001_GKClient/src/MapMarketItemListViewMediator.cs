/*
 * Connects the caravan goods list to the merchant data. On creation it loads the list and routes
 * row exchanges to MapMerchantProxy. Two notifications then either redraw the visible rows or ask
 * the proxy for fresh goods.
 */
using SELSAVIO.MVC;
using System.Collections.Generic;
using UnityEngine;

public class MapMarketItemListViewMediator : GKContentMediator
{
    public const string NAME = "MapMarketItemListViewMediator";

    public MapMarketItemListViewMediator(object viewComponent)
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
        MapMarketItemListView.SetData();
        // Removing before adding keeps exactly one subscription if OnCreate runs more than once
        // for the same view.
        MapMarketItemListView.ExchangeHandler -= ExchangeHandler;
        MapMarketItemListView.ExchangeHandler += ExchangeHandler;
    }

    void ExchangeHandler(MapMerchantItemVO vo, Vector3 position)
    {
        // The position is the row icon's world position, passed through unchanged.
        MapMerchantProxy.Instance.ExchangeMerchantItem(MapMerchantProxy.Instance.CurrentMerchant.obj_id, vo.id, vo.itemId, vo.itemName, vo.count, position);
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<INotification>>
        {
            { "update_merchant_items",UpdateItemList},
            { "update_merchant_data",RefreshData},
        };
    }

    void RefreshData(INotification noti)
    {
        MapMarketItemListView.RefreshItemList();
    }

    void UpdateItemList(INotification noti)
    {
        MapMarketItemListView.ReloadData();
    }

    public MapMarketItemListView MapMarketItemListView
    {
        get { return ViewComponent as MapMarketItemListView; }
    }
}
