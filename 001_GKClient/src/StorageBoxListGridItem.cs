/*
 * One list row holding a UIGrid of storage-box cells. addItemIntoGrid builds a StorageBoxItem for
 * each VO in the row through ItemProxy, adds each to the grid and repositions once at the end. On
 * destroy the row removes its grid items.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using GKClient;

public class StorageBoxListGridItem : ListGridItem
{
	public static string TypeName = "StorageBoxListGridItem";

	public override string Type
	{
		get
		{
			return StorageBoxListGridItem.TypeName;
		}
	}

	public StorageBoxListGridItem()
	{
	}

	public override void addItemIntoGrid(List<GKClientVO> list)
	{
		for (int i = list.Count, j = 0; j < i; j++)
		{
			StorageBoxItem newlyInitedHero = ItemProxy.Instance.setStorageBoxItem(this.transform, this.item, list[j]);
			this.uigrid.AddChild(newlyInitedHero.transform);
		}
		this.uigrid.Reposition();
	}

	public void OnDestroy()
	{
		this.removeGridItems();
	}
}
