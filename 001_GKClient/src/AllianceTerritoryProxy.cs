using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using GKServer;

/// <summary>
/// The territory of the player's alliance: its city, resource tower, flags and resource sites as
/// the server last sent them, the requests that place, retract and look them up, and the map
/// questions answered from them (is a cell in the territory, in the city's range).
/// </summary>
public class AllianceTerritoryProxy : Proxy
{
	public const string NAME = "AllianceTerritoryProxy";
	public const string BUILDING_ICO_PATH = "Textures/Map/alliance_building/alliance_building_";
	public const string TOWER_SICKLE_PATH = "Textures/Map/alliance_building/tower_sickle";

	private AllianceTerritoryVO _territory;

	public AllianceTerritoryProxy()
		: base(NAME, null)
	{
	}

	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{
	}

	public static AllianceTerritoryProxy Instance
	{
		get
		{
			return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as AllianceTerritoryProxy;
		}
	}

	/// <summary>
	/// Never null: before the first reply the city and the tower are unplaced and there are no
	/// flags or resource sites.
	/// </summary>
	public AllianceTerritoryVO territory
	{
		get
		{
			if (_territory == null)
			{
				_territory = new AllianceTerritoryVO();
				_territory.city = NewBuilding(AllianceBuildingType.CITY);
				_territory.tower = NewBuilding(AllianceBuildingType.TOWER);
				_territory.flags = new List<AllianceBuildingVO>();
				_territory.resource_sites = new List<AllianceBuildingVO>();
			}
			return _territory;
		}
	}

	#region Requests
	public void GetAllianceBuildingInfo(int[] types, NetIndicatorVO vo = null)
	{
		NetProxy.Instance.GetAllianceBuildingInfo(types, vo);
	}

	public void GetAllianceBuildingInfo(AllianceBuildingType type, NetIndicatorVO vo = null)
	{
		NetProxy.Instance.GetAllianceBuildingInfo((int)type, vo);
	}

	public void GetAllianceBuildingDetails(long objId, Action<AllianceBuildingResultVO> callBack, NetIndicatorVO vo = null)
	{
		NetProxy.Instance.GetAllianceBuildingDetails(objId, callBack, vo);
	}

	/// <summary>
	/// use_gold 0 pays with alliance points, 1 with gold; scene_obj_type names the resource site
	/// being placed (0 for the other buildings).
	/// </summary>
	public void PlaceAllianceBuilding(int x, int y, int typeId, long objId, Action callback, int use_gold = 0, int scene_obj_type = 0)
	{
		NetProxy.Instance.PlaceAllianceBuilding(x, y, typeId, objId, use_gold, callback, scene_obj_type);
	}

	/// <summary>
	/// Takes a building back off the map.
	/// </summary>
	public void InvokeAllianceBuilding(int typeId, long objId, Action callback)
	{
		NetProxy.Instance.InvokeAllianceBuilding(typeId, objId, callback);
	}

	/// <summary>
	/// Goes to the map and lets the player place the building there: where it stands when it is
	/// placed, otherwise by the player's castle. False when there is no building to place.
	/// </summary>
	public bool PlaceBuilding(AllianceBuildingVO vo)
	{
		if (vo == null)
		{
			return false;
		}
		int x = vo.HavePlace ? vo.x : CityProxy.Instance.City.xCoord;
		int y = vo.HavePlace ? vo.y : CityProxy.Instance.City.yCoord;
		MapProxy.Instance.GoToMap(x, y, -1, false, () => {
			MapProxy.Instance.EnterPlaceMode(vo, x, y);
		});
		return true;
	}
	#endregion

	#region Seed
	/// <summary>
	/// A reply to a request for some kinds of building (AllianceBuildingType values): the kinds
	/// asked for are replaced by what the reply holds, so a kind the reply leaves out is unplaced.
	/// </summary>
	public void SeedTerritoryInfo(AllianceBuildingResponseVO receive, int[] types)
	{
		AllianceTerritoryVO t = territory;
		foreach (int type in types)
		{
			switch ((AllianceBuildingType)type)
			{
				case AllianceBuildingType.CITY:
					t.city = NewBuilding(AllianceBuildingType.CITY);
					break;
				case AllianceBuildingType.TOWER:
					t.tower = NewBuilding(AllianceBuildingType.TOWER);
					break;
				case AllianceBuildingType.FLAG:
					t.flags = new List<AllianceBuildingVO>();
					break;
				case AllianceBuildingType.RESOOURCE_SITE:
					t.resource_sites = new List<AllianceBuildingVO>();
					break;
			}
		}
		SeedBuildings(receive);
	}

	/// <summary>
	/// A reply about one building (placed or taken back): it replaces the one held.
	/// </summary>
	public void SeedTerritoryInfo(AllianceBuildingResponseVO receive, int typeId)
	{
		SeedBuildings(receive);
	}

