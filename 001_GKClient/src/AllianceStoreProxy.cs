using System;
using System.Collections.Generic;
using System.Linq;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKServer;

/// <summary>
/// The alliance store: the items on the alliance's shelf (bought there with alliance funds from
/// the catalog, GDS_alliance_store, and bought off it by members with loyalty), and its history.
/// </summary>
public class AllianceStoreProxy : Proxy
{
	public const string NAME = "AllianceStoreProxy";

	/// <summary>A catalog row's title and item grid (AllianceStoreListItem, 1060 wide): four items a line.</summary>
	private const int TITLE_HEIGHT = 70, ITEM_HEIGHT = 260, ITEMS_PER_LINE = 4;

	/// <summary>
	/// The shelf as the server last sent it.
	/// </summary>
	private List<ApiShopItemVO> _shopItems = new List<ApiShopItemVO>();

	public AllianceStoreProxy()
		: base(NAME, null)
	{
	}

	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{
	}

	public static AllianceStoreProxy Instance
	{
		get
		{
			return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as AllianceStoreProxy;
		}
	}

	/// <summary>
	/// Fetches the shelf and calls back with its items grouped by catalog, those left out that
	/// have none left.
	/// </summary>
	public void GetStoreList(Action<List<AllianceStoreVO>> callBack)
	{
		NetProxy.Instance.GetAllianceStoreList(PlayerProxy.Instance.allianceID, (list) => {
			_shopItems = list ?? new List<ApiShopItemVO>();
			callBack(BuildStoreList(_shopItems, true));
		});
	}

	/// <summary>
	/// The whole catalog grouped by type, each item with the count the shelf holds of it (0 for
	/// none).
	/// </summary>
	public List<AllianceStoreVO> GetCataLogList(List<ApiShopItemVO> shopItems)
	{
		return BuildStoreList(shopItems ?? new List<ApiShopItemVO>(), false);
	}

	/// <summary>
	/// Buys one of an item: off the shelf with loyalty (type 0), or from the catalog onto the shelf
	/// with alliance funds (any other type). A shelf item with none left is not sent.
	/// </summary>
	public void BuyAllianceStoreItem(int itemId, int type, int price, int number, Action callBack)
	{
		long allianceId = PlayerProxy.Instance.allianceID;
		if (type == 0)
		{
			if (number == 0)
			{
				return;
			}
			NetProxy.Instance.BuyAllianceShopItem(allianceId, itemId, 1, price, callBack);
		}
		else
		{
			NetProxy.Instance.BuyCatalogToAllianceShop(allianceId, itemId, 1, price, callBack);
		}
	}

	/// <summary>
	/// Keeps the shelf entry the server sent after a catalog purchase, in place of the old one.
	/// </summary>
	public void SeedAllianceStoreItem(ApiShopItemVO shopItem)
	{
		if (shopItem == null)
		{
			return;
		}
		int index = _shopItems.FindIndex(i => i.item == shopItem.item);
		if (index >= 0)
		{
			_shopItems[index] = shopItem;
		}
		else
		{
			_shopItems.Add(shopItem);
		}
	}

	public void GetBuyHistory(Action<List<ApiAllianceShopBuyVO>> callBack)
	{
		NetProxy.Instance.GetAllianceStoreBuyHistoryList(PlayerProxy.Instance.allianceID, callBack);
	}

	public void GetTotalHistory(Action<List<ApiAllianceShopVO>> callBack)
	{
		NetProxy.Instance.GetAllianceStoreTotalHistoryList(PlayerProxy.Instance.allianceID, callBack);
	}

	/// <summary>
	/// Catalog items grouped by TAB in table order; onShelfOnly leaves out items whose count is 0
	/// (a count of -1 means no limit).
	/// </summary>
	private List<AllianceStoreVO> BuildStoreList(List<ApiShopItemVO> shopItems, bool onShelfOnly)
	{
		var groups = new List<AllianceStoreVO>();
		foreach (var tab in GDSManager.Instance.allianceStoreGDS.GroupBy(g => g.TAB))
		{
			var items = new List<AllianceStoreItemVO>();
			foreach (AllianceStoreGDS gds in tab)
			{
				ApiShopItemVO onShelf = shopItems.Find(i => i.item == gds.ID);
				int number = onShelf == null ? 0 : onShelf.count;
				if (onShelfOnly && number == 0)
				{
					continue;
				}
				items.Add(new AllianceStoreItemVO {
					id = gds.ID,
					Name = ItemProxy.Instance.getItemName(gds.ID),
					Ico = ItemProxy.Instance.getGdsItemVO(gds.ID).getIcoPath(),
					number = number,
					loyalty_price = gds.LOYALTY_PRICE,
					funds_price = gds.FUNDS_PRICE,
					UnlockLevel = gds.UNLOCK_LEVEL
				});
			}
			if (items.Count > 0)
			{
				groups.Add(new AllianceStoreVO {
					CatalogType = I18n.T("alliancestore.tab" + tab.Key + ".title", null),
					height = TITLE_HEIGHT + (items.Count + ITEMS_PER_LINE - 1) / ITEMS_PER_LINE * ITEM_HEIGHT,
					storeItems = items
				});
			}
		}
		return groups;
	}
}
