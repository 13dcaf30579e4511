/*
 * Keeps the client-side state of the world map and turns server scene data into map cell and march
 * line updates that the view receives as notifications. Scene objects from the server enter
 * through SeedMap, SeedSceneObjStates, SeedDeleteObj and SeedSceneExtraInfo. Each of these
 * converts local coordinates to a world cell in MapVO, mutates that cell and then notifies
 * listeners. March lines live in marchLineLib, and a deletion only marks a line; UpdateMarchLines
 * must later run to drop completed or marked lines. The rest of the class holds helpers for menu
 * selection, texture atlas lookups, bookmark names, relocation and rally checks, and small object
 * pools that OnRegister must create before use.
 */
using UnityEngine;
using StringBuilder = System.Text.StringBuilder;
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using GKServer;
using EnterGameState = SceneState;

public class MapProxy : Proxy
{
	/// <summary>
	/// Registration key used both by the base constructor and by Instance to look this proxy up in
	/// the facade.
	/// </summary>
	public const string NAME = "MapProxy";

	/// <summary>
	/// Tile size and border passed to MapLayout in OnRegister.
	/// </summary>
	private Vector2 tileSize = new Vector2(100f, 100f);
	private float tileBorder = 1f;

	/// <summary>
	/// Menu selection state: either a tile (mapMenuX/Y) or a march line (mapMenuMarchLineId) is
	/// selected, with -1 meaning none; the Show methods reset the other kind so both are never set
	/// at once.
	/// </summary>
	private int mapMenuX = -1 ;
	private int mapMenuY = -1 ;
    private long mapMenuMarchLineId = -1;
    private Dictionary<string, List<MapCoord>> territoryRagedic = new Dictionary<string, List<MapCoord>>();
	
	/// <summary>
	/// March lines keyed by scene obj_id, created or refreshed in SeedMarchLine and pruned in
	/// UpdateMarchLines.
	/// </summary>
	public Dictionary<long, MarchLineVO> marchLineLib = new Dictionary<long, MarchLineVO>();
	/// <summary>
	/// Lines that SeedDeleteObj marked for removal; an entry stays here until UpdateMarchLines
	/// removes it from both dictionaries.
	/// </summary>
	public Dictionary<long, MarchLineVO> marchLineDeleteLib = new Dictionary<long, MarchLineVO>();
	/// <summary>
	/// Texture cache keyed by resource path, filled by setMainTexture and emptied by
	/// ClearMaterialLib.
	/// </summary>
	public Dictionary<string, Texture> textureLib = new Dictionary<string, Texture>();
	/// <summary>
	/// AddUpdateQueue only writes fogLayerQueue; clearUpdateQueue empties both queues.
	/// </summary>
	public Queue<HexCell> fogLayerQueue = new Queue<HexCell>();
	public Queue<HexCell> dataLayerQueue = new Queue<HexCell>();

	/// <summary>
	/// Scratch cells that convert a local x, y plus kingdom id into world coordinates; each Seed
	/// method uses its own instance and overwrites it on every call.
	/// </summary>
	private GKClient.MapCellVO coord = new GKClient.MapCellVO();
	private GKClient.MapCellVO coord1 = new GKClient.MapCellVO();
	private GKClient.MapCellVO coord2 = new GKClient.MapCellVO();
	private GKClient.MapCellVO coord3 = new GKClient.MapCellVO();
    private GKClient.MapCellVO coord4 = new GKClient.MapCellVO();
	/// <summary>
	/// Set from setUpdateQueueCount, either as half of the fog queue length or as an explicit
	/// count.
	/// </summary>
	public int updateQueueCount;

	/// <summary>
	/// Monster cell recorded for the next collectDropItems call, which clears it once the drops
	/// have been shown.
	/// </summary>
	public GKClient.MapCellVO beAttackMonsterMapCellVO;

	public MapProxy() : base(NAME)
	{

	}
	
	/// <summary>
	/// Builds the layout and both notification pools; the pool add and get methods dereference
	/// these stacks, so they need registration to have run first.
	/// </summary>
	public override void OnRegister()
	{
		_layout = new MapLayout(tileSize, Vector2.zero, tileBorder);
		
		// Capacities match the limits checked in addToUmlpnPool (8) and addToUmePool (16).
		umlpnStack = new Stack<UpdateMenuListPosNotification>(8); 
		umeStack = new Stack<HexLayer.UpdateMapEvent>(16);
	}
	
	public override void OnRemove()
	{

	}
	
	private GKClient.MapVO _map;
	/// <summary>
	/// Created lazily on first access, so callers never get null and all Seed methods share one map
	/// instance.
	/// </summary>
	public GKClient.MapVO MapVO 
	{
		get
		{
			if (_map == null)
			{
				_map = new GKClient.MapVO();
			}
			return _map;
		}
	}
	
	public void ShowMapMenu(int x, int y)
	{
		this.mapMenuX = x;
		this.mapMenuY = y;
        this.mapMenuMarchLineId = -1;
	}

    public void ShowMapMarchLineMenu(long id)
    {
        this.mapMenuMarchLineId = id;
        this.mapMenuX = -1;
        this.mapMenuY = -1;
    }
	
	public void HideMapMenu()
	{
		this.mapMenuX = -1;
		this.mapMenuY = -1;
        this.mapMenuMarchLineId = -1;
	}
	
	/// <summary>
	/// Because a hidden menu stores -1, IsSameMapMenu(-1, -1) returns true while no tile menu is
	/// open.
	/// </summary>
	public bool IsSameMapMenu(int x, int y)
	{
		return this.mapMenuX == x && this.mapMenuY == y;
	}
    public bool IsSameMapMarchLineMenu(long id)
    {
        return this.mapMenuMarchLineId == id;
    }
	
	
	private MapLayout _layout;
	public MapLayout Layout
	{
		get
		{
			return _layout;
		}
	}
	
