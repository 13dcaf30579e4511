using System;
using System.Collections.Generic;
using GKClient;
using GKServer;
using UnityEngine;

namespace GKView
{
	/// <summary>
	/// One march coming at the player's city, as the watchtower list and details show it. The
	/// march's troops are all that it carries; a rally's joiners are listed apart, each with its
	/// own troops and power, the first one selected.
	/// </summary>
	public class WatchTowerVO : GKViewVO
	{
		public MarchSubType march_type;
		public int target_objtype;
		public int target_objtypeid;
		public int start_time;
		public int end_time;
		public int start_x;
		public int start_y;
		public int attacter_x;
		public int attacter_y;
		public string lorder_name;
		public int attacker_avatar;
		public int attacker_level;
		public long food;
		public long wood;
		public long stone;
		public long ore;
		public long troopsTotalPower;
		public List<long> other_troopsPower = new List<long>();
		public List<WatchTowerRallyPlayerVO> rally_playerlist = new List<WatchTowerRallyPlayerVO>();
		public List<ReportBonus> Bonus = new List<ReportBonus>();

		private Dictionary<string, int> troops;
		private List<Dictionary<string, int>> other_troops = new List<Dictionary<string, int>>();

		public WatchTowerVO ()
		{
		}

		public void Seed (ApiMarchInfo info)
		{
			march_type = (MarchSubType)info.march_type;
			target_objtype = info.target_objtype;
			target_objtypeid = info.target_objtypeid;
			start_time = info.start_time;
			end_time = info.end_time;
			start_x = info.start_x;
			start_y = info.start_y;
			attacter_x = info.attacker_x;
			attacter_y = info.attacker_y;
			lorder_name = info.attacker_name;
			attacker_avatar = info.attacker_avatar;
			attacker_level = info.attacker_level;
			troops = info.troops;
			troopsTotalPower = GetPower (troops);
			if (info.rally_members != null)
			{
				for (int i = 0; i < info.rally_members.Count; i++)
				{
					RallyMemberVO member = info.rally_members [i];
					rally_playerlist.Add (new WatchTowerRallyPlayerVO () {
						avatar = member.player_icon,
						tag = i,
						name = member.player_name,
						isSelect = i == 0
					});
					other_troops.Add (member.troops);
					other_troopsPower.Add (GetPower (member.troops));
				}
			}
			if (info.resources != null)
			{
				food = GetResource (info.resources, ResourceConstants.FOOD);
				wood = GetResource (info.resources, ResourceConstants.WOOD);
				stone = GetResource (info.resources, ResourceConstants.STONE);
				ore = GetResource (info.resources, ResourceConstants.ORE);
			}
			if (info.troops_bonus != null)
			{
				// Property ids ending in 0 are percentages, the others flat values, as in reports.
				foreach (KeyValuePair<string, float> pair in info.troops_bonus)
				{
					int type = Convert.ToInt32 (pair.Key);
					ReportBonus bonus = new ReportBonus ();
					bonus.BonusName = Utils.getPropertyName (type);
					bonus.bonusValue = pair.Value;
					bonus.displayArrow = false;
					bonus.isValue = type % 10 != 0;
					Bonus.Add (bonus);
				}
			}
		}

		/// <summary>
		/// Seconds until the march arrives; zero or less once it has.
		/// </summary>
		public int arrive_lefttime
		{
			get { return end_time - Settings.ServerTime; }
		}

		/// <summary>
		/// Share of the way already marched, from 0 to 1.
		/// </summary>
		public float arrive_progress
		{
			get
			{
				int total = end_time - start_time;
				return total > 0 ? Mathf.Clamp01 ((float)(Settings.ServerTime - start_time) / total) : 1f;
			}
		}

		/// <summary>
		/// Rows of every troop the march carries.
		/// </summary>
		public List<MapTabVO> getAllRallyTroops ()
		{
			return GetMapTabList (troops);
		}

		/// <summary>
		/// Rows of the troops of the rally joiner at index.
		/// </summary>
		public List<MapTabVO> getMapTabListByOtherTroops (int index)
		{
			return GetMapTabList (other_troops [index]);
		}

		private static List<MapTabVO> GetMapTabList (Dictionary<string, int> troops)
		{
			List<MapTabVO> list = new List<MapTabVO> ();
			if (troops != null)
			{
				foreach (KeyValuePair<string, int> pair in troops)
				{
					TroopVO troop = TroopProxy.Instance.GetTroopVOById (Convert.ToInt32 (pair.Key));
					list.Add (new MapTabVO (troop.getTroopIcoPath (), troop.name, pair.Value, troop.Level));
				}
			}
			return list;
		}

		private static long GetPower (Dictionary<string, int> troops)
		{
			long power = 0;
			if (troops != null)
			{
				foreach (KeyValuePair<string, int> pair in troops)
				{
					power += (long)TroopProxy.Instance.GetTroopVOById (Convert.ToInt32 (pair.Key)).Power * pair.Value;
				}
			}
			return power;
		}

		private static long GetResource (Dictionary<string, long> resources, ResourceConstants type)
		{
			long amount;
			resources.TryGetValue (((int)type).ToString (), out amount);
			return amount;
		}
	}
}
