/*
 * Lists the players stationed at a map tile. For each player id it keeps their troop info and a
 * string array of dragon data.
 */
using System.Collections.Generic;
using GKClient;

namespace GKView
{
	public class MapResideVO : GKViewVO
	{
		public class MapTroopInfo
		{
			public int playerId;
			public string loadname;
			public int totalTroops;
			public List<TroopVO> troops;

			/// <summary>
			/// Keeps the given troops list itself as the troops field.
			/// </summary>
			public MapTroopInfo (int playerId, string playerName, int totalTroops, List<TroopVO> troops)
			{
				this.playerId = playerId;
				this.loadname = playerName;
				this.totalTroops = totalTroops;
				this.troops = troops;
			}
		}
		public List<PlayerVO> players = new List<PlayerVO> ();
		public Dictionary<int, MapTroopInfo> troopDic = new Dictionary<int, MapTroopInfo> ();

		public Dictionary<int, string[]> dragonDic = new Dictionary<int, string[]> ();


		public MapResideVO ()
		{
			
		}

		public MapTroopInfo GetTroopInfoByPlayerId (int playerId)
		{
			// Returns null for a player with no troop entry.
			return troopDic.ContainsKey (playerId) ? troopDic [playerId] : null;
		}

		public string[] GetDragonByPlayerId (int playerId)
		{
			// Also returns null when the player has no dragon entry.
			return dragonDic.ContainsKey (playerId) ? dragonDic [playerId] : null;
		}

	}
}
