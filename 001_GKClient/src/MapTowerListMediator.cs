/*
 * Fills MapTowerList with tower view points for the tab the view currently holds, reading them
 * from MapFogProxy each time the content is created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;
public class MapTowerListMediator : GKContentMediator {
	public const string NAME = "MapTowerListMediator";
	private int slotId = -1;
	public MapTowerListMediator(object viewComponent): base(NAME, viewComponent) {

	}
	public override void OnRegister() {
		base.OnRegister();
	}

	public override void OnRemove() {
		base.OnRemove();
	}
	protected override void OnCreate(object data) {
		List<MapViewPoint> points = null;
		List<MapViewPoint> vos = MapFogProxy.Instance.GetViewPointByType(MapViewPointType.TOWER);
		// The MINE tab keeps the player's own towers. If there are none, one null entry is added,
		// so MapTowerItem shows its hint row at index 0.
		if(MapTowerList.tab == MapTowerType.MINE) {
			points = vos.FindAll(v=>v.playerId == PlayerProxy.Instance.playerId);
			if (points.Count == 0)
			{
				points.Add(null);
			}
		} else {
			// The ALLIES tab groups every tower not owned by the player by owner id, sorts each
			// group with sortMapViewList and appends the groups one after another. The navigation
			// refuses this tab when allianceID is not above zero.
			if(PlayerProxy.Instance.allianceID > 0) {
				points = new List<MapViewPoint>();
				Dictionary<int, List<MapViewPoint>> towersByPlayer = new Dictionary<int,List<MapViewPoint>>();
				List<MapViewPoint> list = vos.FindAll(v=>v.playerId != PlayerProxy.Instance.playerId);
				foreach(MapViewPoint vo in list) {
					if(!towersByPlayer.ContainsKey(vo.playerId)) {
						towersByPlayer[vo.playerId] = new List<MapViewPoint>();
					}
					towersByPlayer[vo.playerId].Add(vo);
				}
				foreach(KeyValuePair<int, List<MapViewPoint>> kv in towersByPlayer) {
					MapProxy.Instance.sortMapViewList(kv.Value);
					points.AddRange(kv.Value);
				}
			}
		}

		MapTowerList.SetData(points);
	}
	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests() 
	{
		return new Dictionary<string, System.Action<INotification>>();
	}
	public MapTowerList MapTowerList {
		get {
			return ViewComponent as MapTowerList;
		}
	}
	
}
