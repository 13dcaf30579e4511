/*
 * Grid row for gem selection: addItemIntoGrid clones the template once per gem VO, parents it into
 * the grid and indexes it by gem ID so getItem can find it later. removeGridItems, also run on
 * destroy, clears that index together with the base grid children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GKClient;

public class GemSelectGridItem : ListGridItem {
	
	public static string TypeName = "GemSelectGridItem";
	
	public override string Type { 
		get { return TypeName; }
	}
	
	public Dictionary<int, GemSelectItem> items = new Dictionary<int, GemSelectItem>();

	public override void addItemIntoGrid(List<GKClientVO> list)
	{
		int count = list.Count;
		for (int i = 0; i < count; i++)
		{
			GemSelectItem item = (GemSelectItem)GameObject.Instantiate(this.item);
			item.initUI(uigrid.transform);
			
			item.initData((EquipGemVO)list[i]);
			uigrid.AddChild(item.transform);
			// Dictionary.Add throws on a repeated gem ID, so each ID may be added only once
			// between clears.
			items.Add(item.vo.ID, item);
		}
		uigrid.Reposition();
	}

	public override void removeGridItems ()
	{
		// Index and children are cleared under the same lock that getItem takes.
		lock(items)
		{
			items.Clear();
			base.removeGridItems();
		}
	}
	
	public GemSelectItem getItem(int id)
	{
		lock(items)
		{
			if (items.ContainsKey(id))
			{
				return items[id];
			}
			return null;
		}
	}

	public void OnDestroy()
	{
		this.removeGridItems();
	}
}
