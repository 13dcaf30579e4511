/*
 * Connects the territory info view to server data. OnCreate takes the tapped MapCellVO, sets the
 * title from the alliance tag and building name, and requests the building details. Each
 * notification listed in ListNotificationInterests runs the same request. Each reply is seeded
 * into a new AllianceBuildingVO and passed to SetData with the same cell, so every refresh
 * rebuilds the whole view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.MVC;
using STD = System;
using GKServer;
using GKClient;
using SELSAVIO.I18N;

public class AllianceTerritoryInfoMediator : GKContentMediator
{
	/// <summary>
	/// The new modifier hides the base class's NAME, which is what gets passed to the base
	/// constructor.
	/// </summary>
	public new const string NAME = "AllianceTerritoryInfoMediator";
    private GKClient.MapCellVO mapCell;

	public AllianceTerritoryInfoMediator (object viewComponent) : base(NAME, viewComponent)
	{
	}
    
    protected override void OnCreate(object data)
	{
		mapCell = data as GKClient.MapCellVO;
        SetTitle(Utils.AddBrackets(mapCell.alliance_tag, AllianceBuildingVO.GetBuildingNameByTypeId(mapCell.building.typeid)));
        RequestData();
	}

    public override IDictionary<string, STD.Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, STD.Action<INotification>>
            {
                { "REQUEST_REINFORCE_LIST", RequestData},
                { "update_rally_march", RequestData },
                { "rally_attackNotification", RequestData },
                { "rally_defendNotification", RequestData },
                { "rally_attack_startNotification", RequestData },
                { "rally_defend_startNotification", RequestData},
                { "rally_attack_cancelNotification", RequestData },
                { "rally_defend_cancelNotification", RequestData},
                { "update_rally_notification",RequestData },
            };
    }

    void RequestData(INotification noti = null)
    {
        // Details are requested by the cell's obj_id, and the indicator masks the dialog while the
        // request is pending.
        AllianceTerritoryProxy.Instance.GetAllianceBuildingDetails(mapCell.obj_id,
            (AllianceBuildingResultVO receive) =>
            {
                // Replies that arrive after the view is gone are ignored.
                if (AllianceTerritoryInfo != null)
                {
                    AllianceBuildingVO vo = new AllianceBuildingVO();
                    vo.Seed(receive);
                    AllianceTerritoryInfo.SetData(vo, mapCell);
                }
            }, new NetIndicatorVO() { trigger = AllianceTerritoryInfo.gameObject, Mask = true, POS = INDICATOR_POS.DIALOG });
    }
    /// <summary>
    /// Null when the view component is not an AllianceTerritoryInfo.
    /// </summary>
    public AllianceTerritoryInfo AllianceTerritoryInfo
    {
        get { return ViewComponent as AllianceTerritoryInfo; }
    }
}
