using System.Collections.Generic;
using GKClient;

namespace GKView
{
	/// <summary>
	/// Gathering details for one resource point and the troops working on it.
	/// </summary>
	public class GatherInfoVO : GKViewVO
	{
		public int load;
		public int total;
		public int speed;
		public int buff;
		/// <summary>
		/// 已收集的资源
		/// </summary>
		public int haveGathed;
		/// <summary>
		/// 资源点的总资源
		/// </summary>
		public int totalResource;
		/// <summary>
		/// 采集结束时间戳
		/// </summary>
		public int time;
		/// <summary>
		/// 部队
		/// </summary>
		public List<TroopVO> troopList;

		public GatherInfoVO ()
		{
		}
	}
}
