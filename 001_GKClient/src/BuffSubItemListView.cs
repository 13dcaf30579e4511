/*
 * Detail view for one buff mix type. It lists the BuffGDS entries the player can get or use, and
 * tracks a current and a previous item id for selection. It shows a description, a progress bar
 * for a running worker, and either a use button or a buy and use button with a gold price.
 * initData sorts and filters the entries, records them in itemDic, selects the first, reloads the
 * list and refreshes the panel; clickItem from a BuffSubItem changes the current item and calls
 * updateUI. The mediator drives the bar through setBuffInfo and hideBuffInfo, which switch between
 * the bar and the title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;

[ContentID("player_buff_sub")]
[Register(typeof(BuffSubItemListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class BuffSubItemListView : BaseListView {

	/// <summary>
	/// Maps each listed item id to its BuffGDS sub type. Only the keys are read, as the membership
	/// test behind isHasItem.
	/// </summary>
	private Dictionary<long, int> itemDic;

	public UISlider buffPercent;
	public UILabel buffTime;
	public UILabel buffDesc;
	public UILabel buffTitle;
	public GameObject lockGO;

	public UIButton use;
	public UILabel useText;
	
	public UIButton getUse;
	public UILabel getUseText;

	public GameObject gold;
	public UILabel goldNumber;

	private int mixType;
	private int currentItemID;
	/// <summary>
	/// The item id that was current before the last setItemID; selected() clears its mark.
	/// </summary>
	private int preItemID;
	private int storePrice;
	private int currCount;
    /// <summary>
    /// True only when more than three entries are listed; each BuffSubItem gets it to turn drag
    /// scrolling on or off.
    /// </summary>
    private bool isDrag = false;
	
	public BuffSubItemListView() {}
	
	public void Awake() {
        base.Awake();
		// datas and itemDic start empty, and clearData empties both again before each refill.
		datas = new List<GKClientVO>();
		itemDic = new Dictionary<long, int>();

		useText.text = I18n.T("common.use");
		getUseText.text = I18n.T("common.buyanduse");
	}

	public void initData(List<BuffGDS> itemList, int mixType) {
		initUI();
		this.mixType = mixType;
        // The list is sorted in place before filtering, so datas keeps the sorted order.
        BuffProxy.Instance.sortBuffGDSList(itemList);
		foreach(BuffGDS buffGDS in itemList) {
			if (ItemProxy.Instance.isShowGetOrUseItem(buffGDS.ID)) {
				datas.Add(buffGDS);
				itemDic.Add(buffGDS.ID, buffGDS.SUBTYPE);
			}
		}
        // With entries, the first one becomes current; four entries set isDrag to true, while
        // three leave it false. With no entries, the current id and isDrag stay as they were.
        if (datas.Count > 0) {
            BuffGDS buffGDS = (BuffGDS) datas[0];
            setItemID(buffGDS.ID);
            isDrag = datas.Count > 3;
        }
		listView.ReloadData();
		// Starts with the bar hidden and the title shown, until the mediator reports a running
		// worker.
		hideBuffSetting();
		updateUI();
	}

	public void setBuffInfo(long itemID, float percent, int lefttime) {
		if (!isHasItem(itemID)) {
			return;
		}
		// The first update for a listed item switches the panel from the title to the bar.
		if (!buffPercent.gameObject.activeSelf) {
			showBuffSetting(mixType);
		}

		buffPercent.value = percent;
		buffTime.text = Formatter.FormatTime(lefttime, false);
	}

	public void hideBuffInfo(long itemID) {
		// Does a linear search of datas; an id that is not listed leaves the bar as it is.
		foreach(GKClientVO clientVO in datas) {
			BuffGDS buffGDS = (BuffGDS) clientVO;
			if (itemID == buffGDS.ID) {
				hideBuffSetting();
				break;
			}
		}
	}

	private void hideBuffSetting() {
		buffPercent.gameObject.SetActive(false);
		buffTitle.gameObject.SetActive(true);
		lockGO.SetActive(false);
		// 打开这里，为了刷新item
		listView.gameObject.SetActive(false);
		listView.gameObject.SetActive(true);
	}

	private void showBuffSetting(int mixType) {
		buffPercent.gameObject.SetActive(true);
		buffTitle.gameObject.SetActive(false);
		lockGO.SetActive(false);
		// 打开这里，为了刷新item
		listView.gameObject.SetActive(false);
		listView.gameObject.SetActive(true);
	}

	private void setDesc() {
		// The title passes the stored mixType through getMixType once more before asking for the
		// buff description.
		buffTitle.text = BuffProxy.Instance.getBuffDesc(BuffProxy.Instance.getMixType(mixType));
		buffDesc.text = ItemProxy.Instance.getItemDesc(currentItemID);
		int itemCount = datas.Count;
		Vector3 position = buffDesc.transform.localPosition;
        // As the entry count grows, the description moves right and narrows: one entry gives x 165
        // and width 565, two give 286 and 445, and three or more give 411 and 321.
        if (1 == itemCount) {
            position.x = 165f;
            buffDesc.width = 565;
        }
        else if (2 == itemCount) {
			position.x = 286f;
			buffDesc.width = 445;
		}
        else {
			position.x = 411f;
			buffDesc.width = 321;
		}
        buffDesc.transform.localPosition = position;
	}

	//------------------ datasource methods -----------------------------
	public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index) {
		// The base supplies the cell, and initData then fills it from the entry at the same index,
		// along with the drag flag.
		BuffSubItem subItem = (BuffSubItem) base.ItemForRowAtIndexPath(listView, index);
		subItem.initData((BuffGDS) datas[index], isDrag);
		return subItem;
	}

	public bool isHasItem(long itemID) {
		return itemDic.ContainsKey(itemID);
	}

	public void setChangeItem(GKClient.ItemVO itemVO) {
		if (!isHasItem(itemVO.id)) {
			return;
		}
		// The count label is refreshed only on a visible cell; the full panel is refreshed only
		// when the changed item is the current one.
		BuffSubItem buffSubItem = getVisibleItem(itemVO.id);
		if (buffSubItem != null) {
			buffSubItem.setUse(itemVO);
		}
		if (currentItemID == itemVO.id) {
			updateUI();
		}	
	}

	//------------------ methods -----------------------------
	public void clickItem(string id) {
		// The id comes from BuffSubItem as a string and is parsed back to the item id.
		setItemID(Convert.ToInt32(id));
		updateUI();
	}

	public override void clearData() {
		base.clearData();
		itemDic.Clear();
	}

	private BuffSubItem getVisibleItem(long itemID) {
		BuffSubItem subItem = null;
		List<IListItem> buffSubItems = listView.VisibleItems;
		foreach(IListItem data in buffSubItems) {
			BuffSubItem candidate = (BuffSubItem) data;
			if (candidate.id == itemID) {
				subItem = candidate;
				break;
			}
		}
		return subItem;
	}

    public void onItemUse() {
        // The button stays disabled for the whole request for one unit; both callbacks enable it
        // again. The this != null test uses Unity's comparison, which is false once the view is
        // destroyed.
        Utils.disabledButton(use);
        ItemProxy.Instance.useItem(currentItemID, 1, null, true, delegate{
            if (this != null && use != null) {
                Utils.enabledButton(use);
            } 
        }, delegate {
            if (this != null && use != null) {
                Utils.enabledButton(use);
            } 
        });
	}
	
	public void onItemGetUse() {
        Utils.disabledButton(getUse);
        ItemProxy.Instance.getAndUseItem(currentItemID, 1, null, true, delegate{
            if (this != null && getUse != null) {
                Utils.enabledButton(getUse);
            } 
        }, delegate {
            if (this != null && getUse != null) {
                Utils.enabledButton(getUse);
            } 
        });
	}

	public void updateUI() {
		// Selection is updated before the item lookup, so the marks change even when no item is
		// found and the rest is skipped.
		selected();
		GKClient.ItemVO itemVO = BuffProxy.Instance.getItem(currentItemID);
		if (itemVO == null) {
			return;
		}
		setDesc();
		storePrice = StoreProxy.Instance.getStorePrice(currentItemID);
		// The quantity is always reset to one, so the gold shown equals the store price of a
		// single unit.
		currCount = 1;
		setGetAndUse(itemVO);
		ItemProxy.Instance.setPriceTextColor(goldNumber, currCount * storePrice);
	}

	//-------------
	private void setItemID(int id) {
		preItemID = currentItemID;
		currentItemID = id;
	}

	private void selected() {
		// With more than one entry, the previous id is cleared before the current one is marked;
		// only visible cells can change.
		if (1 == datas.Count) { // 一个item不需要选择
			return;
		}
		if (preItemID >= 0) {
			setSelcet(preItemID, false);
		}
		setSelcet(currentItemID, true);
	}

	/// <summary>
	/// Returns true when a visible cell with that id was found and updated, and false when it is
	/// scrolled out of view or absent.
	/// </summary>
	public bool setSelcet(int itemID, bool isSelcet) {
		bool result = false;
		List<IListItem> buffSubItems = listView.VisibleItems;
		foreach(IListItem data in buffSubItems) {
			BuffSubItem buffSubItem = (BuffSubItem) data;
			if (buffSubItem.id == itemID) {
				buffSubItem.setSelect(isSelcet);
				result = true;
				break;
			}
		}
		return result;
	}

	private void setGetAndUse(GKClient.ItemVO itemVO) {
		// A positive count shows only the use button; a count of zero shows buy and use along with
		// the gold price.
		if (itemVO.count > 0) {
			setGetAndUsehaveItem();
		} else {
			setGetAndUseNoItem();
		}
	}

	private void setGetAndUsehaveItem() {
		gold.SetActive(false);
		getUse.gameObject.SetActive(false);
		use.gameObject.SetActive(true);
	}

	private void setGetAndUseNoItem() {
		gold.SetActive(true);
		getUse.gameObject.SetActive(true);
		use.gameObject.SetActive(false);
	}

	private GKClient.ItemVO getItemVO(BuffGDS buffGDS) {
		return BuffProxy.Instance.getItem(buffGDS.ID);
	}
}
