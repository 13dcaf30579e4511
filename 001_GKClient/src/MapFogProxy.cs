/*
 * Tracks the view points that lift the map fog and the explore points spent to reveal tiles. View
 * points arrive from server lists, own gathering or residing marches, throne towers and merchants.
 * Each is copied into a MapViewPoint drawn from a pool capped at 64, and removed points go back to
 * that pool. Most changes end with an "update_view_point" notification so views redraw. IsView
 * judges a cell from point radii, own march targets and the cell's kingdom, while the explore
 * counter is rebuilt from a baseline time and a per-second recovery rate.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKServer;
using GKClient;


public class MapFogProxy : Proxy 
{
    public const string NAME = "MapFogProxy";
	
    private const string OP_ADD = "add";
    private const string OP_DEL = "del";
    private const string OP_UPD = "upd";

    /// <summary>
    /// Explore points recovered since last_update_time, kept as a float so fractions build up;
    /// CurrentPoint adds its floor to the server count.
    /// </summary>
    private float _currentPoint;
    List<MapViewPoint> viewpoints = new List<MapViewPoint>();

    /// <summary>
    /// Server time from which recovery is counted; UpdateExploerPoint sets it.
    /// </summary>
    int last_update_time = 0;

    /// <summary>
    /// Reused one-element list that lets a single view go through SeedViewPoints. The lock keeps
    /// two callers from sharing it at once.
    /// </summary>
    private List<ApiMapViewPoint> apiList = new List<ApiMapViewPoint>();
    /// <summary>
    /// Reused request object for march view points. SeedViewPoints copies its fields into a pooled
    /// MapViewPoint, so reusing it does not alias stored points.
    /// </summary>
    private ApiMapViewPoint viewPoint = new ApiMapViewPoint();

    private const int VIEWPOINT_POOL_MAX = 64;
    private Stack<MapViewPoint> viewPointPool = new Stack<MapViewPoint>();

	public MapFogProxy() : base(NAME, null)
	{

	}
	
	
	public static MapFogProxy Instance
    {
        get
        {
			return Facade.Instance.RetrieveProxy(NAME) as MapFogProxy;
		}
	}

    public void InitViewpoints()
    {
        NetProxy.Instance.InitViewPoints ();
        UpdateExploerPoint();
    }

    public void SeedViewPoints(List<ApiMapViewPoint> views, bool sendNoti = true)
    {
        foreach (var view in views) {
            // A view matches an existing point by x, y and type and replaces it in place;
            // otherwise it is appended. Because the list is updated per item, a duplicate later in
            // the same batch overwrites the earlier one.
            int i = viewpoints.FindIndex (v => v.x == view.x && v.y == view.y && (int)v.type == view.type);
            var viewPoint = getMapViewPoint();
            viewPoint.Seed(view);
            if (i >= 0) {
                viewpoints [i] = viewPoint;
            } else {
                viewpoints.Add (viewPoint);
            }
        }

        if (sendNoti) {
            SendNotification (new DefaultNotication ("update_view_point"));
        }
    }

    public void SeedViewPoint(ApiMapViewPoint view, bool sendNoti = true)
    {
        lock (apiList)
        {
            if (apiList.Count > 0)
            {
                apiList.Clear();

            }
            apiList.Add(view);
            SeedViewPoints(apiList, sendNoti);
        }
    }

    public void UpdateCityPoint()
    {
        // Needs the player's own castle point to be present, as added by IsInViewPoint. Otherwise
        // Find returns null and the assignment throws.
        var cityPoint = viewpoints.Find (v => v.type == MapViewPointType.CASTLE && v.isMyself);
        cityPoint.x = CityProxy.Instance.City.xCoord;
        cityPoint.y = CityProxy.Instance.City.yCoord;
        SendNotification (new DefaultNotication ("update_view_point"));
    }

    public void SeedViewPoint(Worker worker)
    {
        if (GDSManager.Instance.viewPointsGDS != null && GDSManager.Instance.viewPointsGDS.Count > 0 && worker.marchWorker != null) {
            MarchSubType marchType = (MarchSubType)worker.marchWorker.march_type;
            MarchSubType lastMarchType = (MarchSubType)worker.marchWorker.last_march_type;

            if(!worker.IsFinish) {
                 if (marchType == MarchSubType.GATHER || marchType == MarchSubType.RESIDE) {
                    lock (viewPoint)
                    {
                        viewPoint.x = worker.marchWorker.end_x;
                        viewPoint.y = worker.marchWorker.end_y;
                        // The troop view uses the level 1 "Troops" radius from the view point
                        // table and expires at the worker's end time. If no such row exists, Find
                        // returns null and this line throws.
                        viewPoint.radius = GDSManager.Instance.viewPointsGDS.Find (v => v.TYPE == "Troops" && v.LEVEL == 1).VIEW; 
                        viewPoint.player_id = PlayerProxy.Instance.playerId;
                        viewPoint.type = 4;
                        viewPoint.end_time = worker.end_time;
                        SeedViewPoint (viewPoint);
                    }
                }

                if (marchType == MarchSubType.BACK) {
                    if (lastMarchType == MarchSubType.GATHER || lastMarchType == MarchSubType.RESIDE) {
                        int viewX = worker.marchWorker.start_x;
                        int viewY = worker.marchWorker.start_y;
                        if (viewpoints.FindIndex (v => v.x == viewX && v.y == viewY) < 0) {
                            RemoveViewPoint (viewX, viewY);
                        }
                    }
                } 
            }
        }
    }

    public void SeedThroneTowerViewPoint()
    {
        // The index steps back after RemoveAt so the element shifted into slot i is also checked.
        // Removed towers go back to the pool.
        for (int i = 0; i < viewpoints.Count; i++) {
            if (viewpoints [i].type == MapViewPointType.THRONE_TOWER) {
                addToPool(viewpoints [i]);
                viewpoints.RemoveAt (i);
                i--;
            }
        }
        ThroneVO vo = ThroneBattleProxy.Instance.GetThroneInfoByKid (GKGameVO.kid);
        foreach (var towertype in vo.towerTypes) {
            foreach (var tower in towertype.towers) {
                var v = new ApiMapViewPoint ();
                v.x = tower.localX;
                v.y = tower.localY;
                v.radius = tower.view_radius;
                v.player_id = 0;
                v.type = 5;
                // An end time of 0 makes IsExpired false, so tower points stay until the next
                // reseed. Each SeedViewPoint call sends its own notification, one per tower.
                v.end_time = 0;
                v.tag = tower.alliance_tag;
                SeedViewPoint (v);
            }
        }
    }

    public void SeedMerchantViewPoint(List<ApiMapViewPoint> voList)
    {
        // A null list keeps the current merchant points; any other list, even an empty one,
        // replaces them all.
        if (voList != null) {
            for (int i = 0; i < viewpoints.Count; i++) {
                if (viewpoints [i].type == MapViewPointType.MERCHANT) {
                    addToPool(viewpoints [i]);
                    viewpoints.RemoveAt (i);
                    i--;
                }
            }
            foreach (var apiVo in voList) {
                var mVO = getMapViewPoint();
                mVO.x = apiVo.x;
                mVO.y = apiVo.y;
                mVO.obj_id = apiVo.obj_id;
                mVO.typeid = apiVo.type_id;
                mVO.r = apiVo.radius;
                mVO.endTime = apiVo.end_time;
                mVO.type = MapViewPointType.MERCHANT;
                viewpoints.Add (mVO);
            }
            SendNotification (new DefaultNotication ("update_view_point"));
        }
    }

    public void RemoveViewPoint(int x, int y, long obj_id = -100L, bool sendNoti = true)
    {
        for (int i = 0; i < viewpoints.Count; i++) {
            var v = viewpoints [i];
            // && binds before ||, so a point is removed when its coordinates match, when its
            // obj_id matches, or when either coordinate is -1. With the default obj_id of -100,
            // only points whose obj_id is -100 match on id, and every call also sweeps points at
            // -1.
            if (v.x == x && v.y == y || v.obj_id == obj_id || v.x == -1 || v.y == -1) {
                addToPool(viewpoints [i]);
                viewpoints.RemoveAt (i);
                i--;
            }
        }
        if(sendNoti)
        {
            SendNotification(new DefaultNotication("update_view_point"));
        }
    }


    public void UpdateViewPoint(List<ApiMapViewPoint> views)
    {
        List<ApiMapViewPoint> addViews = views.FindAll(v => v.op == OP_ADD || v.op == OP_UPD);
        List<ApiMapViewPoint> delViews = views.FindAll(v => v.op == OP_DEL);
        // Deletions run first, so a batch holding a del and an add for the same spot ends with the
        // point present. One notification is sent after both steps instead of one per change.
        foreach (var v in delViews)
        {
            RemoveViewPoint(v.x, v.y, v.obj_id, false);
        }
        SeedViewPoints(addViews, false);

        SendNotification (new DefaultNotication ("update_view_point"));
    }

    public void UpdateExploerPoint()
    {
        last_update_time = PlayerProxy.Instance.playerVO.last_view_update_time;
        _currentPoint = 0;
        // A zero baseline is replaced by the current server time, so recovery starts now.
        if (last_update_time == 0) {
            last_update_time = Settings.ServerTime;
        }
    }

    public bool IsView(MapCellVO vo)
    {
        // A cell is visible when it lies in a view point or is an own march target and also
        // belongs to the player's kingdom. Regardless of kingdom, it is also visible when it lies
        // within 20 of (399, 399).
        return ((IsInViewPoint (vo.localX, vo.localY) || IsMarchTarget (vo.localX, vo.localY)) && 
            IsSameServer(vo.worldx, vo.worldy)) || IsLevel5ResBound(vo.localX, vo.localY);
    }

    bool IsSameServer(int worldX,int worldY)
    {
        int kingdom = ServerProxy.Instance.GetKingDomOrOwnByWorldCoord (worldX, worldY);
        return GKGameVO.kid == kingdom;
    }

    public bool IsInViewPoint(int localX, int localY)
    {
        bool is_view = false;
        // Lazily adds the castle point when no point of any type sits at the city coordinates. Its
        // radius comes from the "Castle" row for the castle level once FTEComplete is true, and is
        // 0 before that.
        if (viewpoints.FindIndex (v => v.x == CityProxy.Instance.City.xCoord && v.y == CityProxy.Instance.City.yCoord) < 0) {
            MapViewPoint castlePoint = getMapViewPoint();
            int castleLevel = CityProxy.Instance.City.getCastleBuilding ().level;
            castlePoint.playerId = PlayerProxy.Instance.playerId;
            castlePoint.x = CityProxy.Instance.City.xCoord;
            castlePoint.y = CityProxy.Instance.City.yCoord;
            castlePoint.type = MapViewPointType.CASTLE;
            if (PlayerProxy.Instance.FTEComplete) {
                castlePoint.r = GDSManager.Instance.viewPointsGDS.Find (v => v.TYPE == "Castle" && v.LEVEL == castleLevel).VIEW;
            } else {
                castlePoint.r = 0;
            }
            viewpoints.Add (castlePoint);
        }
        foreach (var v in viewpoints) {
            if (v.type == MapViewPointType.CASTLE ) {
                // Own castle points left at old coordinates are skipped, so only the one at the
                // current city position counts. Castles of other players still count.
                if(v.x != CityProxy.Instance.City.xCoord || v.y != CityProxy.Instance.City.yCoord ){
                    if( v.isMyself){
                        continue;
                    }
                }
            }
            // Expired points are ignored, except castles, which count whatever their end time.
            if (!v.IsExpired || v.type == MapViewPointType.CASTLE) {
                if (Utils.IsInViewPoint (v.x, v.y, localX, localY, v.r)) {
                    is_view = true;
                    break;
                }
            }
        }
        return is_view;
    }

    public bool IsLevel5ResBound(int localX, int localY)
    {
        return Utils.IsInViewPoint(399, 399,localX, localY, 20);
    }

    public bool IsMarchTarget(int localX, int localY)
    {
        bool is_view = false;
        foreach (var item in MapProxy.Instance.marchLineLib) {
            if (item.Value.self) {
                MarchSubType type = (MarchSubType)item.Value.march_type;
                // Returning marches are matched on their start tile, all others on their end tile.
                int x = type == MarchSubType.BACK ? item.Value.startX : item.Value.endX;
                int y = type == MarchSubType.BACK ? item.Value.startY : item.Value.endY;
                if (x == localX && y == localY) {
                    is_view = true;
                    break;
                }
            }
        }
        return is_view;
    }

    public string GetExploreDesc(int localX, int localY)
    {
        int current = CurrentPoint;
        int need = NeedPoint (localX, localY);

        // Current points are drawn in one colour tag and the cost in another, for example
        // "[47FDFF] 13 [FF0000]- 50".
        return string.Format("[47FDFF] {0} [FF0000]- {1}", current, need);
    }

    public int CurrentPoint
    {
        get {
            // Example: with recovery of 0.5 per second and 7 seconds since the baseline,
            // _currentPoint is 3.5, floored to 3. A server count of 10 then gives 13.
            return Mathf.FloorToInt(_currentPoint) + PlayerProxy.Instance.playerVO.currentViewPoint;
        }
    }

    public int MaxPoint
    {
        get {
            return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.EXPLORE_POINTS_MAX]);
        }
    }

    public void UpdatePoint()
    {
        // Recovery stops once the total reaches MaxPoint. The value is recomputed as rate times
        // the whole elapsed time rather than added to, so repeated calls do not double count. It
        // is not capped, though, so CurrentPoint can end above MaxPoint.
        if (CurrentPoint >= MaxPoint) {
            return;
        }
        _currentPoint = Convert.ToSingle(GDSManager.Instance.gameconfigGDS[GameConfigGDS.EXPLORE_POINTS_RECOVERY_PER_SECOUND], System.Globalization.CultureInfo.InvariantCulture) * (Settings.ServerTime - last_update_time);
        SendNotification (new DefaultNotication ("update_mapexplore_point"));
    }

    public int LeftTime
    {
        get {
            int remain_point = Mathf.Max(MaxPoint - PlayerProxy.Instance.playerVO.currentViewPoint, 0);
            // Seconds until full. With MaxPoint 100, a server count of 40 and a rate of 0.5, the
            // remaining 60 points take 120 seconds from the baseline. So 30 seconds after the
            // baseline this returns 90, and once that time passes the result is negative.
            int end_time = last_update_time + Mathf.CeilToInt(remain_point*1.0f / Convert.ToSingle(GDSManager.Instance.gameconfigGDS[GameConfigGDS.EXPLORE_POINTS_RECOVERY_PER_SECOUND], System.Globalization.CultureInfo.InvariantCulture));
            return end_time - Settings.ServerTime;
        }
    }

    public void UpdateExplorePoint()
    {
        // Runs in two passes: the first marks each newly expired point and sends a notification
        // for it, and the second moves marked points to the pool. Removing inside the foreach
        // would make the enumerator throw.
        foreach (var v in viewpoints) {
            if (v.IsExpired && !v.processExpired) {
                SendNotification (new DefaultNotication ("update_view_point"));
                v.processExpired = true;
            }
        }
        for (int i = 0; i < viewpoints.Count; i++) {
            if (viewpoints [i].processExpired) {
                addToPool(viewpoints [i]);
                viewpoints.RemoveAt (i);
                i--;
            }
        }
    }

    public void ProcessIco(UISprite ico)
    {
        // The fill is capped at 1 because CurrentPoint can exceed MaxPoint.
        float p = Mathf.Min (CurrentPoint * 1.0f / MaxPoint, 1.0f);
        ico.fillAmount = p;
    }

    public int NeedPoint(int localX, int localY)
    {
        int x = CityProxy.Instance.City.xCoord;
        int y = CityProxy.Instance.City.yCoord;

        // Cost grows with distance from the city: a distance of 5 tiles at 10 points per tile
        // needs 50.
        int range = new MapCoord (localX, localY).Distance (new MapCoord (x, y));

        return range * Convert.ToInt32 (GDSManager.Instance.gameconfigGDS [GameConfigGDS.EXPLORE_POINTS_COST_PER_TILE]);
    }

    public void Explore(int localX, int localY)
    {
        NetProxy.Instance.Explore (localX, localY);
    }

    public List<MapViewPoint> GetViewPointByType(MapViewPointType type)
    {
        return viewpoints.FindAll (v => v.type == type);
    }

    public List<MapViewPoint> GetAllViewPoints
    {
        get {
            // Returns the live list, so changes made by callers alter the proxy's own points.
            return viewpoints;
        }
    }

    public void UpdateCityViewPointRadius(int r)
    {
        int x = CityProxy.Instance.City.xCoord;
        int y = CityProxy.Instance.City.yCoord;
        // Throws when no castle point exists at the city coordinates, since Find then returns
        // null.
        viewpoints.Find (v => v.x == x && v.y == y && v.type == MapViewPointType.CASTLE).r = r;
    }

    public Color GetFogColor(int localX, int localY)
    {
        int city_r = 20;
        int med_r = city_r / 2;
        int min_r = city_r / 4;
        var color = new Color (1f, 1f, 1f, 1f);
        int cityX = CityProxy.Instance.City.xCoord;
        int cityY = CityProxy.Instance.City.yCoord;
        // Opacity falls in rings around the city, as judged by Utils.IsInViewPoint: alpha 0 within
        // radius 5, 0.85 within 10, 0.95 within 20 and 1 beyond.
        if (Utils.IsInViewPoint (cityX, cityY, localX, localY, min_r)) {
            color.a = 0f;
        } else if (Utils.IsInViewPoint (cityX, cityY, localX, localY, med_r)) {
            color.a = 0.85f;
        } else if (Utils.IsInViewPoint (cityX, cityY, localX, localY, city_r)) {
            color.a = 0.95f;
        } else {
            color.a = 1f;
        }

        // Tiles inside radius 20 but not inside 19 form the edge ring and are painted red,
        // overriding the alpha chosen above.
        if(Utils.IsInViewPoint (cityX, cityY, localX, localY, city_r) && ! Utils.IsInViewPoint (cityX, cityY, localX, localY, city_r-1))
        {
            color = Color.red;
        }
        return color;
    }


    public string GetTowerCountDesc
    {
        get {
            var map = new Dictionary<string, object>();
            // Shown as owned over allowed, for example "2/5", after the "common.owner" label.
            string count = GetSelfTowerList().Count.ToString()+"/"+MaxTowerCount().ToString();
            map.Add ("count", count);
            return string.Format (I18n.T("common.owner",null) + ": {0}", count);
        }
    }

    public int MaxTowerCount()
    {
        // The FOG_TOWER_NUMBER buff, read with 0f as the second argument, is truncated to an int.
        return (int)PropertyProxy.Instance.GetBuff(PropertyConstants.FOG_TOWER_NUMBER, 0f);
    }

    public MapViewPoint GetViewPoint()
    {
        return null;
    }

    public List<MapViewPoint> GetSelfTowerList()
    {
        List<MapViewPoint> list = new List<MapViewPoint>();
        foreach (var v in viewpoints) {
            if (v.isMyself && v.type == MapViewPointType.TOWER) {
                list.Add (v);
            }
        }
        return list;
    }

    public void OpenTowerList()
    {
        Dictionary<string, object> data = new Dictionary<string, object> ();
        data ["mainType"] = 3;
        GKFrameManager.Instance.Show ("maptower_navigation_dialog", "maptower_navigation_content", data,"popwindow");
    }

    public bool OpenEPDialog
    {
        get {
            return true;
        }
    }

    private string OpenEPDialogKey
    {
        get {
            return GKGameVO.kid + "_" + PlayerProxy.Instance.playerId + "_EPDialogKey";
        }
    }

    public void UpdateMerchantViewPoint()
    {
        // Only the merchant positions from the alliance member request are used; the alliance list
        // is ignored.
        NetProxy.Instance.GetAllianceMemberListMapPos((alliances, merchants) => {
            SeedMerchantViewPoint(merchants);
        });
    }

    public void Clear()
    {
        // Entries are dropped without going back to the pool. The notification lets views redraw
        // with no view points.
        viewpoints.Clear ();
        SendNotification (new DefaultNotication ("update_view_point"));
    }

    #region ViewPointPool

    /// <summary>
    /// Pooled objects are reset to the values of a new object before reuse; callers then set the
    /// fields they need.
    /// </summary>
    private MapViewPoint getMapViewPoint()
    {
        // The stack is shared with addToPool, so both lock it.
        lock (viewPointPool)
        {
            MapViewPoint viewPoint = null;
            if (viewPointPool.Count > 0)
            {
                viewPoint = viewPointPool.Pop();
                viewPoint.id = 0; viewPoint.obj_id = 0; viewPoint.playerId = 0; viewPoint.playerName = string.Empty;
                viewPoint.hp = 0; viewPoint.type = default(MapViewPointType); viewPoint.typeid = 0;
                viewPoint.x = 0; viewPoint.y = 0; viewPoint.r = 0; viewPoint.startTime = 0; viewPoint.endTime = 0;
                viewPoint.processExpired = false; viewPoint.enymy_count = 0; viewPoint.alliance_count = 0;
                // tag is reset to null, so playerName returns the plain name until a new tag is
                // set.
                viewPoint.city_count = 0; viewPoint.tag = null;
            }
            else
            {
                viewPoint = new MapViewPoint();
            }
            return viewPoint;
        }
    }

    private void addToPool(MapViewPoint viewPoint)
    {
        lock (viewPointPool)
        {
            // Once 64 objects are held, further ones are not kept and are left to the garbage
            // collector.
            if (viewPointPool.Count < VIEWPOINT_POOL_MAX)
            {
                viewPointPool.Push(viewPoint);
            }
        }
    }

    #endregion
}

/// <summary>
/// One fog-lifting point: a centre (x, y), radius r, owner and optional end time, filled from the
/// server model by the constructor or by Seed.
/// </summary>
public class MapViewPoint
{
    public int id;
	public long obj_id;
	public int playerId;
    private string _playerName = string.Empty;
    public int hp;
	public MapViewPointType type;
	public int typeid;
	public int x;
	public int y;
	public int r;
    public int startTime;
	public int endTime;
    public bool processExpired;
    public int enymy_count;
    public int alliance_count;
    public int city_count;
    public string tag;

    ApiMapViewPoint view;
	public MapViewPoint()
	{
        processExpired = false;
	}
	
	public MapViewPoint(ApiMapViewPoint view)
	{
        obj_id = view.obj_id;
		x = view.x;
		y = view.y;
		r = view.radius;
		playerId = view.player_id;
        _playerName = view.player_name;
        hp = view.hp;
		type = (MapViewPointType)view.type;
		typeid = view.type_id;
		endTime = view.end_time;
        processExpired = false;
        enymy_count = view.enemy_count;
        alliance_count = view.alliance_count;
        city_count = view.city_count;
        tag = view.tag;
	}

    public string playerName
    {
        get{ 
            if (tag != null) {
            
                // With a tag set, the name is combined with it through Utils.AddBrackets; a null
                // tag returns the stored name.
                return Utils.AddBrackets (tag, _playerName);
            }
            return _playerName;
        }
        set{ 
            _playerName = value;
        }
    }

    /// <summary>
    /// Overwrites every field that comes from the server model and clears processExpired, so a
    /// recycled or replaced point starts unprocessed. id and startTime are not touched.
    /// </summary>
    public void Seed(ApiMapViewPoint view)
    {
        obj_id = view.obj_id;
        x = view.x;
        y = view.y;
        r = view.radius;
        playerId = view.player_id;
        _playerName = view.player_name;
        hp = view.hp;
        type = (MapViewPointType)view.type;
        typeid = view.type_id;
        endTime = view.end_time;
        processExpired = false;
        enymy_count = view.enemy_count;
        alliance_count = view.alliance_count;
        city_count = view.city_count;
        tag = view.tag;
    }
	
	public bool IsExpired
	{
		get{
			// An end time of 0 or less means the point never expires. Otherwise it expires
			// strictly after endTime: with endTime 1000 it is live at server time 1000 and expired
			// at 1001.
			return endTime > 0 && endTime - Settings.ServerTime < 0;
		}
	}

	public bool isMyself
	{
		get{
			return playerId == PlayerProxy.Instance.playerId? true : false;
		}
	}

    public int left_time
    {
        get{
            return endTime - Settings.ServerTime;
        }
    }
}
