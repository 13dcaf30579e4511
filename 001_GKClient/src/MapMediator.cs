/*
 * Connects the world map view to the notification system and to the shared data proxies.
 * Notifications listed in ListNotificationInterests and events raised by the view's hex layer are
 * routed to handlers that move the camera, redraw cells and open or close menus. As the view
 * center crosses into another grid, the mediator compares the new grid index and kingdom id with
 * the previous ones. It then asks MapProxy either for a slice of four grids in the direction of
 * travel or for only the center grid. Clicks on cells and march lines build circle menus whose
 * items depend on the cell type, ownership, alliance and tutorial state. A searched position is
 * remembered in currentSearchX/Y until its cell has been loaded and selected.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO.I18N;
using GKView;
using GKClient;
using GKServer;

/// <summary>
/// The view component handed to the constructor is read back through the MapView property as a Map.
/// OnRegister must run before any hex layer event can reach the handlers below.
/// </summary>
public class MapMediator : Mediator
{
	/// <summary>
	/// Grid index used for the last data request. ShowMap and SearchMap put it back to (-1,-1), so
	/// the next request never matches it and always reloads.
	/// </summary>
	private MapProxy.VectorInt2 oldGridIndex = new MapProxy.VectorInt2(-1, -1);
	/// <summary>
	/// Grid index of the current view center, recomputed by RequestMapDataHandler and again by
	/// LoadNewMap.
	/// </summary>
	private MapProxy.VectorInt2 curGridIndex = new MapProxy.VectorInt2(-1, -1);

	/// <summary>
	/// Kingdom id used for the last data request. Together with oldGridIndex it decides whether
	/// RequestMapDataHandler loads again.
	/// </summary>
	private int oldKid = -1;
	/// <summary>
	/// ShowMap sets this to the notification's kingdom, and SearchMap resets it to -1.
	/// RequestMapDataHandler overwrites it with GKGameVO.CurrentKid before comparing.
	/// </summary>
	private int currentKid = -1;

    /// <summary>
    /// LoadNewMap stores its latest position, centering flag and callback here, overwriting the
    /// previous values on each call.
    /// </summary>
    private LoadData curLoadData = new LoadData();
    /// <summary>
    /// Local coordinates of a search target that still waits to be selected. -1 in either axis
    /// means no target is pending.
    /// </summary>
    int currentSearchX = -1;
    int currentSearchY = -1;
    /// <summary>
    /// Whether the pending search target should open its menu once selected. UpdateMapData sets it
    /// back to true after a menu-less jump completes.
    /// </summary>
    private bool isShowMenu = true;
    /// <summary>
    /// Scratch cell reused by JumpShowMenu to turn the pending local coordinates into world
    /// coordinates.
    /// </summary>
    private GKClient.MapCellVO jumpCoord = new GKClient.MapCellVO();
    /// <summary>
    /// Reused two-entry list for UpdateCityInMap. It is cleared on each call, so MapView receives
    /// the same list object each time.
    /// </summary>
    private List<GKClient.MapCellVO> updateList = new List<GKClient.MapCellVO>();
    /// <summary>
    /// Reused four-entry request list shared by all four slice methods. After the first slice its
    /// arrays are overwritten in place rather than replaced.
    /// </summary>
    private List<int[]> cells = new List<int[]>();
    /// <summary>
    /// Reused one-entry request list for a whole-grid reload, kept apart from the slice list.
    /// </summary>
    private List<int[]> wholeGridCells = new List<int[]>();
    /// <summary>
    /// Local coordinates of the cell whose menu is currently open. ShowLocalMapMenu uses it to
    /// detect a second click on the same cell. Many handlers reset it to this same starting value
    /// when menus close.
    /// </summary>
    private MapCoord currentCoord = new MapCoord(2147483547, 2147483547);
    /// <summary>
    /// Menu model shared by the cell menus. ShowLocalMapMenu and ShowOtherMapMenu clear it before
    /// filling it, so only one cell menu's items exist at a time.
    /// </summary>
    private GKView.MenuListItemVO itemvo = new GKView.MenuListItemVO();
    
    public const string NAME = "MapMediator";
    
    /// <summary>
    /// Returned by getMenuResourceType when the march or cell belongs to the player.
    /// </summary>
    public const int MENU_RESOURCE_TYPE_ME = 0;
    
    /// <summary>
    /// Returned by getMenuResourceType when the march or cell belongs to the player's alliance.
    /// </summary>
    public const int MENU_RESOURCE_TYPE_SAMEALLIANCE = 1;
    
    /// <summary>
    /// Default result of getMenuResourceType when neither ownership test matches.
    /// </summary>
    public const int MENU_RESOURCE_TYPE_OTHER = 2;
    
    public MapMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    /// <summary>
    /// Attaches the four hex layer handlers and forwards the view's menu-shown event as a
    /// "MenuListShowComplete" notification.
    /// </summary>
    public override void OnRegister()
    {
        MapView.hexLayer.moveHandler += MoveHandler;
        MapView.hexLayer.requestMapDataHandler += RequestMapDataHandler;
        MapView.hexLayer.clickTerrainHandler += ClickTerrainHandler;
        MapView.hexLayer.marchLine.AttackMonsterHandler += AttackMonsterHandler;
        MapView.OnMenuListCompleteShow += (s, e) =>
        {
            SendNotification(new Notification("MenuListShowComplete"));
        };
    }

    /// <summary>
    /// Detaches the four hex layer handlers attached in OnRegister.
    /// </summary>
    public override void OnRemove()
    {
        MapView.hexLayer.moveHandler -= MoveHandler;
        MapView.hexLayer.requestMapDataHandler -= RequestMapDataHandler;
        MapView.hexLayer.clickTerrainHandler -= ClickTerrainHandler;
        MapView.hexLayer.marchLine.AttackMonsterHandler -= AttackMonsterHandler;
    }
    
    /// <summary>
    /// Several alliance notifications map to UpdateViewPoint, so leaving, being kicked from or
    /// updating an alliance all refresh the visible map.
    /// </summary>
    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>()
        {
            { "showMapNotification", ShowMap },
            { "searchMap", SearchMap },
			{"update_map_data", UpdateMapData},
            { "hideMapNotification", HideMap },
            { "loadMapStart", LoadMapStart },
            { "loadMapEnd", LoadMapEnd },
            { "update_march_line", UpdateMarchLine },
            { "finish_march_line", EndMarchLine },
            {"updatecitynotification", UpdateCityInMap},
            {"update_map_monster", UpdateMapMonster},
            { "hideMenuListNotification", HideMenuList },
            { "click_marchline_notification", ClickMarchLine },
            { RelocateCityNotication.RELOCATE_CITY, RelocateCity },
            { "update_view_point", UpdateViewPoint },
            { "explore_map_fog", ExploreMapFog },
            { "force_refresh_map", ForceRefreshMap },
            { "map_drop", MapDrop },
            { "enter_place_city_mode", EnterPlaceMode },
            { "exit_place_city_mode", ExitPlaceMode },
            { "PlayInvokeBuildingAnimation", PlayInvokeBuildingAnimation },
            { "exitAllianceNotication", UpdateViewPoint },
            { "kicked_from_alliance", UpdateViewPoint },
			{ "update_alliance_info", UpdateViewPoint},
            { "preview_castle_skin", PreviewCastleSkin },
            { "cancel_preview_castle_skin", CancelPreviewCastleSkin },
        };
    }

    /// <summary>
    /// Obj carries the skin item id, which is converted to an int. Nothing happens if the player's
    /// main city cell is not currently displayed.
    /// </summary>
    private void PreviewCastleSkin(INotification noti)
    {
        int itemId = Convert.ToInt32((noti as Notification).Obj);
        HexCell mainCity = MapView.hexLayer.FindCell(CityVO.xCoord, CityVO.yCoord);
        if (mainCity != null)
        {
            mainCity.dataLayer.PriviewSkin(itemId);
        }
    }

    /// <summary>
    /// Reverses PreviewCastleSkin on the player's main city cell, but only if that cell is
    /// displayed.
    /// </summary>
    private void CancelPreviewCastleSkin(INotification noti)
    {
        HexCell mainCity = MapView.hexLayer.FindCell(CityVO.xCoord, CityVO.yCoord);
        if (mainCity != null)
        {
            mainCity.dataLayer.CancelPreviewSkin();
        }
    }

    /// <summary>
    /// The notification is expected to be a PlaceBuildingNotication. Its building and local
    /// coordinates go straight to the view.
    /// </summary>
    private void EnterPlaceMode(INotification obj)
    {
        var notification = obj as PlaceBuildingNotication;
        MapView.EnterPlaceMode(notification.building, notification.localX, notification.localY);
    }

    private void ExitPlaceMode(INotification obj)
    {
        var notification = obj as PlaceBuildingNotication;
        MapView.ExitPlaceMode(notification.building, notification.localX, notification.localY);
    }

    private void PlayInvokeBuildingAnimation(INotification obj)
    {
        var notification = obj as PlaceBuildingNotication;
        MapView.hexLayer.PlayInvokeBuildingAnimation(notification.building, notification.localX, notification.localY);
    }

    /// <summary>
    /// Opens the map on a position. It clears both grid trackers first, so the first data request
    /// after the jump loads the whole center grid. When both notification coordinates are -1 it
    /// centers on the player's own city instead. Those -1 values are then stored as the search
    /// target, so JumpShowMenu returns without selecting anything. The caller's callback runs after
    /// the view is positioned and before the target is selected.
    /// </summary>
    private void ShowMap(INotification obj)
    {
		var notification = obj as SearchMapNotification;
		oldGridIndex.x = -1;
		oldGridIndex.y = -1;
		curGridIndex.x = -1;
		curGridIndex.y = -1;
		oldKid = -1;
		currentKid = -1;

		MapView.hexLayer.resumeLastCenter();

        if (notification.localX == -1 && notification.localY == -1)
        {
            MapView.ShowMap(CityVO.xCoord, CityVO.yCoord, notification.kid, true, false, notification.fromUI);
        }
        else
        {
            MapView.ShowMap(notification.localX, notification.localY, notification.kid, true, false, notification.fromUI);            
        }
        
        if (notification.callback != null)
        {
            notification.callback();
        }

        currentSearchX = notification.localX;
        currentSearchY = notification.localY;
		currentKid = notification.kid;
        isShowMenu = notification.isShowMenu;
		// Selects the target right away if its cell is already loaded. Otherwise the target stays
		// pending until UpdateMapData sees new data.
		JumpShowMenu(notification.isShowMenu);

        MapFogProxy.Instance.UpdateMerchantViewPoint();
    }
    
    /// <summary>
    /// MapView can be null when the view component is not a Map, so the hide is skipped then. The
    /// notification must be a CloudNotication to supply the callback.
    /// </summary>
    private void HideMap(INotification obj)
    {
        if (MapView != null)
        {
            MapView.HideMap(((CloudNotication)obj).callback);
        }
    }
    
    /// <summary>
    /// Moves the camera to a searched position without selecting it here. The target is stored
    /// before ShowMap runs, and UpdateMapData selects it once cell data arrives. Unlike ShowMap,
    /// this can tween the camera and stops following any march line afterwards.
    /// </summary>
    private void SearchMap(INotification obj)
    {
        
		var notification = obj as SearchMapNotification;
		oldGridIndex.x = -1;
		oldGridIndex.y = -1;
		curGridIndex.x = -1;
		curGridIndex.y = -1;
		oldKid = -1;
		currentKid = -1;

        currentSearchX = notification.localX;
        currentSearchY = notification.localY;
        isShowMenu = notification.isShowMenu;

        MapView.hexLayer.resumeLastCenter();
        
        MapView.ShowMap(notification.localX, notification.localY, notification.kid, false, notification.isTween, false);
        
        if (notification.callback != null)
        {
            notification.callback();
        }

        MapView.hexLayer.StopFollowMarchLine();
    }
 
    /// <summary>
    /// When isJump is set, the camera re-centers on the relocated city in the player's home
    /// kingdom. Otherwise the teleport animation plays on the city cell if it is displayed. In both
    /// cases the off-screen city arrow is hidden.
    /// </summary>
    private void RelocateCity(INotification obj)
    {
        var isJump = ((RelocateCityNotication)obj).isJump;
        
        if (isJump)
        {
            MapView.hexLayer.resumeLastCenter();
            
            MapView.ShowMap(CityVO.xCoord, CityVO.yCoord, GKGameVO.kid, false, false, false);      
        }
        else
        {
            HexCell cell = MapView.hexLayer.FindCell(CityVO.xCoord, CityVO.yCoord);
            if (cell != null)
            {
                cell.PlayTeleportAnim();
            }
        }
        MainGame.Instance.chrome.arrowVisible = false;
    }    

    /// <summary>
    /// Reloads around the current view center. If the computed grid equals oldGridIndex, LoadNewMap
    /// sees a zero offset, which falls through to a whole-grid request.
    /// </summary>
    private void ForceRefreshMap(INotification obj)
    {
        int gridX = Utils.NormalizeIndex(MapView.hexLayer.center.x, 800);
        int gridY = Utils.NormalizeIndex(MapView.hexLayer.center.y, 800);
        LoadNewMap(gridX, gridY, false, null); 
    }
    
    /// <summary>
    /// Drops are only collected while the map view is active in the hierarchy. A notification
    /// without drops is ignored.
    /// </summary>
    private void MapDrop(INotification obj)
    {
        if (MapView != null && MapView.gameObject.activeInHierarchy)
        {
            var notification = (MapDropNotication)obj;
            if (notification.drops != null)
                MapView.collectDropItems(notification.drops);
        }
    }

    /// <summary>
    /// Does nothing unless a search position is pending. The pending position is cleared only once
    /// the cell is loaded and selected, so a later map update can still select it.
    /// </summary>
    private void JumpShowMenu(bool isShowMenu)
    {
        if(currentSearchX == -1 || currentSearchY == -1)
        {
            return;
        }
        // Seed fills worldx/worldy from the local coordinates and the kingdom currently viewed,
        // which is the key that MapVO.GetCell needs.
        jumpCoord.Seed(currentSearchX, currentSearchY, GKGameVO.CurrentKid);
        GKClient.MapCellVO mapCell = MapProxy.Instance.MapVO.GetCell(jumpCoord.worldx, jumpCoord.worldy);
        // A null cell means the data for this position has not arrived yet, so the target stays
        // pending.
        if (mapCell != null)
        {
            HexCell hc = MapView.hexLayer.FindCell(mapCell.localX, mapCell.localY);
            // FindCell returns null when the cell is not among the displayed hexes. The target
            // then also stays pending.
            if (hc != null)
            {
                MapView.hexLayer.SelectCell(hc);
                if (isShowMenu)
                {
					ShowMapMenu (mapCell, hc.transform.position, false);                  
                }
				currentSearchX = currentSearchY = -1;
            }
        }
    }
    
    /// <summary>
    /// Redraws both the cell the city left and the cell it moved to in one call to the view.
    /// </summary>
    private void UpdateCityInMap(INotification obj)
    {
        var notification = obj as UpdateCityNotification;
        GKClient.MapCellVO oldMapCell= notification.oldCityCell;
		GKClient.MapCellVO newMapCell = notification.newCityCell;      
        updateList.Clear();
        updateList.Add(oldMapCell);
        updateList.Add(newMapCell);
        MapView.UpdateMapData(updateList);
    }

    /// <summary>
    /// Runs whenever the view center moves. It updates the coordinate readout and shows an arrow
    /// toward the player's city when that city is off screen. It also closes open menus unless a
    /// march line is being followed. The city's local coordinates are shifted by the offset of the
    /// player's home kingdom to get the world coordinates that screenDic is keyed by.
    /// </summary>
    private void MoveHandler(object sender, EventArgs e)
    {
		HexLayer.UpdateMapEvent notification = e as HexLayer.UpdateMapEvent;

        int x = CityProxy.Instance.City.xCoord;
        int y = CityProxy.Instance.City.yCoord;
        
        MapCoord mcOffset = ServerProxy.Instance.GetOffsetCoordByKid(GKGameVO.kid);
        
        int realX = x + mcOffset.x;
        int realY = y + mcOffset.y;
        
        
        //描述当前的坐标。
        MainGame.Instance.chrome.SetWorldXY(GKGameVO.CurrentKid, notification.localX, notification.localY);

        MapCoord mapCoord = new MapCoord(realX, realY);

        // The city counts as on screen only if its hex coordinate is a key of the event's
        // screenDic.
        bool cityOffScreen = true;

        if (notification.screenDic.ContainsKey(mapCoord.HexCoord))
        {
            cityOffScreen = false;
        }

        if (cityOffScreen)
        {
            MainGame.Instance.chrome.arrowVisible = true;
            MapCoord centerCoord = new MapCoord(notification.worldX, notification.worldY);
            // Both points are converted to world positions so the arrow angle is measured on the
            // ground plane, using x and z.
            Vector3 centerPos = MapView.hexLayer.Layout.MapCoordToWorldPosition(centerCoord.x, centerCoord.y);
            Vector3 cityPos = MapView.hexLayer.Layout.MapCoordToWorldPosition(mapCoord.x, mapCoord.y);
            float deltaY = cityPos.z - centerPos.z;
            float deltaX = cityPos.x - centerPos.x;
            // Atan2 of the z and x differences gives the direction from view center to city. A
            // city straight along +x gives 0 degrees, and one straight along +z gives 90.
            float radian = Mathf.Atan2(deltaY, deltaX);
            float angle = radian * Mathf.Rad2Deg;

            // Distance is measured in map cells between the view center and the city, not in world
            // units.
            int distance = centerCoord.Distance(mapCoord);
            MainGame.Instance.chrome.UpdateArrow(angle, distance, cityPos);
        }
        else
        {
            MainGame.Instance.chrome.arrowVisible = false;
        }

        // The fog arrow is only managed after the tutorial is complete.
        if (PlayerProxy.Instance.FTEComplete)
        {
            ShowFogArrow(notification);
        }

        // While the camera follows a march line, moves are caused by the follow itself, so the
        // march line menu is kept open.
        if (!MapView.hexLayer.isFollowingLine)
        {
            currentCoord = new MapCoord(2147483547, 2147483547);
            MapProxy.Instance.HideMapMenu();
            CircleMenuProxy.Instance.HideMenu();
        }
        
        MapProxy.Instance.addToUmePool(notification);
    }
    
    /// <summary>
    /// Searches the displayed hexes for any that are both on screen and viewable. If none is found,
    /// every visible cell is fog, so a fog arrow is shown at the view center using the last touch
    /// angle. Otherwise the fog arrows are hidden.
    /// </summary>
    private void ShowFogArrow(HexLayer.UpdateMapEvent e)
    {
        var targetCell = MapView.hexLayer.displayList.Find(h =>
        {
            return e.screenDic.ContainsKey(h.WorldCoord.HexCoord) &&
                   h.VO.IsView;
        });
        if (targetCell == null)
        {           
            MainGame.Instance.chrome.ShowFogArrow(e.worldX, e.worldY, MapView.hexLayer.touchAngle);
        }
        else
        {
            MainGame.Instance.chrome.HideFogArrowList();
        }
    }

    /// <summary>
    /// Stops the periodic refresh of the resource count and castle skin time before hiding the map
    /// menu, and forgets which cell had its menu open.
    /// </summary>
    private void HideMenuList(INotification obj)
    {
        currentCoord = new MapCoord(2147483547, 2147483547);
        MapView.StopUpdateResourceCount();
        MapView.StopUpdateCastleSkinLeftTime();
        MapProxy.Instance.HideMapMenu();
    }

    /// <summary>
    /// Asks for map data only when the view center has entered a different grid or kingdom. Small
    /// moves inside one grid cost only the pool update at the end.
    /// </summary>
    private void RequestMapDataHandler(object sender, EventArgs e)
    {
		HexLayer.UpdateMapEvent notification = e as HexLayer.UpdateMapEvent;

		curGridIndex = MapProxy.Instance.GetGridIndex (notification.localX, notification.localY);

        currentKid = GKGameVO.CurrentKid;
        if (oldGridIndex != curGridIndex || oldKid != currentKid)
        {
            LoadNewMap(notification.localX, notification.localY, false, null, notification.isThread);
        }
        
        MapProxy.Instance.addToUmePool(notification);
    } 
    
    /// <summary>
    /// Picks the request shape from the step between the previous and current grid. For example,
    /// old (3,5) and new (3,6) give offset (0,1), which requests the top slice. Diagonal steps,
    /// jumps, a zero offset and the first load after a reset (old (-1,-1)) all request only the
    /// center grid. The trackers are updated right after the request is sent, whether or not the
    /// data ever arrives.
    /// </summary>
    private void LoadNewMap(int localX, int localY, bool isCenter, System.Action callBack = null, bool isThread = false)
    {
        curLoadData.mapX = localX;
        curLoadData.mapY = localY;
        curLoadData.isCenter = isCenter;
        curLoadData.callback = callBack;

        curGridIndex = MapProxy.Instance.GetGridIndex(localX, localY);
        MapProxy.VectorInt2 offset = curGridIndex - oldGridIndex;

        if (offset.x == 0 && offset.y == 1)
        {
            GetTopGridSlice(curGridIndex, isThread);
        }
        else if (offset.x == 0 && offset.y == -1)
        {
            GetBottomGridSlice(curGridIndex, isThread);
        }
        else if (offset.x == 1 && offset.y == 0)
        {
            GetRightGridSlice(curGridIndex, isThread);
        }
        else if (offset.x == -1 && offset.y == 0)
        {
            GetLeftGridSlice(curGridIndex, isThread);
        }
        else
        {
            GetWholdGrid(curGridIndex, isThread);
        }

        oldGridIndex = curGridIndex;
        oldKid = currentKid;
    }
    //UpSlice
    private void GetTopGridSlice(MapProxy.VectorInt2 center, bool isThread)
    {
        // Only these slice methods add to cells, and they add four entries at once, so the list is
        // either empty or holds four arrays.
        if (cells.Count == 4)
        {
            cells[0][0] = getGrid(center.x);
            cells[0][1] = getGrid(center.y);
            
            cells[1][0] = getGrid(center.x - 1);
            cells[1][1] = getGrid(center.y + 1);
            
            cells[2][0] = getGrid(center.x);
            cells[2][1] = getGrid(center.y + 1);
            
            cells[3][0] = getGrid(center.x + 1);
            cells[3][1] = getGrid(center.y + 1);
        }
        else
        {
            cells.Add(new int[] { getGrid(center.x), getGrid(center.y) });
            cells.Add(new int[] { getGrid(center.x - 1), getGrid(center.y + 1) });
            cells.Add(new int[] { getGrid(center.x), getGrid(center.y + 1) });
            cells.Add(new int[] { getGrid(center.x + 1), getGrid(center.y + 1) });
        }
		MapProxy.Instance.OnGetMapData(cells, isThread);
    }
    //DownSlice
    private void GetBottomGridSlice(MapProxy.VectorInt2 center, bool isThread)
    {
        if (cells.Count == 4)
        {
            cells[0][0] = getGrid(center.x);
            cells[0][1] = getGrid(center.y);
            
            cells[1][0] = getGrid(center.x - 1);
            cells[1][1] = getGrid(center.y - 1);
            
            cells[2][0] = getGrid(center.x);
            cells[2][1] = getGrid(center.y - 1);
            
            cells[3][0] = getGrid(center.x + 1);
            cells[3][1] = getGrid(center.y - 1);
        }
        else
        {
            cells.Add(new int[] { getGrid(center.x), getGrid(center.y) });
            cells.Add(new int[] { getGrid(center.x - 1), getGrid(center.y - 1) });  
            cells.Add(new int[] { getGrid(center.x), getGrid(center.y - 1) });
            cells.Add(new int[] { getGrid(center.x + 1), getGrid(center.y - 1) });
        }
		MapProxy.Instance.OnGetMapData(cells, isThread);
    }
    //RightSlice
    private void GetRightGridSlice(MapProxy.VectorInt2 center, bool isThread)
    {
        if (cells.Count == 4)
        {
            cells[0][0] = getGrid(center.x);
            cells[0][1] = getGrid(center.y);
            
            cells[1][0] = getGrid(center.x + 1);
            cells[1][1] = getGrid(center.y - 1);
            
            cells[2][0] = getGrid(center.x + 1);
            cells[2][1] = getGrid(center.y);
            
            cells[3][0] = getGrid(center.x + 1);
            cells[3][1] = getGrid(center.y + 1);
        }
        else
        {
            cells.Add(new int[] { getGrid(center.x), getGrid(center.y) });
            cells.Add(new int[] { getGrid(center.x + 1), getGrid(center.y - 1) });
            cells.Add(new int[] { getGrid(center.x + 1), getGrid(center.y) });
            cells.Add(new int[] { getGrid(center.x + 1), getGrid(center.y + 1) });
        }
		MapProxy.Instance.OnGetMapData(cells, isThread);
    }
    //LeftSlice
    private void GetLeftGridSlice(MapProxy.VectorInt2 center, bool isThread)
    {
        if (cells.Count == 4)
        {
            cells[0][0] = getGrid(center.x);
            cells[0][1] = getGrid(center.y);
            
            cells[1][0] = getGrid(center.x - 1);
            cells[1][1] = getGrid(center.y - 1);
            
            cells[2][0] = getGrid(center.x - 1);
            cells[2][1] = getGrid(center.y);
            
            cells[3][0] = getGrid(center.x - 1);
            cells[3][1] = getGrid(center.y + 1);
        }
        else
        {
            cells.Add(new int[] { getGrid(center.x), getGrid(center.y) });
            cells.Add(new int[] { getGrid(center.x - 1), getGrid(center.y - 1) });
            cells.Add(new int[] { getGrid(center.x - 1), getGrid(center.y) });
            cells.Add(new int[] { getGrid(center.x - 1), getGrid(center.y + 1) });
        }
		MapProxy.Instance.OnGetMapData(cells, isThread);
    }
    //WholdSlice
    private void GetWholdGrid(MapProxy.VectorInt2 center, bool isThread)
    {

        // The single-grid request uses its own list (wholeGridCells). A full reload therefore never
        // disturbs the four-entry slice list.
        if (wholeGridCells.Count == 1)
        {
            wholeGridCells[0][0] = getGrid(center.x);
            wholeGridCells[0][1] = getGrid(center.y);
        }
        else
        {
            wholeGridCells.Add(new int[] { getGrid(center.x), getGrid(center.y) });
        }
		MapProxy.Instance.OnGetMapData(wholeGridCells, isThread);
    }

    /// <summary>
    /// Clamps negative grid indices to 0 and leaves the upper end unchanged. At a left edge with
    /// center x = 0, the neighbors at x-1 and x both become 0, so the same grid appears twice in
    /// one request.
    /// </summary>
    int getGrid(int g)
    {
        return g < 0 ? 0 : g;
    }
    
    /// <summary>
    /// Returns the bounds of a grid as (left, top, right, bottom) with a side of 10. For example,
    /// index (2,3) gives (20, 30, 30, 40).
    /// </summary>
    private Vector4 GetGridBound(Vector2 gridIndex)
    {
        Vector2 lt = new Vector2(gridIndex.x * 10f, gridIndex.y * 10f);
        return new Vector4(lt.x, lt.y, lt.x + 10f, lt.y + 10f);
    }
    
    /// <summary>
    /// Applies updated cells to the view, but only while the map scene is active and its view is
    /// shown.
    /// </summary>
    private void UpdateMapData(INotification obj)
    {
        if (MainGame.state != SceneState.MAP || !MapView.gameObject.activeInHierarchy)
        {
            return;
        }
        var notification = obj as UpdateMapNotication;
        MapView.UpdateMapData(notification.updateList);
        // A single-cell update is usually a change to one tile. If it is the cell whose menu is
        // open, the resource count or alliance building value in the menu is refreshed.
        if (notification.updateList.Count == 1)
        {
            GKClient.MapCellVO mapCell = notification.updateList[0];
            if (mapCell.isResource && mapCell.extraInfo != null && currentCoord.x == mapCell.localX && currentCoord.y == mapCell.localY)
            {
                MapView.UpdateResourcesCount(mapCell);
            }
            if(mapCell.isAllianceBuilding && mapCell.extraInfo != null && currentCoord.x == mapCell.localX && currentCoord.y == mapCell.localY)
            {
                MapView.UpdateAllianceBuildingValue(mapCell);
            }
            // A single updated monster cell is recorded on MapProxy as the monster being attacked.
            if(notification.updateList[0].obj_type == (byte)MapTypeConstants.MONSTER){
				MapProxy.Instance.beAttackMonsterMapCellVO = notification.updateList[0];
            }
        }
        // A jump target is kept until map data arrives. When a search asked for no menu, the flag
        // is restored to true once the target is selected, so later jumps show menus again.
        if(currentSearchX != -1 && currentSearchY != -1)
        {
            if(isShowMenu)
            {
                JumpShowMenu(true);
            }
            else
            {
                JumpShowMenu(false);
                if (currentSearchX == -1)
                    isShowMenu = true;
            }
        }
    }
    
    /// <summary>
    /// Refreshes the whole view, but only while the map scene is active and its view is shown.
    /// </summary>
    private void UpdateViewPoint(INotification obj)
    {
        if (MainGame.state != SceneState.MAP || !MapView.gameObject.activeInHierarchy)
        {
            return;
        }      
        MapView.Refresh();
    }
    
    /// <summary>
    /// Plays the reward animation on the explored cell if it is displayed, then reveals the area of
    /// radius r. "explore_map_fog_ok" is sent from the view's completion callback.
    /// </summary>
    private void ExploreMapFog(INotification obj)
    {
        var notification = obj as ExploreMapFogNotification;
        
        HexCell cell = MainGame.Instance.map.hexLayer.FindCell(notification.x, notification.y);
        if (null != cell)
        {
            cell.dataLayer.Play(cell, notification.rewards);
        }
        
        MapView.Explore(notification.x, notification.y, notification.r, ()=> SendNotification(new DefaultNotication("explore_map_fog_ok")), 1);
    }

    /// <summary>
    /// Opens the circle menu for a clicked march line. If the notification carries only a worker,
    /// the line is found by matching the worker's id against job_id in the hex layer's line
    /// dictionary, and the method returns silently if none matches. The camera starts following the
    /// line before the menu is built. This method builds a new local item list rather than using
    /// the shared field.
    /// </summary>
    private void ClickMarchLine(INotification obj)
    {
        var notification = obj as ClickMarchLineNotication;
        
        MarchLine marchLine = notification.marchLine;
        if (marchLine == null)
        {
            //先试图通过worker找出这个对象
            GKClient.Worker worker = notification.worker;
            long marchLineId = WorkerProxy.Instance.getWorkerID(worker);
            Dictionary<long, MarchLine> dic = MapView.hexLayer.marchLine.marchLineDic;
            if (dic != null)
            {
                foreach (var item in dic)
                {
                    if (marchLineId == item.Value.marchline.job_id)
                    {
                        marchLine = item.Value;
                        break;
                    }
                }
            }
        }
        
        if (marchLine == null)
            return;
       
        MapView.hexLayer.StartMarchLine(marchLine);
        
        MenuListItemVO itemvo = new MenuListItemVO();
        
        itemvo.obj = MapTypeConstants.MARCH_ROUTE;
        itemvo.marchLine = marchLine.marchline;

        MapTypeConstants objtype = (MapTypeConstants)marchLine.marchline.target_objtype;
        // For a march against a monster, the menu offers the info of the player who owns the
        // march.
        if (objtype == MapTypeConstants.MONSTER)
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.userinfo"), string.Empty, "ico_lord_info", ()=>
                                      { NetProxy.Instance.OnGetOtherPlayerInfo(marchLine.marchline.player_id);}));
        }

        //自己
        if ((marchLine.marchline.player_id == PlayerProxy.Instance.playerId) || (MarchProxy.Instance.InRallyWar(marchLine.marchline)))
        {
            // Own marches and rally wars the player takes part in get the troop, speed-up and
            // recall actions below.
            MarchSubType type = (MarchSubType)marchLine.marchline.march_type;
            MarchSubType backMarchType = type;
            
            // A returning march is judged by the march type it had before turning back. For
            // example, a spy march coming home still hides the troop info item.
            if (type == MarchSubType.BACK)
            {
                type = (MarchSubType)marchLine.marchline.last_march_type;
            }
            if (type != MarchSubType.SPY && type != MarchSubType.RESOURCEHELP && objtype != MapTypeConstants.MONSTER)
            {
                itemvo.Add(new MenuItemVO(I18n.T("common.troopinfo"), string.Empty, "ico_troop_info",

                                          () => {
                                                    // Builds a temporary cell holding only the march's
                                                    // troops and dragon plus the player's own name and
                                                    // id, since the info dialog takes a cell.
                                                    GKClient.MapCellVO mapcell = new GKClient.MapCellVO();
                                                    mapcell.extraInfo.troops = marchLine.marchline.troops;
                                                    mapcell.extraInfo.dragon_type = marchLine.marchline.dragon_type;
                                                    mapcell.extraInfo.dragon_level = marchLine.marchline.dragon_level;
                                                    mapcell.playerName = PlayerProxy.Instance.Name;
                                                    mapcell.playerId = PlayerProxy.Instance.playerId;
                                                    if (backMarchType != MarchSubType.BACK)
                                                    {
                                                        // Outgoing rally attacks first fetch the rally troop
                                                        // list and open the dialog in that callback. Every
                                                        // other case opens it at once.
                                                        if (type == MarchSubType.RALLY_ATTACK_SLAVE ||type == MarchSubType.RALLY_ATTACK_MASTER || type == MarchSubType.RALLY_ATTACK_DONE)
                                                        {
                                                            NetProxy.Instance.OnGetRallyTroopList(marchLine.marchline.job_id, () =>
                                                            {
                                                                GKFrameManager.Instance.Show("mapresizeinfo", "map_resize_info", mapcell, "popwindow");
                                                            });
                                                        }
                                                        else
                                                        {
                                                            GKFrameManager.Instance.Show("mapresizeinfo", "map_resize_info", mapcell, "popwindow");
                                                        }
                                                    }
                                                    else
                                                    {
                                                            GKFrameManager.Instance.Show("mapresizeinfo", "map_resize_info", mapcell, "popwindow");
                                                    }
							}
						));
			}
			itemvo.Add (new MenuItemVO(I18n.T("common.speedup"), string.Empty, "ico_marchspeed",
			                                          () => {

				// The speed-up item needs a Worker. For rally marches a bare Worker carrying only
				// the job id is used instead of a lookup in the city's march list.
				Worker worker = CityProxy.Instance.GetWorkers(WorkerType.MARCH).Find(w => w.id == marchLine.marchline.job_id);
				switch ((MarchSubType)marchLine.marchline.march_type) {
				case MarchSubType.RALLY_JOIN:
				case MarchSubType.RALLY_ATTACK_MASTER:
				case MarchSubType.RALLY_ATTACK_SLAVE:
				case MarchSubType.RALLY_ATTACK_DONE:
					worker = new Worker ();
					worker.id = marchLine.marchline.job_id;
					break;
				}
				GetAndUseItemData data = new GetAndUseItemData (ItemProxy.Instance.getMarchSpeedUpItem(),worker);

				QuickWindow.instance.Show("getanduse_item_content",data);
				MapView.hexLayer.StopFollowMarchLine();
			}));

			// Recall and disband are only offered for marches that started at the player's city.
			// Rally start, join, reside and slave marches get neither.
			if (marchLine.marchline.startX == CityProxy.Instance.City.xCoord &&
			    marchLine.marchline.startY == CityProxy.Instance.City.yCoord) {
				MarchSubType marchType = (MarchSubType)marchLine.marchline.march_type;
				if (marchType != MarchSubType.RALLY_STARTUP && marchType != MarchSubType.RALLY_JOIN && marchType != MarchSubType.RALLY_RESIDE && marchType != MarchSubType.RALLY_ATTACK_SLAVE) {
					// The rally leader gets a disband action behind a confirmation alert. Every
					// other march gets an item-based recall.
					if (marchType == MarchSubType.RALLY_ATTACK_MASTER) {
						itemvo.Add (new MenuItemVO(I18n.T ("common.disband"), string.Empty, "ico_recall",
							() => {
								Worker worker = CityProxy.Instance.GetWorkers(WorkerType.MARCH).Find (w => w.id == marchLine.marchline.job_id);
								GKAlert.Show(I18n.T("alert.notice.cancel.war.rally"), string.Empty, ALERT_LEVEL.NOTICE, 6, I18n.T("common.yes"), () => {
									NetProxy.Instance.OnMarchCallBack(worker, 0, 0, 0, () => {
									
							});
						}, null, I18n.T("common.no"));
				MapView.hexLayer.StopFollowMarchLine();
			}));
					} else {
						itemvo.Add (new MenuItemVO (I18n.T ("common.recall"), string.Empty, "ico_recall",
								() => {
										Worker worker = CityProxy.Instance.GetWorkers(WorkerType.MARCH).Find (w => w.id == marchLine.marchline.job_id);
				GetAndUseItemData data = new GetAndUseItemData (ItemProxy.Instance.getMarchRecallItem(),worker);
				QuickWindow.instance.Show("getanduse_item_content",data);
				MapView.hexLayer.StopFollowMarchLine();
		}));
				}
				}
			}
        } else {
        }

        // Forgets the selected cell so that a later click on a cell is not treated as closing its
        // menu. The march line's own menu is then shown at the line's current position.
        currentCoord = new MapCoord(2147483547, 2147483547);
        MapProxy.Instance.ShowMapMarchLineMenu(marchLine.marchline.obj_id);

        CircleMenuProxy.Instance.ShowMenu(itemvo, marchLine.currentPos, getMenuResourceType(marchLine.marchline));  
    }
    
    /// <summary>
    /// Stops the periodic menu refreshes left by any earlier menu before opening the menu for the
    /// tapped cell as a real click.
    /// </summary>
    private void ClickTerrainHandler(object sender, EventArgs e)
    {
		var notification = e as HexLayer.UpdateMapEvent;
        
        MapView.StopUpdateResourceCount();
        MapView.StopUpdateCastleSkinLeftTime();
        ShowMapMenu(notification.vo, notification.worldPos, true);        
       
        MapProxy.Instance.addToUmePool(notification);
    }
    
    /// <summary>
    /// Cells in another kingdom get the reduced foreign menu. After the tutorial, the first tap on
    /// each kind of cell shows an intro dialog once per player id instead of the menu, with the
    /// flag kept in PlayerPrefs. Later taps open the normal menu. The order of the checks matters:
    /// fog wins over every other kind, and monsters exclude merchants, merchant stations and fog
    /// towers, which have their own intro flags.
    /// </summary>
    private void ShowMapMenu(GKClient.MapCellVO vo, Vector3 worldPos, bool isClick = false)
    {
        int kid = ServerProxy.Instance.GetKingDomByWorldCoord(vo.worldx, vo.worldy);
        if (GKGameVO.kid != kid)
        {
            ShowOtherMapMenu(vo, worldPos);
            return;
        }
        
        if (PlayerProxy.Instance.FTEComplete)
        {
            if (vo.IsFog)
            {
                if (!PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_fog"))
                {
                    PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_fog", "1");
                    GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
                }
                else
                {
                    ShowLocalMapMenu(vo, worldPos, isClick);
                }
                
            }
            else if (vo.isResource)
            {
                // Monster-drop resources have their own intro dialog and flag, separate from
                // ordinary resource tiles.
                if (vo.kind == ResourceKindConstants.MON_DROP)
                {
                    if (!PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_mon_res"))
                    {
                        PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_mon_res", "1");
                        GKFrameManager.Instance.Show("fte_monster_res_dialog", "fte_monster_res_alert", vo, "popsmallwindow");
                    }
                    else
                    {
                        ShowLocalMapMenu(vo, worldPos, isClick);
                    }
                        
                }
                else
                {
                    if (!PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_resource"))
                    {
                        PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_resource", "1");
                        GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
                    }
                    else
                    {
                        ShowLocalMapMenu(vo, worldPos, isClick);
                    }
                }  
            }
            else if (vo.isMonster && !vo.IsMapMerchant && !vo.IsFogTower
                     && !vo.IsMapMerchantStation)
            {
                if (!PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_monster"))
                {
                    PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_monster", "1");
                    GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
                }
                else
                {
                    ShowLocalMapMenu(vo, worldPos, isClick);
                }
            }
            else if (vo.isCity && vo.playerId != PlayerProxy.Instance.playerId && !vo.IsSameAlliance )
            {
                if (!PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_city"))
                {
                    PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_city", "1");
                    GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
                }
                else
                {
                    ShowLocalMapMenu(vo, worldPos, isClick);
                }
            }
            else if (vo.IsFogTower)
            {
                if (!PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_fogtower"))
                {
                    PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_fogtower", "1");
                    GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
                }
                else
                {
                    ShowLocalMapMenu(vo, worldPos, isClick);
                }
            }
            else if (vo.IsMapMerchant)
            {
                if (!PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_merchant"))
                {
                    PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_merchant", "1");
                    GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
                }
                else
                {
                    ShowLocalMapMenu(vo, worldPos, isClick);
                }
            }
            else if (vo.IsMapMerchantStation)
            {
                if (!PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_merchant_station"))
                {
                    PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_merchant_station", "1");
                    GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
                }
                else
                {
                    ShowLocalMapMenu(vo, worldPos, isClick);
                }
            }
            else if (vo.isCampsite || vo.isAllianceCampsite)
            {
                if (!PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_fte_map_campsite"))
                {
                    PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_fte_map_campsite", "1");
                    GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", vo, "detailwindow");
                }
                else
                {
                    ShowLocalMapMenu(vo, worldPos, isClick);
                }
            }
            else
            {
                ShowLocalMapMenu(vo, worldPos, isClick);
            }
        }
        else
        {
            // Before the tutorial is complete, intro dialogs are never shown.
            ShowLocalMapMenu(vo, worldPos, isClick);
        }

    }
    
    /// <summary>
    /// Builds and shows the menu for a cell in the player's own kingdom. Tapping the cell whose
    /// menu is already open closes it after the tutorial, but before then the tap is ignored and
    /// the menu stays. Throne cells open their own menu, and only on a real click, so a search jump
    /// onto a throne selects the cell without a menu.
    /// </summary>
    private void ShowLocalMapMenu(GKClient.MapCellVO vo, Vector3 worldPos, bool isClick = false)
    {        
        MapView.hexLayer.StopFollowMarchLine();
        
        if ( vo.localX == currentCoord.x && vo.localY == currentCoord.y)
        {
            if (PlayerProxy.Instance.FTEComplete)
            {
                currentCoord = new MapCoord(2147483547, 2147483547);
                MapProxy.Instance.HideMapMenu();
                CircleMenuProxy.Instance.HideMenu();
            }
            return;
        }
        
        currentCoord = new MapCoord(vo.localX, vo.localY);
        
        if (vo.obj_type == (byte)MapTypeConstants.THRONE)
        {
            if (isClick)
            {
                ShowThroneMenu(vo, worldPos);
            }
            return;
        }
        
        MapCoord fromCoord = new MapCoord(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
        MapCoord toCoord = new MapCoord(vo.localX, vo.localY);
        
        // Route from the player's city to the target. The three indexed points fill start, corner
        // and end, so FindPath must return at least three points.
        var route = GKClient.MapVO.FindPath(fromCoord, toCoord);
        GKClient.MarchLineVO marchlineVO = new GKClient.MarchLineVO();
        marchlineVO.startX = route[0].x;
        marchlineVO.startY = route[0].y;
        marchlineVO.cornerX = route[1].x;
        marchlineVO.cornerY = route[1].y;
        marchlineVO.endX = route[2].x;
        marchlineVO.endY = route[2].y;
        marchlineVO.avatar = PlayerProxy.Instance.Avatar;
        
        // The shared item list is cleared here, so the previous cell's items do not carry over.
        itemvo.Clear();
        
        GKClient.MapCellVO mapCell = vo;
        itemvo.titles[0] = CoordUtils.FormatCoord2D(mapCell.localX, mapCell.localY);

        itemvo.obj = mapCell.obj_type;


        // Viewable cells get items by object type. Types missing from the switch get only the
        // bookmark item. Cells under fog get the fog items.
        if (mapCell.IsView)
        {
            switch ((MapTypeConstants) vo.obj_type)
            {
                case MapTypeConstants.NONE://占领
                case MapTypeConstants.RESIDE:
                {
                    ShowTile(mapCell, itemvo);
                    break;
                }
                case MapTypeConstants.FOOD://采集
                case MapTypeConstants.WOOD:
                case MapTypeConstants.STONE:
                case MapTypeConstants.ORE:
                case MapTypeConstants.GOLD:
                {
                    // Resource and alliance building menus ask the server for fresh tile info.
                    // UpdateMapData then refreshes the open menu when the updated cell arrives.
                    NetProxy.Instance.OnGetSceneTileInfo(vo.localX, vo.localY, () => { });
                    ShowResources(mapCell, itemvo);
                    break;
                }
                case MapTypeConstants.CITY:
                {
                    ShowCity(mapCell, itemvo);
                    break;
                }
                case MapTypeConstants.MONSTER:
                {
                    NetProxy.Instance.OnGetHeroAttackStreakInfo(vo.localX, vo.localY);
                    ShowMonster(mapCell, itemvo);
                    break;
                }
                case MapTypeConstants.THRONE_TOWER:
                {
                    ShowThroneTower(mapCell, itemvo);
                    break;
                }
                
                case MapTypeConstants.ALLIANCE_BUILDING:
                {
                    NetProxy.Instance.OnGetSceneTileInfo(vo.localX, vo.localY, () => { });
                    ShowAllianceBuilding(mapCell, itemvo);
                    break;
                }
                case MapTypeConstants.CAMPSITE:
                {
                    ShowCampsite(mapCell, itemvo);
                    break;    
                }
                case MapTypeConstants.ALLIANCE_CAMPSITE:
                {
                    ShowAllianceCampsite(mapCell, itemvo);
                    break;
                }
            }    
        }
        else
        {
            ShowFog(mapCell, itemvo);
        }

        // The bookmark item is added by a callback after the bookmark list is fetched, possibly
        // after the menu below is already shown.
        AddBookMark(vo, itemvo);   
        MapProxy.Instance.ShowMapMenu(mapCell.localX, mapCell.localY);
        
        CircleMenuProxy.Instance.ShowMenu(itemvo, worldPos, getMenuResourceType(mapcell: mapCell));
    }
    
    /// <summary>
    /// Menu for a cell in another kingdom. Only details, a bookmark and a way to move the city
    /// there are offered. Thrones go to the throne menu marked as not on the current server.
    /// </summary>
    private void ShowOtherMapMenu(GKClient.MapCellVO mapcell, Vector3 worldPos, bool isClick = false)
    {
        if (mapcell.obj_type == (byte)MapTypeConstants.THRONE)
        {
            ShowThroneMenu(mapcell, worldPos, false);
            return;
        }
        
        itemvo.Clear();
        
        itemvo.titles[0] = CoordUtils.FormatCoord2D(mapcell.localX, mapcell.localY);
        itemvo.obj = mapcell.obj_type;

        bool additem = false;
        // Fog cells get details and enable the move item only when relocating back is not
        // possible. The switch below can still enable it for empty or reside cells.
        if (mapcell.IsFog)
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
           {
               GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
           }));
            additem = !MapProxy.Instance.canRelocateBack();
        }
        switch ((MapTypeConstants)mapcell.obj_type)
        {
            case MapTypeConstants.RESIDE:
            case MapTypeConstants.NONE:
                additem = true;
                break;
            case MapTypeConstants.FOOD: //采集
            case MapTypeConstants.WOOD:
            case MapTypeConstants.STONE:
            case MapTypeConstants.ORE:
            case MapTypeConstants.GOLD:
                itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
                {
                    if(mapcell.kind == ResourceKindConstants.MON_DROP)
                    {
                        GKFrameManager.Instance.Show("fte_monster_res_dialog", "fte_monster_res_alert", mapcell, "popsmallwindow");
                    }
                    else
                    {
                        GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
                    }
                }));
                break;
            case MapTypeConstants.MONSTER:
            case MapTypeConstants.CAMPSITE:
            case MapTypeConstants.ALLIANCE_CAMPSITE: 
                itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
                {
                    GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
                }));
                break;

        }

        // Exactly one move item is added. A cross-kingdom teleport is offered when crossing into
        // the viewed kingdom is allowed, then relocating back, and otherwise joining the kingdom
        // with a beginner teleport item.
        if (additem)
        {
            if (CrossKVKProxy.Instance.canCross(GKGameVO.CurrentKid))
            {
                itemvo.Add(new MenuItemVO(I18n.T("common.kvk.teleport"), string.Empty, "ico_relocatecity", () =>
                {
                    //必须是个传送卡
                    GetAndUseItemData data = new GetAndUseItemData(new int[] { ItemProxy.ID_CROSS_TELEPORT }, null, string.Empty, null, null, null, false, null);
                    QuickWindow.instance.Show("getanduse_item_content", data);
                }));
            }
            else if (MapProxy.Instance.canRelocateBack())
            {
                itemvo.Add(new MenuItemVO(I18n.T("common.teleport"), string.Empty, "ico_relocatecity", () =>
                {
                    MapProxy.Instance.RelocateCityRules(mapcell, true);
                }));
            }
            else
            {
                itemvo.Add(new MenuItemVO(I18n.T("commom.join.kingdom"), string.Empty, "ico_relocatecity", () =>
                {
                    //必须是个传送卡
                    if (ItemProxy.Instance.getPlayerItemVO(ItemProxy.ID_BEGINNER_TELEPORT_CITY) == null)
                    {
                        GKAlert.Show(I18n.T("alert.notice.server.24025"), string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty, null);
                    }
                    else
                    {
                        GetAndUseItemData data = new GetAndUseItemData(new int[] { ItemProxy.ID_BEGINNER_TELEPORT_CITY }, new int[] { mapcell.localX, mapcell.localY, GKGameVO.CurrentKid });
                        QuickWindow.instance.Show("getanduse_item_content", data);
                    }
                }));
            }
            
        }
        
        AddBookMark(mapcell, itemvo);

        MapProxy.Instance.ShowMapMenu(mapcell.localX, mapcell.localY);
        CircleMenuProxy.Instance.ShowMenu(itemvo, worldPos, getMenuResourceType(mapcell:mapcell));
    }

    /// <summary>
    /// Adds a bookmark item to every cell except the player's own home cell. The item is added
    /// inside the callback of GetBookMarkList, so it appears only after the list is available.
    /// </summary>
    void AddBookMark(GKClient.MapCellVO vo, GKView.MenuListItemVO itemvo)
    {
        if (vo.obj_type != (byte)MapTypeConstants.HOME || vo.playerId != PlayerProxy.Instance.playerId)
        { 
            //添加书签
            BookmarkProxy.Instance.GetBookMarkList(() =>
                {
                    GKView.BookMarkVO dialogVO = null;
                    GKView.BookMarkVO bm = BookmarkProxy.Instance.GetBookMarkByXY(GKGameVO.CurrentKid,vo.localX, vo.localY);
                    string icon = "ico_bookmark";
                    // An existing bookmark at this position sets the icon by bookmark type and
                    // opens the dialog on that bookmark. Otherwise the dialog starts a new
                    // favorite with id 0 and a name from MapProxy.
                    if (bm != null)
                    {
                        switch (bm.type)
                        {
                            case BookMarkType.FRIEND:
                            icon = "ico_bookmark_fri";
                                break;
                            case BookMarkType.FAVORITE:
                            icon = "ico_bookmark_fav";
                                break;
                            case BookMarkType.ENEMIES:
                            icon = "ico_bookmark_ene";
                            break;
                        }
                        dialogVO = new GKView.BookMarkVO(bm.id, bm.kingdomId, bm.x, bm.y, bm.name, bm.type, true);
                    }
                    else
                    {
                        dialogVO = new GKView.BookMarkVO(0, GKGameVO.CurrentKid, vo.localX, vo.localY, MapProxy.Instance.getBookmarkName(vo), BookMarkType.FAVORITE, true);
                    }

                itemvo.Add(new MenuItemVO(I18n.T("common.bookmark"), string.Empty, icon, () =>
                    {
                        GKFrameManager.Instance.Show("add_book_mark_dialog", "add_bookmark", dialogVO, "popsmallwindow");
                    }));
                }, false);
        }
       
    }

	/// <summary>
	/// Returns the first of the city's march workers whose march ends on the cell's local
	/// coordinates, or null when none does. The kingdom is not compared.
	/// </summary>
	private Worker FindMarchWorkerByMapCell(GKClient.MapCellVO mapcell) {
		List<Worker> marchList = CityProxy.Instance.GetWorkers(WorkerType.MARCH);
		return marchList.Find (r =>	 r.marchWorker != null && r.marchWorker.end_x == mapcell.localX && r.marchWorker.end_y == mapcell.localY);
	}

    private void OnSpy(GKClient.MapCellVO mapCell)
    {
        GKFrameManager.Instance.Show("scoutviewdialog", "scout_view", mapCell, "popsmallwindow");
    }
    
    /// <summary>
    /// Menu for empty or reside tiles. A tile the player occupies offers troop info, fetched from
    /// the server first, and a return. A tile someone else occupies offers that player's info, plus
    /// spy and attack when the player is not in the same alliance. Unoccupied tiles offer teleport,
    /// a fog tower, placing an alliance city when in an alliance, and occupying.
    /// </summary>
    private void ShowTile(GKClient.MapCellVO mapcell, GKView.MenuListItemVO itemvo)
    {
        if (mapcell.IsOccupy)//自己占领的地 或者 别人占领的
        {
            if (mapcell.playerId == PlayerProxy.Instance.playerId)
            {
                //行军信息
                itemvo.Add(new MenuItemVO(I18n.T("common.troopinfo"), string.Empty, "ico_troop_info", () =>
                {
                    NetProxy.Instance.OnGetSceneTileInfo(mapcell.localX, mapcell.localY, () =>
                    {
                        GKFrameManager.Instance.Show("mapresizeinfo", "map_resize_info", mapcell, "popwindow");
                    });
                }));

				itemvo.Add(new MenuItemVO(I18n.T("common.return"), string.Empty, "ico_troopback", () =>
				    {
					    Worker worker = FindMarchWorkerByMapCell(mapcell);
						NetProxy.Instance.OnMarchCallBack(worker, 0, 0, 0);
					}));
            }
            else
            {
                //用户信息
                itemvo.Add(new MenuItemVO(I18n.T("common.userinfo"), string.Empty, "ico_lord_info", ()=> { NetProxy.Instance.OnGetOtherPlayerInfo(mapcell.playerId); }));
                
                if(!mapcell.IsSameAlliance){
	                //侦查
					itemvo.Add(new MenuItemVO(I18n.T("common.spy"), string.Empty, "ico_scout", () => { OnSpy(mapcell); }));
	                //攻击
					itemvo.Add(new MenuItemVO(I18n.T("common.attack"), string.Empty, "ico_attack", () => { GKFrameManager.Instance.Show("selecttroops","selecttrooplist", new GKView.MarchVO(MarchSubType.ATTACK,mapcell), "popbigwindow"); }));
                }
            }
        }
        else
        {
            //传送按钮。
            SoundManager.Instance.PlaySound("sfx_tile");
            itemvo.Add(new MenuItemVO(I18n.T("common.teleport"), string.Empty, "ico_relocatecity", () =>
            {
                MapProxy.Instance.RelocateCityRules(mapcell, true);
            }));

            AddMapTowerMenuItem(itemvo, mapcell);

            if (PlayerProxy.Instance.allianceID > 0)
            {
                itemvo.Add(new MenuItemVO(I18n.T("common.placealliancecity"), string.Empty, "ico_placecity",() =>
                                          {
					// The territory dialog gets mode 0 when the cell intersects a tower and mode 2
					// otherwise.
					if (MapDragLayer.isIntersectTower(mapcell))
					{
						GKFrameManager.Instance.Show("alliance_territory_dialog", "alliance_territory_content", new object[]{mapcell, 0}, "popbigwindow");
					}
					else
					{
						GKFrameManager.Instance.Show("alliance_territory_dialog", "alliance_territory_content", new object[]{mapcell, 2}, "popbigwindow");
					}
                }));
            }

            //占领
            itemvo.Add(new MenuItemVO(I18n.T("common.occupy"), string.Empty, "ico_occpy", () =>
            {
                // Blocked, ice and alliance-city-range tiles are refused with an alert at click
                // time, not hidden from the menu.
                if (mapcell.IsBlock || mapcell.IsIce || mapcell.IsInAllianceCityRange)
                {
                    GKAlert.Show(I18n.T("alert.notice.not.occupy"), string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty, null);
                }
                else
                {
                    MarchToResOrReside(mapcell);
                }
            }));
        }

    }

    /// <summary>
    /// Both occupying a tile and gathering a resource go through the troop selection with an ATTACK
    /// march on the cell.
    /// </summary>
    void MarchToResOrReside(GKClient.MapCellVO mapcell)
    {
        GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", new GKView.MarchVO(MarchSubType.ATTACK, mapcell), "popbigwindow");
    }
    
    /// <summary>
    /// Menu for resource tiles. titles[1] starts at "0" and is later kept current by
    /// UpdateResourcesCount while this menu is open. For the player's own gathering, details show
    /// the gather info when troops are known, and otherwise fetch tile info first and show the tile
    /// dialog.
    /// </summary>
    private void ShowResources(GKClient.MapCellVO mapcell, GKView.MenuListItemVO itemvo)
    {
        itemvo.titles[1] = "0";
        
        if (mapcell.IsOccupy)
        {
            if (mapcell.playerId == PlayerProxy.Instance.playerId)
            {           
                itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
                {
                    if (mapcell.extraInfo.troops == null)
                    {
                        NetProxy.Instance.OnGetSceneTileInfo(mapcell.localX, mapcell.localY, () =>
                        {
                            if (mapcell.kind == ResourceKindConstants.MON_DROP)
                            {
                                GKFrameManager.Instance.Show("fte_monster_res_dialog", "fte_monster_res_alert", mapcell, "popsmallwindow");
                            }
                            else
                            {
                                GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
                            }
                        });
                    }
                    else
                    {
                        GKFrameManager.Instance.Show("mapgatherinfo", "map_gather_info", mapcell, "popwindow");
                    }
                })); 
                //召回
				itemvo.Add(new MenuItemVO(I18n.T("common.return"), string.Empty, "ico_troopback", () =>{
					Worker worker = FindMarchWorkerByMapCell(mapcell);
					NetProxy.Instance.OnMarchCallBack(worker, 0, 0, 0);
				}));
            }
            else
            {
                // Tapping another player's resource before the tutorial ends stops the current
                // tutorial task and clears its view.
                if (!PlayerProxy.Instance.FTEComplete)
                {
                    ((TutorialProxy)Facade.RetrieveProxy("Tutorial")).StopCurrentTask();
                    TutorialView.Instance.Clear();
                }
                itemvo.Add(new MenuItemVO(I18n.T("common.userinfo"), string.Empty, "ico_lord_info", ()=> { NetProxy.Instance.OnGetOtherPlayerInfo(mapcell.playerId); }));

                if (!mapcell.IsSameAlliance)
				{
					itemvo.Add(new MenuItemVO(I18n.T("common.spy"), string.Empty, "ico_scout", () => {
						// Spy, attack and occupy on resources are only carried out once
						// CanGathering confirms the resource type is unlocked.
						if(CanGathering(mapcell))
							OnSpy(mapcell); }));

					itemvo.Add(new MenuItemVO(I18n.T("common.attack"), string.Empty, "ico_attack", () => {
						if(CanGathering(mapcell))
							GKFrameManager.Instance.Show("selecttroops","selecttrooplist", new GKView.MarchVO(MarchSubType.ATTACK,mapcell), "popbigwindow"); }));
				}
                
            }
        }
        else
        {//占领

            itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
            {
                if (mapcell.kind == ResourceKindConstants.MON_DROP)
                {
                    GKFrameManager.Instance.Show("fte_monster_res_dialog", "fte_monster_res_alert", mapcell, "popsmallwindow");
                }
                else
                {
                    GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
                }



            }));
            
			itemvo.Add(new MenuItemVO(I18n.T("common.occupy"), string.Empty, "ico_occpy", () => 
			    {
					if(CanGathering(mapcell))
						MarchToResOrReside(mapcell);}
            ));
            


        }
        
    }

	/// <summary>
	/// Stone, ore and gold are checked against the city's unlocked resources. Every other type
	/// passes. Stone and ore also put their unlock level into the alert text, while gold's alert
	/// gets no level. The alert is shown from here, so callers only need to test the result.
	/// </summary>
	private bool CanGathering(GKClient.MapCellVO mapcell) {
		bool isUnlock = true;
		MapTypeConstants type = (MapTypeConstants)mapcell.obj_type;
		System.Collections.Generic.Dictionary<string, object> pair = new System.Collections.Generic.Dictionary<string, object> ();
		if (type == MapTypeConstants.STONE) {
			isUnlock = CityProxy.Instance.IsResDisplay(ResourceConstants.STONE);
			pair ["level"] = GDSManager.Instance.gatheringResource [ResourceConstants.STONE].UNLOCK_LEVEL;
		}
		if (type == MapTypeConstants.ORE) {
			isUnlock = CityProxy.Instance.IsResDisplay(ResourceConstants.ORE);
			pair ["level"] = GDSManager.Instance.gatheringResource [ResourceConstants.ORE].UNLOCK_LEVEL;
		}
		if (type == MapTypeConstants.GOLD) {
			isUnlock = CityProxy.Instance.IsResDisplay(ResourceConstants.GOLD);
		}
		if (!isUnlock) {
			GKAlert.Show(I18n.T("alert.notice.mapres.unlock", pair), string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty, null);
		}
		return isUnlock;
	}
    
    /// <summary>
    /// Menu for fog cells. Teleport and fog tower are offered only when the cell is empty, not
    /// blocked and the tutorial is complete. Details and explore are always offered. The item's x
    /// and y carry the cell coordinates.
    /// </summary>
    private void ShowFog(GKClient.MapCellVO mapcell, GKView.MenuListItemVO itemvo)
    {
        bool enable = mapcell.IsEmpty && !mapcell.IsBlock && PlayerProxy.Instance.FTEComplete;
        itemvo.x = mapcell.localX;
        itemvo.y = mapcell.localY;

        itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
            {
                GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
            }));

        if (enable)
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.teleport"), string.Empty, "ico_relocatecity", () =>
            {
                MapProxy.Instance.RelocateCityRules(mapcell, true);
            }));
        }

       
        itemvo.Add(new MenuItemVO(I18n.T("common.explore"),
            MapFogProxy.Instance.GetExploreDesc(mapcell.localX, mapcell.localY), "ico_mapexploer", () =>
            {
                // Explore opens its dialog only when MapFogProxy asks for it and the tutorial is
                // complete. Otherwise the exploration starts at once.
                if (MapFogProxy.Instance.OpenEPDialog && PlayerProxy.Instance.FTEComplete)
                {
                    GKFrameManager.Instance.Show("exploreviewdialog", "explore_view", mapcell, "popsmallwindow");
                }
                else
                {
                    MapFogProxy.Instance.Explore(mapcell.localX, mapcell.localY);
                }
            },
            true,
            (ico) => { MapFogProxy.Instance.ProcessIco(ico); },
            "ffffff"));

        if (enable)
        {
            AddMapTowerMenuItem(itemvo, mapcell);
        }
      
    }

    /// <summary>
    /// Opens the throne title dialog on its first tab for the given player once the throne titles
    /// are fetched.
    /// </summary>
    private void GrantPlayerTitleHandler(int playerId, int titleType)
    {
	    Dictionary<string, object> pair = new Dictionary<string, object> ();
	    pair ["index"] = 0;
	    pair ["type"] = 1;
	    pair ["playerId"] = new PlayerVO{id = playerId, title = titleType};
		
	    ThroneBattleProxy.Instance.GetThroneTitles (() => {
		    GKFrameManager.Instance.Show ("throne_title_info_dialog", "throne_title_info_content", pair, "popbigwindow");
	    }, null);
    }

    /// <summary>
    /// Same as GrantPlayerTitleHandler but opens the dialog on its second tab.
    /// </summary>
    private void GrantPlayerGiftHandler(int playerId, int titleType)
    {
	    Dictionary<string, object> pair = new Dictionary<string, object> ();
	    pair ["index"] = 1;
		pair ["type"] = 1;
	    pair ["playerId"] = new PlayerVO{id = playerId, title = titleType};
				
	    ThroneBattleProxy.Instance.GetThroneTitles (() => {
		    GKFrameManager.Instance.Show ("throne_title_info_dialog", "throne_title_info_content", pair, "popbigwindow");
	    }, null);
    }

    /// <summary>
    /// Menu for cities. The player's own city offers details, castle skins and entering the city.
    /// Other cities offer player info and title granting for the king. Alliance members get
    /// reinforce and resource help, while others get spy, attack and, for players in an alliance,
    /// declare war.
    /// </summary>
    private void ShowCity(GKClient.MapCellVO mapcell, GKView.MenuListItemVO itemvo)
    {
        if (mapcell.playerId == PlayerProxy.Instance.playerId)
        {
            //信息界面
            itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_lord_info", () =>
           {
               GKServer.ApiPlayerInfoVO playerInfoVO= PlayerProxy.Instance.getApiPlayerInfoVO();
               GKFrameManager.Instance.Show("playerinfoview_dialog","player_info_view",playerInfoVO,"popbigwindow");
           }));

            // With a skin applied, the remaining time is shown in the title and kept refreshing.
            // Otherwise any earlier refresh is stopped.
            if (mapcell.skin > 0)
            {
                itemvo.titles[1] = Formatter.FormatTime(BuffProxy.Instance.getCastleSkinLeftTime());
                MapView.UpdateCastleSkinLeftTime(mapcell);
            }
            else
            {
                MapView.StopUpdateCastleSkinLeftTime();
            }
            itemvo.Add(new MenuItemVO(I18n.T("common.castleskin"), string.Empty, "ico_buff", () =>
            {
                if (ItemProxy.Instance.HaveCastleSkin)
                {
                    // The quick window's hover and cancel callbacks post notifications that this
                    // mediator handles itself, previewing or restoring the skin on the city cell.
                    QuickWindow.instance.Show("getanduse_item_content", ItemProxy.Instance.getCastleSkinData(OnMenuItemVoClickOver), OnMenuItemVoClickCancel, true);
                }
                else
                {
                    Utils.ShowPaymentView(IAPViewTypeConstants.ANY, 0);
                }
            }));
            //进入城堡

            itemvo.Add(new MenuItemVO(I18n.T("common.entercity"), string.Empty, "ico_goto_city2", () => { SceneProxy.Instance.ChangeScene(SceneState.CITY); }));
            
        }
        else
        {
            //用户信息
            itemvo.Add(new MenuItemVO(I18n.T("common.userinfo"), string.Empty, "ico_lord_info", ()=> { NetProxy.Instance.OnGetOtherPlayerInfo(mapcell.playerId); }));

            if (PlayerProxy.Instance.playerVO.IsKing) 
            {
                itemvo.Add(new MenuItemVO(I18n.T("common.grant.title"), string.Empty, "ico_throne_tile",
		                                  () => {
			                                // A king grants a gift to a player who already holds
			                                // the title and a title otherwise.
			                                if (PlayerProxy.Instance.HaveTitle(mapcell.titleType)) {
                                                GrantPlayerGiftHandler(mapcell.playerId, mapcell.titleType);
                                            } else {
                                                GrantPlayerTitleHandler(mapcell.playerId, mapcell.titleType);
                                            }
			
			                                
		                                }));
            }

            if (mapcell.IsSameAlliance)
            {
                // If the player already has a REINFORCE march at this city, the item shows those
                // troops instead of sending more.
                Worker march = MarchProxy.Instance.GetReinforceMarch(mapcell.obj_id);
                if(march != null && march.sub_type == (int)MarchSubType.REINFORCE){
                    itemvo.Add(new MenuItemVO(I18n.T("common.viewreinforce"), string.Empty, "ico_reinforce", () =>
                    {
                        GKClient.MapCellVO vo = new GKClient.MapCellVO();
                        vo.extraInfo.troops =  march.marchWorker.troops;
                        vo.playerName = mapcell.playerName;
                        GKFrameManager.Instance.Show("mapresizeinfo", "map_resize_info", vo, "popwindow");
                    }));
                }else{
                    itemvo.Add(new MenuItemVO(I18n.T("common.reinforce"), string.Empty, "ico_reinforce", () =>
                    {
                        AllianceProxy.Instance.ReinforcePlayer(mapcell);
                    }));
                }
                itemvo.Add(new MenuItemVO(I18n.T("common.resourcehelp"), string.Empty, "ico_resourcehelp", () =>
                {
                    // Resource help opens the market only if the city has a building of type 9.
                    // Otherwise a warning alert is shown.
                    bool canResourceHelp = CityProxy.Instance.City.FindBuildingByType(9);
                    if (canResourceHelp) {
                        AllianceProxy.Instance.OpenMarket(mapcell.playerId, mapcell.playerName, false, null);
                    } else {
                        GKAlert.Show (I18n.T ("alert.warning.no.market"), I18n.T ("common.warning"), ALERT_LEVEL.NOTICE, 2, string.Empty, null);
                    }
                }));  
            }
            else
            {
                //侦查
                itemvo.Add(new MenuItemVO(I18n.T("common.spy"), string.Empty, "ico_scout", () => { OnSpy(mapcell); }));

                if (PlayerProxy.Instance.allianceID > 0) {
                    itemvo.Add(new MenuItemVO(I18n.T("common.declarewar"), string.Empty, "ico_declare_war", () => {
                        MapProxy.Instance.OnRallyWar(mapcell);
                    }));
                }

                //攻击
                itemvo.Add(new MenuItemVO(I18n.T("common.attack"), string.Empty, "ico_attack", () => { GKFrameManager.Instance.Show("selecttroops","selecttrooplist", new GKView.MarchVO(MarchSubType.ATTACK,mapcell), "popbigwindow"); }));
            }

        }
    }

    /// <summary>
    /// Routed through a notification so that the handler registered for "preview_castle_skin"
    /// applies the preview.
    /// </summary>
    private void OnMenuItemVoClickOver(int itemId)
    {
        SendNotification(new Notification("preview_castle_skin", itemId));
    }

    private void OnMenuItemVoClickCancel()
    {
       
        SendNotification(new Notification("cancel_preview_castle_skin"));
    }

    /// <summary>
    /// Menu for monster-type cells, which also cover merchants, merchant stations and fog towers. A
    /// merchant offers a gift request and a station offers its income, each refused with an alert
    /// when closed. Other monsters can be attacked unless they are the player's own tower or belong
    /// to the alliance.
    /// </summary>
    private void ShowMonster(GKClient.MapCellVO mapcell, GKView.MenuListItemVO itemvo)
    {
        SoundManager.Instance.PlaySound("sfx_monster");
        
        itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
        {
            GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
        }));
        if (mapcell.IsMapMerchant)
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.requestgift"), string.Empty, "ico_request_gift",
                    () =>
                    {
                        if (mapcell.merchant.status == MapMerchantStatus.CLOSE)
                        {
                            GKAlert.Show(I18n.T("common.merchant.hasClosed"), string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty, null);
                        }
                        else
                        {
                            MapMerchantProxy.Instance.GetMerchantItemList(mapcell, 
                                () => { GKFrameManager.Instance.Show("map_market_dialog", "map_market_content", null, "popbigtabwindow"); }, null
                            );
                        }
                    }));
        }
        else if (mapcell.IsMapMerchantStation)
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.merchant.station.income"), string.Empty, "ico_request_gift",
                    () =>
                    {
                        if (mapcell.merchant.status == MapMerchantStatus.CLOSE)
                        {
                            GKAlert.Show(I18n.T("common.merchant.hasClosed"), string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty, null);
                        }
                        else
                        {
                            GKFrameManager.Instance.Show("map_merchant_station_income_dialog", "map_merchant_station_income_content", mapcell, "popbigwindow");
                        }
                    }));
        }
        else if (!mapcell.isSelfTower && !mapcell.IsSameAlliance)
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.attack"), string.Empty, "ico_attack", () =>
                {
                    GKFrameManager.Instance.Show("attackmonsterview_dialog", "attackmonsterview_content", mapcell, "popbigwindow");
                }));
        }

        // Fog towers of the player's alliance additionally offer a scan of the tower's finds.
        if (mapcell.IsFogTower && mapcell.alliance_id == PlayerProxy.Instance.allianceID)
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.scan"), string.Empty, "ico_scan_maptower", () =>
            {
                Dictionary<string, object> pair = new Dictionary<string, object>();
                pair["mainType"] = 4; //冒险
                pair["id"] = mapcell.obj_id;
                pair["name"] = mapcell.playerName;
                GKFrameManager.Instance.Show("gps_find_list_dialog", "find_gps_list_content", pair,"popwindow");
            }));
        }       
       
    }

    /// <summary>
    /// Barbarian campsite menu. Attack opens the camp dialog.
    /// </summary>
    private void ShowCampsite(GKClient.MapCellVO mapcell, GKView.MenuListItemVO itemvo)
    {
        SoundManager.Instance.PlaySound("sfx_monster");
        
        itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
        {
            GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
        }));        

        itemvo.Add(new MenuItemVO(I18n.T("common.attack"), string.Empty, "ico_attack", () =>
        {
            GKFrameManager.Instance.Show("map_barbarian_camp_dialog", "map_barbarian_camp_content", mapcell, "popbigwindow");
        }));
    }

    /// <summary>
    /// Alliance campsite menu. Its declare-war item opens the same camp dialog as ShowCampsite.
    /// </summary>
    private void ShowAllianceCampsite(GKClient.MapCellVO mapcell, GKView.MenuListItemVO itemvo)
    {
        SoundManager.Instance.PlaySound("sfx_monster");
        
        itemvo.Add(new MenuItemVO(I18n.T("common.details"), string.Empty, "ico_tile_details", () =>
        {
            GKFrameManager.Instance.Show("fte_map_alert_dialog", "fte_map_alert", mapcell, "detailwindow");
        }));

        itemvo.Add(new MenuItemVO(I18n.T("common.declarewar"), string.Empty, "ico_declare_war", () =>
        {
            GKFrameManager.Instance.Show("map_barbarian_camp_dialog", "map_barbarian_camp_content", mapcell, "popbigwindow");
        }));
    }

    private void UpdateMapMonster(INotification obj)
    {
        MapView.hexLayer.UpdateMapMonster();
    }
    
    /// <summary>
    /// Marks the hex layer as loading and shows the loading indicator until LoadMapEnd clears both.
    /// </summary>
    private void LoadMapStart(INotification obj)
    {
        MapView.hexLayer.isMapLoading = true;
        MainGame.Instance.chrome.ShowMapLoading(true);
    }
    
    private void LoadMapEnd(INotification obj)
    {
        MapView.hexLayer.isMapLoading = false;
        MainGame.Instance.chrome.ShowMapLoading(false);
    }
    
    /// <summary>
    /// Passes a fresh list copied from MapProxy's march line values, so the layer never iterates
    /// the proxy's own collection. Skipped while the view is hidden.
    /// </summary>
    private void UpdateMarchLine(INotification obj)
    {
        if (MapView.gameObject.activeInHierarchy)
        {
            List<GKClient.MarchLineVO> marchLines = new List<GKClient.MarchLineVO>(MapProxy.Instance.marchLineLib.Values);
            
            MapView.hexLayer.UpdateMarch(marchLines);
        }
    }

    /// <summary>
    /// Removes the finished march from the layer and refreshes the view. A notification without a
    /// march line does nothing.
    /// </summary>
    private void EndMarchLine(INotification obj)
    {
        var notification = obj as UpdateMarchLineNotication;

        GKClient.MarchLineVO marchline = notification.marchLine;
        

        if (marchline != null)
        {
            MapView.hexLayer.RemoveMarch(marchline);
            MapView.Refresh();
        }
    }
    
    /// <summary>
    /// Forwards a march line's monster attack state to the monster cell, if displayed, together
    /// with the march's start coordinates.
    /// </summary>
    private void AttackMonsterHandler(int startX, int startY, int x, int y, int state)
    {
        HexCell cell = MapView.hexLayer.FindCell(x, y);
        if (cell != null)
            cell.SetMonsterState(startX, startY, state);
    }
    
	/// <summary>
	/// Adds the fog tower item, enabled only when the fog tower buff allows at least one tower. The
	/// click re-checks this and also refuses ice, fire and alliance-city-range cells with an alert.
	/// </summary>
	private void AddMapTowerMenuItem(GKView.MenuListItemVO itemvo, GKClient.MapCellVO mapcell)
	{       
		int MaxCount = (int)PropertyProxy.Instance.GetBuff(PropertyConstants.FOG_TOWER_NUMBER, 0f);
		bool open = MaxCount > 0 ? true : false;

        itemvo.Add(new MenuItemVO(I18n.T("common.fogtower"), MapFogProxy.Instance.GetTowerCountDesc, "ico_maptower", () =>
        {
            if (MaxCount <= 0)
            {
                GKAlert.Show(I18n.T("toaster.fogtower.unlock"), string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty, null);
            }
            else if (mapcell.IsIce || mapcell.IsFire || mapcell.IsInAllianceCityRange)
            {
                GKAlert.Show(I18n.T("alert.notice.not.occupy"), string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty, null);
            }
            else
            {
                GKFrameManager.Instance.Show("build_fog_tower_dialog", "build_fog_tower_content", new int[] { mapcell.localX, mapcell.localY }, "popwindow");
            }
        }, open));
       
	}
    
    /// <summary>
    /// The cell result is applied after the march line result, so if both are given the cell wins.
    /// For example, a march of the player's own onto an alliance member's cell returns
    /// MENU_RESOURCE_TYPE_SAMEALLIANCE.
    /// </summary>
    private int getMenuResourceType(GKClient.MarchLineVO marchline = null, GKClient.MapCellVO mapcell = null)
    {
        int ret = MENU_RESOURCE_TYPE_OTHER;
        if (marchline != null)
        {
            if (marchline.self)
            {
                ret = MENU_RESOURCE_TYPE_ME;
            }
            else if (marchline.isSameAlliance)
            {
                ret = MENU_RESOURCE_TYPE_SAMEALLIANCE;
            }
        }
        
        if (mapcell != null)
        {
            if (mapcell.IsBySelfOccupy)
            {
                ret = MENU_RESOURCE_TYPE_ME;
            }
            else if (mapcell.IsSameAlliance)
            {
                ret = MENU_RESOURCE_TYPE_SAMEALLIANCE;
            }
        }
        return ret;
    }

    /// <summary>
    /// Menu for alliance buildings. Info is always offered. On the player's alliance building, the
    /// items depend on whether another side occupies it, whether it is built, and its defense. On a
    /// foreign building, spy, attack and declare war are offered when it is not held by the
    /// player's side.
    /// </summary>
    private void ShowAllianceBuilding(GKClient.MapCellVO mapcell, GKView.MenuListItemVO itemvo)
    {
        itemvo.Add(new MenuItemVO(I18n.T("common.info"), string.Empty, "ico_allianceinfo", () =>
        {
            GKFrameManager.Instance.Show("alliance_territory_info_dialog", "alliance_territory_info_content", mapcell, "popbigwindow");
        }));
        
        if (mapcell.IsSameAlliance)
        {
            if (mapcell.building.IsOccupyByOther)
            {
                string name = I18n.T("common.attack");
                string icon = "ico_attack";
                itemvo.Add(new MenuItemVO(name, string.Empty, icon, () =>
                {
                    GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", new GKView.MarchVO(MarchSubType.ATTACK,mapcell), "popbigwindow");
                }));
                itemvo.Add(new MenuItemVO(I18n.T("common.declarewar"), string.Empty, "ico_declare_war", () => {
                    if (PlayerProxy.Instance.allianceID > 0)
                    {
                        MapProxy.Instance.OnRallyWar(mapcell);
                    }
                    else
                    {
                        JoinAlliance();
                    }
                }));
            }
            else
            {
                itemvo.titles[1] = mapcell.building.FormatValue();
                // A create_done_time of 0 leads to the build action. A building with room offers
                // garrison at full defense and repair below it.
                if (mapcell.building.create_done_time == 0)
                {
                    itemvo.Add(new MenuItemVO(I18n.T("common.build"), string.Empty, "ico_buildcity", () =>
                        {
                            AllianceTerritoryReinforcePlayer(mapcell);
                        }));
                }
                else
                {
                    //不为空
                    if (mapcell.building.HavePlace)
                    {
                        //可驻防
                        if (mapcell.building.CurrentDefenseValue == mapcell.building.TotalDefenseValue)
                        {
                            itemvo.Add(new MenuItemVO(I18n.T("common.garrison"), string.Empty, "ico_residecity", () =>
                                {
                                    AllianceTerritoryReinforcePlayer(mapcell);
                                }));
                        }
                        else
                        {
                            itemvo.Add(new MenuItemVO(I18n.T("common.repair"), string.Empty, "ico_repaircity", () =>
                                {
                                    AllianceTerritoryReinforcePlayer(mapcell);
                                }));
                        }
                    }
                }

                Worker worker = FindMarchWorkerByMapCell(mapcell);
                // Return is offered only when the building has troops and the player's march
                // ending here is a reinforcement.
                if (mapcell.building.HaveTroops && worker != null && worker.sub_type == (int)MarchSubType.REINFORCE)
                {
                   
                    itemvo.Add(new MenuItemVO(I18n.T("common.return"), string.Empty, "ico_troopback", () =>
                        {
                            NetProxy.Instance.OnMarchCallBack(worker, 0, 0, 0);
                        }));
                }
                
            }
        }
        else
        {
            // A foreign building counts as hostile when its occupying alliance differs from the
            // player's. A player without an alliance also treats it as hostile unless they occupy
            // it themselves.
            if (mapcell.building.occupier_alliance_id != PlayerProxy.Instance.allianceID
                || (PlayerProxy.Instance.allianceID == 0 && mapcell.building.occupier_player_id != PlayerProxy.Instance.playerId))
            {
                itemvo.Add(new MenuItemVO(I18n.T("common.spy"), string.Empty, "ico_scout", () => { OnSpy(mapcell); }));
                string name = I18n.T("common.attack");
                string icon = "ico_attack";
                itemvo.Add(new MenuItemVO(name, string.Empty, icon, () =>
                {
                    GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", new GKView.MarchVO(MarchSubType.ATTACK,mapcell), "popbigwindow");
                }));
                itemvo.Add(new MenuItemVO(I18n.T("common.declarewar"), string.Empty, "ico_declare_war", () =>
                    {
                        if (PlayerProxy.Instance.allianceID > 0)
                        {
                            MapProxy.Instance.OnRallyWar(mapcell);
                        }
                        else
                        {
                            JoinAlliance();
                        }
                    }));
            }
        }
    }
    
    private void AllianceTerritoryReinforcePlayer(GKClient.MapCellVO mapCell)
    {
        AllianceProxy.Instance.ReinforcePlayer(mapCell);
    }
    
    /// <summary>
    /// Throne tower menu. Info is always shown, and the combat items are added only outside peace.
    /// </summary>
    private void ShowThroneTower(GKClient.MapCellVO mapcell, GKView.MenuListItemVO itemvo)
    {
        bool peace = mapcell.throne.IsPeace;
        //信息界面
        itemvo.Add(new MenuItemVO(I18n.T("common.info"), string.Empty, "ico_tile_details", () =>
        {
            GKFrameManager.Instance.Show("map_resource_info", "map_resource_info", mapcell, "detailwindow");
        }));
        
        if (peace)
        {
           
        }
        else
        {
            AddThroneMenu(itemvo, mapcell);
        }
    }
    
    /// <summary>
    /// Uses its own item list, not the shared field. A missing or unopened throne shows a
    /// coming-soon toast instead of a menu. In peace, or when viewed from another kingdom, only the
    /// info and title entries appear, plus the flag choice for a king in the home kingdom.
    /// Otherwise the combat items are added.
    /// </summary>
    private void ShowThroneMenu(GKClient.MapCellVO mapcell, Vector3 worldPos, bool currentServer = true)
    {
        if (mapcell == null || mapcell.throne == null || mapcell.throne.IsNotOpen)
        {
            ToasterProxy.Instance.ShowToaster(I18n.T("common.comingsoon"), "common_tanhao");
            return;
        }
        MenuListItemVO throneItems = new MenuListItemVO();
        
        bool peace = mapcell.throne.IsPeace;
        
        throneItems.Add(new MenuItemVO(I18n.T("dialogs.throneinfo.title"), string.Empty, "ico_throne_info", ()=> { GKFrameManager.Instance.Show("throne_info_dialog", "throne_info_content",null, "popbigwindow"); }));
        if (peace || !currentServer)
        {
            //君王专賞
            throneItems.Add(new MenuItemVO(I18n.T("common.thronetitledetail"), string.Empty, "ico_throne_tile", ()=> { GKFrameManager.Instance.Show("throne_title_info_dialog", "throne_title_info_content", 0, "popbigwindow"); }));
            if (PlayerProxy.Instance.playerVO.IsKing && GKGameVO.CurrentKid == GKGameVO.kid)
            {
                //设置旗帜
                throneItems.Add(new MenuItemVO(I18n.T("common.throneselectflag"), string.Empty, "ico_throne_selectflag", () => { GKFrameManager.Instance.Show("throne_select_flag_dialog", "throne_select_flag", null, "popbigwindow"); }));
            }
        }
        else
        {
            AddThroneMenu(throneItems, mapcell);
        }
        
        MapProxy.Instance.ShowMapMenu(mapcell.localX, mapcell.localY);
        CircleMenuProxy.Instance.ShowMenu(throneItems, worldPos, null);
    }
    
    /// <summary>
    /// An alliance-held throne offers reinforce and troop info fetched from the server. Otherwise
    /// spy, attack (named occupy when unoccupied) and declare war are offered, each sending a
    /// player without an alliance to JoinAlliance instead.
    /// </summary>
    private void AddThroneMenu(MenuListItemVO itemvo, GKClient.MapCellVO mapcell)
    {
        if (mapcell.IsSameAlliance)
        {
		    Worker worker = MarchProxy.Instance.GetReinforceMarch(mapcell.obj_id);
            itemvo.Add(new MenuItemVO(I18n.T("common.reinforce"), string.Empty, "ico_reinforce", () =>
            {
                AllianceProxy.Instance.ReinforcePlayer(mapcell);
            }));

			itemvo.Add(new MenuItemVO(I18n.T("common.troopinfo"), string.Empty, "ico_troop_info",
			                          () => {
				NetProxy.Instance.OnGetThroneTroopInfo(mapcell.obj_id, mapcell.obj_type, (GKServer.APiThroneTroopInfo troopinfo) =>
				                                       {
					GKFrameManager.Instance.Show("mapresizeinfo", "map_resize_info", troopinfo, "popwindow");
				});

			}));
        }
        else
        {
            itemvo.Add(new MenuItemVO(I18n.T("common.spy"), string.Empty, "ico_scout", () =>
                {
                    if (PlayerProxy.Instance.allianceID > 0) {
                        OnSpy(mapcell);
                    } else {
                        JoinAlliance();
                    }
                }));

            string name = I18n.T("common.attack");
            string icon = "ico_attack";
            if (!mapcell.IsOccupy)
            {
                name = I18n.T("common.occupy");
                icon = "ico_occpy";
            }
            
            itemvo.Add(new MenuItemVO(name, string.Empty, icon, () =>
                {
                    if (PlayerProxy.Instance.allianceID > 0) {
                        GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", new GKView.MarchVO(MarchSubType.ATTACK,mapcell), "popbigwindow");
                    } else {
                        JoinAlliance();
                    }
                }));

            itemvo.Add(new MenuItemVO(I18n.T("common.declarewar"), string.Empty, "ico_declare_war", () => {
                if (PlayerProxy.Instance.allianceID > 0) {
                    MapProxy.Instance.OnRallyWar(mapcell);
                } else {
                    JoinAlliance();
                }
            }));
        }
    }

    /// <summary>
    /// Opens the alliance screen only for a player who has not joined an alliance. Otherwise it
    /// does nothing.
    /// </summary>
    private void JoinAlliance() {
        if(AllianceProxy.Instance.isJoinAlliance() == false) {
            Utils.PressAllianceButton(false);
        }
    }

    public CityVO CityVO
    {
        get
        {
            return CityProxy.Instance.City;
        }
    }

    /// <summary>
    /// Null when the view component is not a Map, which HideMap guards against.
    /// </summary>
    private Map MapView
    {
        get { return (ViewComponent as Map); }
    }
    
    /// <summary>
    /// Holder for the arguments of the latest LoadNewMap call.
    /// </summary>
    private class LoadData
    {
        public int mapX;
        public int mapY;
        public bool isCenter;
        public System.Action callback;
    }
}
