/*
 * Builds one grid of gem help entries. A GemHelpItem is created per EquipGemVO and indexed by ID
 * so getItem can find it later. It also sets a title from the first gem's class and sizes a
 * background to fit the rows. Removal and destruction clear that index along with the grid
 * children.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using GKClient;

public class GemHelpGridItem : ListGridItem
{
	public new static string TypeName = "GemHelpGridItem";
	public override string Type
    {
        get
        {
			return TypeName;
        }
    }
	public UILabel title;
	public UISprite gridBG;

	public Dictionary<int, GemHelpItem> items = new Dictionary<int, GemHelpItem>();

	/// <summary>
	/// Each item is registered by vo.ID, and Dictionary.Add throws on a duplicate ID. The title
	/// reads list[0], so the list must not be empty.
	/// </summary>
	public override void addItemIntoGrid(List<GKClientVO> list)
	{
		int len = list.Count;

		for(int i=0;i<len;i++)
		{
			GemHelpItem helpItem = (GemHelpItem)Instantiate(item);
			helpItem.initUI(uigrid.transform);
			helpItem.initData((EquipGemVO)list[i]);
			uigrid.AddChild(helpItem.transform);
			items.Add(helpItem.vo.ID, helpItem);
		}

		uigrid.Reposition();

		if(title != null)
		{
			title.text = EquipProxy.Instance.getGemClassName(((EquipGemVO)list[0]).gds);
		}

		if(gridBG != null)
		{
			// The background gets one cell height per grid line. For example, 7 entries at 4 per
			// line give 2 lines.
			int lines = Mathf.CeilToInt(len * 1.0f / uigrid.maxPerLine);
			gridBG.height = (int)(uigrid.cellHeight * lines);
		}
	}

	public override void removeGridItems()
	{
		// The index is cleared under the same lock that getItem uses, before the base class
		// removes the children.
		lock(items)
		{
			items.Clear();
			base.removeGridItems();
		}
	}

	public GemHelpItem getItem(int id)
	{
		lock(items)
		{
			if(items.ContainsKey(id))
			{
				return items[id];
			}

			return null;
		}
	}

	public void OnDestroy()
	{
		removeGridItems();
	}
}
