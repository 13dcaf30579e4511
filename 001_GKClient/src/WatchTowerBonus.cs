/*
 * Pops up a list of report bonus entries. Show stores the list and reloads the list view, which
 * then asks GetTotalNum for the row count and ItemForRowAtIndexPath for each row. Clicking the
 * mask runs the stored callback and then hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using GKClient;

public class WatchTowerBonus : MonoBehaviour {
	
	public UILabel				lblTitle;
	
	public System.Action        callback;


	public GKListView			listView;
	public WatchTowerBonusItem	lblTemplate;
	
	List<ReportBonus>		bonus;

	void Awake()
	{
		lblTitle.text = SELSAVIO.I18N.I18n.T("dialogs.report.bonusdetails.title");
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;		
		listView.numOfRows 			   = GetTotalNum;
	}

	IListItem ItemForRowAtIndexPath(GKListView listView , int index)
	{
		// Reuses a row released under this identifier, or else creates one from the template.
		WatchTowerBonusItem item = listView.DequeueReusableItem("watchTower_lblTemplate") as WatchTowerBonusItem;
		if( item == null )
		{
			item = listView.CreateNewItem( this.lblTemplate ) as WatchTowerBonusItem;
		}
		
		item.SetData(bonus[index]);
		
		return item;
	}
	
	
	int GetTotalNum(GKListView listView)
	{
		return bonus.Count;
	}
	
	public void SetAttr(System.Action callback)
	{
		this.callback = callback;
	}
	
	public void OnClickMask()
	{
		if (callback != null)
		{
			callback();
		}

		Hide();
	}
	
	public void Show(List<ReportBonus> bonus)
	{
		this.gameObject.SetActive (true);

		this.bonus = bonus;

		listView.ReloadData();
	}

	public void Hide()
	{
		this.gameObject.SetActive (false);
	}
}
