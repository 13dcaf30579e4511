/*
 * Shows a localized description above a list of alliance point entries. The mediator hands the
 * entries to UpdateList, which stores them and reloads the list. The list view then pulls its row
 * count and rows through the two callbacks wired in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[ContentID("activity_payment_alliance_content")]
[Register(typeof(ActivityAllianceViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ActivityAllianceView : GKContent {
    public GKListView listView;
    public UILabel lblDesc;
    public ActivityAllianceItem itemTemplate;
	public List<GKView.Activity_PaymentAlliancePointVO> point_list;
	
	public ActivityAllianceView()
	{
	}
	private void Awake() {        
		lblDesc.text = I18n.T("event.tab.view.alliance.reward.desc");
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = GetTotalNum;		
	}
    
    /// <summary>
    /// Replaces the backing list and asks the list view to rebuild. Rows are read from this list
    /// later, on demand.
    /// </summary>
    public void UpdateList(List<GKView.Activity_PaymentAlliancePointVO> list) {
    	point_list = list;
		listView.ReloadData();
	}
	
	/// <summary>
	/// Reuses a pooled row when one is free and builds one from itemTemplate only when the pool is
	/// empty.
	/// </summary>
	private IListItem ItemForRowAtIndexPath(GKListView listView, int index) {
		var item = listView.DequeueReusableItem(ActivityAllianceItem.TypeName) as ActivityAllianceItem;
		if (item == null) {
			item = listView.CreateNewItem(itemTemplate) as ActivityAllianceItem;
		}
		item.Data = point_list[index];
		return item;
	}
    
	/// <summary>
	/// point_list must be set through UpdateList before the list view asks for its count.
	/// </summary>
	private int GetTotalNum(GKListView listView) {
		return point_list.Count;
	}
}
