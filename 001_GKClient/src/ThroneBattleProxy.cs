/*
 * Keeps the client's throne-battle state per kingdom id and forwards throne requests to NetProxy.
 * The Get methods only start network calls. The Seed methods take the server lists and write them
 * into the ThroneVO held for that kid, which GetThroneInfoByKid creates on first use. A ThroneVO
 * holds the current king, its titles, its three tower categories, its gifts and its past kings.
 * Tower and title entries are filled from GDSManager tables, and times are measured against
 * Settings.ServerTime.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using Mono.Data.Sqlite;

public class ThroneBattleProxy : Proxy
{
	public new const string NAME = "ThroneBattleProxy";
	/// <summary>
	/// Maps kingdom id to its ThroneVO; entries are created lazily by GetThroneInfoByKid and never
	/// removed here.
	/// </summary>
	Dictionary<int,ThroneVO> throneLib = new Dictionary<int,ThroneVO>();

	/// <summary>
	/// Set only by SeedThroneTitles from the GW entry of the server list, and null when that list
	/// has no GW entry; kept apart from ThroneVO.titles because that list excludes GW.
	/// </summary>
	public ThroneTitleVO kingTitle = null;
	
	public ThroneBattleProxy() : base(NAME)
	{
	}
	
	
	public override void OnRegister()
	{

	}
	
	public override void OnRemove()
	{

	}
	
	public static ThroneBattleProxy Instance
	{
		get
		{
			return Facade.Instance.RetrieveProxy(NAME) as ThroneBattleProxy;
		}
	}


	public void GetTowerList()
	{
		NetProxy.Instance.OnGetThroneTowers();
	}

	/// <summary>
	/// Existing towers are cleared first, so seeding the same kid twice replaces the earlier towers
	/// with the new ones.
	/// </summary>
	public void SeedThroneTower(List<GKServer.ApiThroneTowerVO> guard_towers, int kid)
	{
		// Lookup-or-create, so a kid never seen before gets a fresh ThroneVO with its three empty
		// tower categories.
		ThroneVO throne = GetThroneInfoByKid(kid);
		foreach (ThroneTowerType towerType in throne.towerTypes){
			towerType.towers.Clear();
		}
		foreach (GKServer.ApiThroneTowerVO vo in guard_towers){
			ThroneTower towerData = new ThroneTower(vo);
			// Towers are bucketed by the property their buff maps to; a tower whose Type matches
			// none of the three categories is dropped.
			ThroneTowerType type = throne.towerTypes.Find(t=>{return t.type == towerData.Type;});
			if(type != null){
				type.towers.Add(towerData);
			}
		}
		// Fog view points and listeners are updated only after every category is refilled, so they
		// read the new towers.
		MapFogProxy.Instance.SeedThroneTowerViewPoint ();
		SendNotification(new DefaultNotication("throne_tower_change"));
	}

	public void GetThroneInfo(System.Action callBack)
	{
		NetProxy.Instance.OnGetThroneDetails(callBack);
	}

	public void SeedThroneInfo(GKServer.ApiThroneDetailsVO throne_info, int kid)
	{
		// SeedDetails overwrites state, times and king in place on the shared ThroneVO.
		ThroneVO vo = GetThroneInfoByKid(kid);
		vo.SeedDetails(throne_info);
	}

	public ThroneVO GetThroneInfoByKid(int kid)
	{
		// Always returns a non-null ThroneVO; a missing kid is stored first, so later Seed calls
		// for that kid reach the same object.
		ThroneVO info = new ThroneVO();
		if(throneLib.ContainsKey(kid)){
			info = throneLib[kid];
		}
		else{
			throneLib.Add(kid, info);
		}
		return info;
	}

	public void GetKingList(System.Action callBack, NetIndicatorVO vo = null)
	{
		NetProxy.Instance.OnGetThroneKingList(callBack, vo);
	}

	public void GetThroneTitles(System.Action callBack,NetIndicatorVO vo = null)
	{
		NetProxy.Instance.OnGetThroneTitles (callBack,vo);
	}

	public void SeedThroneTitles(List<GKServer.ApiThroneTitlesVO> titles, int kid)
	{
		ThroneVO throne = GetThroneInfoByKid(kid);
		// The GW title has no slot in ThroneVO.titles, so it is stored separately in kingTitle.
		GKServer.ApiThroneTitlesVO king = titles.Find (t => t.title_id == (int)ThroneTitleType.GW);
		if (king != null) {
			kingTitle = new ThroneTitleVO();
			kingTitle.Seed(king);
		}
		else
		{
			kingTitle = null;
		}
		// Only the title types already in throne.titles are updated; a slot with no matching
		// server entry is Reset, which clears the holder but keeps its titleType.
		foreach(ThroneTitleVO title in throne.titles){
			GKServer.ApiThroneTitlesVO server = titles.Find (t => t.title_id == (int)title.titleType);
			if (server != null) {
				title.Seed(server);
			}
			else
			{
				title.Reset();
			}
		}
	}
	public void SeedKingHistory(List<GKServer.ApiThroneKingVO> king_history, int kid)
	{
		ThroneVO info = GetThroneInfoByKid(kid);
		// The history is rebuilt from scratch, so its order is the server list's order.
		info.historyKings.Clear();
		foreach(GKServer.ApiThroneKingVO tempKing in king_history){
			info.historyKings.Add(new KingVO(){playerId = tempKing.player_id,playerName = tempKing.player_name,avatar = tempKing.player_avatar,crowntime = tempKing.time,allianceTag = tempKing.alliance_tag });
		}
	}

	public void GetThroneGift(int playerId,System.Action callBack,NetIndicatorVO vo = null)
	{
		NetProxy.Instance.OnGetThroneGiftsByPlayer (playerId,callBack,vo);
	}

	public void SeedThroneGifts(List<GKServer.ApiThroneGiftVO> king_gifts,int kid)
	{
		ThroneVO info = GetThroneInfoByKid(kid);
		// A new list replaces the old one, so a caller holding the previous list keeps the old
		// entries.
		info.gifts = new List<ThroneGiftVO>();
		// Holds the id of the last gift whose got is above zero; it stays -1 if none is.
		int currentGift = -1;
		foreach(GKServer.ApiThroneGiftVO tempKing in king_gifts){
			info.gifts.Add (new ThroneGiftVO (){id=tempKing.gift_id,left = tempKing.left_num,got = tempKing.got});
			if(tempKing.got > 0)
				currentGift = tempKing.gift_id;
		}
		// Example: ids 11, 12, 13 with got 0, 3, 0 give currentGift 12, so gifts 11 and 13 get got
		// = 100 and gift 12 keeps 3; with currentGift -1 or 0 nothing changes.
		foreach(ThroneGiftVO gift in info.gifts)
		{
			if(currentGift > 0 && currentGift != gift.id)
				gift.got = 100;		
		}
	}



	public void GrantTitleToPlayer(int playerId,int titleType,System.Action callBack)
	{
		NetProxy.Instance.GrantPlayerThroneTitle(playerId, titleType, callBack);
	}

	public void GetThroneTitleInfo(int playerId,System.Action<GKServer.ApiThroneTitleInfo> callBack)
	{
		NetProxy.Instance.GetThronePlayerTitleInfo (playerId,callBack);
	}

	public void SendThroneGiftToPlayer(int playerId, int giftId, int count, System.Action callback)
	{
		NetProxy.Instance.GrantPlayerThroneGift (playerId, giftId,callback);
	}

	public void ChooseKingFlag(int flag)
	{
		NetProxy.Instance.ChooseKingFlag(flag);
	}

	public string GetThroneIco()
	{
		return "Textures/world/k_0";
	}
	
	public void StartThroneBattle()
	{
	}
}

/// <summary>
/// One throne gift row, with its chest data looked up by id in GDSManager tables.
/// </summary>
public class ThroneGiftVO
{
	public int id;
	public int left;
	public int got;
	private ChestGDS _gds;
	public int total
	{
		get{
			// Looked up in kingChestGDS on every read and not cached.
			return GDSManager.Instance.kingChestGDS.Find (k => k.CHEST_ID == id).CHEST_NUM;
		}
	}
	public string Title
	{
		get{
			var vo = ItemProxy.Instance.getGdsItemVO(id);
			return vo == null ? "no item id" : vo.name;
		}
	}
	private List<object[]> _items;
	/// <summary>
	/// Built once from the chest's ParseItem rows, each turned into one reward entry by
	/// Utils.getRewardParseData, and then cached.
	/// </summary>
	public List<object[]> items{
		get{
			if(_items == null)
			{
				_items = new List<object[]>();
				int[][] result = gds.ParseItem();
				foreach(int[] ary in result)
				{
					object[] tempItem = Utils.getRewardParseData(ary);
					_items.Add(tempItem);
				}
			}
			return _items;
		}
	}
	public ChestGDS gds{
		get{
			// The lookup is cached only when a chest is found; a missing id is searched again on
			// each read.
			if(_gds == null)
			{
				_gds = GDSManager.Instance.chestGDS.Find (c => c.CHEST_ID == id);
			}
			return _gds;
		}
	}
}

/// <summary>
/// Throne state for one kingdom, filled by either SeedDetails overload.
/// </summary>
public class ThroneVO
{
	public int state;
	public int isFirstOne;
	
	public int time;//下次王座战时间
	public int occupyEndTime;
	public KingVO king;
	public List<KingVO> historyKings;
	public List<ThroneTowerType> towerTypes;
	public List<ThroneTitleVO> titles;
	public List<ThroneGiftVO> gifts;
	public bool safeMask = false;
	
	/// <summary>
	/// Time left until the next battle, in Settings.ServerTime units; it goes negative once the
	/// start time is past.
	/// </summary>
	public int nextBattleTime
	{
		get{
			return time - Settings.ServerTime;
		}
	}
	
	public int occupyTime
	{
		get{
			return occupyEndTime - Settings.ServerTime;
		}
	}
	
	public bool IsPeace
	{
		get{
			// Any state other than 1 counts as peace, including ThroneState.NONE.
			return state != 1;
		}
	}
	
	public bool IsPrepare
	{
		get{
			// True when the server marks this as the first throne period and the state is not 1.
			return isFirstOne == 1 && IsPeace;	
		}
	}
	
	public bool IsNotOpen
	{
		get{
			return state == (int)ThroneState.NONE;
		}
	}

	public void SeedDetails(GKServer.ApiThroneDetailsVO throne_info)
	{
		this.state = throne_info.state;
		isFirstOne = throne_info.is_first_one;
		// A king is built only when an alliance holds the throne, from that alliance's leader;
		// otherwise king is cleared.
		if(throne_info.alliance_id > 0){
			this.king = new KingVO();
			this.king.allianceId = throne_info.alliance_id;
			this.king.allianceName = throne_info.alliance_name;
			this.king.allianceTag = throne_info.alliance_tag;
			king.badgeVO = new AllianceBadgeVO(throne_info.alliance_icon);
			this.king.playerId = throne_info.alliance_leader_id;
			king.playerName = throne_info.alliance_leader_name;
			king.avatar = throne_info.alliance_leader_avatar;
		}
		else{
			this.king = null;
		}
		this.time = throne_info.start_time;
		this.occupyEndTime = throne_info.occupy_end_time;
	}

	/// <summary>
	/// Copies another ThroneVO into this one in place, reusing the existing king and badge objects
	/// so references held elsewhere see the new values.
	/// </summary>
	public void SeedDetails(ThroneVO throne_info)
	{
		this.state = throne_info.state;
		isFirstOne = throne_info.isFirstOne;
		// The king is copied only when the source has one with an alliance id above zero;
		// otherwise this king becomes null.
		if(throne_info.king != null && throne_info.king.allianceId > 0){
			if(throne_info.king != null)
			{
				if(king == null)
					king = new KingVO();
				
				king.allianceId = throne_info.king.allianceId;
				king.allianceName = throne_info.king.allianceName;
				king.allianceTag = throne_info.king.allianceTag;
				if(throne_info.king.badgeVO!=null)
				{
					if(king.badgeVO == null)
						king.badgeVO = new AllianceBadgeVO();
					king.badgeVO.SetValue(throne_info.king.badgeVO.ico,throne_info.king.badgeVO.deco, throne_info.king.badgeVO.border);
				}
				else
					king.badgeVO = null;
				king.playerId = throne_info.king.playerId;
				king.playerName = throne_info.king.playerName;
				king.avatar = throne_info.king.avatar;
			}
			else
			{
				king = null;
			}
		}
		else{
			this.king = null;
		}
		this.time = throne_info.time;
		this.occupyEndTime = throne_info.occupyEndTime;
	}
	
	/// <summary>
	/// Starts with one empty tower category each for attack, defense and HP, and one empty title
	/// slot for every ThroneTitleType except GW; gifts stays null until SeedThroneGifts sets it.
	/// </summary>
	public ThroneVO ()
	{
		historyKings = new List<KingVO>();
		towerTypes = new List<ThroneTowerType>();
		
		towerTypes.Add(new ThroneTowerType(PropertyConstants.TROOP_ATTACK));
		towerTypes.Add(new ThroneTowerType(PropertyConstants.TROOP_DEFENSE));
		towerTypes.Add(new ThroneTowerType(PropertyConstants.TROOP_HP));
		titles = new List<ThroneTitleVO>();
		foreach(var o in Enum.GetValues(typeof(ThroneTitleType)))
		{
			// Enum.GetValues yields boxed enum values, which are converted to int and back to the
			// enum type.
			ThroneTitleType type = (ThroneTitleType)Convert.ToInt32(o);
			if(type!= ThroneTitleType.GW)
				titles.Add(new ThroneTitleVO{titleType = type});
		}
	}
}


public class ThroneTitleVO
{
	public ThroneTitleType titleType;
	public int playerId;
	public string playerName;
	public string allianceTag;
	public int avatar;
	public int endTime;
	/// <summary>
	/// The title's buff id from its TitleGDS row, or 0 when the title type has no row.
	/// </summary>
	public int BuffId
	{
		get{
			TitleGDS gds = GDSManager.Instance.GetTitleGDS((int)titleType);
			if(gds == null)
				return 0;
			return gds.BUFF;
		}
	}
	Dictionary<int,int> _buff;
	public Dictionary<int,int> buff{
		get
		{
			// Built on first read from the titleType at that moment and then cached, so a later
			// Seed that changes titleType does not rebuild it.
			if(_buff == null)
			{
				_buff = new Dictionary<int, int>();
				BuffGDS gds = GDSManager.Instance.buffGDS.Find(b => b.ID == BuffId);
				if(gds!=null){
					// Effect slots of 0 or below are skipped; the map goes from effect id to
					// value, and Dictionary.Add throws if two slots share an effect id.
					if(gds.EFFECT_1 > 0)
						_buff.Add(gds.EFFECT_1,gds.EFFECT_1_VALUE);
					if(gds.EFFECT_2 > 0)
						_buff.Add(gds.EFFECT_2,gds.EFFECT_2_VALUE);
					if(gds.EFFECT_3 > 0)
						_buff.Add(gds.EFFECT_3,gds.EFFECT_3_VALUE);
					if(gds.EFFECT_4 > 0)
						_buff.Add(gds.EFFECT_4,gds.EFFECT_4_VALUE);
					if(gds.EFFECT_5 > 0)
						_buff.Add(gds.EFFECT_5,gds.EFFECT_5_VALUE);
				}
			}
			return _buff;
		}
	}

	public void Seed(GKServer.ApiThroneTitlesVO titleVO)
	{
		titleType = (ThroneTitleType)titleVO.title_id;
		playerId = titleVO.player_id;
		playerName = titleVO.player_name;
		allianceTag = titleVO.alliance_tag;
		avatar = titleVO.player_icon;
		endTime = titleVO.end_time;
	}

	/// <summary>
	/// Clears the holder fields but keeps titleType, so the slot stays tied to its title.
	/// </summary>
	public void Reset()
	{
		playerId = 0;
		playerName = string.Empty;
		allianceTag = string.Empty;
		avatar = 0;
		endTime = 0;
	}

	public int Duration
	{
		get{
			return GDSManager.Instance.buffGDS.Find(b => b.ID == BuffId).LIFETIME;
		}
	}


	public int LeftTime
	{
		get{
			// Seconds-style difference from Settings.ServerTime; it is negative after expiry and
			// equals -ServerTime after Reset.
			return endTime - Settings.ServerTime;
		}
	}

	public string titleName
	{
		get{
			TitleGDS gds = GDSManager.Instance.GetTitleGDS((int)titleType);
			if(gds == null)
				return string.Empty;
			return gds.NAME.T();
		}
	}

	public string ico
	{
		get{
			TitleGDS gds = GDSManager.Instance.GetTitleGDS((int)titleType);
			if(gds == null)
				return string.Empty;
			return gds.ICON_NAME;
		}
	}

	public bool is_gain
	{
		get{
			TitleGDS gds = GDSManager.Instance.GetTitleGDS((int)titleType);
			if(gds == null)
				return false;
			// A title counts as a gain only when its TitleGDS CLASS is 0.
			return gds.CLASS == 0;
		}
	}
}

public class ThroneTowerType
{
	public List<ThroneTower> towers;
	public readonly PropertyConstants type;
	public ThroneTowerType(PropertyConstants type)
	{
		this.type = type;
		towers = new List<ThroneTower>();
	}

	/// <summary>
	/// Localized name for the three known categories, empty for any other type.
	/// </summary>
	public string title
	{
		get{
			string title = string.Empty;
			switch(type)
			{
			case PropertyConstants.TROOP_ATTACK:
				title = "common.attacktower.title".T();
				break;
			case PropertyConstants.TROOP_DEFENSE:
				title = "common.defensetower.title".T();
				break;
			case PropertyConstants.TROOP_HP:
				title = "common.lifetower.title".T();
				break;
			}
			return title;
		}
	}

	public string desc
	{
		get{
			string desc = string.Empty;
			Dictionary<string,object> dic = new Dictionary<string, object>();
			// Needs at least one tower in the list, since the percentage is taken from towers[0];
			// an empty list throws.
			dic["value"] = (towers[0].buff_value + "%");
			switch(type)
			{
			case PropertyConstants.TROOP_ATTACK:
				desc = "common.attacktower.desc".T(dic);
				break;
			case PropertyConstants.TROOP_DEFENSE:
				desc = "common.defensetower.desc".T(dic);
				break;
			case PropertyConstants.TROOP_HP:
				desc = "common.lifetower.desc".T(dic);
				break;
			}
			return desc;
		}
	}
}

public class ThroneTower
{
	public int id;
	public int localX;
	public int localY;
	public int state;

	public long alliance_id;
	public string alliance_name;
	public string alliance_tag;
	public string alliance_icon;
	public int obj_type_id;
	/// <summary>
	/// The fieldBuildingGDS row is looked up by obj_type_id on each read of these properties.
	/// </summary>
	public int buff_value
	{
		get{
			return GDSManager.Instance.fieldBuildingGDS[obj_type_id].EFFECT_1_VALUE;
		}
	}
	public int buff_id
	{
		get{
			return GDSManager.Instance.fieldBuildingGDS[obj_type_id].EFFECT_1;
		}
	}
	public int view_radius
	{
		get{
			return GDSManager.Instance.fieldBuildingGDS[obj_type_id].BUILDING_VIEW;
		}
	}

	public ThroneTower(GKServer.ApiThroneTowerVO tower)
	{
		this.id = tower.id;
		this.localX = tower.x;
		this.localY = tower.y;
		this.state = tower.state;
		alliance_id = tower.alliance_id;
		alliance_tag = tower.alliance_tag;
		alliance_icon = tower.alliance_icon;
		obj_type_id = tower.obj_typeid;
	}

	public string icoPath
	{
		get{
			return "Textures/Map/thronetower";
		}
	}

	public string Status
	{
		get{
			// State 1 shows as open; every other state shows as closed.
			if(state == 1)
				return "common.throneopenstate".T();
			return "common.throneclosestate".T();
		}
	}

	public PropertyConstants Type
	{
		get{
			// Maps the tower's buff effect to a property enum; SeedThroneTower uses it to choose
			// the category.
			return PropertyProxy.Instance.GetProperyEnum(buff_id);
		}
	}
}

public class KingVO
{
	public int playerId;
	public string playerName;
	public int avatar;
	public long allianceId;
	public string allianceTag;
	public string allianceName;
	public int crowntime;
	public AllianceBadgeVO badgeVO;
}
