/*
 * Carries the parameters of a march started from a map cell: its subtype, rally and reinforce
 * settings, and whether to jump to the map.
 */
using GKClient;
using UnityEngine;

namespace GKView
{
	/// <summary>
	/// March reinforce V.
	/// </summary>
	public class MarchVO : GKViewVO
	{
		public MarchSubType marchType;
		public MapCellVO mapCell;
		public int reinforceMax;
		public int rallyTime;
		public long targetJobId;
		public bool isJumpToMap;
		public long target_alliance_id;
		//集结部队是否为联盟集结点
		public bool isRallyAllianceCamp = false;

		/// <summary>
		/// target_alliance_id and isRallyAllianceCamp are not constructor arguments and must be set
		/// afterwards.
		/// </summary>
		public MarchVO (MarchSubType marchType, MapCellVO mapCell, int reinforceMax = 0, int rallyTime = 0, long targetJobId = 0, bool isJumpToMap = true)
		{
			this.marchType = marchType;
			this.mapCell = mapCell;
			this.reinforceMax = reinforceMax;
			this.rallyTime = rallyTime;
			this.targetJobId = targetJobId;
			this.isJumpToMap = isJumpToMap;
		}
	}
}
