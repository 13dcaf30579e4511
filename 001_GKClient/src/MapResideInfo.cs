/*
 * A scrolling list of the players stationed on one map tile, plus a troop panel for whichever
 * player is selected. Awake hooks the list's row and count callbacks. UpdateData builds playerList
 * from a MapResideVO, reloads the list and shows the first player's troops. Clicking a row marks
 * only that player as selected and refreshes the troop panel. In throne mode, rows carry 1-based
 * rank numbers and the player block sits higher.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using UnityEngine;

[Register(typeof(MapResideInfoMediator))]
[ContentID("map_resize_info")]
[RequireComponent(typeof(__RegisterMediator))]
public class MapResideInfo : GKContent
{
    public GKListView loadList;

    public PlayerInfoItem itemTemplate;

    public MapTroopInfoContent troopContent;

    public GameObject players;

    /// <summary>
    /// Holds one entry per player, in the same order as vo.players. It is replaced on every
    /// UpdateData call, and GetTotal reads it, so UpdateData must run before the list reloads.
    /// </summary>
    private List<PlayerInfoItem.PlayerInfoItemVO> playerList;

    private GKView.MapResideVO vo;

    private bool isThrone = false;

    public void Awake()
    {
        loadList.itemForRowAtIndexPath = GetItem;
        loadList.numOfRows = GetTotal;
    }

    private IListItem GetItem(GKListView listView, int index)
    {
        var item =
            listView.DequeueReusableItem(PlayerInfoItem.TypeName)
                as PlayerInfoItem;
        // A null from the dequeue means no recycled row was available. The click handler is
        // subscribed only when a row is created, so a reused row never gets a second subscription.
        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as PlayerInfoItem;
            item.ClickItemHandler += ClickItemHandler;
        }
        // Throne mode passes a rank of index + 1, so the first row shows 1. Otherwise it passes
        // -1.
        item.SetData(playerList[index], isThrone ? (index + 1) : -1);

        return item;
    }

    void ClickItemHandler(int playerId)
    {
        foreach (var t in playerList)
        {
            // This clears the flag on every other entry, so at most one row is selected.
            t.isSelect = t.playerId == playerId;
        }
        loadList.ReloadData();

        UpdateTroopInfo(playerId);
    }

    private int GetTotal(GKListView listView)
    {
        return playerList.Count;
    }

    public void UpdateData(GKView.MapResideVO vo, bool isThrone = false)
    {
        this.vo = vo;
        this.isThrone = isThrone;
        // Every entry starts unselected, and any earlier selection is discarded.
        playerList = new List<PlayerInfoItem.PlayerInfoItemVO>();
        foreach (var playerVo in vo.players)
        {
            var icoPath = PlayerProxy.Instance.getIcoPath(playerVo.avatar);
            playerList.Add(new PlayerInfoItem.PlayerInfoItemVO(playerVo.id, playerVo.name, icoPath, false));
        }
        loadList.ReloadData();
        // With zero players the troop panel keeps whatever it showed before.
        if (vo.players.Count > 0)
        {
            UpdateTroopInfo(vo.players[0].id);
        }
        // The y offset is -20 in throne mode and -38 otherwise.
        players.transform.localPosition = new Vector3(32, isThrone ? -20 : -38, 0);
    }

    private void UpdateTroopInfo(int playerId)
    {
        var troopInfo = vo.GetTroopInfoByPlayerId(playerId);
        var birthPoint = I18n.T("common.lord") + ": " + troopInfo.loadname;
        var troopCount = I18n.T("common.totaltroops") + ": " + ExtraMethods.FormatWithComma(troopInfo.totalTroops);

        var dragons = vo.GetDragonByPlayerId(playerId);
        // These defaults are passed on when the player has no dragon entry: type -1, level 0, no
        // name.
        var dragonType = -1;
        var dragonLevel = 0;
        string dragonName = null;
        if (dragons != null)
        {
            // The dragon array holds the type at [0], the level at [1] and a name at [2], all as
            // strings, as built by the mediator.
            dragonType = Convert.ToInt32(dragons[0]);
            dragonLevel = Convert.ToInt32(dragons[1]);
            // For the local player, the name comes from DragonProxy by type. For anyone else, the
            // stored name at [2] is used.
            if (PlayerProxy.Instance.playerId == playerId)
            {
                var dragonVO = DragonProxy.Instance.getDragonVOByType(dragonType);
                dragonName = dragonVO.name;
            }
            else
            {
                dragonName = dragons[2];
            }
        }

        troopContent.setData(troopInfo.troops, birthPoint, troopCount, dragonType, dragonLevel, dragonName);
    }
}
