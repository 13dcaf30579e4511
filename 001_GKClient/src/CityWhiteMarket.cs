/*
 * Shows eight market slots filled from a peddler-items response, a countdown to the next automatic
 * refresh and a paid early-refresh button. initUI must run before SetData, since it creates the
 * slots that SetData writes into. The latest response is kept in vo. UpdateTime reads it each
 * second, and RefreshPeddlerItemList patches it when a refresh or a purchase returns a new shop.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using GKServer;

[SELSAVIO.MVC.Register(typeof(CityWhiteMarketMediator))]
[ContentID("city_white_market_content")]
[RequireComponent(typeof(__RegisterMediator))]
public class CityWhiteMarket : GKContent {
	public int type;
	public int tab;
	public UILabel lblBusinessTime;
	public UILabel lblRefresh;
	public UILabel lblRefreshGold;
	
    public GKListView listView;
    public UIGrid grid;
    public CityWhiteMarketItem itemTemplate;
	public GameObject empty;
	private CityWhiteMarketItem[] itmes;
	
	private GetPeddlerItemsVO vo;
	
	private UIButton refreshButton;
	
	public GameObject	indicator;
	
	public void Awake() {
		lblRefresh.text = I18n.T("common.refresh_now");
		refreshButton = lblRefresh.transform.parent.GetComponent<UIButton>();
	}
	
    public void initUI() {
		lblRefresh.transform.parent.gameObject.SetActive(false);
		if(itmes == null){
			// Slots are built only on the first call, so later calls reuse the same eight clones
			// under the grid.
			const int MAX_PAGE_COUNT = 8;
			itmes = new CityWhiteMarketItem[MAX_PAGE_COUNT];
			for(int i=0; i<MAX_PAGE_COUNT; i++){
		        itmes[i] = Instantiate(itemTemplate);
		        itmes[i].gameObject.name = i.ToString();
		        itmes[i].transform.parent = grid.transform;
		        itmes[i].transform.Reset();
			}
	        grid.repositionNow = true;
		}
		grid.gameObject.SetActive(false);
		empty.SetActive(true);
    }
	
	public void SetData(GetPeddlerItemsVO vo, bool isChangeVO = true){
		if (vo == null) {
			return;
		}
		
		empty.SetActive(false);
		lblRefresh.transform.parent.gameObject.SetActive(true);
		itmes[0].transform.parent.gameObject.SetActive(true);
		
		if (isChangeVO) {
			this.vo = vo;	
		}
		
		// The cost of the next paid refresh grows by 25 per refresh already paid: a count of 2
		// shows (2+1)*25 = 75.
		lblRefreshGold.text = ((vo.time_limit_shop.gold_refresh_count + 1) * 25).FormatWithComma();
		
		List<PeddlerItem> items = vo.time_limit_shop.item_list;
		// Each slot takes the list entry at its own index, so item_list needs at least eight
		// entries.
		for(int i=0; i<itmes.Length; i++){
			itmes[i].SetData(items[i]);
		}
		
		// The check keeps repeated SetData calls from stacking several once-per-second timers.
		if(!IsInvoking("UpdateTime")) {
			InvokeRepeating("UpdateTime", 0, 1);
		}
    }
	
	public void RefreshItemList() {
		NetProxy.Instance.GetPeddlerItems(delegate(GetPeddlerItemsVO receive){
			SetData(receive);
		}, null, null);
	}
	
	public void OnClickRefreshButton() {
		Utils.disabledButton(refreshButton);
		
		playAnimation();
		NetProxy.Instance.RefreshPeddlerItems( delegate (RefreshPeddlerItemsVO receive) {
			// 避免添加延迟调用后view被删除的情况
			if (refreshButton == null) {
				return;
			}
			
			RefreshPeddlerItemList(receive.time_limit_shop);
			Utils.enabledButton(refreshButton);
			
			stopAnimation();
		}, delegate {
			if (refreshButton == null) {
				return;
			}
			Utils.enabledButton(refreshButton);
			
			stopAnimation();
		});
	}
	
	void OnDestroy() {
		// Stops the countdown timer and any pending RefreshItemList call, both of which were
		// started by name.
		CancelInvoke();
	}
	
	void UpdateTime() {
        int time = System.Math.Max(vo.time_limit_shop.next_refresh_time - Settings.ServerTime, 0);
        lblBusinessTime.text = I18n.T("common.system.refresh") + " " + Formatter.FormatTime(time, false);

        // Once the time is up, the whole list is fetched again after a 1.5 second delay.
        if (time < 1) {
            Invoke("RefreshItemList", 1.5f);
        }
    }
	
	public void RefreshPeddlerItemList(TimeLimitShop time_limit_shop) {
		// Only the shop part is replaced, and SetData is told not to swap vo because it is already
		// this object.
		vo.time_limit_shop = time_limit_shop;
		
		SetData(vo, false);
	}
	
	private void playAnimation() {
		foreach(CityWhiteMarketItem tempItem in itmes){
			tempItem.playAnimation();
		}
	}
	
	private void stopAnimation() {
		foreach(CityWhiteMarketItem tempItem in itmes){
			tempItem.stopAnimation();
		}
	}
}
