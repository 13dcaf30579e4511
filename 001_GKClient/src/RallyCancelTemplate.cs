using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

/// <summary>
/// Shows rally-cancelled entries as a single list with no header row; each entry is cast to
/// RallyDismissContent.
/// </summary>
public class RallyCancelTemplate : BaseMessageContentTemplate {
	public GKListView listView;
	public RallyCancelListItem itemTemplate;

	private List<MessageContentVO> contents;

	/// <summary>
	/// Registers no height delegate, so GetHeight below is never bound.
	/// </summary>
	public void Awake() {
		this.listView.itemForRowAtIndexPath = new GKListView.GetItem(this.GetItems);
		this.listView.numOfRows = new GKListView.NumOfRows(this.GetTotal);
	}

	public override void Show(MessageSummaryVO message) {	
		base.Show(message);
		
		this.SetTitle(message.summaryTitle);
		this.contents = message.contentList;
		if (this.contents != null && this.contents.Count == 0) {
		}
		
		this.listView.ReloadData();
	}

	private IListItem GetItems(GKListView listView, int index) {
		ViewListItem item = null;
		
		item = listView.DequeueReusableItem(RallyCancelListItem.TypeName) as RallyCancelListItem;
		if (item == null) {
			item = listView.CreateNewItem(this.itemTemplate) as RallyCancelListItem;
		}
		(item as RallyCancelListItem).SetData(contents[index] as RallyDismissContent);
		
		return item;
	}
	
	private int GetTotal(GKListView listView) {
		return contents == null ? 0 : contents.Count;
	}
	
	private float GetHeight(GKListView listView, int index) {
		return 196;
	}
}
