/*
 * Carries the state of one gathering march shown on the map, including fields for heaven
 * gathering. It computes the remaining time and the current yield from server time.
 */
using System.Collections.Generic;
using GKClient;

namespace GKView
{
	public class MapGatherVO : GKViewVO
	{
		public int load;
		public int total;
		public int speed;
		public int buff;
		public int start_time;
		public int end_time;
		public int totalTroops;
		public string resSpriteName;
		public List<TroopVO> troops;
		//天堂采集
		public int res_amount;
		public int res_amount_got;
		public int res_amount_total;
		public int dragon_type;
		public int dragon_level;

		public MapGatherVO ()
		{
		}

		/// <summary>
		/// 获取剩余时间
		/// </summary>
		/// <value>The left time.</value>
		public int leftTime {
			get{ 
				// Negative once end_time has passed.
				return  end_time - Settings.ServerTime;
			} 
		}

		/// <summary>
		/// 返回当前采集的资源
		/// </summary>
		/// <value>The haveGethed.</value>
		public int haveGethed {
			get {
				// Adds the amount already recorded to what MarchProxy.GetGethed derives from the
				// gathering speed and start_time.
				return res_amount_got + MarchProxy.Instance.GetGethed (speed, start_time);
			}
		}

		/// <summary>
		/// 最终本次采集应得得资源
		/// </summary>
		/// <value>The total res.</value>
		public int totalRes {
			// Returns total unchanged.
			get { 
				return total;
			}
		}
	}
}
