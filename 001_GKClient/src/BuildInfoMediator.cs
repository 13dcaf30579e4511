/*
 * Mediator for the building info content. OnCreate receives a BuildingVO as data, builds the title
 * from its type name and level, and passes the object to the view. The view's info event opens the
 * "buildinginfodetails" content. The destroy event shows a confirmation alert. If no building
 * worker is busy, confirming sends the destruct request and hides the "buildingInfo" frame. If a
 * worker is busy, confirming instead opens a quick-shop window, and the same request is sent only
 * after the player pays enough gold there. No notifications are listened for.
 */
using System;
using System.Collections.Generic;

public class BuildInfoMediator : GKContentMediator
{
	public const string NAME = "BuildInfoMediator";
	
	private GKClient.BuildingVO buildVO;
	
	public BuildInfoMediator(object viewComponent) : base(NAME, viewComponent) {
	}
	
	public BuildInfo BuildInfo
	{
		get { return ViewComponent as BuildInfo; }
	}
	
	public override void OnRegister ()
	{
		base.OnRegister ();

		BuildInfo.OnInfoHandler += OnInfoHandler;
		BuildInfo.OnDestoryHandler += OnDestoryBuild;
	}

	private void OnInfoHandler()
	{
		BuildInfo.window.ShowContent ("buildinginfodetails", buildVO);
	}

	private void OnDestoryBuild()
	{
		// The returned worker selects the path: null leads to a direct destroy, and a non-null
		// worker is passed to the quick-shop value object for the busy case.
		GKClient.Worker worker = buildVO.city.IsWorkersBusy(WorkerType.BUILDING);
		if (worker == null)
		{
			GKAlert.Show (SELSAVIO.I18N.I18n.T("confirm.notice.building.destory"), string.Empty, GKClient.ALERT_LEVEL.NOTICE, 6, 
				              SELSAVIO.I18N.I18n.T ("common.yes"), () => {
				NetProxy.Instance.OnBuildingDestruct(0, buildVO);
				GKFrameManager.Instance.Hide("buildingInfo");
			}, () => {
			}, 
				              SELSAVIO.I18N.I18n.T ("common.no"), NGUIText.Alignment.Center);
		}
		else
		{
			GKAlert.Show (SELSAVIO.I18N.I18n.T("confirm.notice.building.destory"), string.Empty, GKClient.ALERT_LEVEL.NOTICE, 6, 
				              SELSAVIO.I18N.I18n.T ("common.yes"), () => {
				// The shop invokes this callback with a gold amount. The destruct request and the
				// frame hiding happen only when HasEnoughGold accepts that amount; otherwise
				// nothing further is done here.
				GKView.QuickShopVO vo = new GKView.QuickShopVO(worker, buildVO.costFood, buildVO.costWood, buildVO.costStone, buildVO.costOre, delegate (GKView.QuickShopVO arg1, int gold) {
					if (PlayerProxy.Instance.HasEnoughGold(gold, true))
					{ 
						NetProxy.Instance.OnBuildingDestruct(0, buildVO);
						GKFrameManager.Instance.Hide("buildingInfo");
					}
				});
				
				QuickWindow.instance.Show("quick_shop", vo);
			}, () => {}, 
				              SELSAVIO.I18N.I18n.T ("common.no"), NGUIText.Alignment.Center);
		}
			
	}
	
	public override void OnRemove ()
	{
		base.OnRemove ();
	}
	
	protected override void OnCreate (object data)
	{
		// The "as" cast yields null for any other data type, and the lines below dereference
		// buildVO without a check.
		buildVO = data as GKClient.BuildingVO;
		
		// Joins the localized building name, a space, the localized level prefix and the level
		// number; level 3 gives "<name> <lv>3".
		string title = SELSAVIO.I18N.I18n.T ("building." + buildVO.type_name + ".name") + " " + SELSAVIO.I18N.I18n.T ("common.lv") + buildVO.level.ToString ();
		SetTitle (title);
		
		BuildInfo.SetData (buildVO);
	}
	
	public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests ()
	{
		Dictionary<string, Action<SELSAVIO.MVC.INotification>> dict = new Dictionary<string, Action<SELSAVIO.MVC.INotification>> ();
		
		return dict;
	}
	
}
