/*
 * Fills a building's cost panel: SetData shows one grid row per food, wood, stone or ore entry in
 * the cost map, with its amount and an enough/short mark, then fills up to two item slots from
 * item ids. Awake must run first, because it builds the per-resource lookups of labels, groups and
 * marks that SetData indexes. Each SetData call begins with Reset, so rows left from an earlier
 * cost are hidden first. It returns the background height for the caller's layout.
 */
using System.Collections.Generic;


using SELSAVIO;
using GKClient;
using UnityEngine;

public class BuildCost : MonoBehaviour {

	[SerializeField]
	public GameObject foodGroup;
	[SerializeField]
	public GameObject woodGroup;
	[SerializeField]
	public GameObject stoneGroup;
	[SerializeField]
	public GameObject oreGroup;
	[SerializeField]
	public GameObject item0Group;
	[SerializeField]
	public GameObject item1Group;

	public UILabel lblFood;
	public UILabel lblWood;
	public UILabel lblStone;
	public UILabel lblOre;
	public UILabel lblItem0;
	public UILabel lblItem1;

	public UISprite woodright;
	public UISprite foodright;
	public UISprite stoneright;
	public UISprite oreright;
	public UISprite itemright;
	public UISprite itemright1;

	public UISprite wood_ico;
	public UISprite food_ico;
	public UISprite stone_ico;
	public UISprite ore_ico;
	public UITexture item_ico;


	public UISprite wood_bg;
	public UISprite food_bg;
	public UISprite stone_bg;
	public UISprite ore_bg;
	public UISprite item_bg;

	public UISprite bg;
	public UISprite border;
	public int offset = 20;

	public UITexture itemico0;
	public UITexture itemico1;
	public UILabel lblItemName0;
	public UILabel lblItemName1;

	public UIGrid grid;

	/// <summary>
	/// Lookups keyed by the four resource cost keys only; item, gold and other keys have no entry,
	/// which is why SetData checks groupDic before indexing.
	/// </summary>
	private Dictionary<CostConstants, UILabel> lblDic;
	private Dictionary<CostConstants, GameObject> groupDic;
	private Dictionary<CostConstants, UISprite> groupright;
	private Dictionary<CostConstants, UISprite> icoDic;
	private Dictionary<CostConstants, UISprite> bgDic;

	public UILabel lblCosts;
	public UISprite head;

	public void Awake()
	{
		lblDic = new Dictionary<CostConstants, UILabel> { { CostConstants.COST_FOOD, lblFood}
			, { CostConstants.COST_WOOD, lblWood}
			, { CostConstants.COST_STONE, lblStone}
			, { CostConstants.COST_ORE, lblOre}
			, };

		groupDic = new Dictionary<CostConstants, GameObject> { { CostConstants.COST_FOOD, foodGroup}
			, { CostConstants.COST_WOOD, woodGroup}
			, { CostConstants.COST_STONE, stoneGroup}
			, { CostConstants.COST_ORE, oreGroup}
			, };

		groupright = new Dictionary<CostConstants, UISprite> { { CostConstants.COST_FOOD, foodright}
			, { CostConstants.COST_WOOD, woodright}
			, { CostConstants.COST_STONE, stoneright}
			, { CostConstants.COST_ORE, oreright}
			, };

		icoDic = new Dictionary<CostConstants, UISprite> { { CostConstants.COST_FOOD, food_ico}
			, { CostConstants.COST_WOOD, wood_ico}
			, { CostConstants.COST_STONE, stone_ico}
			, { CostConstants.COST_ORE, ore_ico}
			, };

		bgDic = new Dictionary<CostConstants, UISprite> { { CostConstants.COST_FOOD, food_bg}
			, { CostConstants.COST_WOOD, wood_bg}
			, { CostConstants.COST_STONE, stone_bg}
			, { CostConstants.COST_ORE, ore_bg}
			, };


		lblCosts.text = SELSAVIO.I18N.I18n.T ("common.costs");
		// The header is sized after the caption is translated, so 47 extra pixels of width and 2
		// of height pad whatever length the text takes.
		head.width = lblCosts.width + 47;
		head.height = lblCosts.height + 2;
	}

