/*
 * Describes what a quick purchase must cover: the resources and up to two items an action needs,
 * compared against the player's current stock in PlayerProxy and ItemProxy.
 */
using GKClient;

namespace GKView
{
	public class QuickShopVO : GKViewVO
	{
		public System.Action<QuickShopVO, int> callback;
		public Worker busyWorker;
		public long needFood;
		public long needWood;
		public long needStone;
		public long needOre;
		public int itemId;
		public int itemCount;
		public int itemId2;
		public int itemCount2;

		public QuickShopVO ()
		{
		}

		/// <summary>
		/// needStore fills needStone and itemcount2 fills itemCount2.
		/// </summary>
		public QuickShopVO (Worker busyWorker, long needFood, long needWood, long needStore, long needOre, System.Action<QuickShopVO, int> callBack = null, int itemId = 0, int itemCount = 0, int itemId2 = 0, int itemcount2 = 0)
		{
			this.busyWorker = busyWorker;
			this.needFood = needFood;
			this.needWood = needWood;
			this.needStone = needStore;
			this.needOre = needOre;
			this.callback = callBack;
			this.itemId = itemId;
			this.itemCount = itemCount;
			this.itemId2 = itemId2;
			this.itemCount2 = itemcount2;
		}

		public long DiffWood {
			get {
				// Each Diff property gives the shortfall and is never negative: needing 500 wood
				// with 300 held gives 200, and with 800 held gives 0.
				long diff = needWood - PlayerProxy.Instance.Wood;
				return diff > 0 ? diff : 0; 
			}
		}

		public long DiffFood {
			get {
				long diff = needFood - PlayerProxy.Instance.Food;
				return diff > 0 ? diff : 0; 
			}
		}

		public long DiffStore {
			get {
				// This is the stone shortfall.
				long diff = needStone - PlayerProxy.Instance.Stone;
				return diff > 0 ? diff : 0; 
			}
		}

		public long DiffOre {
			get {
				long diff = needOre - PlayerProxy.Instance.Ore;
				return diff > 0 ? diff : 0; 
			}
		}

		public int DiffItemCount {
			get {
				// Items follow the same rule, subtracting the player's stock of itemId.
				int diff = itemCount - ItemProxy.Instance.getPlayerItemCount (itemId);
				return diff > 0 ? diff : 0; 
			}
		}

		public int DiffItemCount2 {
			get {
				int diff = itemCount2 - ItemProxy.Instance.getPlayerItemCount (itemId2);
				return diff > 0 ? diff : 0; 
			}
		}

		public string GetItemPath {
			get {
				// An id of 0 means no item and gives an empty path. The first item resolves its
				// icon by name, the second through its GDS item.
				if (itemId != 0) {
					string iconName = ItemProxy.Instance.getItemIconName (itemId);
					return ItemProxy.Instance.getItemIconPath (iconName);
				}
				return string.Empty;
			}
		}

		public string GetItemPath2 {
			get {
				if (itemId2 != 0) {
					return ItemProxy.Instance.getGdsItemVO (itemId2).getIcoPath ();
				}
				return string.Empty;
			}
		}
	}
}