	private void SeedBuildings(AllianceBuildingResponseVO receive)
	{
		if (receive == null || receive.buildings == null)
		{
			return;
		}
		AllianceTerritoryVO t = territory;
		foreach (AllianceBuildingResultVO result in receive.buildings)
		{
			AllianceBuildingVO building = new AllianceBuildingVO();
			building.Seed(result);
			if (building.type == (int)AllianceBuildingType.RESOOURCE_SITE)
			{
				Replace(t.resource_sites, building, b => b.typeid == building.typeid);
			}
			else if (building.IsCity)
			{
				t.city = building;
			}
			else if (building.IsTower)
			{
				t.tower = building;
			}
			else if (building.IsFlag)
			{
				Replace(t.flags, building, b => b.id == building.id);
			}
		}
	}

	private static void Replace(List<AllianceBuildingVO> list, AllianceBuildingVO building, Predicate<AllianceBuildingVO> same)
	{
		int index = list.FindIndex(same);
		if (index >= 0)
		{
			list[index] = building;
		}
		else
		{
			list.Add(building);
		}
	}

	private static AllianceBuildingVO NewBuilding(AllianceBuildingType type)
	{
		AllianceBuildingVO building = new AllianceBuildingVO();
		// type is 1 for the city and 0 for the other buildings (-1 for resource sites).
		building.type = type == AllianceBuildingType.CITY ? 1 : 0;
		building.typeid = (int)type;
		return building;
	}
	#endregion

	#region Map
	/// <summary>
	/// True for a cell of the player's kingdom within the radius of a placed building of the
	/// alliance (city, tower, flag).
	/// </summary>
	public bool IsInTerritoryCoord(MapCellVO cell)
	{
		if (_territory == null || PlayerProxy.Instance.allianceID <= 0 || cell.kid != GKGameVO.kid)
		{
			return false;
		}
		if (IsInRange(_territory.city, cell) || IsInRange(_territory.tower, cell))
		{
			return true;
		}
		return _territory.flags != null && _territory.flags.Exists(f => IsInRange(f, cell));
	}

	/// <summary>
	/// True for a cell within the radius of the alliance's placed city.
	/// </summary>
	public bool IsInAllianceCityRange(MapCellVO cell)
	{
		return _territory != null && PlayerProxy.Instance.allianceID > 0 && cell.kid == GKGameVO.kid
			&& IsInRange(_territory.city, cell);
	}

	private static bool IsInRange(AllianceBuildingVO building, MapCellVO cell)
	{
		return building != null && building.HavePlace
			&& Utils.IsInViewPoint(building.x, building.y, cell.localX, cell.localY, building.r);
	}
	#endregion

	#region Display
	/// <summary>
	/// The texture path of a building kind (AllianceBuildingType, or the resource site's type),
	/// with its damaged look when asked.
	/// </summary>
	public string GetBuildingIco(int typeId, bool isDamaged = false)
	{
		return BUILDING_ICO_PATH + typeId + (isDamaged ? "_damaged" : string.Empty);
	}

	/// <summary>
	/// The sickle over a resource tower; other buildings show none.
	/// </summary>
	public void SetTowerSickle(UITexture sickle, AllianceBuildingVO building)
	{
		if (sickle == null)
		{
			return;
		}
		bool show = building != null && building.IsTower;
		sickle.gameObject.SetActive(show);
		if (show && sickle.mainTexture == null)
		{
			sickle.mainTexture = Resources.Load<Texture2D>(TOWER_SICKLE_PATH);
		}
	}

	/// <summary>
	/// The name of the resource a site of this type (MapTypeConstants) gives.
	/// </summary>
	public string GetResourceSiteName(int typeId)
	{
		switch ((MapTypeConstants)typeId)
		{
			case MapTypeConstants.FOOD:
				return I18n.T("common.food.name");
			case MapTypeConstants.WOOD:
				return I18n.T("common.wood.name");
			case MapTypeConstants.STONE:
				return I18n.T("common.stone.name");
			case MapTypeConstants.ORE:
				return I18n.T("common.ore.name");
			case MapTypeConstants.GOLD:
				return I18n.T("common.gold.name");
		}
		return string.Empty;
	}
	#endregion

	#region Config
	/// <summary>
	/// The alliance gift level the resource tower needs.
	/// </summary>
	public int alliance_tower_limit_level
	{
		get { return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.ALLIANCE_TOWER_LIMIT_LEVEL]); }
	}

	/// <summary>
	/// How many sites of each resource (types 4 to 7, in that order) the alliance may hold.
	/// </summary>
	public int[] alliance_resource_upper_limit()
	{
		return JsonUtil.ToObject<int[]>(Utils.ParseCSVArray(GDSManager.Instance.gameconfigGDS[GameConfigGDS.ALLIANCE_RESOURCE_UPPER_LIMIT]));
	}

	/// <summary>
	/// The loyalty a site of each resource (types 4 to 7, in that order) costs.
	/// </summary>
	public int[] alliance_resource_loyalty()
	{
		return JsonUtil.ToObject<int[]>(Utils.ParseCSVArray(GDSManager.Instance.gameconfigGDS[GameConfigGDS.ALLIANCE_RESOURCE_LOYALTY]));
	}
	#endregion
}
