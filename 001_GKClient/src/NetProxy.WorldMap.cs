/*
 * Wraps game-server requests for equipment, materials, gems, map tiles, marches, city relocation,
 * throne data and other players' profiles. Each method packs its parameters into a string-keyed
 * args dictionary, often shows a network indicator, and sends through GKNet to NetAPI.GAME_SERVER
 * or to a guest address. The reply delegate writes the returned fields into the singleton proxies
 * (PlayerProxy, EquipProxy, ItemProxy, CityProxy, MapProxy, ThroneBattleProxy), then runs the
 * caller's callback or raises a notification. GKGameVO.kid and GKGameVO.CurrentKid pick which
 * kingdom a reply is stored under. In most methods the callback runs only after the proxies are
 * updated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.Net;
using static SELSAVIO.Net.ServerPacket;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using GKServer;

public partial class NetProxy : SELSAVIO.MVC.Proxy
{

    #region 装备分解
    /// <summary>
    /// Sends only the equipment id. There is no callback, so callers see the result only through
    /// the equipment and reward state this reply updates.
    /// </summary>
    public void OnEquipmentDecompose(long EquipmentID, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["e_id"] = EquipmentID;
        // The indicator is keyed by the same API constant as the request and is shown before
        // sending, so it covers the whole round trip; vo may be null by default.
        NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.EQUIPMENT_DECOMPOSE, vo);
        GKNet.Instance.Send<GKServer.ApiEquipmentDecomposeVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.EQUIPMENT_DECOMPOSE, args,
            delegate(GKServer.ApiEquipmentDecomposeVO receive)
            {
                // Only a non-null equip_info replaces the stored equipment record, so a reply
                // without it leaves the local record as it was.
                if (receive.equip_info != null)
                {
                    EquipProxy.Instance.ChangePlayerEquip(receive.equip_info);
                }

                // Rewards are handed to the break-obtain view before SeedRewards stores them, and
                // the level-up sound plays only when rewards came back.
                if (receive.rewards != null)
                {
                    SoundManager.Instance.PlaySound("building_levelup");
                    GameRewardsProxy.Instance.NotifyBreakObtainView(receive.rewards);
                    GameRewardsProxy.Instance.SeedRewards(receive.rewards);
                }

            }
        , null, false);
    }
    #endregion

    #region 装备穿戴
    /// <summary>
    /// Checks the required level on the client first, may ask for confirmation on special pieces,
    /// and then sends the equip request through the doSend closure.
    /// </summary>
    public void OnEquipItem(long EquipmentID, NetIndicatorVO vo = null, Action callback = null)
    {
        EquipVO vEquipVO = EquipProxy.Instance.getPlayerEquipVO(EquipmentID);
        if (vEquipVO != null) 
        {
            // The level requirement is read from the piece's static equipment data, not from the
            // reply.
            EquipClassGDS equip_data = vEquipVO.equipmentGDS;
            int currentPlayerLevel = PlayerProxy.Instance.Level; 
            // Example: EQUIP_LV 30 and player level 25 gives 30 > 25, so the alert is shown and no
            // request is sent. Equal levels pass the check.
            if (equip_data.EQUIP_LV > currentPlayerLevel)
            {
                GKAlert.Show(I18n.T("alert.notice.equipment.not_reach_level"), string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty);
                return;
            }
        }

        // The request is wrapped in a closure so it can run immediately or later from the confirm
        // delegate of the warning alert. It captures EquipmentID, vo and callback.
        System.Action doSend = delegate()
        {

            Dictionary<string, object> args = new Dictionary<string, object>();
            args["e_id"] = EquipmentID;

            NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.EQUIP_ITEM, vo);

            GKNet.Instance.Send<GKServer.ApiEquipmentEquipVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.EQUIP_ITEM, args,
            delegate(GKServer.ApiEquipmentEquipVO receive)
            {
                // The equipped list is seeded without a null check, unlike the fields below it.
                EquipProxy.Instance.SeedEquipmentEquip(receive.equip_on_list);
                if (receive.equip_info != null)
                {
                   EquipProxy.Instance.ChangePlayerEquip(receive.equip_info);
                }
                // A changed player config from the server is applied before the callback runs, so
                // the callback sees the updated config.
                if (receive.player_config != null)
                {
                    PlayerProxy.Instance.SeedConfig(receive.player_config);
                }

                if (callback != null)
                {
                    callback();
                }
            }
            , null, false);
        };

        // When the lookup above returned null, the level check is skipped and the request is sent
        // as for a normal piece.
        if (vEquipVO != null && vEquipVO.isSpecialEquip)
        {
            // A special piece with JobID 0 needs the player to confirm a warning first. doSend
            // runs only inside the confirm delegate, so without confirmation nothing is sent.
            if(vEquipVO.JobID == 0)
            {
                GKAlert.Show(I18n.T("redconfirm.warning.equip.special"),
            			I18n.T("common.warning"),
            			GKClient.ALERT_LEVEL.WARNING,
            			6, I18n.T("common.confirm"),
            			delegate()
            			{
            				doSend();
        		    }, null, I18n.T("common.cancel"));
            }
            else
            {
                // A special piece with a non-zero JobID is sent without the warning.
                doSend();
            }
            
        }
        else
        {
            doSend();
        }
       
    }
    #endregion

    #region 装备卸下
    /// <summary>
    /// Sends both the equipment id and its slot position. The reply refreshes the equipped list and
    /// config but not the equipment record, unlike OnEquipItem.
    /// </summary>
    public void OnUnEquipItem(long e_id, int e_pos, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["e_id"] = e_id;
        args["e_pos"] = e_pos;

        NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.UNEQUIP_ITEM, vo);

        GKNet.Instance.Send<GKServer.ApiEquipmentUnequipVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.UNEQUIP_ITEM, args,
            delegate(GKServer.ApiEquipmentUnequipVO receive)
            {
                EquipProxy.Instance.SeedEquipmentEquip(receive.equip_on_list);
                if (receive.player_config != null)
                {
                    PlayerProxy.Instance.SeedConfig(receive.player_config);
                }

            }
        , null, false);
    }
    #endregion

    #region 材料合成
    /// <summary>
    /// When isAll is false the m_all key is left out entirely rather than sent as 0.
    /// </summary>
    public void OnMaterialCombine(int ItemID, NetIndicatorVO indicator, bool isAll = false)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["m_id"] = ItemID;
        if (isAll) {
            args["m_all"] = 1;
        }

        // The indicator is shown before the send and is keyed by MATERIAL_COMBINE.
        NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.MATERIAL_COMBINE, indicator);
        GKNet.Instance.Send<GKServer.MaterialCombineVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.MATERIAL_COMBINE, args,
            delegate(GKServer.MaterialCombineVO receive)
            {
                List<ItemVO> new_list = new List<ItemVO>();

                // ItemsDValue is called before ChangePlayerItems applies the reply, so it runs
                // against the item state from before this reply. Swapping the two calls would
                // change what it sees.
                new_list = ItemProxy.Instance.ItemsDValue(receive.inventory, true);//NOTI

                ItemProxy.Instance.ChangePlayerItems(receive.inventory);

                // The tag string lets listeners tell a combine update from the decompose update,
                // which carries the same kind of list.
                SendNotification(new ItemNotication(new_list, "material_combine_update"));
            }
        , null, false);
    }
    #endregion

    #region 材料分解
    /// <summary>
    /// Mirrors OnMaterialCombine and reuses the MaterialCombineVO reply type. Only the API constant
    /// and the notification tag differ.
    /// </summary>
    public void OnMaterialDecompose(int ItemID, NetIndicatorVO indicator, bool isAll = false)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["m_id"] = ItemID;
        if (isAll)
        {
            // As with combine, m_all is added only for the all-at-once case.
            args["m_all"] = 1;
        }

        NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.MATERIAL_DECOMPOSE, indicator);
        GKNet.Instance.Send<GKServer.MaterialCombineVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.MATERIAL_DECOMPOSE, args,
            delegate(GKServer.MaterialCombineVO receive)
            {
                List<ItemVO> new_list = new List<ItemVO>();

                new_list = ItemProxy.Instance.ItemsDValue(receive.inventory, true);//NOTI

                ItemProxy.Instance.ChangePlayerItems(receive.inventory);

                SendNotification(new ItemNotication(new_list, "material_decompose_update"));
            }
        , null, false);
    }
    #endregion

    #region 解锁装备栏
    /// <summary>
    /// Pays for the slot with an item id, an item count and a gold amount, all sent as given. No
    /// indicator is shown for this request.
    /// </summary>
    public void OnUnLockEquipmentSlot(int ItemID, int ItemCount, int price, Action callback = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["item_id"] = ItemID;
        args["item_count"] = ItemCount;
        args["gold"] = price;

        GKNet.Instance.Send<GKServer.ApiUnlockBoxVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.UNLOCK_EQUIPMENT_SLOT, args,
            delegate(GKServer.ApiUnlockBoxVO receive)
            {
                // The callback runs before config, resources and inventory are seeded, so a
                // callback that reads those proxies sees the values from before this reply.
                if (callback != null)
                {
                    callback();
                }

                if (receive.player_config != null)
                {
                    PlayerProxy.Instance.SeedConfig(receive.player_config);//CONFIG
                }

                if (receive.player_resource != null)
                {
                    PlayerProxy.Instance.SeedResource(receive.player_resource);//RESOURCES
                }

                // The inventory is passed on without the null check used for the other fields.
                ItemProxy.Instance.ChangePlayerItems(receive.inventory);

                // Listeners get only the tag and no data, so they must read the updated proxies
                // themselves.
                SendNotification(new StorageBoxNotification("update_equipment_slot"));
            }
        , null, false);
    }
    #endregion

    #region 装备孔位解锁
    /// <summary>
    /// Opens a socket on a piece of equipment at hole_pos and pays with an item type or gold. Each
    /// returned field is applied only if present, and the callback runs last.
    /// </summary>
    public void OnEquipOpenHole(long equip_id,int hole_pos,int item_type,int price,Action callback = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["equip_id"] = equip_id;
        args["hole_pos"] = hole_pos;
        args["item_type"] = item_type;
        args["gold"] = price;

        GKNet.Instance.Send<GKServer.ApiEquipOpenHole>(NetAPI.GAME_SERVER, NetAPI.SendAPI.PLAYER_EQUIP_OPEN_HOLE, args,
            delegate(GKServer.ApiEquipOpenHole receive)
            {
                if (receive.player_config != null) {
                    PlayerProxy.Instance.SeedConfig(receive.player_config);
                }

                if (receive.equip_info != null)
                {
                    EquipProxy.Instance.ChangePlayerEquip(receive.equip_info);
                }

                if (receive.inventory != null)
                {
                    ItemProxy.Instance.ChangePlayerItems(receive.inventory);
                }

                if (receive.player_resource != null)
                {
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                }

                if (callback != null) {
                    callback();
                }
            }
        , null, false);
    }
    #endregion

    #region 宝石合成
    /// <summary>
    /// Combines gem_count gems of use_gem_type and pays with item_type or gold. The indicator is
    /// optional here, and Send1 takes the caller's error action instead of the null, false pair
    /// used by Send.
    /// </summary>
    public void OnGemCombine(int use_gem_type, int gem_count, int item_type, int price, NetIndicatorVO indicator, Action callback = null, Action error = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["use_gem_type"] = use_gem_type;
        args["gem_count"] = gem_count;
        args["item_type"] = item_type;
        args["gold"] = price;

        // A null indicator skips ShowIndicator entirely instead of passing null to it.
        if (indicator != null)
        {
            NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.PLAYER_EQUIP_GEM_COMPOSE, indicator);   
        }

        GKNet.Instance.Send1<GKServer.ApiGemCombine>(NetAPI.GAME_SERVER, NetAPI.SendAPI.PLAYER_EQUIP_GEM_COMPOSE, args,
            delegate(GKServer.ApiGemCombine receive)
            {
                if (receive.player_config != null) {
                    PlayerProxy.Instance.SeedConfig(receive.player_config);//CONFIG
                }

                if (receive.inventory != null) {
                    ItemProxy.Instance.ChangePlayerItems(receive.inventory);//ITEM
                }

                if (receive.player_resource != null) {
                    PlayerProxy.Instance.SeedResource(receive.player_resource);//RESOURCE
                }

                // The callback runs after the proxies are updated but before the
                // gem_combine_update notification is sent.
                if (callback != null) {
                    callback();
                }

                // The notification is sent even when inventory was null, and it carries that same
                // inventory value with a 0 third argument.
                SendNotification(new ItemNotication("gem_combine_update", receive.inventory, 0));
            }
        , error, null);
    }
    #endregion

    #region 宝石拆卸
    /// <summary>
    /// Removes the gem from hole_pos, with the same args shape and the same null-guarded handling
    /// as OnEquipOpenHole.
    /// </summary>
    public void OnGemUnInlay(long equip_id,int hole_pos,int item_type,int price,Action callback = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["equip_id"] = equip_id;
        args["hole_pos"] = hole_pos;
        args["item_type"] = item_type;
        args["gold"] = price;

        GKNet.Instance.Send<GKServer.ApiGemUnInlay>(NetAPI.GAME_SERVER, NetAPI.SendAPI.PLAYER_EQUIP_GEM_UN_INLAY, args,
            delegate(GKServer.ApiGemUnInlay receive)
            {
                if (receive.player_config != null) {
                    PlayerProxy.Instance.SeedConfig(receive.player_config);
                }
                if (receive.equip_info != null) {
                    EquipProxy.Instance.ChangePlayerEquip(receive.equip_info);
                }
                if (receive.inventory != null) {
                    ItemProxy.Instance.ChangePlayerItems(receive.inventory);
                }
                if (receive.player_resource != null) {
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                }

                if (callback != null) {
                    callback();
                }
            }
        , null, false);
    }
    #endregion

    #region 宝石镶嵌
    /// <summary>
    /// Places a gem of gem_type into hole_pos. It pays nothing, so no gold or item cost is sent,
    /// and it uses Send1 so the caller's error action is forwarded.
    /// </summary>
    public void OnGemInlay(long equip_id,int hole_pos,int gem_type, Action callback = null, Action error = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["equip_id"] = equip_id;
        args["hole_pos"] = hole_pos;
        args["gem_type"] = gem_type;

        GKNet.Instance.Send1<GKServer.ApiGemInlay>(NetAPI.GAME_SERVER, NetAPI.SendAPI.PLAYER_EQUIP_GEM_INLAY, args,
            delegate (GKServer.ApiGemInlay receive)
            {
                if (receive.player_config != null) {
                    PlayerProxy.Instance.SeedConfig(receive.player_config);
                }

                if (receive.equip_info != null) {
                    EquipProxy.Instance.ChangePlayerEquip(receive.equip_info);
                }

                // The changed items come back in the item field here, not inventory as in the
                // other gem calls.
                if (receive.item != null) {
                    ItemProxy.Instance.ChangePlayerItems(receive.item);
                }

                if (callback != null) {
                    callback();
                }
            }
        , error, null);
    }
    #endregion

    #region 获取国家列表
    /// <summary>
    /// Sends an empty args dictionary and passes the whole reply to SeedServers.
    /// </summary>
    public void OnGetKingdomList()
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        GKNet.Instance.Send<GKServer.ReceiveKingDomVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_SERVER_LIST, args,
            delegate(GKServer.ReceiveKingDomVO receive)
            {
                ServerProxy.Instance.SeedServers(receive);
            }
        , null, false);
    }
    #endregion
    
    #region 获取其他国家state
    /// <summary>
    /// callback is invoked without a null check, so callers must supply one.
    /// </summary>
    public void OnGetKingdomState(int world,Action<bool> callback)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["world_id"] = world;
        GKNet.Instance.Send<GKServer.ApiKingdomState>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_SCENE_WORLD_STATE, args,
            delegate(GKServer.ApiKingdomState receive)
            {
                // Only state 2 gives true. Example: state 2 gives true, while 0, 1 or 3 give
                // false.
                callback(receive.state == 2 ? true : false);//2开启
            }
        , null, false);
    }
    #endregion
    
    #region 获取其他国家地块
    /// <summary>
    /// Loads tiles of another kingdom from the server at Address. isThread picks between calling
    /// MapProxy directly and queuing MessageData entries through AddMessage.
    /// </summary>
    public void OnGetOtherKingDomMapData(string Address,List<int[]> cells, bool isThread)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["cells"] = cells;

        // In direct mode the load-start call happens right away. In queued mode it is wrapped with
        // a null payload, so it is handled in order with the data message queued later.
        if (!isThread)
        {
            MapProxy.Instance.SendLoadMapStart();
        }
        else
        {
            Action messageData = MapProxy.Instance.SendLoadMapStart;
            MapProxy.MessageData msg = new MapProxy.MessageData(messageData, null);
            MapProxy.Instance.AddMessage(msg);
        }

        // GuestSend targets the given Address instead of NetAPI.GAME_SERVER and is called without
        // the trailing false argument.
        GKNet.Instance.GuestSend<GKServer.ReceiveMapVO>(Address, NetAPI.SendAPI.GET_OTHER_MAP_DATA, args,
            delegate(GKServer.ReceiveMapVO receive)
            {
                if (!isThread)
                {
                    // Tiles are stored under CurrentKid, the kingdom being viewed, whereas
                    // OnGetMapData uses kid.
                    MapProxy.Instance.SeedMap(receive.scene_objs, GKGameVO.CurrentKid);
                    MapProxy.Instance.SendLoadMapEnd();
                }
                else
                {
                    // In queued mode this handler calls neither SeedMap nor SendLoadMapEnd; it
                    // only queues ReceiveOtherMapData with the scene objects.
                    Action<List<GKServer.ApiSceneObj>> receiveMapData = MapProxy.Instance.ReceiveOtherMapData;
                    MapProxy.MessageData msg = new MapProxy.MessageData(receiveMapData, receive.scene_objs);
                    MapProxy.Instance.AddMessage(msg);
                }
            }
        , null);
    }
    #endregion

    #region 获取地块
    /// <summary>
    /// Same start, receive and queue flow as OnGetOtherKingDomMapData, but it uses the GETMAP
    /// request on the game server.
    /// </summary>
    public void OnGetMapData(List<int[]> cells, bool isThread)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["cells"] = cells;

        if (!isThread)
        {
            MapProxy.Instance.SendLoadMapStart();
        }
        else
        {
            Action messageData = MapProxy.Instance.SendLoadMapStart;
			MapProxy.MessageData msg = new MapProxy.MessageData(messageData, null);
			MapProxy.Instance.AddMessage(msg);
        }

        GKNet.Instance.Send<GKServer.ReceiveMapVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GETMAP, args,
            delegate(GKServer.ReceiveMapVO receive)
            {
                if (!isThread)
                {
                    // Home-map tiles are stored under GKGameVO.kid.
                    MapProxy.Instance.SeedMap(receive.scene_objs, GKGameVO.kid);
                    MapProxy.Instance.SendLoadMapEnd();
                }
                else
                {
                    // The queued handler here is ReceiveMapData, not ReceiveOtherMapData.
                    Action<List<GKServer.ApiSceneObj>> receiveMapData = MapProxy.Instance.ReceiveMapData;
                    MapProxy.MessageData msg = new MapProxy.MessageData(receiveMapData, receive.scene_objs);
                    MapProxy.Instance.AddMessage(msg);
                }
            }
        , null, false);
    }
    #endregion
    #region 创建行军任务
    /// <summary>
    /// The route is sent as three points: start, corner and end. dragon_type and dragon_level are
    /// never sent; they are used only to patch the returned job below.
    /// </summary>
    public void OnCreateMarch(Worker worker, MarchSubType subType, MarchLineVO line, MapCellVO cell, Dictionary<int, int> troops, Action<long> callback, int do_break_peaceshield = 0, int loop = 0, Dictionary<int, long> resources = null, int rallyTime = 0, long targetJobId = 0, int towerID = 0, long dragon_id = 0,int dragon_type = -1,int dragon_level = 0)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        // Dictionary.Add throws on a repeated key, so each key must be added only once.
        args.Add("jw_id", worker.id);
        args.Add("march_type", (int)subType);
        args.Add("start_x", line.startX);
        args.Add("start_y", line.startY);
        args.Add("corner_x", line.cornerX);
        args.Add("corner_y", line.cornerY);
        args.Add("end_x", line.endX);
        args.Add("end_y", line.endY);

        args.Add("troops", troops);
        // resources defaults to null and is added as null when the march carries none.
        args.Add("resources", resources);
        args.Add("kind", (int)cell.kind);
        args.Add("target_objtype", cell.obj_type);
        args.Add("target_objid", cell.obj_id);
        args.Add("is_loop", loop);
        args.Add("do_break_peaceshield", do_break_peaceshield);
        args.Add("rally_time", rallyTime);
        args.Add("target_job_id", targetJobId);
        args.Add("tower_id", towerID);
        args.Add("dragon_id", dragon_id);

        GKNet.Instance.Send<GKServer.ReceiveMarchJob>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CREATE_MARCH, args,
            delegate(GKServer.ReceiveMarchJob receive)
            {
                // Resources and config are seeded without null checks, unlike the equipment
                // handlers.
                PlayerProxy.Instance.SeedResource(receive.player_resource);
                PlayerProxy.Instance.SeedConfig(receive.player_config);
                // When the server's job has dragon_type -1 and the caller passed one of 0 or more,
                // the caller's type and level are written into the job content before it is
                // seeded. Example: caller 2 and level 5 with server -1 gives content 2 and 5. The
                // (int) unboxing needs the stored value to be a boxed int.
                if (receive.job.content != null && receive.job.content.ContainsKey("dragon_type") && (int)receive.job.content["dragon_type"] == -1 && dragon_type > -1)
                {
                    receive.job.content["dragon_type"] = dragon_type;
                    receive.job.content["dragon_level"] = dragon_level;
                }
                // The worker job is seeded before the troops and before any notification, so
                // listeners see the new march.
                CityProxy.Instance.SeedWorker(receive.job, false);
                CityProxy.Instance.SeedTroops(receive.troops);
                // The notification is chosen from the reply's sub_type, not from the subType
                // argument.
                if (receive.job.sub_type == (int)MarchSubType.RESOURCEHELP)
                {
                    SendNotification(new MarketNotification("RESOURCE_HELP_NOTICE", cell.playerName));
                }else if(receive.job.sub_type == (int)MarchSubType.BUILD_FOG_TOWER)
                {
                    SendNotification(new DefaultNotication("build_tower_successed"));
                }else if(receive.job.sub_type == (int)MarchSubType.REBEL_RALLY || receive.job.sub_type == (int)MarchSubType.BEAST_RALLY ||
                         receive.job.sub_type == (int)MarchSubType.RESOURCE_RALLY || receive.job.sub_type == (int)MarchSubType.KING_RALLY)
                {
                    SendNotification(new RallyStatusNotication("update_rally_march"));
                }

                // The callback gets the id of the newly created job.
                if (callback != null)
                {
                    callback(receive.job.id);
                }
            }
        , null, false);
    }
    #endregion
    #region 召回
    /// <summary>
    /// A null worker returns without sending or running the callback. When HasEnoughGold is false,
    /// nothing is sent and the callback never runs.
    /// </summary>
    public void OnMarchCallBack(Worker worker,int itemID = 0, int itemCount = 0, int gold=0,Action callback = null)
    {
        if (worker == null)
        {
            return;
        }
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("jw_id", worker.id);
        args.Add("item_id", itemID);
        args.Add("item_count", itemCount);
        args.Add("gold", gold);

        if (PlayerProxy.Instance.HasEnoughGold(gold, true))
        {
            GKNet.Instance.Send<GKServer.ReceiveMarchRecallByItems>(NetAPI.GAME_SERVER, NetAPI.SendAPI.MARCH_CALL_BACK, args,

            delegate (GKServer.ReceiveMarchRecallByItems receive)
            {
                // A job whose player_id is non-zero and not the local player's is treated as a
                // reinforcement, so only the embassy is notified. player_id 0 or the player's own
                // id updates the worker, resources and items.
                if (PlayerProxy.Instance.playerId != receive.job.player_id && receive.job.player_id != 0)
                {
                    SendNotification(new EmbassyNotification("RECALL_PLAYER_REINFORCE", receive.job.id));
                }
                else
                {
                    CityProxy.Instance.SeedWorker(receive.job, false);
                    if (receive.player_resource != null)
                    {
                        PlayerProxy.Instance.SeedResource(receive.player_resource);
                    }
                    if (receive.item != null)
                    {
                        ItemProxy.Instance.ChangePlayerItems(receive.item);
                    }
                }
                // The callback runs in both branches.
                if (callback != null)
                {
                    callback();
                }
            }
            , null, false);
        }
    }
    #endregion
    #region 随机迁城
    /// <summary>
    /// Same gold gate as the recall, and it sends no target coordinates. The city is seeded with
    /// false, while OnRelocateCity passes true.
    /// </summary>
    public void OnRandomRelocateCity(long cityid, int itemID, int item_count, int gold,Action callback = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["city_id"] = cityid;
        args["item_id"] = itemID;
        args["item_count"] = item_count;
        args["gold"] = gold;

        if (PlayerProxy.Instance.HasEnoughGold(gold, true))
        {
            GKNet.Instance.Send<GKServer.ReceiveRelocateCityVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.RELOCATE_CITY_RANDOM, args,

            delegate (GKServer.ReceiveRelocateCityVO receive)
            {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
                CityProxy.Instance.Seed(receive.city, false);
                if (receive.item != null)
                {
                    ItemProxy.Instance.ChangePlayerItems(receive.item);
                }

                // The callback runs after the resources, city and items are seeded, but before the
                // relocation notification and the fog point update.
                if (callback != null)
                {
                    callback();
                }

                SendNotification(new RelocateCityNotication(true));
                MapFogProxy.Instance.UpdateCityPoint();
            }
                 , null, false);
        }
    }
    #endregion

    #region 普通迁城
    /// <summary>
    /// worldid 0, the default, means a move within the current kingdom. The screen indicator is
    /// shown only once the gold check passes.
    /// </summary>
    public void OnRelocateCity(long cityid, int toX, int toY , int itemID, int item_count, int gold,Action callback = null ,int worldid = 0)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["city_id"] = cityid;
        args["to_x"] = toX;
        args["to_y"] = toY;
        args["item_id"] = itemID;
        args["item_count"] = item_count; 
        args["gold"] = gold;
        args["to_world"] = worldid;

        if (PlayerProxy.Instance.HasEnoughGold(gold,true))
        {  
            SocketProxy.Instance.ShowScreenIndicator(true);
            GKNet.Instance.Send<GKServer.ReceiveRelocateCityVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.RELOCATE_CITY, args,

            delegate (GKServer.ReceiveRelocateCityVO receive)
            {
                // The screen indicator is hidden as soon as the reply arrives, before any further
                // state changes.
                SocketProxy.Instance.HideScreenIndicator(true);
                // Example: kid 12 and worldid 15 switch kingdoms. worldid 0 or 12 skips this
                // block. Both kid and CurrentKid are set before START_GAME is sent, whatever its
                // result.
                if (worldid > 0 && worldid != GKGameVO.kid)
                {
                    GKGameVO.kid = GKGameVO.CurrentKid = worldid;
                    var moveServerAddress = ServerProxy.Instance.GetAddressByKid(worldid);
                    // The regular socket is switched to the new kingdom's address before
                    // START_GAME is sent to it.
                    GKWebSocketManager.Instance.SwitchRegularSocket(moveServerAddress);
                    GKNet.Instance.Send<GKServer.ReceiveStartGameVO>(moveServerAddress, NetAPI.SendAPI.START_GAME, AccountProxy.StartGameArgs(),

                        delegate (GKServer.ReceiveStartGameVO result)
                        {
                            // Only succ 1 makes the new address NetAPI.GAME_SERVER, closes the
                            // other sockets, refreshes broadcasts, the cross-server list, the chat
                            // cache and the message store, and centres the map on the city.
                            if (result.succ == 1)
                            {
                                NetAPI.GAME_SERVER = moveServerAddress;
                                GKWebSocketManager.Instance.CloseOthers(moveServerAddress);
                                Instance.ReceiveServerBroadCast(moveServerAddress);
                                Instance.GetCrossServerList(false);
                                Instance.OnAssignChatCache(-1);
                                MessageProxy.Instance.ChangeDB();
                                MapProxy.Instance.GoToMap(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
                            }
                        }
                        , null, false);
                }

                // This seeding runs as part of the outer reply and does not depend on the
                // START_GAME result.
                PlayerProxy.Instance.SeedResource(receive.player_resource);
                CityProxy.Instance.Seed(receive.city, true);
                if (receive.item != null)
                {
                    ItemProxy.Instance.ChangePlayerItems(receive.item);
                }

                if (callback != null)
                {
                    callback();
                }

                MapFogProxy.Instance.UpdateCityPoint();
            }
                 , null, false);
        }
    }
    #endregion

    #region 获取地块具体信息
    /// <summary>
    /// Stores the extra tile data before running the optional callback.
    /// </summary>
    public void OnGetSceneTileInfo(int x, int y,Action callBack)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["x"] = x;
        args["y"] = y;
        GKNet.Instance.Send<GKServer.ServerResponseTileInfo>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GETSCENE_INFO, args,

        delegate (GKServer.ServerResponseTileInfo receive)
        {
            MapProxy.Instance.SeedSceneExtraInfo(receive);

            if (callBack != null) {
                callBack();
            }
        }
            , null, false);
    }
    #endregion

    #region 获取都城阻击军队信息
    /// <summary>
    /// Only troops_info is passed to the callback; the rest of the reply is dropped. A null
    /// callback makes the request have no effect on the client.
    /// </summary>
    public void OnGetThroneTroopInfo(long objId,int objType,Action<GKServer.APiThroneTroopInfo> callBack)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["obj_id"] = objId;
        args["obj_type"] = objType;
        GKNet.Instance.Send<GKServer.ReceiveThroneTroopInfo>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_THRONE_TROOP_INFO, args,

        delegate (GKServer.ReceiveThroneTroopInfo receive)
        {
            if (callBack != null)
            {
                callBack(receive.troops_info);
            }
        }
            , null, false);
    }
    #endregion

    #region 获取其他玩家信息
    /// <summary>
    /// Chains up to two requests. It fetches the profile first and fetches equipment only when the
    /// profile lists equipped items, then opens the player view and runs the callback after the
    /// view is shown.
    /// </summary>
    public void OnGetOtherPlayerInfo(int playerID,Action callBack = null)
    {
        OnGetOtherPlayerInfo(playerID, delegate (GKServer.ServerResponseOtherPlayerInfo vo) 
        {
            GKServer.ApiPlayerInfoVO otherPlayerInfo =  PlayerProxy.Instance.getOtherPlayerInfo(vo);

            //装备
            if (vo.equip_player_list != null && vo.equip_player_list.Count > 0)
            {
                OnGetOtherPlayerEquipInfo(playerID, delegate (OtherPlayerEquipInfo equipinfo) 
                    {
                        PlayerProxy.Instance.setOtherPlayerEquipInfo(otherPlayerInfo, equipinfo);

                        GKFrameManager.Instance.Show("playerinfoview_dialog", "player_info_view", otherPlayerInfo, "popbigwindow");
                        
                        if (callBack != null)
                        {
                            callBack();
                        }
                    });
            }
            else
            {
                // With no equipped items the equip_list is cleared explicitly, so the view does
                // not show stale equipment.
                otherPlayerInfo.equip_list = null;
                GKFrameManager.Instance.Show("playerinfoview_dialog", "player_info_view", otherPlayerInfo, "popbigwindow");
                if (callBack != null)
                {
                    callBack();
                }
            }
        });
    }

    /// <summary>
    /// Raw profile request. Both the success and error handlers are forwarded only when they are
    /// non-null.
    /// </summary>
    public void OnGetOtherPlayerInfo(int playerID,System.Action<GKServer.ServerResponseOtherPlayerInfo> callBack, System.Action<Error> errorCallback = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("player_id", playerID);
        GKNet.Instance.Send<GKServer.ServerResponseOtherPlayerInfo>(NetAPI.GAME_SERVER, NetAPI.SendAPI.OTHER_PLAYER_INFO, args,

        delegate (GKServer.ServerResponseOtherPlayerInfo receive)
        {
            if (callBack != null)
            {
                callBack(receive);
            }
        }
        , (Error error) => {
            if (errorCallback != null) {
                errorCallback(error);
            }
        }, false);
    }
    #endregion

    #region 获取其他玩家装备信息
    /// <summary>
    /// The whole reply is handed to the callback without being stored in any proxy.
    /// </summary>
    public void OnGetOtherPlayerEquipInfo(int playerID, System.Action<GKServer.OtherPlayerEquipInfo> callBack)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("player_id", playerID);
        GKNet.Instance.Send<GKServer.OtherPlayerEquipInfo>(NetAPI.GAME_SERVER, NetAPI.SendAPI.OTHER_PLAYER_EQUIP_INFO, args,

        delegate (GKServer.OtherPlayerEquipInfo receive)
        {
            if (callBack != null)
            {
                callBack(receive);
            }
        }
            , null, false);
    }
    #endregion

    #region 获取都城信息
    /// <summary>
    /// Guard towers are stored under CurrentKid, the kingdom being viewed.
    /// </summary>
    public void OnGetThroneTowers()
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        GKNet.Instance.Send<GKServer.ReceiveThroneTowerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_THRONE_TOWER, args,

        delegate (GKServer.ReceiveThroneTowerVO receive)
        {
            ThroneBattleProxy.Instance.SeedThroneTower(receive.guard_towers, GKGameVO.CurrentKid);
        }
            , null, false);
    }
    #endregion

    #region 锁定战官
    /// <summary>
    /// Uses the same GETSCENE_INFO request as OnGetSceneTileInfo, but the reply goes to
    /// SeedHeroAttackStreakInfo and there is no callback.
    /// </summary>
    public void OnGetHeroAttackStreakInfo(int x,int y)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["x"] = x;
        args["y"] = y;
        GKNet.Instance.Send<GKServer.ServerResponseTileInfo>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GETSCENE_INFO, args,

        delegate (GKServer.ServerResponseTileInfo receive)
        {
            MapProxy.Instance.SeedHeroAttackStreakInfo(receive);
        }
            , null, false);
    }
    #endregion

    #region 获取都城详情
    public void OnGetThroneDetails(Action callBack)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        // When the viewed kingdom differs from the home one, a guest request goes to the current
        // server's address with info_type 0. Otherwise the regular request is sent with empty
        // args.
        if (GKGameVO.kid != GKGameVO.CurrentKid)
        {
            string ip_port = ServerProxy.Instance.GetCurrentServerVO().Address;
            args["info_type"] = 0;
            GKNet.Instance.GuestSend<GKServer.ReceiveThroneDetailsVO>(ip_port,
                NetAPI.SendAPI.GET_GUEST_THRONE_DETAIL,
                args,

                delegate(GKServer.ReceiveThroneDetailsVO receive)
                {
                    ThroneBattleProxy.Instance.SeedThroneInfo(receive.throne_detail, GKGameVO.CurrentKid);
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
                , null);
        }
        else
        {
            GKNet.Instance.Send<GKServer.ReceiveThroneDetailsVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_THRONE_DETAIL,
                args,

                delegate(GKServer.ReceiveThroneDetailsVO receive)
                {
                    // Both branches store the details under CurrentKid, so the home branch stores
                    // them under the same id as kid.
                    ThroneBattleProxy.Instance.SeedThroneInfo(receive.throne_detail, GKGameVO.CurrentKid);
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
                , null, false);
        }
    }
    #endregion
}
