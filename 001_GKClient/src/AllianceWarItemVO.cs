/*
 * View model for one alliance war entry, holding attacker (a_) and defender (d_) fields copied
 * from rally data. Its virtual members return zero, false, empty or nothing unless a subclass
 * overrides them. Derived flags read the stored march and object types. NoDetails marks an entry
 * built from a war building and switches the middle icon. rallyStatus maps the march type to the
 * slot status codes of AllianceWaryRallyItemVO.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.APP_VERSION;

public class AllianceWarItemVO : GKClientVO
{
	public int d_objtype;
	public int d_obj_typeid;
	public long d_obj_id;
	public int a_x;
	public int a_y;
	public int d_x;
	public int d_y;
	public int a_member_count;
	public int d_member_count;
	public int a_player_id;
	public string a_player_name;
	public int a_player_icon;
	public int d_player_id;
	public string d_player_name;
	public long a_alliance_id;
	public string a_alliance_tag;
	public long d_alliance_id;
	public string d_alliance_tag;
	public string d_alliance_name;
	public long a_city_id;
	public long d_city_id;
	public int d_city_level;
	public int a_march_type;
	public int a_rally_start;
	public int a_rally_end;

	/// <summary>
	/// Both troop fields default to -1, which is distinct from a real count of zero.
	/// </summary>
	public int troops_num = -1;

	public int troops_capacity = -1;

	public string midIcoName
	{
		get{
			string ret = "vs";
			// A war building entry shows the destroyed-building icon. Otherwise the Arabic build
			// gets its own vs icon.
			if(NoDetails)
			{
				ret = "rally_building_destroy";
			}
			else
			{
				if (AppVersion.IS_ARABIC_VERSION)	
				{
					ret = "vs_arabic";
				}else{
					ret = "vs";
				}	}
			return ret;
		}

	}

	public bool IsDestoryAllianceBuilding{
		get{
			return d_objtype ==  (int)MapTypeConstants.ALLIANCE_BUILDING;
		}
	}

	public virtual int GetTroopCount()
	{
		return 0;
	}

	public virtual int GetCapacity()
	{
		return 0;
	}

	public virtual bool isAttack{get;}
	public virtual bool displayControl{get;}
	public virtual string displayControlLabel{get;}

	public bool isWarBuilding = false;

	public long d_building_owner_alliance_id = 0;

	public virtual void SortMembers(){}
	public virtual List<AllianceWaryRallyItemVO> Rally_Members{get{return new List<AllianceWaryRallyItemVO>();}}
	public virtual long rallyJobID{get;}

	public int rallyStatus
	{
		get{
			int ret = 0;
			// HALLOFWAR_ATTACKING gives STATUS_JOINED, JOIN_BATTLE gives STATUS_UNLOCKED, and any
			// other march type gives 0.
			if (a_march_type == (int)MapTypeConstants.HALLOFWAR_ATTACKING)
			{
				ret = AllianceWaryRallyItemVO.STATUS_JOINED;
			}
			else if(a_march_type == (int)MapTypeConstants.JOIN_BATTLE)
			{
				ret = AllianceWaryRallyItemVO.STATUS_UNLOCKED;
			}
			return ret;
		}
	}
	public virtual string title{get;}
	public virtual bool isInRally()
	{
		return false;
	}
	
	public virtual long march_id{get;}
	public virtual long job_id{get;}
	public virtual bool isSpecial{get;}
	public virtual int leftSlot{get;}


	public bool NoDetails
	{
		get{
			// True for entries built from war buildings, whose march type is HALLOFWAR and whose
			// target type is ALLIANCE_BUILDING.
			return a_march_type == (int)MapTypeConstants.HALLOFWAR && d_objtype == (int)MapTypeConstants.ALLIANCE_BUILDING;
		}
	}

	public virtual void SeedUnlockSlot(GKServer.WarRallUnlockSlotResponseVO response){}
	public virtual void Seed(object obj){}
}