	/// <summary>
	/// Looks the proxy up in the facade on every access; the as-cast yields null if nothing of this
	/// type is registered under NAME.
	/// </summary>
	public static MapProxy Instance
	{
		get
		{
			return Facade.Instance.RetrieveProxy(MapProxy.NAME) as MapProxy;
		}
	}


	private bool _isPlaceMode;
    /// <summary>
    /// The flag is set before the notification is sent, so listeners that read IsPlaceMode during
    /// the notification already see the new value.
    /// </summary>
    public void EnterPlaceMode(AllianceBuildingVO vo, int localX, int localY)
    {
        this._isPlaceMode = true;
        SendNotification(new PlaceBuildingNotication("enter_place_city_mode", vo, localX, localY));
    }
    public void ExitPlaceMode(AllianceBuildingVO vo, int localX, int localY)
    {
        this._isPlaceMode = false;
        SendNotification(new PlaceBuildingNotication("exit_place_city_mode", vo, localX, localY));
    }	
	
	public bool IsPlaceMode
	{
		get
		{
			return _isPlaceMode;
		}
	}


	/// <summary>
	/// Runs in two passes because removing entries from a Dictionary while enumerating it throws;
	/// keys to drop are collected first, then removed.
	/// </summary>
	public void UpdateMarchLines()
	{
		List<long> removeKeys = new List<long>();
		foreach (var item in this.marchLineLib)
		{
			bool isDelete = marchLineDeleteLib.ContainsKey (item.Key);
			// A line is dropped when it has finished or was marked by SeedDeleteObj, and its mark
			// is cleared at the same time.
			if (item.Value.IsComplete()  || isDelete)
			{
				removeKeys.Add(item.Key);
				if (isDelete)
				{
					marchLineDeleteLib.Remove (item.Key);
				}
			}
			
		}
		
		foreach (var item in removeKeys)
		{
			if (this.marchLineLib.ContainsKey(item))
			{
				// The notification carries the removed line's VO, so it is sent before the entry
				// is removed from the dictionary.
				SendNotification(new UpdateMarchLineNotication(this.marchLineLib[item]));
				this.marchLineLib.Remove(item);
			}
		}
		
		// Sends one update_march_line notification for each line still present after pruning; with
		// no lines left, none is sent.
		for (int i = 0; i < this.marchLineLib.Count; i++)
		{
			SendNotification(new DefaultNotication("update_march_line"));
		}
	}

	
	/// <summary>
	/// Returns a resource tier from nested squares around the map centre, checked from the
	/// innermost outward. For example, (400,400) gives 5, (100,700) fails tier 3 because 100 &lt;
	/// 160 but passes tier 2, and (50,400) falls through to 1.
	/// </summary>
	public int GetResourceBound(int localX, int localY)
	{
		int tier = 0;
		if (localX >= 320 && localY >= 320 &&
		    localX <  480 && localY <  480)
		{
			tier = 5;
		}
		else if (localX >= 240 && localY >= 240 &&
		    localX <  560 && localY <  560)
		{
			tier = 4;
		}
		else if (localX >= 160 && localY >= 160 &&
		    localX <  640 && localY <  640)
		{
			tier = 3;
		}
		else if (localX >= 80 && localY >= 80 &&
		    localX <  720 && localY <  720)
		{
			tier = 2;
		}
		else
        {
			tier = 1;
        }
        return tier;
	}

    /// <summary>
    /// Integer coordinate pair with component-wise subtraction and equality.
    /// </summary>
    public struct VectorInt2
    {
        public VectorInt2(int x, int y) { this.x = x; this.y = y; }
        public int x, y;

        public static VectorInt2 operator -(VectorInt2 a, VectorInt2 b) { return new VectorInt2(a.x - b.x, a.y - b.y); }
        public static bool operator !=(VectorInt2 a, VectorInt2 b) { return a.x != b.x || a.y != b.y; }
        public static bool operator ==(VectorInt2 a, VectorInt2 b) { return a.x == b.x && a.y == b.y; }
    }

	/// <summary>
	/// Maps a coordinate to its 10-unit grid block using floor division. C# integer division
	/// truncates toward zero, so negative values that are not exact multiples are stepped down by
	/// one. For example, x = -15 gives -15/10 = -1, and since -15 % 10 = -5 the result becomes -2.
	/// x = -20 stays -2 and x = 15 gives 1.
	/// </summary>
	public VectorInt2 GetGridIndex(int x, int y)
	{
		VectorInt2 pos = new VectorInt2(x/10, y/10);

		if (x<0 && x%10 != 0)
			pos.x--;

		if (y<0 && y%10 != 0)
			pos.y--;

		return pos;
	}

	public int GetScoutCost(int level)
	{
		// Takes the FOOD cost of the first scout cost entry whose LEVEL equals level.
		return GDSManager.Instance.scoutCostList.Find((ScoutCostGDS cost) => cost.LEVEL == level).FOOD;
	}

	/// <summary>
	/// Converts an hourly gathering rate into a per-second rate; for example, 1800 per hour gives
	/// 0.5 per second.
	/// </summary>
	public float GetGatheringSpeed(int resourceType)
	{
		int speed = GDSManager.Instance.gatheringResource[(ResourceConstants)resourceType].BASE_HOURLY_GETHERING_SPEED;
		return speed * 1f / 3600f;
	}

