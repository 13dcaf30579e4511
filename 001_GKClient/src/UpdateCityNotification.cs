/*
 * Always posts UPDATE_CITY with two map cells, oldCityCell and newCityCell. They are stored in
 * that order, exactly as passed.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class UpdateCityNotification:Notification
{
	public UpdateCityNotification (MapCellVO oldCityCell, MapCellVO newCityCell) : base(UPDATE_CITY)
	{
		this.oldCityCell = oldCityCell;
		this.newCityCell = newCityCell;
	}
	
	public MapCellVO oldCityCell;
	public MapCellVO newCityCell;
	public const string UPDATE_CITY = "updatecitynotification";
}
