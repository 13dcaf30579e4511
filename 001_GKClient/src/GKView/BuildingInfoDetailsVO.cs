using System.Collections.Generic;

namespace GKView
{
	/// <summary>
	/// Building info details.
	/// </summary>
	public class BuildingInfoDetailsVO : GKViewVO
	{
		//单行
		public List<System.String> cols = new List<System.String> ();


		public BuildingInfoDetailsVO ()
		{
		}
	}
}
