/*
 * Runs the elite merchant tab inside the city market. SetData gathers the current merchant's items
 * of this view's type, skipping items with no costs, and fills a reusable-row list. It starts two
 * repeating timers: a per-second countdown and progress update, and a server refresh of the item
 * list every 10 s. initUI switches to the empty state. Row exchange taps are forwarded through
 * ExchangeHandler, which the mediator subscribes to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[RequireComponent (typeof(__RegisterMediator))]
[ContentID("city_black_market_content")]
[Register (typeof(CityBlackMarketMediator))]
public class CityBlackMarket : GKContent{

  	public Action<MapMerchantItemVO, Vector3> ExchangeHandler;

	public int type;
	public int tab;

    public UISlider slider;
	public UILabel lblBusinessTime;
	public UILabel lblMarketDesc;

	public GKListView listView;
	public CityBlackMarketItem itemTemplate;

	public GameObject empty;
	public UILabel lblEmpty;

	public GameObject indicator;

	private MapMerchantVO merchantVO;

	private List<MapMerchantItemVO> items;

    public void Awake() {

		// The list pulls rows and the row count through these callbacks, so items must be filled
		// before ReloadData.
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = GetTotal;

		lblMarketDesc.text = I18n.T ("common.eliteshop.shopdesc");
		lblEmpty.text = I18n.T ("alert.notice.eliteshop.none");

		items = new List<MapMerchantItemVO>();
    }

	public void initUI(bool showEmptyText = false){
		
		// This is the empty state: the empty panel is shown and the progress slider hidden. The
		// "none" text appears only when asked, for example on failure or close.
		empty.gameObject.SetActive (true);
		slider.gameObject.SetActive (false);

		lblEmpty.gameObject.SetActive (showEmptyText);

		if (items.Count > 0) {
			items.Clear();
			listView.ReloadData();
		}
	}

	public void SetData(){

		empty.gameObject.SetActive (false);
		slider.gameObject.SetActive (true);

		merchantVO = MapMerchantProxy.Instance.CurrentMerchant;

		if (items.Count > 0) {
			items.Clear ();
		}

		var dic = MapMerchantProxy.Instance.CurrentMerchant.GetItemTabsByType (type);
		if (dic != null) {
			foreach (var key in dic.Keys) {
				// Negative tab keys and empty tabs are skipped. Each remaining item is kept only
				// if it has at least one cost, because the row reads buyItems[0].
				if (key < 0 || MapMerchantProxy.Instance.CurrentMerchant.GetItemsByTypeAndTab (type, key).Count == 0) {
					continue;
				}
				var list = MapMerchantProxy.Instance.CurrentMerchant.GetItemsByTypeAndTab(type, key);
				if (list.Count == 0) {
					continue;
				}
				foreach (var vo in list) {
					if (vo.buyItems.Count > 0) {
						items.Add (vo);
					}
				}
			}
		}

		// These guards stop a second SetData call from stacking duplicate repeating timers.
		// OnDestroy cancels both timers.
		if (!IsInvoking ("UpdateTime")) {
			this.InvokeRepeating ("UpdateTime", 0f, 1f);
		}

		listView.ResetPosition();
		listView.ReloadData ();

		if (!IsInvoking ("RefreshItemList")) {
			this.InvokeRepeating ("RefreshItemList", 0f, 10f);
		}
	}

	public void RefreshItemList(){
		MapMerchantProxy.Instance.RefreshMerchantItemList (() => {
			if (this != null && listView != null) {
				ReloadData ();
			}
		});
	}

	private void OnDestroy()
	{
		this.CancelInvoke ();
	}

    private void UpdateTime()
    {
		// A negative time left or a closed merchant leaves the labels untouched. Closing also
		// switches to the empty state with text. The timer keeps running either way.
		if (merchantVO.LeftTime < 0 || merchantVO.status == MapMerchantStatus.CLOSE) {
			if (merchantVO.status == MapMerchantStatus.CLOSE) {
				initUI (true);
			}
			return;
		}

		slider.value = merchantVO.progress;

		Dictionary<string,object> dic = new Dictionary<string, object>();
		dic ["time"] = Formatter.FormatTime(merchantVO.LeftTime, false);

		if (merchantVO.status == MapMerchantStatus.OPEN) {
			lblBusinessTime.text = I18n.T ("common.merchant.open", dic);
		}
		if (merchantVO.status == MapMerchantStatus.START) {
			lblBusinessTime.text = I18n.T ("common.merchant.close", dic);
		}
		if (merchantVO.status == MapMerchantStatus.CLOSE) {
			lblBusinessTime.text = I18n.T ("common.merchant.move", dic);
		}
    }

	private IListItem ItemForRowAtIndexPath(GKListView listView, int index){


		// The click handler is attached only when a row is first created, so reused rows do not
		// gain a duplicate subscription.
		CityBlackMarketItem i = listView.DequeueReusableItem(CityBlackMarketItem.TypeName) as CityBlackMarketItem;
		if (i == null) {
			i = listView.CreateNewItem(itemTemplate) as CityBlackMarketItem;
			i.clickHandler += ClickHandler;
        }

		i.SetData(items[index], index);
		return i;
    }

	private int GetTotal(GKListView listView){
		return items.Count;
	}

    private void ClickHandler(MapMerchantItemVO vo, Vector3 position)
	{	
		if (ExchangeHandler != null) {
			ExchangeHandler (vo, position);
		}
    }

	/// <summary>
	/// Only visible rows are redrawn, in place, from items at their current indexes. The row count
	/// is not changed, so items must still cover those indexes.
	/// </summary>
	public void ReloadData()
	{
		var items = listView.VisibleItems;
		foreach(IListItem item in items){
			(item as CityBlackMarketItem).SetData(this.items[item.ItemIndex], item.ItemIndex);
		}
	}


}
