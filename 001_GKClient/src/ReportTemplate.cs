/*
 * Shows a report summary as a header row followed by one row per ReportContent. Row 0 is a
 * MessageHeadItem bound to the first entry. Later rows use NoMonsterListItem when
 * hasCampsiteDisappear is set, and ReportListItem otherwise. ReportListItem rows report height
 * changes through ChangeHeight, which stores one shared height for all such rows and reloads the
 * list.
 */
using GKClient;
using System.Collections.Generic;
using GKClient;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class ReportTemplate : BaseMessageContentTemplate {
	/// <summary>
	/// Height used for report rows until a row reports its own through ChangeHeight.
	/// </summary>
	public const int ITEM_DEFAULT_HEIGHT = 800;
	
	public GKListView listView;
	public MessageHeadItem headItemTemplate;
	public ReportListItem itemTemplate;
	public NoMonsterListItem noMonsterTemplate;

	private List<MessageContentVO> reportList;
	public ThroneKingBuff throneBuff;

	int itemHeight = ITEM_DEFAULT_HEIGHT;

	public void Awake() {
		this.listView.itemForRowAtIndexPath = new GKListView.GetItem(this.GetItems);
		this.listView.numOfRows = new GKListView.NumOfRows(this.GetTotal);
		this.listView.heightForRowAtIndexPath = new GKListView.ItemHeight(this.GetHeight);
	}

	public override void Show(MessageSummaryVO message) {	
		base.Show(message);

		this.SetTitle(message.title);
		this.reportList = message.contentList;
		if (this.reportList != null && this.reportList.Count == 0) {

		}
		
		this.listView.ReloadData();
	}

	private IListItem GetItems(GKListView listView, int index) {
		ViewListItem item = null;
		
		// Row 0 is the header, and entries are shifted by one, so row n shows reportList[n - 1].
		if (index == 0) {
			item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
			if (item == null) {
				item = listView.CreateNewItem(this.headItemTemplate) as MessageHeadItem;
			}
			
			(item as MessageHeadItem).SetData(message.headbg, reportList != null && reportList.Count > 0 ? reportList[0] : null);
		} else {
			ReportContent content = reportList[index - 1] as ReportContent;

			if (content.hasCampsiteDisappear) {
				item = listView.DequeueReusableItem (NoMonsterListItem.TypeName) as NoMonsterListItem;
				if (item == null) {
					item = listView.CreateNewItem (this.noMonsterTemplate) as NoMonsterListItem;
				}
				(item as NoMonsterListItem).SetData (content);
			} else {
				// The height handler is subscribed only when a row is created, so a reused row
				// doesn't add it again.
				item = listView.DequeueReusableItem(ReportListItem.TypeName) as ReportListItem;
				if (item == null) {
					item = listView.CreateNewItem(this.itemTemplate) as ReportListItem;
					(item as ReportListItem).OnHeightChange += ChangeHeight;
				}
				// A row is set again only when it showed another entry, so details opened on this
				// one stay open through the reload that their height change asks for.
				if (item.Data != content) {
					item.Data = content;
					(item as ReportListItem).SetData(content, content.isAttacker, content.GetPvPReportType());
				}
			}
		}
		
		return item;
	}

	void ChangeHeight(int height)
	{
		// The last reported height applies to every report row, not only the one that changed.
		itemHeight = height;
		listView.ReloadData ();
	}
	
	private int GetTotal(GKListView listView) {
		// There is always at least one row, the header, even when the list is null.
		return reportList == null ? 1: reportList.Count + 1;
	}
	
	private float GetHeight(GKListView listView, int index) {
		if (index == 0) {
			return MessageHeadItem.height;
		}
	
		ReportContent reportcontent = reportList[index - 1] as ReportContent;
		PvPReportTypeConstants type = reportcontent.GetPvPReportType();
		// Protection-failed reports use a fixed 300. Other report rows use the shared height plus
		// 23, which is 800 + 23 = 823 by default.
		if (type == PvPReportTypeConstants.PROTECTION_FAILED) {		 	
			return 300;
		}
		
		return itemHeight + 23;
	}

	public void ShowThroneBuf(ThroneTitleVO vo)
	{
		// Fills the throne buff panel from vo and shows it.
		throneBuff.SetData (vo, null);
		throneBuff.Show (0);
	}
}
