/*
 * Holds the column headers and a recycled list of three-column history rows. UpdateData stores the
 * rows, then either shows the empty sprite or reactivates the list and reloads it. The list view
 * then calls GetTotal and GetItems to pull rows from the stored data.
 */
using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.I18N;
using GKServer;

public class AllianceStoreHistoryPage : MonoBehaviour {
	public UISprite empty;
	public UILabel lblTitle0;
	public UILabel lblTitle1;
	public UILabel lblTitle2;

	public GKListView listView;
	public AllianceStoreHistoryItem itemTemplate;
	private List<string[]> titles;

	public void Awake () {
		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;

        empty.gameObject.SetActive(false);
	}

	public void SetData (string title0, string title1, string title2) {
		lblTitle0.text = title0;
		lblTitle1.text = title1;
		lblTitle2.text = title2;
	}

	public void UpdateData (List<string[]> titles) {
		this.titles = titles;

		if (this.titles == null || this.titles.Count == 0) {
            empty.gameObject.SetActive(true);
            listView.gameObject.SetActive(false);
		} else {
            empty.gameObject.SetActive(false);
            listView.gameObject.SetActive(true);

			listView.ReloadData ();
		}
	}
    
	#region ListView
	private IListItem GetItems (GKListView listView, int index) {
		// Takes rows from the list view's reuse pool when possible and builds them from the
		// template only otherwise; each row array must have at least three entries.
		AllianceStoreHistoryItem item = listView.DequeueReusableItem (AllianceStoreHistoryItem.TypeName) as AllianceStoreHistoryItem;
		if (item == null) {
			item = listView.CreateNewItem (itemTemplate) as AllianceStoreHistoryItem;
		}

		var _titles = titles[index];
		item.ItemIndex = index;
		item.SetData (_titles [0], _titles [1], _titles [2]);

		return item;
	}

	private int GetTotal (GKListView listView) {
		return titles.Count;
	}
	#endregion

}
