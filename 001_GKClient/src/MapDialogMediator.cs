/*
 * Mediator for the map dialog. It passes the create data to the view and handles the view's attack
 * event. On attack it looks for a usable march slot, builds a march line from the city to the
 * target cell, and then hides the dialog.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using System.Collections.Generic;
using System;
using UnityEngine;

public class MapDialogMediator : GKContentMediator
{
    public new const string NAME = "MapDialogMediator";

    public MapDialogMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();
        MapDialog.OnAttackHandler += OnAttackHandler;
    }

    void OnAttackHandler(MapCellVO obj)
    {
        List<Worker> marchs = CityProxy.Instance.GetWorkers(WorkerType.MARCH);
        // A march worker is usable when it is open or has finished its job. With none available,
        // nothing happens and the dialog stays open.
        Worker march = marchs.Find(w => w.status == WorkerStatus.OPEN||w.IsFinish);
        if (march != null)
        {
            MarchLineVO marchLineVO = new MarchLineVO();
            MapCoord current = new MapCoord(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
            MapCoord target = new MapCoord(obj.localX, obj.localY);
            // The path must have at least three points, read as start, corner and end.
            List<MapCoord> path = MapVO.FindPath(current, target);
            marchLineVO.startX = path[0].x;
            marchLineVO.startY = path[0].y;
            marchLineVO.cornerX = path[1].x;
            marchLineVO.cornerY = path[1].y;
            marchLineVO.endX = path[2].x;
            marchLineVO.endY = path[2].y;
            marchLineVO.avatar = PlayerProxy.Instance.Avatar;

            GKFrameManager.Instance.Hide("map_dialog");
        }
    }

     
    public override void OnRemove()
    {
        base.OnRemove();
    }

    /// <summary>
    /// The create data must be a MapCellVO, because the view casts it to one and reads its
    /// coordinates.
    /// </summary>
    protected override void OnCreate(object data)
    {
        base.OnCreate(data);
        MapDialog.SetData(data);
    }

    public override System.Collections.Generic.IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        var dictionary = new System.Collections.Generic.Dictionary<string, Action<INotification>>();

        return dictionary;
    }

    public MapDialog MapDialog { get { return ViewComponent as MapDialog; } }

}
