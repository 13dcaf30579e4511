/*
 * Shows a top-up reward activity: RefreshUI stores the activity data, fills the title, help text
 * and purchased points, starts a countdown label that refreshes every second, sets the stage
 * progress bar and reloads the reward list. The list view pulls its rows through GetTotal and
 * ItemForRowAtIndexPath. Both read rewardList and info.requirement by the same row index, so they
 * need RefreshUI to have run first. Awake wires those callbacks and clones the help panel.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[ContentID("activity_topup_content")]
[RegisterAttribute(typeof(ActivityTopUpViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ActivityTopUpView : GKContent
{
	public UILabel lblStartValue;
	public UILabel lblPurchasedTxt;
	public UILabel lblPurchasedValue;
	public GKListView listView;
	public ActivityTopUpItem temp;
	public UIHelpContent helpContent;
	public UIButton lblHelp;
	
	public StageProgressUI m_progress;

	private GKView.Activity_PaymentDataVO activityVO;

	/// <summary>
	/// One entry per reward row, passed whole to the row item; entry i goes with
	/// info.requirement[i].
	/// </summary>
	private List<int[][]> rewardList;

	void Awake()
	{
		lblPurchasedTxt.text = I18n.T("common.purchased") + ":";
		
		// These callbacks read rewardList, which stays null until RefreshUI runs, so the list must
		// not be reloaded before that.
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = GetTotal;
		
		InitHelpContent();
	}
	
	public void InitHelpContent()
	{
		// The field is overwritten with the new instance, so later SetAttr, Show and Hide calls
		// act on the copy under this view and not on the assigned template.
		helpContent = UnityEngine.Object.Instantiate(helpContent);
		helpContent.transform.parent = transform;
		helpContent.transform.Reset();
		helpContent.transform.localPosition = new Vector3(300, -190, 0);
		helpContent.Hide();
	}
	
	public void OnClickHelp()
	{
		// The help button stays hidden while the panel is open; the close callback set in
		// RefreshUI shows it again.
		lblHelp.gameObject.SetActive(false);
		helpContent.Show();
	}

	public void RefreshUI(GKView.Activity_PaymentDataVO vo)
	{
		activityVO = vo;
		rewardList = activityVO.rewardGDSList;
		
		window.head.lblTitle.text = activityVO.info.activity_title;
		helpContent.SetAttr(activityVO.info.activity_title, I18n.T("common.topup.rebate.help.content")
		,()=>{
			lblHelp.gameObject.SetActive(true);
			helpContent.Hide();
		}, false, new int[]{1100,630});

		lblPurchasedValue.text = activityVO.info.event_point.ToString(); 

		// Cancelling any running repeat first keeps repeated RefreshUI calls from stacking several
		// one-second timers.
		UpdateTime();
		if(IsInvoking("UpdateTime"))
		{
			CancelInvoke("UpdateTime");
		}
		InvokeRepeating("UpdateTime", 0.0f, 1.0f);

		m_progress.InitProgress(activityVO.info.requirement, activityVO.info.event_point);

		listView.ReloadData();
	}
	
	void UpdateTime()
	{
		lblStartValue.text = I18n.T("event.active.time") + ": " + Formatter.FormatTime(activityVO.info.end_left_time);
		lblStartValue.color = NGUIText.ParseColor("FFF843",0);
	}
	
	int GetTotal(GKListView listView)
	{		
		return rewardList.Count;
	}
	
	IListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		// A pooled row is reused when the list has one; otherwise a new row is built from the temp
		// template.
		var item = listView.DequeueReusableItem(ActivityTopUpItem.TypeName) as ActivityTopUpItem;
		if(item == null)
		{
			item = listView.CreateNewItem(temp) as ActivityTopUpItem;
		}
		// The row gets its reward entry, its index, the points that stage needs and the player's
		// current points.
		item.SetData(rewardList[index], index, activityVO.info.requirement[index], activityVO.info.event_point);
		return item;
	}
}