	/// <summary>
	/// kid -1 means the player's own kingdom. When the game is already in the MAP state, the
	/// "mapCommand" form is sent with its two flags false and isShowMenu is not passed; otherwise
	/// the coordinate form carries isShowMenu.
	/// </summary>
	public void GoToMap(int localX, int localY, int kid = -1, bool isShowMenu = true, Action callback = null)
	{
        if (kid == -1)
        {
            kid = GKGameVO.kid;
        }
        switch (MainGame.state)
        {
            case EnterGameState.MAP:
                SendNotification(new SearchMapNotification("mapCommand", localX, localY,
                        false, false, callback, kid));
                break;
            default:
                SendNotification(new SearchMapNotification(localX, localY, kid, isShowMenu, false, callback));
                break;
        }
    }

    /// <summary>
    /// After navigating, closes the message, report, scout and chat navigation dialogs and sends
    /// SHOW_HIDE_BOTTOM_CHAT.
    /// </summary>
    public void SafeGoToMap(int x, int y)
    {
        GoToMap(x, y);
        GKFrameManager.Instance.Hide("messagedialog");
        GKFrameManager.Instance.Hide("reportdialog");
        GKFrameManager.Instance.Hide("scoutdialog");
        GKFrameManager.Instance.Hide("chat_navigation_dialog");
        SendNotification(new DefaultNotication("SHOW_HIDE_BOTTOM_CHAT"));
    }
	
	/// <summary>
	/// Builds a display name from the first matching category in order: fog if the cell is not in
	/// view, then player or occupied tile, monster, resource, alliance building, campsite, then
	/// terrain kinds, and finally blank. A resource cell that is neither an alliance site nor a
	/// plain resource keeps the empty string.
	/// </summary>
	public string getBookmarkName (GKClient.MapCellVO mapcell)
	{
        string content = string.Empty;
        if (mapcell.IsView)
        {
            if (mapcell.obj_type == (int) SceneObjTypeConstants.PLAYER || mapcell.isOccupyTile())
            {
                content = Utils.AddBrackets(mapcell.alliance_tag, mapcell.playerName);
            }
            else if (mapcell.obj_type == (int) SceneObjTypeConstants.MONSTER)
            {
                MonsterVO monster = MonsterProxy.Instance.getMonster(mapcell.obj_id, mapcell.obj_typeid);
                if (monster.isFogTower)
                {
                    content = mapcell.playerName;
                }
                else if (monster.level != 0)
                {
                    content = String.Format("{0} {1}", monster.name, I18n.T("common.lv") + monster.level);
                }
                else
                {
                    content = monster.name;
                }
            }
            else if (mapcell.obj_type == (int)MapTypeConstants.WOOD ||
                     mapcell.obj_type == (int)MapTypeConstants.FOOD ||
                     mapcell.obj_type == (int)MapTypeConstants.ORE ||
                     mapcell.obj_type == (int)MapTypeConstants.GOLD ||
                     mapcell.obj_type == (int)MapTypeConstants.STONE)
            {
                if (mapcell.isAllianceResourceSite)
                {
                    content = AllianceTerritoryProxy.Instance.GetResourceSiteName(mapcell.obj_type);
                }
                else if (mapcell.isResource)
                {
                    // The translation key comes from the lower-cased enum name. For example, a
                    // WOOD tile of level 3 gives the "common.wood.name" text, a space, then the
                    // "common.lv" text followed by 3.
                    content = String.Format("{0} {1}", I18n.T("common." + ((MapTypeConstants) mapcell.obj_type).ToString().ToLower() + ".name"),
                        I18n.T("common.lv") + mapcell.level);
                }
            }
            else if (mapcell.obj_type == (int) SceneObjTypeConstants.ALLIANCE_BUILDING)
            {
                content = Utils.AddBrackets(mapcell.alliance_tag, AllianceBuildingVO.GetBuildingNameByTypeId(mapcell.obj_typeid));
            }
            else if (mapcell.isCampsite || mapcell.isAllianceCampsite)
            {
                content = Utils.GetCampsiteName(mapcell.level);
            }
            else if (mapcell.IsLake)
            {
                content = I18n.T("common.lake");
            }
            else if (mapcell.IsStore)
            {
                content = I18n.T("common.hill");
            }
            else if (mapcell.IsTree)
            {
                content = I18n.T("common.tree");
            }
            else if (mapcell.IsGrass)
            {
                content = I18n.T("common.grass");
            }
            else if (mapcell.IsSnow)
            {
                content = I18n.T("common.snow");
            }
            else if (mapcell.IsSand)
            {
                content = I18n.T("common.sand");
            }
            else if (mapcell.IsIce)
            {
                content = I18n.T("common.ice");
            }
            else if (mapcell.IsFire)
            {
                content = I18n.T("common.fire");
            }
            else
            {
                content = I18n.T("common.blank");
            }
        }
        else
        {
            content = I18n.T("common.fog");
        }
        return content;
	}

