/*
 * Turns incoming data into a MapResideVO for the MapResideInfo view. OnCreate accepts either a
 * MapCellVO, meaning one player's troops on a tile, or an APiThroneTroopInfo, meaning a throne
 * garrison stored as parallel per-player lists. Both paths build a player list, a troop summary
 * keyed by player id and an optional dragon entry. Only the throne path turns on the view's ranked
 * throne mode. The mediator also listens for "update_map_data" and rebuilds from the first updated
 * cell when that cell carries troops.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using GKView;
using UnityEngine;

public class MapResideInfoMediator : GKContentMediator
{
    /// <summary>
    /// The name handed to the base constructor when the mediator is registered.
    /// </summary>
    public new const string NAME = "MapResizeInfoMediator";

    public MapResideInfo MapResizeInfo
    {
        get { return ViewComponent as MapResideInfo; }
    }

    public MapResideInfoMediator(object viewComponent) : base(NAME, viewComponent)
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
        SetTitle(I18n.T("dialogs.reside.title"));

        // Any data that is not a MapCellVO is treated as throne info.
        if (data is MapCellVO)
        {
            UpdateData(data as MapCellVO);
        }
        else
        {
            var throneTroop = data as APiThroneTroopInfo;
            var players = new List<PlayerVO>();
            var troopDic = new Dictionary<int, MapResideVO.MapTroopInfo>();
            var dragonDic = new Dictionary<int, string[]>();
            // player_ids, player_names, player_avatars and troops are read with the same index, so
            // each must have at least as many entries as player_ids.
            for (int i = 0; i < throneTroop.player_ids.Count; i++)
            {
                var player = new PlayerVO();
                player.id = throneTroop.player_ids[i];
                player.name = throneTroop.player_names[i];
                player.avatar = throneTroop.player_avatars[i];
                players.Add(player);

                var total = 0;
                List<TroopVO> troops = new List<TroopVO>();
                // Troop keys are type ids written as strings, and int.Parse throws on a
                // non-numeric key. For example, {"101":5, "102":3} yields two TroopVOs and a total
                // of 8.
                foreach (var key in throneTroop.troops[i].Keys)
                {
                    var count = throneTroop.troops[i][key];
                    total += count;
                    var troop = new TroopVO();
                    troop.type_id = int.Parse(key);
                    troop.count = count;
                    troops.Add(troop);
                }
                // Dictionary.Add throws if the same player id appears twice.
                troopDic.Add(player.id, new MapResideVO.MapTroopInfo(player.id, player.name, total, troops));
            }

            // The single dragon is attached to the first player only. A dragon_type of -1 or lower
            // means there is none.
            if (throneTroop.dragon_type > -1)
            {
                dragonDic.Add(throneTroop.player_ids[0], new [] { throneTroop.dragon_type.ToString(), throneTroop.dragon_level.ToString(), throneTroop.dragon_name});
            }

            var vo = new MapResideVO();
            vo.players = players;
            vo.troopDic = troopDic;
            vo.dragonDic = dragonDic;

            MapResizeInfo.UpdateData(vo, true);
        }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>
        {
            { "update_map_data", UpdateMapMenu },
        };
    }

    private void UpdateMapMenu(INotification obj)
    {
        var noti = obj as UpdateMapNotication;
        var updateList = noti.updateList;
        if (updateList != null)
        {
            // For an empty list, a missing extraInfo or no troops, the view is left as it is.
            if (updateList.Count <= 0)
            {
                return;
            }
            // Only the first updated cell is used.
            var mapcell = updateList[0];
            if (mapcell.extraInfo == null)
            {
                return;
            }
            if (mapcell.extraInfo.troops == null || mapcell.extraInfo.troops.Count == 0)
            {
                return;
            }
            UpdateData(mapcell);
        }
    }

    private void UpdateData(MapCellVO mapcell)
    {
        List<PlayerVO> players = new List<PlayerVO>();
        var troopDic = new Dictionary<int, MapResideVO.MapTroopInfo>();
        var dragonDic = new Dictionary<int, string[]>();
        var player = new PlayerVO();
        player.id = mapcell.playerId;
        player.name = mapcell.playerName;
        // The avatar is the local player's, taken from PlayerProxy, not read from the cell.
        player.avatar = PlayerProxy.Instance.Avatar;
        players.Add(player);
        var total = 0;
        var troops = new List<TroopVO>();
        foreach (var item in mapcell.extraInfo.troops)
        {
            var count = item.Value;
            total += count;
            var troop = new TroopVO();
            troop.type_id = int.Parse(item.Key);
            troop.count = count;
            troops.Add(troop);
        }

        troopDic.Add(player.id, new MapResideVO.MapTroopInfo(player.id, player.name, total, troops));
        if (mapcell.extraInfo != null && mapcell.extraInfo.dragon_type > -1)
        {
            // The name slot is left empty. The view fills in the name from DragonProxy only when
            // this player is the local player.
            dragonDic.Add(player.id, new[] { mapcell.extraInfo.dragon_type.ToString(), mapcell.extraInfo.dragon_level.ToString(), string.Empty });
        }

        var vo = new MapResideVO();
        vo.players = players;
        vo.troopDic = troopDic;
        vo.dragonDic = dragonDic;

        // isThrone defaults to false, so these rows show no rank numbers.
        MapResizeInfo.UpdateData(vo);
    }

}
