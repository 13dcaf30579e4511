/*
 * Shows the payment activity's log as a recycled list. Show sets the description by event type,
 * empties any earlier rows and raises RequestData. The mediator, subscribed while registered,
 * turns that into a network request. When the get_payment_activity_log notification arrives, the
 * mediator passes the log rows to UpdateList, which reloads the list and toggles the empty marker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[RequireComponent (typeof (__RegisterMediator))]
[Register(typeof(ActivityTabLogViewMediator))]
public class ActivityTabLogView : MonoBehaviour {

	public GKListView listView;
	public UILabel lblDesc;
	public ActivityLogItem logItem;
	public UISprite empty; 
    private System.Collections.Generic.List<GKClient.Activity_PaymentLogVO> logList;

    #region Event
    /// <summary>
    /// Raised by Show with the activity id and event type; the mediator handles it while
    /// registered.
    /// </summary>
    public event System.Action<long, int> RequestData;
    #endregion
	
	void Awake ()
	{
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = GetTotalNum;
		listView.heightForRowAtIndexPath = GetHeight;
	}

    public void Show(GKView.Activity_PaymentDataVO vo)
    {
        if (vo.info.event_type == 1)
            lblDesc.text = "event.tab.view.log.desc".T();
        else if (vo.info.event_type == 2)
            lblDesc.text = "event.tab.view.log.alliance.desc".T();

        // Clearing the old rows keeps the previous activity's log from showing while the new one
        // loads.
        if (logList != null)
        {
            logList.Clear();
            listView.ReloadData();
        }
        if (RequestData != null)
            RequestData(vo.id, vo.info.event_type);
    }

	public void UpdateList(System.Collections.Generic.List<GKClient.Activity_PaymentLogVO> list)
	{
		// The empty marker is visible only when the new list has no rows.
		empty.gameObject.SetActive(list.Count>0?false:true);
		logList = list;
		listView.ReloadData();
	}
	public void ResetScrollPos()
	{
		listView.ResetPosition();
	}
	
	IListItem ItemForRowAtIndexPath (GKListView listView, int index)
	{
		IListItem item = listView.DequeueReusableItem (ActivityLogItem.TypeName);
		if (item == null) {
			item = listView.CreateNewItem(logItem) as ActivityLogItem;
		}
		item.Data = logList[index];
		return item;
	}
	
	int GetTotalNum (GKListView listView)
	{
		return logList.Count;
	}
	
	float GetHeight (GKListView listView, int index)
	{
		return logItem.getHeight (logList[index]);
	}
}
public class ActivityTabLogViewMediator : Mediator {
	public new const string NAME = "ActivityTabLogViewMediator";
	
	public ActivityTabLogViewMediator (object viewComponent) : base(NAME, viewComponent)
	{
		
	}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
        view.RequestData += RequestLogData;
	}
	
	public override void OnRemove ()
	{
		base.OnRemove ();
        // Unsubscribing here pairs with the subscription made in OnRegister.
        view.RequestData -= RequestLogData;
	}
    private void RequestLogData(long id, int type)
    {
        // The loading indicator is tied to the list view and masks it while the request runs.
        NetProxy.Instance.OnGetActivityLog(id, 1, type, new NetIndicatorVO(){ trigger = view.listView.gameObject,POS = INDICATOR_POS.LIST,Mask = true});            
    }
	
	public void UpdateList(INotification noti)
	{
		ActivityNotification notification = noti as ActivityNotification;
		view.UpdateList(notification.log.list);
	}

	public ActivityTabLogView view {
		get {
			return ViewComponent as ActivityTabLogView;
		}
	}
	
	/// <summary>
	/// Only this notification is handled, and it delivers the log list.
	/// </summary>
	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, System.Action<INotification>>() { 
			{ "get_payment_activity_log", UpdateList }
		};
	}
}
