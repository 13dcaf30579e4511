/*
 * Fills the GPS search list for the mainType passed in the creation dictionary: it picks a title,
 * clears the list, shows the loading indicator and requests points from the server. Types 1, 2 and
 * 5 use the GPS search request, and type 5 chains a second request for type 6 into the same list;
 * type 4 asks for cities around the map tower whose id was passed. Every success or failure
 * callback hides the indicator and returns early once the view is gone, and otherwise passes the
 * gathered points on.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using GKServer;
using SELSAVIO;
using System;

public class FindGpsListMediator : GKContentMediator
{
	public new const string NAME = "FindGpsListMediator";
	private int slotId = -1;
	public FindGpsListMediator(object viewComponent) : base(NAME, viewComponent) {}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
	}
	
	public override void OnRemove (){
		base.OnRemove ();
	}
	
	protected override void OnCreate(object data){
		Dictionary<string, object> _data = data as Dictionary<string, object>;
		string title = string.Empty;
		// Needs an int under mainType; type 4 also reads name and a long id.
		int mainType = (int)_data ["mainType"];
		if (mainType == 1) { //资源
			title = I18n.T("common.resource");
		} else if (mainType == 2) { //怪物
			title = I18n.T("common.abilities");
		} else if (mainType == 4) { //其它：运营型地图点
			title = _data["name"] as string;
		} else if (mainType == 5) { //野人营地
			title = I18n.T ("common.barbariancamp");
		}
		SetTitle (title);

		List<MapViewPoint> points = new List<MapViewPoint>();

		FindGpsList.mainType = mainType;
		FindGpsList.ClearData ();

		//show Indicator
		FindGpsList.ShowDialogIndicator ();

		if (mainType == 1 || mainType == 2||mainType == 5) { //资源
			if(mainType == 5){
				// Both requests append to the same list, and only the inner call has no callback,
				// so it alone calls SetData: e.g. 3 type 5 points plus 2 type 6 points show as 5
				// entries; a failed first request still runs the second.
				findGPSList(mainType,points,()=>{
					findGPSList(6,points);
				});
			}else{
				findGPSList(mainType,points);
			}
		} else if (mainType == 4) { //其它：运营型
			NetProxy.Instance.getCityListRangeMapTower((long)_data["id"],(receive)=>{
				//hide Indicator
				HIdeDialogIndicator();

				//防调用错误
				if(null == FindGpsList) {
					return;
				}

				if(null != receive.cities) {
					foreach(ApiCityRangeTowerVO city in receive.cities) {
						// City fields are packed into generic point fields: power into hp,
						// city_level into city_count, player_level into r, and an ally value of 1
						// into processExpired.
						MapViewPoint item = new MapViewPoint();
						item.x = city.x;
						item.y = city.y;
						item.playerId = city.player_id;
						item.playerName = city.player_name;
						item.hp = city.power;
						item.tag = city.tag;
						item.city_count = city.city_level;
						item.r = city.player_level;
						item.processExpired = city.ally == 1;
						points.Add(item);
					}
				}
				FindGpsList.SetData(points);
			},()=>{
				//hide Indicator
				HIdeDialogIndicator();
				
				//防调用错误
				if(null == FindGpsList) {
					return;
				}
				FindGpsList.SetData(points);
			});
		}
	}

	private void findGPSList(int mainType,List<MapViewPoint> points,Action callback = null){
		//单独强行处理
		NetProxy.Instance.FindGPSList(mainType,0,0,(dto)=>{
			//hide Indicator
			HIdeDialogIndicator();
			
			//防调用错误
			if(null == FindGpsList) {
				return;
			}
			
			if(dto.gps_pos != null) {
				foreach(GPSResultVO item in dto.gps_pos) {
					MapViewPoint point = new MapViewPoint();
					point.x = item.x;
					point.y = item.y;
					point.playerId = item.player_id;
					point.id = item.type;
					point.hp = item.level; //记录
					points.Add(point);
				}
			}
			if(null!=callback) {
				callback();
			} else {
				FindGpsList.SetData(points);
			}
		},()=>{
			//hide Indicator
			HIdeDialogIndicator();
			
			//防调用错误
			if(null == FindGpsList) {
				return;
			}
			if(null!=callback) {
				callback();
			} else {
				FindGpsList.SetData(points);
			}
		});
	}

	private void HIdeDialogIndicator(){
		if(null == FindGpsList) {
			NetIndicatorManager.Instance.HIdeCustomIndicator("FIND_GPSLIST_INDICATOR",null);
		} else {
			FindGpsList.HIdeDialogIndicator ();
		}
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		IDictionary<string,Action<INotification>> _ret = new Dictionary<string,Action<INotification>>();

		return _ret;
	}

	public FindGpsList FindGpsList{get{return ViewComponent as FindGpsList;}}
}
