/*
 * A list row that clones the item template once per VO into its grid, fills each clone in list
 * mode and keeps the clones so one can be found by id; removing or destroying the row clears that
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GKClient;

public class AllianceResearchGridItem : ListGridItem
{
	public static string TypeName = "AllianceResearchGridItem";

	private List<AllianceResearchItem> items = new List<AllianceResearchItem>();

	public AllianceResearchGridItem ()
	{
	}
	
	override public string Type {
		get {
			return TypeName;
		}
	}

	public void addItemIntoGrid(List<GKClientVO> sgList)
	{
		int length = sgList.Count;
		for (int i = 0; i < length; ++i) {
			AllianceResearchItem item = (AllianceResearchItem)UnityEngine.Object.Instantiate(this.item);
			item.initUI (this.transform);
			item.setData (this.transform, sgList [i], false);
			uigrid.AddChild (item.transform);
			items.Add(item);
		}
		uigrid.Reposition ();
		uigrid.repositionNow = true;
	}
	
	override public void removeGridItems ()
	{
		lock (items) {
			items.Clear();
			base.removeGridItems();
		}
	}
	
	public AllianceResearchItem getItem(int id) {
		lock (items) {
			// Returns the first item with this id, or null when none matches.
			return items.Find(a => a.Id == id);
		}
	}
	
	public void OnDestroy() {
		removeGridItems();
	}
}
