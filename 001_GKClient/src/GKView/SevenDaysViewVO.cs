using System.Collections.Generic;
using GKClient;

namespace GKView
{
	/// <summary>
	/// Seven days view VO.
	/// </summary>
	public class SevenDaysViewVO : GKViewVO
	{
		/// <summary>
		/// The can cliam.
		/// </summary>
		public int can_cliam;
		public int day;
		public List<SevenDayItemVO> list;

		public SevenDaysViewVO ()
		{
		}

		/// <summary>
		/// can_cliam is nonzero when today's reward can be claimed.
		/// </summary>
		public bool canClaim {
			get {
				return System.Convert.ToBoolean (can_cliam);
			}
		}

		/// <summary>
		/// Ons the claim.
		/// </summary>
		public void OnClaim ()
		{
			day = day + 1;
			can_cliam = 0;
			SevenDaysLoginProxy.Instance.setSevenDaysLoginClaimed (can_cliam);
		}
	}

	public class SevenDayItemVO
	{
		public int type;
		public int item_id;
		public int item_count;
		public int tag;

		public SevenDayItemVO ()
		{
		}
	}
}
