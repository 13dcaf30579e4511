/*
 * Carries an alliance building and its local coordinates, localX and localY, under a caller-chosen
 * name. Three name constants are defined here, for entering placement mode, leaving it and playing
 * the invoke-building animation.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class PlaceBuildingNotication: Notification
{
	public PlaceBuildingNotication(string notiName, AllianceBuildingVO building, int localX, int localY): base(notiName)
	{
		this.building = building;
		this.localX = localX;
		this.localY = localY;
	}
	
	public AllianceBuildingVO building;
	public int localX;
	public int localY;
	public const string ENTER_PLACE_BUILDING_MODE = "enter_place_city_mode";
	public const string EXIT_PLACE_BUILDING_MODE = "exit_place_city_mode";  
	public const string PLAY_INVOKE_BUILDING_ANIMATION = "PlayInvokeBuildingAnimation";
}