	/// <summary>
	/// UITexture form: assigns the atlas texture except for CITY, then calls the Material overload
	/// with matTexture false, so the region is written to tex.uvRect and the material's offset and
	/// scale are left alone.
	/// </summary>
	public void setMapResMaterial(UITexture tex, int objtype)
	{
        MapTypeConstants type = (MapTypeConstants)objtype;
        if (type != MapTypeConstants.CITY) 
        {
		    setMainTexture(tex, MapResPath);
        }
		setMapResMaterial(tex.material, type, false, tex);
	}
    /// <summary>
    /// Selects a sub-rectangle of the resource atlas per type. Types without a case, CITY included,
    /// keep zero offset and scale. With matTexture true, the texture and region go onto the
    /// material; otherwise tex must be non-null because its uvRect is written.
    /// </summary>
    public void setMapResMaterial(Material mat, MapTypeConstants type, bool matTexture = true, UITexture tex = null)
    {
        if (matTexture && type != MapTypeConstants.CITY)
        {
            setMainTexture(mat, MapResPath);
        }
        Vector2 offset = Vector2.zero;
        Vector2 scale = Vector2.zero;
        switch (type)
        {
            case MapTypeConstants.WOOD:
                offset = new Vector2(0.33398f, 0.72266f);
                scale = new Vector2(0.33203f, 0.27734f);
                break;
            case MapTypeConstants.FOOD:
                offset = new Vector2(0, 0.72266f);
                scale = new Vector2(0.33203f, 0.27734f);
                break;
            case MapTypeConstants.STONE:
                offset = new Vector2(0.66797f, 0.72266f);
                scale = new Vector2(0.33203f, 0.27734f);
                break;
            case MapTypeConstants.ORE:
                offset = new Vector2(0, 0.44531f);
                scale = new Vector2(0.33203f, 0.27734f);
                break;
            case MapTypeConstants.RESIDE:
                offset = new Vector2(0.33398f, 0.44531f);
                scale = new Vector2(0.33203f, 0.27734f);
                break;
            case MapTypeConstants.GOLD:
                offset = new Vector2(0f, 0.16797f);
                scale = new Vector2(0.33203f, 0.27734f);
                break;
        }
        if (matTexture)
        {
            mat.mainTextureOffset = offset;
            mat.mainTextureScale = scale;
        }
        else
        {
            tex.uvRect = new Rect(offset, scale);
        }
    }

    /// <summary>
    /// Same flow as setMapResMaterial, but for the alliance resource atlas and with only four typed
    /// regions.
    /// </summary>
    public void SetMapAllianceResMaterial(UITexture tex, int objtype)
    {
        MapTypeConstants type = (MapTypeConstants)objtype;
        if (type != MapTypeConstants.CITY)
        {
            setMainTexture(tex, MapAllianceResPath);
        }
        SetMapAllianceResMaterial(tex.material, type, false, tex);
    }
    public void SetMapAllianceResMaterial(Material mat, MapTypeConstants type, bool matTexture = true, UITexture tex = null)
    {
        if (matTexture && type != MapTypeConstants.CITY)
        {
            setMainTexture(mat, MapAllianceResPath);
        }
        Vector2 offset = Vector2.zero;
        Vector2 scale = Vector2.zero;
        switch (type)
        {
            case MapTypeConstants.WOOD:
                offset = new Vector2(0.5f, 0.5f);
                scale = new Vector2(0.5f, 0.5f);
                break;
            case MapTypeConstants.FOOD:
                offset = new Vector2(0, 0.53515f);
                scale = new Vector2(0.49414f, 0.4082f);
                break;
            case MapTypeConstants.STONE:
                offset = new Vector2(0, 0f);
                scale = new Vector2(0.48632f, 0.44335f);
                break;
            case MapTypeConstants.ORE:
                offset = new Vector2(0.49218f, 0f);
                scale = new Vector2(0.5f, 0.5f);
                break;
        }
        if (matTexture)
        {
            mat.mainTextureOffset = offset;
            mat.mainTextureScale = scale;
        }
        else
        {
            tex.uvRect = new Rect(offset, scale);
        }
    }
    

    /// <summary>
    /// Maps a tile path to a type by substring, tested in the order shown, so the first match wins;
    /// paths matching none give NONE.
    /// </summary>
    public MapTypeConstants getMapTypeConstantsbyPath(string tilePath)
    {
        MapTypeConstants mapTypeConstants = MapTypeConstants.NONE;
        if (tilePath.Contains("map_reside"))
        {
            mapTypeConstants = MapTypeConstants.RESIDE;
        }
        else if (tilePath.Contains("map_wood"))
        {
            mapTypeConstants = MapTypeConstants.WOOD;
        } 
        else if (tilePath.Contains("map_food"))
        {
            mapTypeConstants = MapTypeConstants.FOOD;
        }
        else if (tilePath.Contains("map_stone"))
        {
            mapTypeConstants = MapTypeConstants.STONE;
        }
        else if (tilePath.Contains("map_ore"))
        {
            mapTypeConstants = MapTypeConstants.ORE;
        }
        else if (tilePath.Contains("map_gold"))
        {
            mapTypeConstants = MapTypeConstants.GOLD;
        }
        else if (tilePath.Contains("map_city"))
        {
            mapTypeConstants = MapTypeConstants.CITY;
        }

        return mapTypeConstants;
    }
    
    public string MapResPath
    {
        get
        {
            return "Textures/Map/map_reses";
        }
    }


    public string MapAllianceResPath
    {
        get
        {
            return "Textures/Map/map_resource";
        }
    }

    /// <summary>
    /// Loaded through Resources.Load on every access and not stored in textureLib.
    /// </summary>
    public Texture2D MapCampsiteIco
    {
        get
        {
            return Resources.Load<Texture2D>("Textures/gps/camp");
        }
    }

    public Texture2D MapAllianceCampsiteIco
    {
        get
        {
            return Resources.Load<Texture2D>("Textures/gps/alliance_camp");
        }
    }
    public Texture2D loadCampsite(string path)
    {
        return Resources.Load<Texture2D>(path);
    }
    public Texture2D loadCampsite(bool isCampsite)
    {
        return Resources.Load<Texture2D>(getCampsitePath(isCampsite));
    }
    /// <summary>
    /// True selects the player campsite texture path; false selects the alliance campsite path.
    /// </summary>
    public string getCampsitePath(bool isCampsite)
    {
        if (isCampsite)
        {
            return "Textures/Map/map_camp";
        }
        return "Textures/Map/map_alliance_camp";
    }

