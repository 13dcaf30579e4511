/*
 * Connects the elite merchant view to the merchant proxy. On creation it shows the empty state and
 * requests the city's merchant item list under a masked indicator. Success fills the view and
 * subscribes the exchange handler. Failure shows the empty text. Two notifications refresh the
 * view: one redraws the visible rows, the other re-requests the list from the server.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO.I18N;

public class CityBlackMarketMediator : GKContentMediator
{
    public const string NAME = "CityBlackMarketMediator";

    public CityBlackMarketMediator(object viewComponent) : base(NAME, viewComponent)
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

    protected override void OnCreate (System.Object data)
    {
		View.initUI ();

		MapMerchantProxy.Instance.GetMerchantItemListInCity (false, () => {
			if (View != null) {
				View.SetData();
				// The handler is removed before being added, so repeated successes leave exactly
				// one subscription.
				View.ExchangeHandler -= ExchangeHandler;
				View.ExchangeHandler += ExchangeHandler;
			}
		}, () => {
			if(View != null){
				View.initUI(true);
			}
		}, new NetIndicatorVO() {
			Mask = true,
			trigger = View.indicator ,
			POS = INDICATOR_POS.CUSTOM
		});
    }

	private void ExchangeHandler(MapMerchantItemVO vo, UnityEngine.Vector3 position)
    {
		// Exchanges always target the current merchant's obj_id, not a merchant stored with the
		// row.
		MapMerchantProxy.Instance.ExchangeMerchantItem(MapMerchantProxy.Instance.CurrentMerchant.obj_id, 
			vo.id, vo.itemId, vo.itemName, vo.count, position);
    } 

    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {

        var interests = new Dictionary<string, Action<INotification>>
        {
			{"update_merchant_items", UpdateItemList},
            {"update_merchant_data", RefreshData}
        };
        return interests;
    }

    private void RefreshData(INotification noti) {
        // Notifications can arrive after the view is gone, so each handler checks for a null view
        // first.
        if (View == null) return;
        View.RefreshItemList();
    }

	private void UpdateItemList(INotification noti)
	{
		if (View == null) return;
		View.ReloadData();
	}

	public CityBlackMarket View
	{
		get { return (ViewComponent as CityBlackMarket); }
	}
}
