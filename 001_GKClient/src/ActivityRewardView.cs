/*
 * Shows a scrollable list of payment-activity reward rows, with an optional notice above it. The
 * mediator's OnCreate sets the title and hands its data to one of two UpdateList overloads: a full
 * activity VO fills both the list and the notice, while a bare reward list clears the notice. Each
 * overload stores the rows before reloading, because the GKListView callbacks wired in Awake read
 * the list field for row count, height and content.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[ContentID("activity_payment_reward_content")]
[RequireComponent(typeof (__RegisterMediator))]
[Register(typeof(ActivityRewardDisplayViewMediator))]
public class ActivityRewardDisplayView : GKContent
{
	public UILabel lblNotice;
	public GKListView listView;
	public ActivityRewardDisplayItem itemTemplate;
	public List<GKView.Activity_PaymentRewardViewVO> list;
	private GKView.Activity_PaymentDataVO vo;
	private void Awake()
	{
		// The list view gets its rows only through these callbacks, so they are wired before any
		// ReloadData call.
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = GetTotalNum;
		listView.heightForRowAtIndexPath = GetHeight;
	}

	private void SetTest(){
		// Picks the threshold for the notice: event_group_access_point when the lord reward was
		// requested, otherwise the activity's access_leadboard.
		int val = vo.isShowLordReward?vo.event_group_access_point:vo.info.access_leadboard;
		// The Arabic build turns off the label's own RTL conversion and instead wraps the
		// converted text to the label width.
		if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION){
			lblNotice.rtlConvert = false;
			lblNotice.text = ("[242217FF]" + GKRTL.MultilineConvert(lblNotice, "event.tab.view.leader.reward.desc".T(new Dictionary<string,object>(){{"num",val.FormatWithComma()}}),lblNotice.width) );
		}else{
			lblNotice.text = "[242217FF]" + ("event.tab.view.leader.reward.desc".T(new Dictionary<string,object>(){{"num",val.FormatWithComma()}}) + "[-]");
		}
	}
	public void UpdateList(List<GKView.Activity_PaymentRewardViewVO> list)
	{
		this.list = list;
		lblNotice.text = string.Empty;
		listView.ResetPosition();
	    listView.ReloadData();
	}

	public void UpdateList(GKView.Activity_PaymentDataVO actitityVO)
	{
		vo = actitityVO;
		this.list = actitityVO.order_view_rewards;
		SetTest();
		listView.ResetPosition();
	    listView.ReloadData();
	}

	IListItem ItemForRowAtIndexPath (GKListView listView, int index)
	{
		// Reuses a recycled row of this type when one is available; only otherwise is a new one
		// cloned from the template.
		IListItem item = listView.DequeueReusableItem (ActivityRewardDisplayItem.TypeName);
		if (item == null) {
			item = listView.CreateNewItem(itemTemplate) as ActivityRewardDisplayItem;
		}
		item.Data = list[index];
		return item;
	}

	int GetTotalNum (GKListView listView)
	{
		return list.Count;
	}

	float GetHeight (GKListView listView, int index)
	{
		// The template measures each row from its data, so rows can differ in height.
		return itemTemplate.getHeight(list[index]);
	}
}

public class ActivityRewardDisplayViewMediator : GKContentMediator {
	public new const string NAME = "ActivityRewardDisplayViewMediator";

	public ActivityRewardDisplayViewMediator (object viewComponent) : base(NAME, viewComponent)
	{
		
	}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
	}
	
	public override void OnRemove ()
	{
		base.OnRemove ();
	}
	
	protected override void OnCreate (object data)
	{
		SetTitle("event.rewardlist.name".T());
		// Any data that isn't an activity VO is passed on as a reward list.
		if(data is GKView.Activity_PaymentDataVO){
			view.UpdateList(data as GKView.Activity_PaymentDataVO);
		}else{
			view.UpdateList(data as List<GKView.Activity_PaymentRewardViewVO>);
		}
	}
	public new ActivityRewardDisplayView view {
		get {
			return ViewComponent as ActivityRewardDisplayView;
		}
	}

	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests ()
	{
		// An empty map, so this mediator reacts to no notifications.
		return new Dictionary<string, System.Action<INotification>> ();
	}
}
