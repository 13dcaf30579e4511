/*
 * Quick-use window that lists items the player can use, or buy and use, beside a progress bar for
 * stamina or activity points. SetUI takes the item list, reloads the list view and selects the
 * first entry. Based on that first item's type, it also starts a once-per-second refresh of the
 * bar. clickItem tracks the selection in preItemID and switches between the Use and Buy and Use
 * buttons by owned count. Use and GetAndUse act on preItemID, and ChangePlayerItem keeps the list
 * in step when item counts change.
 */
using System.Collections.Generic;
using UnityEngine;
using GKClient;

[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(FastUseItemWindowMediator))]
[ContentID("fast_use_item_window")]
public class FastUseItemWindow : GKContent
{
	public UILabel lblProgress;
	public UISprite ico;                    //进度条图标
	public UIProgressBar slider;            //进度条
	public UISprite slider_fore;            //进度条活动区域
	public GKListView listView;
	public GetAndUseItem itemTemplate;
	public UILabel lblDecs;
	public UIButton use;
	public UILabel lbblUse;
	public UIButton getUse;
	public UILabel lblgetUse;
	public UILabel lblGold;
	public List<GKClient.ItemVO> itemList;
	/// <summary>
	/// -1 means nothing is selected yet, so the first clickItem never takes the same-item early
	/// return.
	/// </summary>
	private int preItemID = -1;  	//上一次选择的物品ID

	void Awake()
	{
		lbblUse.text = SELSAVIO.I18N.I18n.T("common.use");
		lblgetUse.text = SELSAVIO.I18N.I18n.T("common.buyanduse");
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = GetTotalNum;
	}

