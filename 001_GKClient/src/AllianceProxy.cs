/*
 * Holds the client's alliance state and turns alliance UI actions into NetProxy requests, most of
 * them keyed by the player's alliance ID from PlayerProxy. SeedAllianceVO fills the cached
 * AllianceVO and broadcasts update_alliance_info, and ClearAlliance resets it. Setting
 * RallyListResponse attaches reinforcements to each defend rally and then calls
 * MergeAllianceWarBuilding, which puts rally entries built from war buildings at the front of the
 * lists. isWarHappen reads those lists. The name and tag validators show an alert for the first
 * rule that fails.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GKFacade = SELSAVIO.MVC.Facade;
public class AllianceProxy : SELSAVIO.MVC.Proxy
{
	public const string NAME = "AllianceProxy";
	public const int ALLIANCE_MEMBER_MAX = 50;
	/// <summary>
	/// Starts as an empty AllianceVO, so alliance and AllianceFunds can be read before any seed,
	/// and ClearAlliance puts in a fresh empty one.
	/// </summary>
	private GKClient.AllianceVO _alliance = new GKClient.AllianceVO();
	private Dictionary<string,long> appliedDictionary = new Dictionary<string, long>();
	/// <summary>
	/// Null until RallyListResponse is set, and isWarHappen and MergeAllianceWarBuilding treat null
	/// as having no war data.
	/// </summary>
	private GKServer.HallofwarRallyListResponseVO rallyListResponseVO;
	public const int MANAGER_POSITION = 3;
	public int LeaderX = 0;
	public int LeaderY = 0;
	public int RecommendX = 0;
	public int RecommendY = 0;
	public bool isLeader = false;

	public AllianceProxy() : base(NAME,null)
	{
	}

	public override void OnRegister ()
	{
		
	}
	
	public override void OnRemove ()
	{
	}

	public static AllianceProxy Instance
	{
		get
		{
			return GKFacade.Instance.RetrieveProxy(NAME) as AllianceProxy;
		}
	}

	/// <summary>
	/// An alliance ID of zero or below means no alliance, and isJoinAlliance uses the same test.
	/// </summary>
	public bool HasAlliance{
		get{
			return PlayerProxy.Instance.allianceID > 0;
		}
	}

	public bool EnableCreateAlliance{
		get{
			return false;
		}
	}

	public int AllianceFunds
	{
		get{
			return alliance.allianceFunds;
		}
	}

	public System.Collections.Generic.List<GKClient.AllianceVO> GetCurrentRecommendedAllianceByPage(int page=1)
	{
		return new System.Collections.Generic.List<GKClient.AllianceVO>();
	}

	public System.Collections.Generic.List<GKClient.AllianceVO> GetRecommendedAllianceByName(string allianceName="")
	{

		return new System.Collections.Generic.List<GKClient.AllianceVO>();
	}

	public void ApplyAlliance(int playerid, int allianceId)
	{

	}

	public System.Collections.Generic.List<GKClient.AllianceComment> GetAllianceComments(int page=1)
	{
		return new System.Collections.Generic.List<GKClient.AllianceComment>();
	}

	public void BlockAllianceComment(GKClient.AllianceComment comment)
	{
	}


	public void SaveAllianceNotice(int allianceId, string notice)
	{
	}

	public void DemoteAllianceMember(int allianceId,int memberId)
	{

	}

	public void RemoteAllianceMember(int allianceId, int memberId)
	{

	}

	public void RejectAllianceApply(int allianceId, int memberId)
	{
	}

	public void AcceptAllianceApply(int allianceid, int memberId)
	{
	}

	/// <summary>
	/// Reject and accept differ only in the second argument to ReplyInvite: 2 here and 1 in
	/// AcceptInvite. Both take the invite and alliance ids from the content.
	/// </summary>
	public void RejectInvite(GKClient.AllianceContent alliance, Action<int> callback)
	{
		NetProxy.Instance.ReplyInvite(alliance.invite_id,2,alliance.id,callback);
	}

	public void AcceptInvite(GKClient.AllianceContent alliance, Action<int> callback)
	{
		NetProxy.Instance.ReplyInvite(alliance.invite_id,1,alliance.id,callback);
	}

	public void ChangeAllianceName(string name)
	{
		// The gold cost sent with the request comes from the cached alliance, so it is only as
		// current as the last SeedAllianceVO call. The same applies to the tag and badge changes.
		NetProxy.Instance.OnChangeAllianceName(PlayerProxy.Instance.allianceID,alliance.ChangeNameGold,name);
	}

	public void ChangeAllianceTag(string tag)
	{
		NetProxy.Instance.OnChangeAllianceTag(PlayerProxy.Instance.allianceID,alliance.ChangeTagGold,tag);
	}

	public void ChangeAllianceBadge(string badge)
	{
		NetProxy.Instance.OnChangeAllianceBadge(PlayerProxy.Instance.allianceID,alliance.ChangeBadgeGold,badge);

	}

	public void ChangeAllianceLanguage(string lan)
	{
		NetProxy.Instance.OnChangeAllianceLanguage(PlayerProxy.Instance.allianceID,lan);

	}

	public void ChangeAllianceRecruitment(int needCheck)
	{
		NetProxy.Instance.OnChangeAllianceRecruitment(PlayerProxy.Instance.allianceID,needCheck);
	}

	public void ChangeAllianceDesc(string desc, Action errCallBack)
	{
		NetProxy.Instance.OnChangeAllianceDesc(PlayerProxy.Instance.allianceID,desc,errCallBack);
	}

	public void InvitesPlayer(int playerId,Action callBack)
	{
		NetProxy.Instance.InvitesPlayer(PlayerProxy.Instance.allianceID,playerId,callBack);
	}
	
	public void SearchPlayer(string playerName,int page,Action<List<GKClient.PlayerVO>,int> callBack)
	{
		// Passes the search results straight through, so callBack must be non-null.
		NetProxy.Instance.SearchPlayer(playerName,page, (players,count)=>{
			callBack(players,count);
		});
	}


	/// <summary>
	/// An alliancePos of 5 takes the isLeader branch. A leader with other members gets only a
	/// notice and no request is sent. A lone leader or any other member gets a confirm dialog, and
	/// its OK button sends the quit request. Example: a leader with MemberCount 3 sees the disband
	/// notice, and a leader with MemberCount 1 sees the disband warning.
	/// </summary>
	public void QuitAlliance()
	{
		bool isLeader = PlayerProxy.Instance.alliancePos == 5;
		if(isLeader && alliance.MemberCount > 1)
		{
			GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.alliance.disband"),string.Empty,GKClient.ALERT_LEVEL.NOTICE,GKAlert.ALERT_TYPE.DEFAULT,string.Empty,null,null,string.Empty);
		}
		else
		{
			string warningText = string.Empty;
			if(isLeader){
				warningText = SELSAVIO.I18N.I18n.T("redconfirm.warning.alliance.disband");
			}else{
				warningText = SELSAVIO.I18N.I18n.T("redconfirm.warning.alliance.quit");
			}

			GKAlert.Show(warningText,SELSAVIO.I18N.I18n.T("common.warning"),GKClient.ALERT_LEVEL.WARNING,GKAlert.ALERT_TYPE.CONFIRM_CANCEL,SELSAVIO.I18N.I18n.T("common.ok"),()=>{
				// Player and alliance IDs are read when OK is pressed, not when the dialog opens.
				NetProxy.Instance.QuitAlliance(PlayerProxy.Instance.playerId,PlayerProxy.Instance.allianceID);
			},()=>{},SELSAVIO.I18N.I18n.T("common.cancel"));
		}
	}


	public void OpenMarket(int PlayerID,string PlayerName,bool isChild = false,System.Action<MarketHelpInfo> callback = null)
	{
		NetProxy.Instance.RequestCheckMarket(PlayerID,(posX,posY,CityID,Level)=>{
			MarketHelpInfo helpInfo = new MarketHelpInfo{
				PlayerID = PlayerID,
				name = PlayerName,
				posX = posX,
				posY = posY,
				CityID = CityID,
				CityLevel = Level
			};
			// When isChild is true, no market dialog opens, and the info built from the server
			// reply reaches only callback.
			if(!isChild)
				GKFrameManager.Instance.Show("market_dialog","market_content",helpInfo,"popbigwindow");
			if (callback != null) {
				callback (helpInfo);
			}
		});
	}


	public void EditNotice(String notice)
	{
		NetProxy.Instance.EditNotice(PlayerProxy.Instance.allianceID, notice);
	}

	public System.Collections.Generic.List<GKClient.AllianceBlock> GetAllianceBlockList()
	{
		return new System.Collections.Generic.List<GKClient.AllianceBlock>();
	}

	public System.Collections.Generic.List<GKClient.AllianceInvite> GetAllianceInviteList()
	{
		return new System.Collections.Generic.List<GKClient.AllianceInvite>();
	}

	/// <summary>
	/// Loads the per-alliance texture from Resources and falls back to the default icon when it is
	/// missing. Example: ID 7 first tries Textures/Alliance/ico/alliance_ico_7.
	/// </summary>
	public Texture2D loadAllianceIcoTexture(int allianceID)
	{
		Texture2D ret;
		ret = Resources.Load<Texture2D>(getAllianceIcoPath(allianceID));
		if(ret == null)
		{
			ret = Resources.Load<Texture2D>(getDefaultAllianceIcoPath);
		}
		return ret;
	}

	public string getAllianceIcoPath(int allianceID)
	{
		return string.Format("Textures/Alliance/ico/alliance_ico_{0}",allianceID);
	}

	public string getDefaultAllianceIcoPath
	{
		get{
			return "Textures/Alliance/ico/default";
		}
	}

	public void CreateAlliance(string name,string tag,string lang,string badge,Action callBack)
	{
		NetProxy.Instance.OnCreateAlliance(name,tag,lang,badge,callBack);
	}

	public void SendMessageToAll(string message)
	{
		NetProxy.Instance.OnSendMessageToAll(PlayerProxy.Instance.allianceID,message);
	}

	public void ReinforcePlayer(GKClient.MapCellVO mapCell)
	{
		long playerId = mapCell.playerId;
		// For throne and alliance-building cells, the capacity request targets the object id and
		// type instead of the player. For any other cell, objType stays 0 and the player id is
		// used.
		int objType = 0;
		var mapType = (MapTypeConstants)mapCell.obj_type;
		if(mapType == MapTypeConstants.THRONE || mapType == MapTypeConstants.ALLIANCE_BUILDING)
		{
			playerId = mapCell.obj_id;
			objType = mapCell.obj_type;
		}
		NetProxy.Instance.GetReinforceCapacity(playerId,objType,(capacityVO)=>{
			// Only for those two cell types is the reply stamped with the cell's local coordinates
			// and object ids before the confirm popup opens.
			if(mapType == MapTypeConstants.THRONE || mapType == MapTypeConstants.ALLIANCE_BUILDING)
			{
				capacityVO.x = mapCell.localX;
				capacityVO.y = mapCell.localY;
				capacityVO.objType = mapCell.obj_type;
				capacityVO.objid = mapCell.obj_id;
				capacityVO.objTypeId = mapCell.obj_typeid;
			}
			GKFrameManager.Instance.Show("reinforce_confirm","reinforce_confirm",capacityVO,"popsmallwindow");
			
		});
	}

	public void SeedAllianceVO(GKServer.AllianceInfoVO seedVO, List<GKServer.ApiAllianceTitleVO> titles = null, int apply_count = 0, int comment_count = 0)
	{
		// A null seed is ignored and sends no notification. Otherwise the cached alliance is
		// updated in place, so references to it stay valid, and update_alliance_info is broadcast.
		if(seedVO == null)
		{
			return;
		}

		_alliance.Seed(seedVO,titles,apply_count,comment_count);

		SendNotification(new DefaultNotication("update_alliance_info"));
	}

	/// <summary>
	/// Checks run in order and only the first failure shows an alert: first empty, then a length
	/// outside 3 to 20, then characters other than numbers, spaces and letters. Length comes from
	/// Utils.GetLength, not string.Length. Example: a length of 2 fails the range check and returns
	/// false.
	/// </summary>
	public bool VerifyAllianceName(string alliancename)
	{
		int len = Utils.GetLength(alliancename);

		if(len == 0)
		{
			GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.input.name.nothing"),string.Empty,GKClient.ALERT_LEVEL.NOTICE,GKAlert.ALERT_TYPE.DEFAULT,string.Empty,null,null,string.Empty);
			return false;
		}
		else if( len <3 || len >20)
		{
			GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.alliance.search.range"),string.Empty,GKClient.ALERT_LEVEL.NOTICE,GKAlert.ALERT_TYPE.DEFAULT,string.Empty,null,null,string.Empty);
			return false;
		}
		else if(!Utils.Is_Number_Space_Letter(alliancename))
		{
			GKAlert.Show(SELSAVIO.I18N.I18n.T("alliance.name.rules"),string.Empty,GKClient.ALERT_LEVEL.NOTICE,GKAlert.ALERT_TYPE.DEFAULT,string.Empty,null,null,string.Empty);
			return false;
		}
		return true;
	}

	/// <summary>
	/// The tag must have a Utils.GetLength of exactly 3 and be alphanumeric. When both checks fail,
	/// only the length alert shows.
	/// </summary>
	public bool VerifyAllianceTag(string tag)
	{
		int len = Utils.GetLength(tag);

		if(len != 3)
		{
			GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.alliance.tag.len.rules"),string.Empty,GKClient.ALERT_LEVEL.NOTICE,GKAlert.ALERT_TYPE.DEFAULT,string.Empty,null,null,string.Empty);
			return false;
		}
		else if(!Utils.Is_Alphanumeric(tag))
		{
			GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.alliance.tag.name.rules"),string.Empty,GKClient.ALERT_LEVEL.NOTICE,GKAlert.ALERT_TYPE.DEFAULT,string.Empty,null,null,string.Empty);
			return false;
		}
		return true;
	}

	public Dictionary<string,long> AppliedDictionary
	{
		get{
			return appliedDictionary;
		}
		// The old dictionary is emptied before being replaced, so anyone still holding the old
		// reference sees it empty.
		set{
			if(appliedDictionary.Count > 0){
				appliedDictionary.Clear();
			}
			appliedDictionary = value;
		}
	}

	public bool isJoinAlliance()
	{
		return !(PlayerProxy.Instance.allianceID<=0);
	}

	public void ClearAlliance()
	{
		_alliance = new GKClient.AllianceVO();
	}


	public int AllianceTechLevel
	{
		get { 
		
			return 0;
		}
	}

	public void GetWarHistoryList(long his_id,System.Action<long,List<AlianceWarHistoryItemVO>> callback)
	{
		// Nothing is requested when callback is null.
		if(callback != null)
		NetProxy.Instance.GetAllianceWarHistoryList(his_id,(receive)=>{

			long minHisID = receive.min_his_id;
			//His list
			List<AlianceWarHistoryItemVO> list = new List<AlianceWarHistoryItemVO>();
			// Each row becomes display strings: a win or lose label, a newline, then the bracketed
			// alliance tag and player name. The defender always gets the opposite label to the
			// attacker. receive.war_his must be non-null.
			foreach(var element in receive.war_his)
			{
				AlianceWarHistoryItemVO info = new AlianceWarHistoryItemVO();
				info.his_id = element.his_id;
				info.war_type = element.war_type;
				info.attacker = string.Format("{0}\n{1}",element.is_attacker_win?SELSAVIO.I18N.I18n.T("common.win"):SELSAVIO.I18N.I18n.T("common.lose"),Utils.AddBrackets(element.a_alliance_tag,element.a_player_name));
				info.defender = string.Format("{0}\n{1}",element.is_attacker_win?SELSAVIO.I18N.I18n.T("common.lose"):SELSAVIO.I18N.I18n.T("common.win"),Utils.AddBrackets(element.d_alliance_tag,element.d_player_name));
				info.time = element.time;
				list.Add(info);
			}

			callback(minHisID,list);
		});
	}

	public void AppointAllianceTitle(long pid,int title)
	{
		NetProxy.Instance.AppointAllianceTitle(pid,title);
	}

	public void CancelAllianceTitle(long pid)
	{
		NetProxy.Instance.CancelAllianceTitle(pid);
	}

	public bool HasAppointTitle(long pid)
	{
		// Assumes alliance.titles is non-null, and is true when any title entry has this player
		// id.
		return alliance.titles.FindIndex(t=>t.pid == pid) >= 0;
	}

	public bool isWarHappen()
	{
		// Only an alliance ID of exactly -1 returns early here; other values at or below zero go
		// on to the rally checks.
		if(PlayerProxy.Instance.allianceID == -1)
		{
			return false;
		}

		if(rallyListResponseVO == null)
		{
			return false;
		}

		if(rallyListResponseVO.rally_attack == null && rallyListResponseVO.rally_defend == null)
		{
			return false;
		}

		// A war exists when either list has at least one entry. Once MergeAllianceWarBuilding has
		// run, war buildings count as entries too.
		bool hasAttack = rallyListResponseVO.rally_attack != null && rallyListResponseVO.rally_attack.Count > 0;
		bool hasDefend = rallyListResponseVO.rally_defend != null && rallyListResponseVO.rally_defend.Count > 0;

		return hasAttack || hasDefend;
	}

	public GKClient.AllianceVO alliance
	{
		get{
			return _alliance;
		}
	}

	public GKServer.HallofwarRallyListResponseVO RallyListResponse
	{
		get{
			return rallyListResponseVO;
		}
		set{
			rallyListResponseVO = value;
			// Each defend rally's reinforce list is rebuilt from the response's flat reinforce
			// list. Clearing first means setting the same response twice does not duplicate
			// entries. If the response has no reinforce list, the rally lists are left as they
			// are.
			if(rallyListResponseVO != null && rallyListResponseVO.rally_defend != null)
			{
				foreach(var rally in rallyListResponseVO.rally_defend)
				{
					if(rallyListResponseVO.reinforce != null)
					{
						if(rally.reinforce == null)
						{	
							rally.reinforce = new List<GKServer.RallyReinforceVO>();
						}
						else
						{
							rally.reinforce.Clear();
						}
						foreach(var reinforce in rallyListResponseVO.reinforce)
						{
							// A reinforcement matches when its city id equals the rally's defender
							// city id, or when both its object type and object id match the
							// rally's target.
							if(reinforce.city_id == rally.d_city_id || (reinforce.objtype == rally.d_objtype && reinforce.obj_id == rally.d_obj_id) )
							{
								rally.reinforce.Add(reinforce);
							}
						}
					}
				}
			}

			// This must run after the reinforce matching, so the defend entries built from
			// buildings, whose reinforce is null, are not matched. Calling it again on the same
			// response would insert the buildings a second time.
			MergeAllianceWarBuilding();
		}
	}

	/// <summary>
	/// Splits war buildings by owner. Buildings whose alliance_id differs from the player's become
	/// attack entries, and the player's own become defend entries. Both groups keep their order and
	/// go in front of the server's rallies. Any missing rally list is created first, so the inserts
	/// cannot hit null.
	/// </summary>
	public void MergeAllianceWarBuilding()
	{
		if(rallyListResponseVO != null && rallyListResponseVO.war_buildings != null)
		{
			var buildings = rallyListResponseVO.war_buildings;
			List<GKServer.RallyAttackVO> rallyAttackList = new List<GKServer.RallyAttackVO>();
			List<GKServer.RallyDefendVO> rallyDefendList = new List<GKServer.RallyDefendVO>();
			foreach(var element in buildings)
			{
				if(element.alliance_id != PlayerProxy.Instance.allianceID)
				{
					rallyAttackList.Add(GetRallyAttack(element));
				}
				else
				{
					rallyDefendList.Add(GetRallyDefend(element));
				}
			}

			if(rallyListResponseVO.rally_attack == null)
			{
				rallyListResponseVO.rally_attack = new List<GKServer.RallyAttackVO>();
			}

			if(rallyListResponseVO.rally_defend == null)
			{
				rallyListResponseVO.rally_defend = new List<GKServer.RallyDefendVO>();
			}

			rallyListResponseVO.rally_attack.InsertRange(0,rallyAttackList);
			rallyListResponseVO.rally_defend.InsertRange(0,rallyDefendList);
		}
	}

	/// <summary>
	/// Builds an attack rally entry from a war building. The occupier alliance fills the attacker
	/// side and the owner alliance fills the defender side. If anyone has joined, the first joined
	/// member fills the attacker player fields. join_members, occupier_alliance and owner_alliance
	/// must be non-null. Because the march type is HALLOFWAR and the object type is
	/// ALLIANCE_BUILDING, NoDetails is true for the result.
	/// </summary>
	GKServer.RallyAttackVO GetRallyAttack(GKServer.AllianceBuildingResultVO response)
	{
		GKServer.RallyAttackVO ret = new GKServer.RallyAttackVO();
		ret.d_objtype = (int)MapTypeConstants.ALLIANCE_BUILDING;
		ret.d_obj_typeid = response.building_typeid;
		ret.d_obj_id = response.building_id;
		ret.a_x = 0;// because this struct is designed for rally request.It doesn't need to be upgraded.just build
		ret.a_y = 0;
		ret.d_x = response.x;
		ret.d_y = response.y;
		ret.a_member_count = response.join_members.Count;
		ret.d_member_count = 0;
		if(response.join_members.Count > 0)
		{
			ret.a_player_id = response.join_members[0].player_id;
			ret.a_player_name = response.join_members[0].player_name;
			ret.a_player_icon = response.join_members[0].player_icon;
		}
		ret.d_player_id = 0;
		ret.d_player_name = string.Empty;
		ret.a_alliance_id = response.occupier_alliance.alliance_id;
		ret.a_alliance_tag = response.occupier_alliance.alliance_tag;
		ret.d_alliance_id = response.owner_alliance.alliance_id;
		ret.d_alliance_tag = response.owner_alliance.alliance_tag;
		ret.d_alliance_name = response.owner_alliance.alliance_name;
		ret.a_city_id = 0;
		ret.d_city_id = 0;
		ret.d_city_level = 0;
		ret.a_hallofwar_capacity = response.troops_capacity;
		ret.a_march_type = (int)MapTypeConstants.HALLOFWAR;
		ret.a_rally_start = response.job_start_time;
		ret.a_rally_end = response.job_end_time;
		ret.a_slots_num = 0;
		ret.a_slots_special = response.slots_special;
		ret.troops_num = response.troops_num;
		ret.troops_capacity = response.troops_capacity;
		ret.rally_members = new List<GKServer.RallyMemberVO>();
		foreach(var element in response.join_members)
		{
			GKServer.RallyMemberVO info = new GKServer.RallyMemberVO();
			info.march_id = element.march_id;
			info.job_id = element.job_id;
			info.player_id = element.player_id;
			info.player_name = element.player_name;
			info.player_icon = element.player_icon;
			info.march_type = element.march_type;
			info.start_time = element.start_time;
			info.end_time = element.end_time;
			info.troops = element.troops;
			info.dragon_type = element.dragon_type;
			info.dragon_level = element.dragon_level;
			ret.rally_members.Add(info);
		}
		return ret;
	}

	/// <summary>
	/// Same mapping as GetRallyAttack, but without the member list and slot fields. reinforce is
	/// left null because the RallyListResponse setter's reinforce step has already run when this is
	/// called.
	/// </summary>
	GKServer.RallyDefendVO GetRallyDefend(GKServer.AllianceBuildingResultVO response)
	{
		GKServer.RallyDefendVO ret = new GKServer.RallyDefendVO();
		ret.d_objtype = (int)MapTypeConstants.ALLIANCE_BUILDING;
		ret.d_obj_typeid = response.building_typeid;
		ret.d_obj_id = response.building_id;
		ret.a_x = 0;// because this struct is designed for rally request.It doesn't need to be upgraded.just build
		ret.a_y = 0;
		ret.d_x = response.x;
		ret.d_y = response.y;
		ret.a_member_count = response.join_members.Count;
		ret.d_member_count = 0;
		if(response.join_members.Count > 0)
		{
			ret.a_player_id = response.join_members[0].player_id;
			ret.a_player_name = response.join_members[0].player_name;
			ret.a_player_icon = response.join_members[0].player_icon;
		}
		ret.d_player_id = 0;
		ret.d_player_name = string.Empty;
		ret.a_alliance_id = response.occupier_alliance.alliance_id;
		ret.a_alliance_tag = response.occupier_alliance.alliance_tag;
		ret.d_alliance_id = response.owner_alliance.alliance_id;
		ret.d_alliance_tag = response.owner_alliance.alliance_tag;
		ret.d_alliance_name = response.owner_alliance.alliance_name;
		ret.a_city_id = 0;
		ret.d_city_id = 0;
		ret.d_city_level = 0;
		ret.d_embassy_capacity = 0;
		ret.a_march_type = (int)MapTypeConstants.HALLOFWAR;
		ret.a_rally_start = response.job_start_time;
		ret.a_rally_end = response.job_end_time;
		ret.troops_num = response.troops_num;
		ret.troops_capacity = response.troops_capacity;
		ret.reinforce = null;
		return ret;
	}

	public bool IsFirstOpen{
		get{
			// True until the player has the OPEN_ALLIANCE first attribute.
			return !PlayerProxy.Instance.IsExistFirstAttr(FIRST_ATTR.OPEN_ALLIANCE);
		}
	}

	public int  getMaxMemberCount(int max_member_count)
	{
		// A max of 0 falls back to AllianceVO.MAX_MEMBER_COUNT, and any other value is kept.
		// Example: 0 gives the default, and 60 stays 60.
		return max_member_count == 0 ? GKClient.AllianceVO.MAX_MEMBER_COUNT : max_member_count;
	}
}