    /// <summary>
    /// Enters the current kingdom first, and inside the callback fetches from the home server when
    /// the current kingdom is the player's own, otherwise from the other kingdom's address.
    /// </summary>
    public void OnGetMapData(List<int[]> cells, bool isThread)
    {
        ServerProxy.Instance.EnterKingDom(GKGameVO.CurrentKid, (ServerVO kingdom) =>
            {
                if (GKGameVO.CurrentKid == GKGameVO.kid)
                {
                    NetProxy.Instance.OnGetMapData(cells, isThread);
                }
                else
                {
                    NetProxy.Instance.OnGetOtherKingDomMapData(kingdom.Address, cells, isThread);
                }
            });
    }

    /// <summary>
    /// Linear scan of marchLineLib for a line whose job_id equals the worker's id; returns false
    /// when the worker or its marchWorker is null.
    /// </summary>
    public bool HasMarchLine(Worker worker)
    {
        long workerId = WorkerProxy.Instance.getWorkerID(worker);
        bool has = false;
        
        if (worker != null && worker.marchWorker != null && MapProxy.Instance.marchLineLib != null)
        {
            foreach (var item in MapProxy.Instance.marchLineLib)
            {
                if (item.Value.job_id == workerId)
                {
                    has = true;
                    break;
                }
            }
        }
        return has;
    }

