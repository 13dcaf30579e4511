/*
 * One catalog section of the store list: a title and a grid of item cells. SetData hides every
 * pooled cell, then reuses or instantiates one cell per store item. For each cell it rewires the
 * click to forward to OnClickItemHandler, fills the cell and repositions the grid. Finally it
 * sizes the row widget to 1060 wide by the section's height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.I18N;

public class AllianceStoreListItem : ViewListItem {
	public static string TypeName = "AllianceStoreListItem";

	public Action<AllianceStoreItemVO> OnClickItemHandler;

	public UILabel lblTitle;
	public UIGrid content;
	public AllianceStoreGridItem itemTemplate;
	private AllianceStoreVO vo;
	private List<AllianceStoreGridItem> itemList = new List<AllianceStoreGridItem> ();

	public override string Type {
		get {
			return AllianceStoreListItem.TypeName;
		}
	}
    
	public void SetData (AllianceStoreVO vo, int type) {
		this.vo = vo;

		lblTitle.text = this.vo.CatalogType;

		// Cells beyond the current item count stay inactive, so a section with fewer items than
		// before shows only its own.
		foreach (var item in itemList) {
			item.gameObject.SetActive (false);
		}

		content.Reposition ();

		if (vo.storeItems != null && vo.storeItems.Count > 0) {
			for (int i = 0; i < vo.storeItems.Count; i++) {
				AllianceStoreGridItem item = null;
				if (i < itemList.Count) {
					item = itemList [i];
				} else {
					item = UnityEngine.Object.Instantiate (itemTemplate);
					itemList.Add (item);
				}
				// Removing the handler before adding it keeps exactly one subscription when a
				// pooled cell is reused.
				item.OnClickItemHandler -= OnClickItem;
				item.OnClickItemHandler += OnClickItem;
                item.gameObject.SetActive (true);
				item.SetData (vo.storeItems[i], type);
				content.AddChild (item.transform);

				item.transform.localScale = Vector3.one;
			}

			content.Reposition ();
		}

		var widget = this.GetComponent<UIWidget> ();
		widget.width = 1060;
		widget.height = vo.height;
	}

	private void OnClickItem (AllianceStoreItemVO vo) {
		if (OnClickItemHandler != null) {
			OnClickItemHandler (vo);
		}
	}
}
