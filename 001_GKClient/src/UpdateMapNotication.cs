/*
 * Carries map updates under a caller-chosen name, either as a list of map cells or as one cell.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;
using GKView;

public class UpdateMapNotication: Notification
{
    /// <summary>
    /// Calls that give only a name bind here, which leaves both updateList and mapCell null.
    /// </summary>
    public UpdateMapNotication(string notiName, List<MapCellVO> updateList = null) : base(notiName)
    {
        this.updateList = updateList;
    }

	/// <summary>
	/// Sets only mapCell; updateList stays null.
	/// </summary>
	public UpdateMapNotication(string notiName, MapCellVO mapcell):base(notiName)
	{
		this.mapCell = mapcell;
	}   

	public const string UPDATE_MAP_DATA = "update_map_data";

    public List<MapCellVO> updateList;
    public MapCellVO mapCell;
    public const string UPDATE_MAP_MONSTER = "update_map_monster";

    public const string UPDATE_MARCHANT_STATUS = "update_merchant_status";
}