    /// <summary>
    /// Same square as tier 5 in GetResourceBound: both coordinates in [320, 480).
    /// </summary>
    public bool is_high_level_zone(int localX, int localY)
    {
        if (localX >= 320 && localY >= 320 &&
            localX < 480 && localY < 480)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Shows drop icons over the monster recorded in beAttackMonsterMapCellVO. If the cell is not
	/// found or lies beyond the screen margins, the method returns early and leaves the field set.
	/// </summary>
	public void collectDropItems (int[][] dropItems)
	{
		if (beAttackMonsterMapCellVO != null)
		{
			HexCell clickCell = MainGame.Instance.map.hexLayer.FindCell(beAttackMonsterMapCellVO.localX, beAttackMonsterMapCellVO.localY);
			if (null == clickCell)
			{
				return;
			}
			
			Camera curCamera = MainGame.Instance.map.hexLayer.curCamera;
			Vector3 wfCell = curCamera.WorldToScreenPoint(clickCell.transform.position);
			//宝箱坐标超出屏幕，则不产生掉落物
			if (wfCell.x < -35 || wfCell.x > Screen.width + 35 || wfCell.y < -40 || wfCell.y > Screen.height + 40)
			{
				return;
			}
			
			// For n items, the first icon is shifted left by (n-1)/2 icon widths, so the row is
			// centred on the cell. For example, 3 items start one width left and land at -w, 0 and
			// +w. A single item uses width 0 and sits on the cell.
			Vector3 wCell = Utils.convert3D2NGUIPosition (clickCell.transform.position, curCamera);
			float width = 0f;
			if (dropItems.Length > 1)
			{
				width = 139f * Utils.getChromeUIRootScale();
				wCell.x = wCell.x - ((dropItems.Length - 1) * 0.5f) * width;
			}

			string icoPath = null;
			Texture2D tex2d = null;
			// Each entry holds an item id at index 0 and a count at index 1; the icon path comes
			// from the item definition for that id.
			foreach (int[] itemVO in dropItems)
			{
				icoPath = ItemProxy.Instance.getGdsItemVO(itemVO[0]).getIcoPath();
				ItemProxy.Instance.loadItemIconTexture2D(icoPath, (Texture2D receive) =>
					{
						tex2d = receive;
					});
				Utils.collectionItems(wCell, tex2d, itemVO[1]);
				wCell.x += width;
			}
			beAttackMonsterMapCellVO = null;
		}
	}

    /// <summary>
    /// itemID -1 selects the advanced teleport item. A fogged target first asks for confirmation
    /// and then runs the same checks as a visible one: blocked or in alliance city range shows a
    /// notice, ice shows a warning with continue, and any other case opens the get-and-use window
    /// with the target coordinates.
    /// </summary>
    public void RelocateCityRules(GKClient.MapCellVO mapcell, bool showWarning = true, int itemID = -1)
    {
        int ItemID = itemID == -1 ? ItemProxy.ID_ADVANCED_TELEPORT_CITY : itemID;
        Action callback = () =>
            {
                if (mapcell.IsBlock || mapcell.IsInAllianceCityRange)
                {
                    GKAlert.Show(I18n.T("alert.notice.not.teleport"), string.Empty, GKClient.ALERT_LEVEL.NOTICE);
                }
                else if (mapcell.IsIce)
                {
                    GKAlert.Show(I18n.T("alert.warning.relocate.ice"), I18n.T("common.warning"), GKClient.ALERT_LEVEL.WARNING, 6,
                        I18n.T("common.continue"), () =>
                            {
                                QuickWindow.instance.Show("getanduse_item_content", new GetAndUseItemData(new int[] { ItemID },
                                    new int[] { mapcell.localX, mapcell.localY, 0 }, String.Empty, null, null, null,
                                    showWarning));
                            }, () => { }, I18n.T("common.cancel"));
                }
                else
                {
                    QuickWindow.instance.Show("getanduse_item_content", new GetAndUseItemData(new int[] { ItemID },
                        new int[] { mapcell.localX, mapcell.localY, 0 }, String.Empty, null, null, null, showWarning));
                }
            };
        if (mapcell.IsFog)
        {
            GKAlert.Show(I18n.T("alert.notice.relocate.mapfog"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, 6,
                I18n.T("common.confirm"), () =>
                    {
                        callback();
                    }, null, I18n.T("common.cancel"));
        }
        else
        {
            callback();
        }
    }
    /// <summary>
    /// True only when the city is in a cross-kingdom state and its origin world is the kingdom
    /// currently viewed.
    /// </summary>
    public bool canRelocateBack()
    {
        return CityProxy.Instance.isCrossKVK() && CityProxy.Instance.City.from_world_id == GKGameVO.CurrentKid;
    }

    /// <summary>
    /// Needs a stable building in the city first. The target must then belong to an alliance, be a
    /// throne, throne tower or alliance campsite, or have level 15 or above; otherwise a notice
    /// explains which condition failed.
    /// </summary>
    public void OnRallyWar(GKClient.MapCellVO mapcell)
    {
        bool check = CityProxy.Instance.City.FindBuildingByType((int)SceneObjTypeConstants.TYPE_STABLE);
        if (check)
        {
            if (mapcell.HaveAlliance || mapcell.isThrone || mapcell.isThroneTower || mapcell.isAllianceCampsite || mapcell.level >= 15)
            {
                GKFrameManager.Instance.Show("alliancewarrally_confirm",
                    "alliancewarrally_confirm", mapcell, "popsmallwindow");
            }
            else
            {
                GKAlert.Show(I18n.T("alert.notice.rallycondition"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE);
            }
        }
        else
        {
            GKAlert.Show(I18n.T("alert.notice.nohallofwar"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE);
        }
    }

	/// <summary>
	/// Sorts in place by squared distance from the player's city, nearest first. For example, with
	/// the city at (10,10), (13,14) and (15,10) both give 25 and compare equal, so their relative
	/// order is not guaranteed by List.Sort.
	/// </summary>
	public void sortMapViewList(List<MapViewPoint> list)
	{
		int cx = CityProxy.Instance.City.xCoord;
		int cy = CityProxy.Instance.City.yCoord;
		
		list.Sort ((MapViewPoint a, MapViewPoint b) => 
			           {
			int adx = Math.Abs(cx-a.x);
			int ady = Math.Abs(cy-a.y);
			int bdx = Math.Abs(cx-b.x);
			int bdy = Math.Abs(cy-b.y);
			if((adx*adx+ady*ady) < (bdx*bdx+bdy*bdy))
			{
				return -1;
			}
			else if((adx*adx+ady*ady) > (bdx*bdx+bdy*bdy))
			{
				return 1;
			}
			else
			{
				return 0;
			}
		});
	}

	/// <summary>
	/// Returns the cached texture for path when present; otherwise loads it once and caches it. A
	/// path that Resources.Load cannot find is cached as null, so later calls with that path also
	/// get null.
	/// </summary>
	public void setMainTexture(Material mat, string path)
	{
		mat.mainTexture = null;
		if(textureLib.ContainsKey(path)){
			mat.mainTexture = textureLib[path];
		}else{
			mat.mainTexture = Resources.Load<Texture2D>(path);
			textureLib.Add(path, mat.mainTexture);
		}
	}

	public void setMainTexture(UITexture mat, string path)
	{
		mat.mainTexture = null;
		if(textureLib.ContainsKey(path)){
			mat.mainTexture = textureLib[path];
		}else{
			mat.mainTexture = Resources.Load<Texture2D>(path);
			textureLib.Add(path, mat.mainTexture);
		}
	}

	/// <summary>
	/// Copies the keys first so the loop can write to the dictionary without enumerating it at the
	/// same time, then nulls each entry and clears the cache.
	/// </summary>
	public void ClearMaterialLib()
	{
		List<string> list = new List<string>(this.textureLib.Keys);
		
		foreach (var item in list)
		{
			this.textureLib[item] = null;
		}
		
		this.textureLib.Clear();
	}

	private Stack<UpdateMenuListPosNotification> umlpnStack;
	/// <summary>
	/// Bounded pool: once 8 notifications are held, further returns are dropped.
	/// </summary>
	public void addToUmlpnPool(UpdateMenuListPosNotification n)
	{
		if(umlpnStack.Count< 8){
			umlpnStack.Push(n);
		}
	}
	
	/// <summary>
	/// Returns null when the pool is empty, so callers must then create their own instance.
	/// </summary>
	public UpdateMenuListPosNotification getFromUmlpnPool()
	{
		if(umlpnStack.Count>0){
			return umlpnStack.Pop();
		}
		return null;
	}
	
	private Stack<HexLayer.UpdateMapEvent> umeStack;
	/// <summary>
	/// Same bounded pattern as the other pool, capped at 16 events.
	/// </summary>
	public void addToUmePool(HexLayer.UpdateMapEvent n)
	{
		if(umeStack.Count< 16){
			umeStack.Push(n);
		}
	}
	
	public HexLayer.UpdateMapEvent getFromUmePool()
	{
		if(umeStack.Count>0){
			return umeStack.Pop();
		}
		return null;
	}

	public void AddUpdateQueue(HexCell h)
	{
		fogLayerQueue.Enqueue(h);
	}

	public void setUpdateQueueCount()
	{
		// Half the fog queue length, rounded down; for example, 7 queued cells give 3.
		updateQueueCount = fogLayerQueue.Count>>1;
	}
	
	public void setUpdateQueueCount(int count)
	{
		updateQueueCount = count;
	}

	public void clearUpdateQueue()
	{
		fogLayerQueue.Clear();
		dataLayerQueue.Clear();
	}
	
	/// <summary>
	/// Paired with SendLoadMapEnd, which ReceiveMapData sends after seeding.
	/// </summary>
	public void SendLoadMapStart()
	{
		SendNotification(new DefaultNotication("loadMapStart"));
	}
	
	public void SendLoadMapEnd()
	{
		SendNotification(new DefaultNotication("loadMapEnd"));
	}
	
	/// <summary>
	/// Seeds with the player's own kingdom id; ReceiveOtherMapData uses the currently viewed
	/// kingdom instead.
	/// </summary>
	public void ReceiveMapData(List<ApiSceneObj> obj)
	{
		ReceiveMapData(obj, GKGameVO.kid);
	}
	
	public void ReceiveOtherMapData(List<ApiSceneObj> obj)
	{
		ReceiveMapData(obj, GKGameVO.CurrentKid);
	}

	private void ReceiveMapData(List<ApiSceneObj> obj, int kid)
	{
		SeedMap(obj, kid);
		SendLoadMapEnd();
	}

	/// <summary>
	/// Queued messages run later, when UpdateMessage drains the queue.
	/// </summary>
	public void AddMessage(MessageData obj)
	{
		messageQueue.Enqueue(obj);
	}

	public Queue<MessageData> messageQueue = new Queue<MessageData>();
	/// <summary>
	/// Drains the whole queue on the calling thread. Action entries run without arguments, and
	/// Action&lt;List&lt;ApiSceneObj&gt;&gt; entries receive args cast to that list. Entries of any
	/// other type are dequeued and skipped.
	/// </summary>
	public void UpdateMessage()
	{
		while(messageQueue.Count > 0)
		{
			MessageData messageData = messageQueue.Dequeue();
			if(messageData.action is Action)
			{
				((Action)messageData.action)();
			}
			else if(messageData.action is Action<List<ApiSceneObj>>)
			{
				((Action<List<ApiSceneObj>>)messageData.action).Invoke((List<ApiSceneObj>)messageData.args);
			}
		}
	}
	public void ClearMessage()
	{
		messageQueue.Clear();
	}

	/// <summary>
	/// Deferred call for the message queue, holding the delegate and its optional argument.
	/// </summary>
	public struct MessageData
	{
		public object action;
		public object args;
		
		public MessageData(object action, object args)
		{
			this.action = action;
			this.args = args;
		}
	}

	/// <summary>
	/// Splits objects into plain scene objects and march lines. Each plain object is written into
	/// its world cell and collected, march lines go to SeedMarchLines, and one update_map_data
	/// notification is sent only if at least one cell changed. A null list is ignored.
	/// </summary>
	public void SeedMap(List<ApiSceneObj> scene_objs, int kid)
	{
		if (scene_objs == null)
		{
			return;
		}
		
		List<MapCellVO> updateVoList = new List<MapCellVO> ();
		List<ApiSceneObj> normalObjects = scene_objs.FindAll ((ApiSceneObj s) => s.obj_type != (int)SceneObjTypeConstants.MARCH_LINE);
		List<ApiSceneObj> lineObjects = scene_objs.FindAll ((ApiSceneObj s) => s.obj_type == (int)SceneObjTypeConstants.MARCH_LINE);
		foreach (var obj in normalObjects)
		{
			coord.Seed(obj.x, obj.y, kid);
			MapCellVO mapCell = MapVO.GetCell(coord.worldx, coord.worldy);
			mapCell.Seed(obj, kid);
			
			// Monster cells also get timing and hp. Merchants and merchant stations get
			// int.MaxValue hp, update the merchant proxy and send their own status notification.
			if (mapCell.isMonster)
			{
				mapCell.obj_typeid = obj.obj_typeid;
				mapCell.extraInfo.start_time = obj.start_time;
				mapCell.extraInfo.end_time = obj.end_time;
				if (mapCell.IsMapMerchant || mapCell.IsMapMerchantStation)
				{
                    mapCell.extraInfo.hp = int.MaxValue;
					MapMerchantProxy.Instance.SeedMerchantVO(mapCell.merchant);
					SendNotification(new UpdateMapNotication("update_merchant_status", mapCell));
				}
				else
				{
					mapCell.extraInfo.hp = obj.hp;
				}
			}
			
			updateVoList.Add(mapCell);
		}

		SeedMarchLines (lineObjects, kid);
		
		if(updateVoList.Count>0)
			SendNotification(new UpdateMapNotication("update_map_data", updateVoList));
	}
	
	private void SeedMarchLines(List<ApiSceneObj> scene_objs, int kid)
	{
		if (scene_objs == null)
		{
			return;
		}
		
		foreach (var scene_obj in scene_objs)
		{
			SeedMarchLine (scene_obj, kid);
		}
	}
	
	/// <summary>
	/// Objects with job_id -1 or obj_id 0 are ignored. Otherwise the line is created on first sight
	/// or reused by obj_id, and then refreshed from the object.
	/// </summary>
	private void SeedMarchLine(ApiSceneObj scene_obj, int kid)
	{
		if (scene_obj.job_id == -1 || scene_obj.obj_id == 0)
		{
			return;
		}
		
		MarchLineVO marchLineVO;
		if (!marchLineLib.ContainsKey(scene_obj.obj_id))
		{
			marchLineVO = new MarchLineVO();
			marchLineLib[scene_obj.obj_id] = marchLineVO;
		}
		else
		{
			marchLineVO = marchLineLib[scene_obj.obj_id];
		}
		marchLineVO.Seed(scene_obj, kid);
	}

	/// <summary>
	/// Applies a partial state update from a key/value payload to the cell at x, y, but only if
	/// that cell still holds the same obj_id. Unknown keys are ignored, and a states value that is
	/// not an int array clears states to null. The notification is sent even when nothing matched,
	/// with an empty list.
	/// </summary>
	public void SeedSceneObjStates(Dictionary<string, object> receive)
	{
		if (receive == null)
		{
			return;
		}
		
		List<MapCellVO> updateVoList = new List<MapCellVO> ();
		coord1.Seed((int)receive["x"], (int)receive["y"], GKGameVO.kid);
		MapCellVO mapCell = MapVO.GetCell(coord1.worldx, coord1.worldy);
			long receiveObjId = Convert.ToInt64(receive["obj_id"]);
			if(mapCell != null &&mapCell.obj_id==receiveObjId){
				foreach (var item in receive)
				{
					switch (item.Key)
					{
					case "obj_type":
						mapCell.obj_type = Convert.ToInt32(receive[item.Key]);
						break;
					case "states":
						if (receive[item.Key] is int[])
						{
							mapCell.states = new List<int> (receive[item.Key] as int[]);
						}
						else
						{
							mapCell.states = null;
						}
						break;
					case "hp":
						if (mapCell.isMonster)
						{
							mapCell.extraInfo.hp = Convert.ToInt32(receive[item.Key]);
						}
						break;
					case "player_id":
						mapCell.playerId = Convert.ToInt32(receive[item.Key]);
						break;
					case "player_name":
						mapCell.playerName = (string)receive[item.Key];
						break;
					case "level":
						mapCell.level = Convert.ToInt32(receive[item.Key]);
						break;
					case "alliance_id":
						mapCell.alliance_id = Convert.ToInt64(receive[item.Key]);
						break;
                    case "city_level":
						mapCell.city_level = Convert.ToInt32(receive[item.Key]);
						break;
					}
				}
				updateVoList.Add(mapCell);
			}

		SendNotification(new UpdateMapNotication("update_map_data", updateVoList));
	}
	
	/// <summary>
	/// March lines are only marked for deletion here; UpdateMarchLines does the removal. Other
	/// objects reset their cell, except that POST and ALLIANCE_POST cells only take the new level.
	/// </summary>
	public void SeedDeleteObj(ApiSceneObj scene_obj)
	{
		if (scene_obj.obj_type == (int)SceneObjTypeConstants.MARCH_LINE)
		{
			if (marchLineLib.ContainsKey(scene_obj.obj_id))
			{
				marchLineDeleteLib[scene_obj.obj_id] = marchLineLib[scene_obj.obj_id];
			}
		}
		else
		{
			List<MapCellVO> updateVoList = new List<MapCellVO> ();
			coord2.Seed(scene_obj.x, scene_obj.y, GKGameVO.kid);
			MapCellVO mapCell = MapVO.GetCell(coord2.worldx, coord2.worldy);
			if (mapCell!=null)
			{
				// For a monster, hp is copied first; the tile is reset when the remaining hp is
				// not zero or the monster is a merchant or merchant station.
				if (mapCell.obj_type == (int)SceneObjTypeConstants.MONSTER)
				{
					mapCell.extraInfo.hp = scene_obj.hp;
					if (mapCell.extraInfo.hp != 0 || mapCell.IsMapMerchant || mapCell.IsMapMerchantStation)
					{
						mapCell.ToNormalTile();
					}
				}
				
				if (mapCell.obj_type == (int)SceneObjTypeConstants.POST || 
					mapCell.obj_type == (int)SceneObjTypeConstants.ALLIANCE_POST)
				{
					mapCell.level = scene_obj.level;
				}
				else
				{
					mapCell.ToNormalTile();
				}
				updateVoList.Add(mapCell);
			}

			SendNotification(new UpdateMapNotication("update_map_data", updateVoList));
		}
	}
	
	/// <summary>
	/// Copies the full extra-info payload onto the cell when its obj_id still matches. Hp, attack
	/// time and streak level are copied only for monsters. An update_map_data notification is sent
	/// either way, with an empty list if nothing matched.
	/// </summary>
	public void SeedSceneExtraInfo(ServerResponseTileInfo receive)
	{
		if (receive == null)
		{
			return;
		}
		
		List<MapCellVO> updateVoList = new List<MapCellVO> ();
		coord3.Seed(receive.x, receive.y, GKGameVO.kid);
		MapCellVO mapCell = MapVO.GetCell(coord3.worldx, coord3.worldy);
		if(mapCell != null &&mapCell.obj_id==receive.obj_id){
			mapCell.obj_type = receive.obj_type;
			mapCell.playerId = receive.player_id;
			mapCell.playerName = receive.player_name;

			mapCell.extraInfo.total = receive.total;
			mapCell.extraInfo.load = receive.load;
			mapCell.extraInfo.speed = receive.speed;
			mapCell.extraInfo.speed_base = receive.speed_base;
			mapCell.extraInfo.start_time = receive.start_time;
			mapCell.extraInfo.end_time = receive.end_time;
			mapCell.extraInfo.from_value = receive.from_value;
			mapCell.extraInfo.to_value = receive.to_value;
			mapCell.extraInfo.troops = receive.troops;
			mapCell.extraInfo.res_amount = receive.res_amount;
			mapCell.extraInfo.res_amount_got = receive.res_amount_got;
			mapCell.extraInfo.dragon_type = receive.dragon_type;
			mapCell.extraInfo.dragon_level = receive.dragon_level;
			
			if (mapCell.isMonster)
			{
				mapCell.extraInfo.hp = receive.hp;
				mapCell.extraInfo.attackTime = receive.attack_time;
				mapCell.extraInfo.streakLevel = receive.streak_level;
			}
			updateVoList.Add(mapCell);
		}

		SendNotification(new UpdateMapNotication("update_map_data", updateVoList));
	}

	/// <summary>
	/// Updates type, attack time and streak level on a matching cell without sending any
	/// notification, so the view only shows the change on its next refresh.
	/// </summary>
	public void SeedHeroAttackStreakInfo(ServerResponseTileInfo receive)
	{
		if (receive == null)
		{
			return;
		}

		coord4.Seed(receive.x, receive.y, GKGameVO.kid);
		MapCellVO mapCell = MapVO.GetCell(coord4.worldx, coord4.worldy);
		if (mapCell != null &&mapCell.obj_id==receive.obj_id)
        {
            mapCell.obj_type = receive.obj_type;
            
            if (mapCell.isMonster)
			{
                mapCell.extraInfo.attackTime = receive.attack_time;
                mapCell.extraInfo.streakLevel = receive.streak_level;
			}
        }
	}
}
