/*
 * Always posts UPDATE_BUILDING with one BuildingVO. The BuildingVO is held in a private field and
 * exposed read-only through the BuildingVO property.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class UpdateBuildingNotication: Notification
{
	public UpdateBuildingNotication(BuildingVO buildVO):base(UPDATE_BUILDING)
	{
		_buildVO = buildVO;   
	}
	
	BuildingVO _buildVO;
	public BuildingVO BuildingVO
	{
		get { return _buildVO; }
	}
	
	public const string UPDATE_BUILDING = "UpdateBuildingNotication";
}
