using System.Collections.Generic;
using GKClient;
using GKView;
using SELSAVIO.MVC;

/// <summary>
/// Carries activity data from ActivityProxy: the activity list, one payment activity's data, or a
/// payment log; each constructor fills only its own field.
/// </summary>
public class ActivityNotification : Notification
{
	public const string GET_ACTIVITY_LIST = "get_activity_list";
	public const string GET_PAYMENT_ACTIVITY_INFO = "get_payment_activity_info";

	public List<ActivityVO> activity_list;
	public Activity_PaymentDataVO data;
	public Activity_PaymentLogListVO log;

	public ActivityNotification(List<ActivityVO> activity_list) : base(GET_ACTIVITY_LIST)
	{
		this.activity_list = activity_list;
	}

	public ActivityNotification(Activity_PaymentDataVO data) : base(GET_PAYMENT_ACTIVITY_INFO)
	{
		this.data = data;
	}

	public ActivityNotification(Activity_PaymentLogListVO log, string notiName) : base(notiName)
	{
		this.log = log;
	}
}
