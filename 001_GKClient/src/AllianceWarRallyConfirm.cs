/*
 * Popup where the player picks how long a new alliance rally waits, using toggles paired index by
 * index with five preset values. The chosen value and the target map cell go through OnSetHandler
 * to the mediator. The mediator reads the rally size from the hall of war, opens the troop
 * selection window with a rally startup march and closes this popup. Set is enabled only while
 * some toggle is on.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System;
using GKClient;
using GKServer;

[ContentIDAttribute("alliancewarrally_confirm")]
[SELSAVIO.MVC.RegisterAttribute(typeof(AllianceWarRallyConfirmMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceWarRallyConfirm : GKContent
{
    public System.Action<int, MapCellVO> OnSetHandler;
    public UILabel lblTitle;
    public UILabel lblDesc;
    public UILabel lblSet;
    public UIButton btnSet;
    public UIToggle[] toggles;
    public UILabel[] labels;

    private MapCellVO mapcell;
    private int currentMin = 0;
    /// <summary>
    /// Preset values matched by index to labels and toggles; each label's text is looked up in
    /// AllianceVO.rallyTimeMaping by its value.
    /// </summary>
    private List<int> values = new List<int> { 5, 10, 30, 60, 480};
	private void Awake()
	{
        lblTitle.text = I18n.T("common.war_rally");
        lblDesc.text = I18n.T("march.warrally.desc");
        lblSet.text = I18n.T("common.set");

        for (int i = 0; i < labels.Length; i++ )
        {
            labels[i].text = AllianceVO.rallyTimeMaping[values[i]];
        }

        // Turning on the first toggle and running OnSelect makes the first preset, 5, the starting
        // value and enables the Set button.
        toggles[0].value = true;
        OnSelect();
	}

    public void SetData(MapCellVO mapcell)
    {
        this.mapcell = mapcell;
        //不能集結賽季部落下線無法集結的時間
        if (mapcell.isAllianceCampsite)
        {
            // For campsite targets the last option's button is disabled; labels and toggles share
            // indexes, so labels.Length - 1 is the last toggle.
            var index = labels.Length - 1;

            UIButton btn = toggles[index].GetComponent<UIButton>();
            Utils.disabledButton(btn);
        }
    }

    public void OnSelect()
    {
        // The first toggle that is on decides the value; with none on the value is 0 and Set is
        // disabled.
        var currentIndex = -1;
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].value)
            {
                currentIndex = i;
                break;
            }
        }
        if (currentIndex == -1)
        {
            this.currentMin = 0;
        }
        else
        {
            this.currentMin = values[currentIndex];
        }

        if (currentMin != 0)
        {
            Utils.enabledButton(btnSet);
        }
        else
        {
            Utils.disabledButton(btnSet);
        }
    }

    public void OnSet()
    {
        if (this.OnSetHandler != null)
        {
            OnSetHandler(currentMin, mapcell);
        }
    }
}

public class AllianceWarRallyConfirmMediator : GKContentMediator
{
    public const string NAME = "AllianceWarRallyConfirmMediator";

    public AllianceWarRallyConfirmMediator(object viewComponent)
        : base(AllianceWarRallyConfirmMediator.NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
        this.AllianceWarRallyConfirm.OnSetHandler += OnSetHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        MapCellVO mapcell = data as MapCellVO;
        base.SetTitle(I18n.T("common.war_rally"));
        this.AllianceWarRallyConfirm.SetData(mapcell);
    }

    void OnSetHandler(int selectMin, MapCellVO mapCell)
    {
        // Uses the first hall of war in the city, so the city must have one; its rally count
        // effect is the base value that the property proxy then adjusts.
        BuildingVO building_vo = CityProxy.Instance.City.FindBuildingsByType((int)BuildingConstants.HALLOFWAR)[0];
        int count = building_vo.effects[PropertyConstants.ALLIANCE_RALLY_COUNT];
        count = (int)PropertyProxy.Instance.GetProperty(PropertyConstants.ALLIANCE_RALLY_COUNT, count);
        // The selected value from the popup goes into the march data with the target cell, before
        // the troop window replaces this popup.
        GKView.MarchVO value = new GKView.MarchVO(MarchSubType.RALLY_STARTUP, mapCell, count, selectMin, 0, true);
        GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", value, "popbigwindow");
        GKFrameManager.Instance.Hide("alliancewarrally_confirm");
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>();
    }

    public AllianceWarRallyConfirm AllianceWarRallyConfirm
    {
        get { return this.ViewComponent as AllianceWarRallyConfirm; }
    }
}
