/*
 * Runs the dialog for building a fog tower on the map. It links the view's events to the map and
 * march proxies and fills the view when the content is created. Registration runs the base
 * create/back wiring first, then adds the two view handlers, and removal undoes both. Creation
 * expects the tile position as an int[], while marching turns that position and the view's
 * resource amounts into a build march.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;

public class BuildFogTowerMediator : GKContentMediator
{
    new public const string NAME = "BuildFogTowerMediator";

    public BuildFogTowerMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
        BuildFogTower.OnOpenTowerListHandler += OnOpenTowerListHandler;
        BuildFogTower.OnMarchHandler += OnMarchHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        BuildFogTower.OnOpenTowerListHandler -= OnOpenTowerListHandler;
        BuildFogTower.OnMarchHandler -= OnMarchHandler;
    }

    void OnOpenTowerListHandler(GKView.MapTowerVO vo)
    {
        MapFogProxy.Instance.OpenTowerList();
        // Closes this dialog's own window once the tower list has been requested.
        GKFrameManager.Instance.Hide(BuildFogTower.window.id);
    }

    void OnMarchHandler(GKView.MapTowerVO obj)
    {
        // The target cell takes pos[0] as x and pos[1] as y, from the same array that OnCreate
        // stored out of the creation data.
        var cell = new MapCellVO();
        cell.localX = obj.pos[0];
        cell.localY = obj.pos[1];
        // Keys 1 to 4 carry food, wood, stone and ore in that order.
        var resource = new Dictionary<int, long>();
        resource.Add(1, obj.GetResource(CostConstants.COST_FOOD));
        resource.Add(2, obj.GetResource(CostConstants.COST_WOOD));
        resource.Add(3, obj.GetResource(CostConstants.COST_STONE));
        resource.Add(4, obj.GetResource(CostConstants.COST_ORE));
        // The march goes out with an empty troop dictionary, the build-fog-tower subtype, the
        // gathered resources and the view object's id.
        MarchProxy.Instance.CreateMarch(cell, MarchSubType.BUILD_FOG_TOWER, new Dictionary<int, int> { }, null, 0, resource, 0, 0, obj.id, 0, -1, 0);
    }

    void OnMarchBuildTowerCallback(INotification noti)
    {
        GKFrameManager.Instance.Hide("build_fog_tower_dialog");
    }

    void ChangeResource(INotification noti)
    {
        // The property yields null when the view component is not a BuildFogTower, and the cost
        // refresh is then skipped.
        if (BuildFogTower != null)
        {
            BuildFogTower.UpdateCost();
        }
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("dialogs.createmaptower.title"));
        var vo = new GKView.MapTowerVO();
        // The as cast leaves pos null when the creation data is not an int[].
        vo.pos = data as int[];
        vo.listTower = MapFogProxy.Instance.GetSelfTowerList();
        BuildFogTower.SetData(vo);
    }

    public BuildFogTower BuildFogTower
    {
        get
        {
            return ViewComponent as BuildFogTower;
        }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        // Each notification name maps to the handler run for it, in place of the base class's
        // empty set.
        return new Dictionary<string, Action<INotification>>()
        {
            {"build_tower_successed", OnMarchBuildTowerCallback},
            {"resource_change", ChangeResource }
        };
    }


}
