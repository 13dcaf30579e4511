/*
 * Mediator for the gathering info panel. OnCreate builds the window title from the tile and then
 * fills the view through UpdateMapCell. An "update_map_data" notification sends the first updated
 * cell through the same path. UpdateMapCell turns the cell's extra info into a MapGatherVO of
 * troops, load, speed, buff, resources and dragon, and gives it to the view with the stored title.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;
using System.Collections.Generic;
using SELSAVIO.MVC;

/// <summary>
/// 领地资源信息
/// </summary>
public class MapGatherInfoMediator : GKContentMediator
{
    public new const string NAME = "MapGatherInfoMediator";

    /// <summary>
    /// Set once in OnCreate and passed again on every update, so the help header keeps the original
    /// title.
    /// </summary>
    string title;

    public MapGatherInfoMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        MapCellVO vo = data as MapCellVO;
        string monsterName = MonsterProxy.Instance.GetMonsterNameByResourceLevel(vo.obj_type, (int)vo.kind, vo.level);
        // Alliance sites get "alliance name (x,y)". Other sites get the monster name, the level,
        // the type name and the coordinates.
        if (vo.isAllianceResourceSite)
        {
            title = I18n.T("common.alliance") + " " + vo.objTypeName + " (" + vo.localX + "," + vo.localY + ")";
        }
        else
        {
            title = monsterName + " " + I18n.T("common.lv") + vo.level + " " + vo.objTypeName + " (" + vo.localX + "," + vo.localY + ")";
        }
        SetTitle(title);
        UpdateMapCell(vo);
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        Dictionary<string, System.Action<INotification>> dictionary = new Dictionary<string, System.Action<INotification>>
            {
                {"update_map_data",UpdateMapData}
            };

        return dictionary;
    }

    private void UpdateMapData(INotification obj)
    {
        UpdateMapNotication notification = obj as UpdateMapNotication;
        List<MapCellVO> cells = notification.updateList;

        // Only the first cell in the update list is applied.
        MapCellVO mapcell = cells[0];
        UpdateMapCell(mapcell);
    }

    private void UpdateMapCell(MapCellVO mapcell)
    {
        // A cell without extra info or troops leaves the view as it was.
        if (mapcell.extraInfo == null || mapcell.extraInfo.troops == null)
        {
            return;
        }

        GKView.MapGatherVO info = new GKView.MapGatherVO();
        int totalTroops = 0;
        List<TroopVO> troops = new List<TroopVO>();
        // Troop keys are type ids stored as strings. They are parsed to int, and the counts are
        // summed for the total.
        foreach (var item in mapcell.extraInfo.troops)
        {
            int count = item.Value;

            totalTroops += count;
            TroopVO tvo = new TroopVO();
            tvo.type_id = int.Parse(item.Key);

            tvo.count = count;
            troops.Add(tvo);
        }
        // Load is capped at the total capacity.
        info.load = UnityEngine.Mathf.Min(mapcell.extraInfo.load, mapcell.extraInfo.total);
        info.total = mapcell.extraInfo.total;
        info.speed = mapcell.extraInfo.speed_base;
        info.start_time = mapcell.extraInfo.start_time;
        info.end_time = mapcell.extraInfo.end_time;
        // The buff is the bonus above base speed. For example, a speed of 1200 on a base of 1000
        // gives 200.
        info.buff = mapcell.extraInfo.speed - mapcell.extraInfo.speed_base;
        info.totalTroops = totalTroops;
        info.troops = troops;
        info.resSpriteName = mapcell.objTypeSpriteName;

        info.res_amount = mapcell.extraInfo.res_amount;
        info.res_amount_got = mapcell.extraInfo.res_amount_got;
        info.res_amount_total = mapcell.extraInfo.res_total;
        info.dragon_type = mapcell.extraInfo.dragon_type;
        info.dragon_level = mapcell.extraInfo.dragon_level;
        MapGatherInfo.UpdateData(info, title, mapcell.playerId);
    }

    /// <summary>
    /// Runs the given speed through the gathering-speed property and converts the result to int.
    /// </summary>
    private int GetBuff(int speed)
    {
        int baseSpeed = speed;
        return System.Convert.ToInt32(PropertyProxy.Instance.GetProperty(PropertyConstants.RESOURCE_GETHERING_SPEED, baseSpeed));
    }

    public MapGatherInfo MapGatherInfo { get { return ViewComponent as MapGatherInfo; } }

}
