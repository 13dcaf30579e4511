using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using GKView;

public class ActivityNavigationMediator : GKContentMediator
{
	public const string NAME = "ActivityNavigationMediator";

	public Dictionary<long,Activity_PaymentDataVO> activity_payment_dict;

	public ActivityNavigationMediator(object viewComponent) : base(NAME, viewComponent)
	{
		activity_payment_dict = new Dictionary<long, Activity_PaymentDataVO>();
	}

	/// <summary>
	/// The jump handler is added on register and removed on remove so the view holds no stale
	/// mediator.
	/// </summary>
	public override void OnRegister()
	{
		base.OnRegister();
		view.OnJumpView += JumpViewHandler;
	}

	public override void OnRemove()
	{
		base.OnRemove();
		view.OnJumpView -= JumpViewHandler;
	}

	protected override void OnCreate(System.Object data)
	{
		this.SetTitle(I18n.T ("common.eventcenter", null));
		NetProxy.Instance.OnGetActivityList(new NetIndicatorVO(){trigger = view.gameObject,POS = INDICATOR_POS.DIALOG,Mask = true},null);
	}

	protected override void OnBack(System.Object data)
	{
		this.SetTitle(I18n.T ("common.eventcenter", null));
		// A list already loaded is kept when returning; only a missing one is fetched again.
		if (view.activity_list == null)
		{
			NetProxy.Instance.OnGetActivityList(new NetIndicatorVO(){trigger = view.gameObject,POS = INDICATOR_POS.DIALOG,Mask = true},null);
		}

	}
	
	void CloseView(INotification noti)
	{
		CloseWindowNotication ev = noti as CloseWindowNotication;
		if (ev.ID == "activity_dialog")
		{
			SendNotification(new DefaultNotication("close_activity_view"));
			ActivityProxy.Instance.UpdateActivityState(view.activity_list);
			view.window.CloseWindow();
		}
	}

	void JumpViewHandler(GKClient.ActivityVO vo)
	{
		bool isPayment = false;
		switch ((ACTIVITY_TYPE)vo.event_type)
		{
		case ACTIVITY_TYPE.SOLO:
		case ACTIVITY_TYPE.ALLIANCE:
		case ACTIVITY_TYPE.KINGDOM:
			// Alliance events need an alliance; without one the alliance tutorial opens instead.
			if (PlayerProxy.Instance.allianceID <= 0 && vo.event_type == (int)ACTIVITY_TYPE.ALLIANCE)
			{
				GKFrameManager.Instance.Show("alliance_tutorial_dialog", "alliance_tutorial_content", null, "popalliancewindow");
				return ;
			}
			isPayment = true;
			break;
		default:
			if (vo.event_type == (int)ACTIVITY_TYPE.WRAP_EVENT ||
			    vo.event_type == (int)ACTIVITY_TYPE.TWO_FESTIVAL)
			{
				view.window.ShowContent("activity_pre_detail_content", vo);
				return;
			}
			break;
		}
		if (isPayment)
		{
			// Payment data is cached by activity id; a cached entry opens at once, otherwise the
			// reply to the request opens it.
			if (activity_payment_dict.ContainsKey(vo.id))
			{
				ShowWindow(activity_payment_dict[vo.id]);
			}
			else
			{
				NetProxy.Instance.OnGetActivityInfo(vo.id, new NetIndicatorVO(){trigger = view.gameObject,POS = INDICATOR_POS.DIALOG,Mask = true});
			}
		}
	}

	public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
	{
		var table = new Dictionary<string, Action<SELSAVIO.MVC.INotification>>()
		{
			{"get_payment_activity_info", UpdateActivityData},
			{"get_activity_list", UpdateActivityList},
			{"CloseWindowNotication", CloseView}
		};
		
		return table;
	}
	
	public void UpdateActivityData(INotification noti)
	{
		var data = noti as ActivityNotification;
		var activityID = data.data.id;
		// A reply for an id already cached is ignored, so the window opens only once per fetch.
		if (!activity_payment_dict.ContainsKey(activityID))
		{
			// The menu entry is attached so ShowWindow can choose the top-up or payment screen; it
			// is null if the id is not in the list.
			data.data.info = view.activity_list.Find(f => f.id == activityID);
			activity_payment_dict.Add(data.data.id,data.data);	
			ShowWindow(data.data);
		}
	}

	void ShowWindow(Activity_PaymentDataVO vo)
	{
		if (vo.info.isTopUp)
		{
			view.window.ShowContent("activity_topup_content", vo);
		}
		else
		{
			view.window.ShowContent("activity_payment_content", vo);
		}
	}

	public void UpdateActivityList(INotification noti)
	{
		ActivityNotification data = noti as ActivityNotification;
		view.UpdateData(data.activity_list);
	}
	
	public ActivityNavigation view
	{
		get
		{ return (ViewComponent as ActivityNavigation); }
	}
}
