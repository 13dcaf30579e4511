using System.Collections.Generic;
using System.Linq;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;

/// <summary>
/// The gold store: its tabs and their entries from GDS_store, and the gold price of an item.
/// </summary>
public class StoreProxy : Proxy
{
	public const string NAME = "StoreProxy";

	private Dictionary<int, List<StoreVO>> _storeMap = new Dictionary<int, List<StoreVO>>();

	public StoreProxy()
		: base(NAME, null)
	{
	}

	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{
	}

	public static StoreProxy Instance
	{
		get
		{
			return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as StoreProxy;
		}
	}

	/// <summary>
	/// Entries of each tab, keyed by TAB and in ORDER; tab 0 is the hot-sale tab.
	/// </summary>
	public Dictionary<int, List<StoreVO>> storeMap
	{
		get { return _storeMap; }
	}

	/// <summary>
	/// Fills storeMap from the store table; a later call rebuilds it.
	/// </summary>
	public void SeedStore()
	{
		var map = new SortedDictionary<int, List<StoreVO>>();
		foreach (StoreGDS gds in GDSManager.Instance.storeGDS)
		{
			List<StoreVO> list;
			if (!map.TryGetValue(gds.TAB, out list))
			{
				list = new List<StoreVO>();
				map[gds.TAB] = list;
			}
			StoreVO vo = new StoreVO();
			vo.Seed(gds);
			list.Add(vo);
		}
		_storeMap = new Dictionary<int, List<StoreVO>>();
		foreach (var kv in map)
		{
			// OrderBy is stable: entries of equal ORDER keep the table's order.
			_storeMap[kv.Key] = kv.Value.OrderBy(vo => vo.storeGds.ORDER).ToList();
		}
	}

	/// <summary>
	/// The gold price of an item in the store; 0 for an item the store does not sell.
	/// </summary>
	public int getStorePrice(int itemId)
	{
		StoreGDS gds = GDSManager.Instance.GetStoreGDS(itemId);
		return gds == null ? 0 : gds.STORE_PRICE;
	}

	public string getTabName(int tabId)
	{
		return I18n.T("store.tab" + tabId + ".title", null);
	}
}