	/// <summary>
	/// Returns the panel to its empty state: both item slots hidden, the grid at its origin, and
	/// every child the grid lists deactivated; SetData then reactivates just the rows it needs.
	/// </summary>
	private void Reset()
	{
		item0Group.gameObject.SetActive (false);
		item1Group.gameObject.SetActive (false);
		grid.gameObject.transform.localPosition = new Vector3 (0, 0, 0);
		List<Transform> list = grid.GetChildList ();
		if (list != null && list.Count > 0) {
			foreach (Transform t in list) {
				t.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// isRevert swaps which cost key feeds which item slot; itemIds[0] fills the first slot and any
	/// later positive id the second.
	/// </summary>
	public int SetData(Dictionary<CostConstants, long> cost, List<int> itemIds = null, bool isRevert = false)
	{
		// A null cost leaves the panel untouched, not even Reset, and returns 0 rather than a
		// height.
		if (cost == null) {
			return 0;
		}
		bool hasItems = false;
		int length = 0;
		Reset ();
		foreach (var item in cost) {
			var pair = item;
			var key = pair.Key;
			var value = pair.Value;
			// Item costs are shown later from itemIds; here they only set the flag that allows
			// that pass.
			if (key == CostConstants.COST_ITEM || key == CostConstants.COST_ITEM_2) {
				hasItems = true;
				continue;
			}
			if (key == CostConstants.COST_GOLD) //暂不处理金条
				continue;
			// Keys outside the four resources (the time) have no row here.
			if (!groupDic.ContainsKey(key))
				continue;
			UILabel label = lblDic[key];
			GameObject group = groupDic[key];
			UISprite right = groupright[key];
			group.gameObject.SetActive(true);
			group.gameObject.transform.Reset();

			label.text = value.FormatWithComma();
			// The cost key is cast straight to ResourceConstants, so both enums must give these
			// four resources the same values.
			var isEnough = PlayerProxy.Instance.IsEnoughRes((ResourceConstants)key, value);

			// A row already under the grid is found by GameObject name and reactivated; otherwise
			// the group is added as a new grid child.
			List<Transform> list = grid.GetChildList ();
			if (list != null && list.Count > 0) {
				var t_idx = list.FindIndex(o=>{
					return o.name == group.name;
				});
				if (t_idx >= 0) {
					list[t_idx].gameObject.SetActive (true);
				} else {
					grid.AddChild (group.gameObject.transform);
				}
			} else {
				grid.AddChild (group.gameObject.transform);
			}

			// Enough stock gives the amount and mark one colour and sprite, a shortfall the other
			// pair.
			if (isEnough)
			{
				label.color = NGUIText.ParseColor("99ff99", 0);
				right.spriteName = "gou";
			}
			else
			{
				label.color = NGUIText.ParseColor("9d1e00", 0);
				right.spriteName = "cha";
			}

			right.MakePixelPerfect();

			length++;
		}
		int count = 0;
		if (hasItems && itemIds != null)
		{
			for (int i = 0; i < itemIds.Count; i++)
			{
				var itemtype = itemIds[i];
				// Ids of 0 or less leave their slot hidden and uncounted; a positive id needs its
				// matching item key in cost, since cost is indexed directly.
				if (itemtype > 0)
				{
					count++;
					long targetCost = 0;
					if (isRevert) {
						targetCost = i == 0 ? cost[CostConstants.COST_ITEM_2] : cost[CostConstants.COST_ITEM];
					}
					else {
						targetCost = i == 0 ? cost[CostConstants.COST_ITEM] : cost[CostConstants.COST_ITEM_2];
					}
					if (i == 0) {
						item0Group.gameObject.SetActive (true);
					} else {
						item1Group.gameObject.SetActive (true);
					}
					var hasEnoughItems = (ItemProxy.Instance.getPlayerItemCount(itemtype) >= targetCost);
					var vo = ItemProxy.Instance.getGdsItemVO(itemtype);
					ItemProxy.Instance.loadItemIconTexture2D(vo.getIcoPath() + "_s", (Texture2D receive) => {
						if (i == 0)
						{
							itemico0.mainTexture = receive;
						}
						else
						{
							itemico1.mainTexture = receive;
						}
					}, null);
					if (i == 0)
					{
						// Shows owned over needed, e.g. 3 owned of 5 needed gives "3/5" in the
						// short colour.
						lblItem0.text = string.Format("{0}/{1}", ItemProxy.Instance.getPlayerItemCount(itemtype), targetCost);
						lblItemName0.text = vo.name;
						if (hasEnoughItems)
						{
							lblItem0.color = NGUIText.ParseColor("99ff99", 0);
							lblItemName0.color = NGUIText.ParseColor("99ff99", 0);
							itemright.spriteName = "gou";
						}
						else
						{
							lblItem0.color = NGUIText.ParseColor("9d1e00", 0);
							lblItemName0.color = NGUIText.ParseColor("9d1e00", 0);
							itemright.spriteName = "cha";
						}
						itemright.MakePixelPerfect();
					}
					else
					{
						lblItem1.text = string.Format("{0}/{1}", ItemProxy.Instance.getPlayerItemCount(itemtype), targetCost);
						lblItemName1.text = vo.name;
						if (hasEnoughItems)
						{
							lblItem1.color = NGUIText.ParseColor("99ff99", 0);
							lblItemName1.color = NGUIText.ParseColor("99ff99", 0);
							itemright1.spriteName = "gou";
						}
						else
						{
							lblItem1.color = NGUIText.ParseColor("9d1e00", 0);
							lblItemName1.color = NGUIText.ParseColor("9d1e00", 0);
							itemright1.spriteName = "cha";
						}
						itemright1.MakePixelPerfect();
					}
				}

			}
			// The grid moves down 35 for one item slot and 85 for two, leaving room above the
			// resource rows.
			if (count == 1) {
				grid.gameObject.transform.localPosition = new Vector3 (0, -35, 0);
			}
			if (count == 2) {
				grid.gameObject.transform.localPosition = new Vector3 (0, -85, 0);
			}
		}

		if (length > 0)
		{
			// Height is a base plus 50 per grid child, with base 110 for two item slots and 60
			// otherwise, so two resources and no items give 60 + 2*50 = 160; with no resource row
			// it is a fixed 90.
			int baseValue = count == 2 ? 110 : 60;
			bg.height = baseValue + grid.GetChildList().Count * 50;
			border.height = baseValue + grid.GetChildList().Count * 50;
		}
		else
		{
			bg.height = 90;
			border.height = 90;
		}

		grid.Reposition ();

		return bg.height;
	}

	/// <summary>
	/// 进行布局
	/// </summary>
	/// <param name="label"></param>
	/// <param name="ico"></param>
	/// <param name="resIco"></param>
	/// <param name="bg"></param>
	/// <param name="offset"></param>
	private void Layout(UILabel label, UISprite ico, UISprite resIco, UISprite bg, int offset = 10)
	{
		// Centres are spaced by half the two widths plus offset: icon 30, label 60, mark 20 and
		// offset 10 put the label 55 right of the icon and make the background 30+60+20+20+5 = 135
		// wide.
		var icoPos = ico.transform.localPosition;
		var labelPos = label.transform.localPosition;
		var resIcoPos = resIco.transform.localPosition;
		var lWidth = label.width;

		label.transform.localPosition = new Vector3(icoPos.x + offset + (ico.width + lWidth) * 0.5f, labelPos.y, labelPos.z);
		resIco.transform.localPosition = new Vector3(label.transform.localPosition.x + offset + (label.width + resIco.width) * 0.5f, resIcoPos.y, resIcoPos.z);
		bg.width = ico.width + label.width + resIco.width + offset * 2 + 5;
	}
}
