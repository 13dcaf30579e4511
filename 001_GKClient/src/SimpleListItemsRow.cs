/*
 * Row of several item views. Setting Data copies the given list, passes entry i to the i-th child
 * view and hides any children past the list's end, so 2 entries in a 3-view row hide the third.
 * The getter returns a copy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SimpleListItemsRow : ViewListItem {
	public List<ViewListItem> Items;
	
	public override object Data {
		get {
			return new ArrayList ((base.Data as IList));
		}
		
		set {
			IList items = new ArrayList(value as IList);
			
			base.Data = items;
			
			for (int i=0; i<Items.Count; ++i) {
				ViewListItem viewListItem = Items[i];
				if (i < items.Count) {
					viewListItem.gameObject.SetActive(true);
					viewListItem.Data = items[i];
				}
				else {
					viewListItem.gameObject.SetActive(false);
				}
			}
		}
	}
}
