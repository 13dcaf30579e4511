/*
 * Connects the multi-site window to its creation data: OnCreate passes the data, cast with as to
 * AllianceTerritoryResourceSiteVO, to the view's SetData, and the mediator listens for no
 * notifications because its interest list is empty.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;
using System;
public class AllianceResourceMultySiteWindowMediator : GKContentMediator
{
	public AllianceResourceMultySiteWindowMediator (object viewComponent) : base ("GKContentMediator", viewComponent)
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

    protected override void OnCreate(object data)
    {
    	view.SetData(data as AllianceTerritoryResourceSiteVO);
    }
	
	//--------------监听消息处理----------------
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		Dictionary<string, Action<INotification>> cmdList =
			new Dictionary<string, Action<INotification>>();
		
		return cmdList;
	}
		

	
	public AllianceResourceMultySiteWindow view {
		get {
			return ViewComponent as AllianceResourceMultySiteWindow;
		}
	}
}
