/*
 * Opens the tower navigation. It sets the window title, applies the navigation paper (undone in
 * MapTowerNavigation.OnDisable), shows the busy indicator and requests the GPS list for the
 * mainType found in the data. Both the success callback and the failure callback hide the
 * indicator and then build the tabs, unless the view is gone by then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;
using I18N = SELSAVIO.I18N.I18n;

public class MapTowerNavigationMediator : GKContentMediator {
	public const string NAME = "MapTowerNavigationMediator";
	public MapTowerNavigationMediator(object viewComponent): base(NAME, viewComponent) {
		
    }
	public override void OnRegister() {
		base.OnRegister();
	}
	
	public override void OnRemove() {
		base.OnRemove();
	}

	protected override void OnCreate(object data) {
		SetTitle(I18N.T("common.fogtower"));
		Utils.setHNavigationWindowPaper (MapTowerNavigation.window);
		Dictionary<string, object> args = (Dictionary<string, object>)data;
		// data must be a dictionary holding an int under mainType, or the casts throw.
		int mainType = (int)args["mainType"];
		MapTowerNavigation.ShowDialogIndicator();
		NetProxy.Instance.FindGPSList(mainType, 0, 0, (receive) => {
			HIdeDialogIndicator();
			if(MapTowerNavigation == null) {
				return;
			}
			MapTowerNavigation.initData(mainType);
		}, ()=>{
			HIdeDialogIndicator();
			if(MapTowerNavigation == null) {
				return;
			}
			MapTowerNavigation.initData(mainType);
		});
	}

	private void HIdeDialogIndicator()
	{
		// If the view is already destroyed, the indicator is hidden by its key alone.
		if (MapTowerNavigation == null)
		{
			NetIndicatorManager.Instance.HIdeCustomIndicator("MAPTOWER_INDICATOR", null);
		} else
		{
			MapTowerNavigation.HIdeDialogIndicator();
		}
	}
	
	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests() 
	{
		return new Dictionary<string, System.Action<INotification>>();
	}
	public MapTowerNavigation MapTowerNavigation {
		get {
			return ViewComponent as MapTowerNavigation;
		}
	}
}
