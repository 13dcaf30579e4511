/*
 * Shows the watchtower marches two to a row, or the empty warning when there are none. SetData
 * stores the list and reloads the view, which then pulls the row count and each paired row through
 * the callbacks set in Awake. Card clicks and the ignore button are passed out through events for
 * the mediator to handle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

[ContentID("watch_tower_list")]
[SELSAVIO.MVC.RegisterAttribute(typeof(WatchtowerListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class WatchtowerList : GKContent {
	public GKListView listView;
	public DoubleWatchtowerItem doubleWatchItem;
	public GameObject emptyWarning;
	private List<GKView.WatchTowerVO> list;

	public event Action<GKView.WatchTowerVO> ClickItemHandler;
	public event Action ClickIngoreHandler;

	public UIHelpContent helpContent;
	public UIButton btnHelp;
	public UIButton btnIgnore;
	public UILabel lblIgnore;
	public UILabel lblEmptyWarning;

	public void Awake()
	{
		lblIgnore.text = I18n.T("common.ignoreall");
		lblEmptyWarning.text = I18n.T("dialog.empty.watchtower");
		Utils.disabledButton(btnIgnore);
		emptyWarning.SetActive(false);
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = NumOfRows;
		InitHelpContent();
	}

	public void InitHelpContent()
	{
		// Replaces the template reference with a child copy placed at a fixed offset and hidden;
		// its close callback brings the help button back.
		helpContent = (UIHelpContent)GameObject.Instantiate(helpContent);
		helpContent.transform.parent = this.transform;
		helpContent.transform.Reset();
		helpContent.transform.localPosition = new Vector3(250, -165, 0);
		helpContent.Hide();
		helpContent.SetAttr(I18n.T("common.watchtower"),
			I18n.T("building.watchtower.tips"),
			delegate()
		{
			btnHelp.gameObject.SetActive(true);
			helpContent.Hide();
		});
	}
		
	public void SetData(List<GKView.WatchTowerVO> list)
	{
		this.list = list;
		// The ignore button is enabled only when there are marches and the glow flag in GKPrefs is
		// set.
		if (this.list.Count > 0)
		{
			emptyWarning.SetActive(false);
            if (lblEmptyWarning != null)
                lblEmptyWarning.gameObject.SetActive(false);
			listView.ReloadData();
			if(GKPrefs.IsWatchTowerGlow())
			{
				Utils.enabledButton(btnIgnore);
			}
			else
			{
				Utils.disabledButton(btnIgnore);
			}
		}
        else
        {
			listView.ReloadData();
            emptyWarning.SetActive(true);
            if (lblEmptyWarning != null)
                lblEmptyWarning.gameObject.SetActive(true);
            Utils.disabledButton(btnIgnore);
        }

	}

	#region 点击相关
	private IListItem ItemForRowAtIndexPath(GKListView listView,int index)
	{
		DoubleWatchtowerItem item = listView.DequeueReusableItem(DoubleWatchtowerItem.TypeName) as DoubleWatchtowerItem;
		if(null == item)
		{
			item = listView.CreateNewItem(this.doubleWatchItem) as DoubleWatchtowerItem;
			// Click handlers are added only when an item is created, so reused items keep one
			// subscription each.
			item.leftItem.OnClickItemHandler += this.OnClickItemHandler;
			item.rightItem.OnClickItemHandler += this.OnClickItemHandler;
		}

		item.Visible = true;

		// Row i holds entries 2i and 2i+1: with 5 entries there are 3 rows, and row 2 gets entry 4
		// on the left while index 5 is past the end, so its right card is hidden.
		int halfIndex = Mathf.CeilToInt(list.Count/2f);
		if(index < halfIndex)
		{
			int leftIndex = index * 2;
			item.leftItem.Data = list[leftIndex];

			int rightIndex = index * 2 + 1;
			bool rightHide = rightIndex < list.Count;
			if(rightHide)
			{
				item.rightItem.Data = list[rightIndex];
			}
			item.rightItem.gameObject.SetActive(rightHide);
		}
		return item;
	}

	private void OnClickItemHandler(GKView.WatchTowerVO obj)
	{
		if(null != ClickItemHandler)
		{
			ClickItemHandler(obj);
		}
	}
	#endregion

	#region 行数
	private int NumOfRows(GKListView listView)
	{
		// A list not yet set gives no rows.
		return this.list == null ? 0 : Mathf.CeilToInt(this.list.Count/2f);
	}
	#endregion

	#region button
	public void OnClickHelp()
	{
		helpContent.Show();
		btnHelp.gameObject.SetActive(false);
	}

	public void OnClickIgnore()
	{
		if(null != ClickIngoreHandler)
		{
			ClickIngoreHandler();
		}
	}
	#endregion
}
