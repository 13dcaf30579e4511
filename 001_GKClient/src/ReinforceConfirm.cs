using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

/// <summary>
/// Before reinforcing an ally (the map menu's reinforce, AllianceProxy.ReinforcePlayer): the room
/// that the target (a city's embassy, the throne, an alliance building) has for reinforcements, as
/// the server counts it (GKView.EmbassyCapacityVO), and the button that chooses the troops to send
/// there, at most the room left.
/// </summary>
[ContentID("reinforce_confirm")]
[SELSAVIO.MVC.RegisterAttribute(typeof(ReinforceConfirmMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ReinforceConfirm : GKContent
{
    public UILabel lblTarget;
    public UILabel lblCapacity;
    public UILabel lblReinforce;

    private GKView.EmbassyCapacityVO capacity;

    public override void Awake()
    {
        lblReinforce.text = I18n.T("common.reinforce");
    }

    public void SetData(GKView.EmbassyCapacityVO capacity)
    {
        this.capacity = capacity;
        lblTarget.text = capacity.TypeName;
        lblCapacity.text = I18n.T("common.reinforcements") + ": " + capacity.usedCapacity.FormatWithComma() + "/" + capacity.totalCapacity.FormatWithComma();
    }

    public void OnReinforce()
    {
        GKClient.MapCellVO cell = new GKClient.MapCellVO();
        cell.localX = capacity.x;
        cell.localY = capacity.y;
        cell.obj_id = capacity.objid;
        cell.obj_type = capacity.objType;
        cell.obj_typeid = capacity.objTypeId;
        GKView.MarchVO march = new GKView.MarchVO(MarchSubType.REINFORCE, cell, capacity.leftCapacity);
        march.target_alliance_id = PlayerProxy.Instance.allianceID;
        GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", march, "popbigwindow");
        GKFrameManager.Instance.Hide("reinforce_confirm");
    }
}

public class ReinforceConfirmMediator : GKContentMediator
{
    public const string NAME = "ReinforceConfirmMediator";

    public ReinforceConfirmMediator(object viewComponent)
        : base(ReinforceConfirmMediator.NAME, viewComponent)
    {
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("common.reinforce"));
        ReinforceConfirm.SetData(data as GKView.EmbassyCapacityVO);
    }

    public ReinforceConfirm ReinforceConfirm
    {
        get { return this.ViewComponent as ReinforceConfirm; }
    }
}