	/// <summary>
	/// Reuses a recycled row when the list view has one, otherwise clones itemTemplate; either way
	/// the row is re-initialised for the item at index.
	/// </summary>
	IListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		GetAndUseItem item = listView.DequeueReusableItem(GetAndUseItem.TypeName) as GetAndUseItem;
		if (item == null)
			item = listView.CreateNewItem(itemTemplate) as GetAndUseItem;
		item.initUI();
		item.initData(itemList[index],true);
		return item;
	}

	int GetTotalNum(GKListView listView)
	{
		return itemList.Count;
	}

	/// <summary>
	/// Sets the user interface.
	/// </summary>
	public void SetUI(List<ItemVO> list)
	{
		itemList = list;
		listView.ReloadData();
		// list must be non-empty: its first item is selected here and also decides the bar type.
		clickItem((list[0].id).ToString());

		if (isStamia())
		{
			slider_fore.spriteName = "lvtiao";
			slider.value = PlayerProxy.Instance.CurrentStamina * 1f / PlayerProxy.Instance.TotalStamina;
			ico.spriteName = "ico_stamina";
			lblProgress.color = ColorConstants.COST_GREEN_COLOR_TINT;
			// Runs every second from now on. SetStamina raises stamina_full on each tick while the
			// remaining time is 0 or less, and the mediator hides the window on that notification.
			InvokeRepeating("SetStamina", 0, 1);
		}
		else if (isAction())
		{
			slider_fore.spriteName = "huangse";
			lblProgress.color = new Color(252/255f, 1f, 204/255f);
			ico.spriteName = "ico_action";
			InvokeRepeating("SetAction", 0, 1);
		}
	}

	public void clickItem(string id)
	{
		// Looks up the player's own copy first, then the static item data; if neither exists
		// nothing changes.
		int itemID = int.Parse(id);
		ItemVO itemVO = ItemProxy.Instance.getPlayerItemVO(itemID);
		if (itemVO == null)
		{
			itemVO = ItemProxy.Instance.getGdsItemVO(itemID);
			if (itemVO == null)
			{
				return;
			}
		}
		lblDecs.text = itemVO.desc;
		// The description is refreshed even on a repeat click, but selection, price and buttons
		// are only updated for a new item.
		if (preItemID == itemID)
			return;
		setSelcet(preItemID, false);
		preItemID = itemID;
		setSelcet(itemID, true);

		//价格
		int price = StoreProxy.Instance.getStorePrice(itemID);
		ItemProxy.Instance.setPriceTextColor(lblGold, price);

		// A count above zero shows Use; otherwise Buy and Use is shown, priced by the store.
		if (itemVO.count > 0)     //玩家拥有该物品，使用按钮
		{
			use.gameObject.SetActive(true);
			getUse.gameObject.SetActive(false);
		}
		else                    //玩家没有该物品，购买并使用按钮
		{
			use.gameObject.SetActive(false);
			getUse.gameObject.SetActive(true);
		}
	}

	void SetStamina()
	{
		lblProgress.text = string.Format("{0}/{1}  {2}", PlayerProxy.Instance.CurrentStamina.FormatWithComma()
		                                 , PlayerProxy.Instance.TotalStamina.FormatWithComma(), Formatter.FormatTime(PlayerProxy.Instance.StaminaLeftTime, false));
		slider.value = PlayerProxy.Instance.CurrentStamina * 1f / PlayerProxy.Instance.TotalStamina;

		if (PlayerProxy.Instance.StaminaLeftTime <= 0)
		{
			SELSAVIO.MVC.Facade.Instance.SendNotification(new DefaultNotication("stamina_full"));
		}
	}

	void SetAction()
	{
		int action = PlayerProxy.Instance.CurrentAction;
		int mAction = PlayerProxy.Instance.TotalAction;
		int actionLeftTime = PlayerProxy.Instance.ActionLeftTime;
		lblProgress.text = string.Format("{0}/{1}  {2}",
            action.FormatWithComma(),mAction.FormatWithComma(), actionLeftTime > 0 ? Formatter.FormatTime(actionLeftTime, false) : string.Empty);
		// Clamped so an over-full pool still just fills the bar: 120 of 100 gives 1 rather than
		// 1.2.
		slider.value = Mathf.Min(1f, (float)action / (float)mAction);
	}
	
	//选中或不选中物品列表Item
	public void setSelcet(int itemID, bool isSelcet)
	{
		// Only rows currently on screen are scanned, and the loop stops at the first row with a
		// matching ID.
		List<IListItem> list  = listView.VisibleItems;
		foreach( GetAndUseItem item in list)
		{
			if (item.ID == itemID)
			{
				item.setSelect(isSelcet);
				break;
			}
		}
	}
	
	public ItemVO getItem(int id)
	{
		foreach(ItemVO vo in itemList)
		{
			if (vo.id == id)
			{
				return vo;
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// 点击使用
	/// </summary>
	public void Use()
	{
		// The button stays disabled until either callback runs. The callbacks re-enable it only if
		// this window and the button object still exist, since Unity's boolean test on a destroyed
		// object is false.
		Utils.disabledButton(use);
		ItemProxy.Instance.useItem(preItemID, 1, null, true,
		                           () => { if (this && this.use.gameObject) Utils.enabledButton(this.use); },
		                           () => { if (this && this.use.gameObject) Utils.enabledButton(this.use); }
		                           );
		setWindowHide();
	}
	
	/// <summary>
	/// 点击购买并使用
	/// </summary>
	public void GetAndUse()
	{
		// Disables and re-enables the Buy and Use button; the callbacks check the window still
		// exists.
		Utils.disabledButton(getUse);
		ItemProxy.Instance.getAndUseItem(preItemID, 1, null, true,
		                                 () => { if (this && this.getUse.gameObject) Utils.enabledButton(this.getUse); },
		                                 () => { if (this && this.getUse.gameObject) Utils.enabledButton(this.getUse); }
		                                 );
		setWindowHide();
	}
	
	void setWindowHide()
	{

	}

	bool isStamia()
	{
		// Only the first item's type is checked, so a mixed list takes the bar of its first entry.
		int type = ItemProxy.Instance.getItemGDSType(itemList[0].id);
		return type == (int)ItemTypeConstants.STAMINA;                         //体力
	}

	bool isAction()
	{
		int type = ItemProxy.Instance.getItemGDSType(itemList[0].id);
		return type == (int)ItemTypeConstants.AG_ADD;                  //活动点
	}

	public void resetSelection()
	{
		if ( itemList.Count > 0)
		{
			ItemVO item = itemList[0];
			clickItem(item.id.ToString());
		}
	}

	public void ChangePlayerItem(int id, int count)
	{
		// Changes to items not in this list are ignored.
		if (itemList.Find(f => f.id == id) == null)
			return;
		// If the item should no longer be offered, it is removed. An empty list closes the window;
		// otherwise the list reloads and selection returns to the first item. The loop breaks
		// right after Remove, so it never continues over the changed list.
		if (!ItemProxy.Instance.isShowGetOrUseItem(id))
		{
			foreach(ItemVO vo in itemList)
			{
				if (vo.id == id)
				{
					itemList.Remove(vo);
					if (itemList.Count > 0)
					{
						listView.ReloadData();
						listView.ResetPosition();
						resetSelection();
					}
					else
					{
						QuickWindow.instance.Hide();
					}
					break;
				}
			}
		}
		else
		{
			ItemVO getItem = this.getItem(id);
			if (getItem == null)
			{
				if (ItemProxy.Instance.isShowGetOrUseItem(id))
				{
					itemList.Add(ItemProxy.Instance.getGdsItemVO(id));
					listView.ReloadData();
					listView.ResetPosition();
					resetSelection();
				}
			}
			else
			{
				// Otherwise the matching visible row is refreshed from the stored entry.
				List<IListItem> list  = listView.VisibleItems;
				foreach(IListItem li in list)
				{
					GetAndUseItem Githem = (GetAndUseItem)li;
					if (Githem.ID == id)
					{
						Githem.initData(getItem, true);
						if (preItemID == id)
						{
							ItemVO itemVO = ItemProxy.Instance.getPlayerItemVO(preItemID);
							if (itemVO == null)
							{
								itemVO = ItemProxy.Instance.getGdsItemVO(preItemID);
								if (itemVO == null)
									break;
							}
							// Clearing preItemID stops clickItem's same-item early return, so
							// buttons and price are redone for the new count.
							preItemID = -1;
							clickItem(id.ToString());
						}
						break;
					}
				}
			}
		}
	}
}
