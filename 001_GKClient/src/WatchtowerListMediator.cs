using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

public class WatchtowerListMediator : GKContentMediator
{
	public new const string NAME = "WatchtowerListMediator";

	public WatchtowerListMediator(object viewComponent) : base(WatchtowerListMediator.NAME, viewComponent)
	{

	}
	 
	public override void OnRegister ()
	{
		base.OnRegister();
		this.WatchtowerList.ClickItemHandler += this.ClickItemHandler;
		this.WatchtowerList.ClickIngoreHandler += this.ClickIngoreHandler;
	}

	public override void OnRemove ()
	{
		base.OnRemove();
	}

	/// <summary>
	/// Shows a masked loading indicator over the list while the march info is fetched; the view is
	/// filled from the proxy in the callback.
	/// </summary>
	protected override void OnCreate(object data)
	{
		SetTitle(I18n.T("common.watchtower"));
		NetIndicatorManager.Instance.ShowIndicator((int)ServiceRequestAction.REQUEST_GET_WATERTOWER_MARCH_INFO, new NetIndicatorVO()
			{
				POS = INDICATOR_POS.LIST,
				Mask = true,
				trigger = WatchtowerList.listView.gameObject
			});
		NetProxy.Instance.OnGetWaterTowerMarchInfo(delegate()
			{
				var listItems = WatcherTowerProxy.Instapnce.WatchtowerList;
				// The view may be gone by the time the reply arrives.
				if(WatchtowerList != null)
				{
					WatchtowerList.SetData(listItems);
				}
			});
	}

	public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<SELSAVIO.MVC.INotification>>()
		{
			{"update_watch_tower", UpdateData},
			{"hide_watch_tower_glow", HideWatchGlow},
		};
	}

	/// <summary>
	/// Refetches the march info from the server on each update notice instead of using cached data.
	/// </summary>
	private void UpdateData(SELSAVIO.MVC.INotification noti)
	{
		NetProxy.Instance.OnGetWaterTowerMarchInfo(delegate()
			{
				var listItems = WatcherTowerProxy.Instapnce.WatchtowerList;
				if(WatchtowerList != null)
				{
					WatchtowerList.SetData(listItems);
				}
			});
	}

	private void HideWatchGlow(SELSAVIO.MVC.INotification noti)
	{
		Utils.disabledButton(WatchtowerList.btnIgnore);
	}

	#region 点击item
	private void ClickItemHandler(GKView.WatchTowerVO obj)
	{
		WatchtowerList.window.ShowContent("watch_tower_details",obj);
	}
	#endregion

	#region 关闭发光
	/// <summary>
	/// The glow flag is cleared and the notice sent only after the server accepts the ignore
	/// request; the notice then disables the ignore button.
	/// </summary>
	private void ClickIngoreHandler()
	{     
		NetProxy.Instance.OnIgnoreWaterTowerState(delegate() {
			GKPrefs.SetIsWatchTowerGlow(false);
			this.SendNotification(new CityStateNotification("hide_watch_tower_glow",CityStatesConstants.NONE));
		});
	}
	#endregion
	public WatchtowerList WatchtowerList { get { return (ViewComponent as WatchtowerList); } }
}
