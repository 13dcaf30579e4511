/*
 * Sends game-server requests for throne data, troop training and healing, troop presets,
 * cross-kingdom moves, item use and purchase, and the peddler shop, then folds each reply into
 * singleton proxies such as CityProxy, PlayerProxy, ItemProxy, HospitalProxy and
 * ThroneBattleProxy. Almost every method builds a string-keyed argument dictionary, sometimes
 * shows a network indicator keyed by the API name, and calls GKNet Send, Send1 or GuestSend with a
 * reply delegate that seeds state before running the caller's callback. Throne reads branch on
 * whether GKGameVO.kid differs from GKGameVO.CurrentKid, and the cross-kingdom calls rewrite both
 * fields. The cureTroops collection is cleared and refilled by OnInstantHeal on every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SELSAVIO.MVC;
using SELSAVIO.Net;
using GKClient;
using GKServer;

public partial class NetProxy : Proxy
{
    /// <summary>
    /// Loads the throne king history and stores it in ThroneBattleProxy under CurrentKid. The
    /// optional callBack runs only after the data is seeded.
    /// </summary>
    public void OnGetThroneKingList(Action callBack, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();

        // When the player's kid and the currently viewed CurrentKid differ, the request goes as a
        // guest request to the address of ServerProxy's current server. The shared
        // GET_GUEST_THRONE_DETAIL endpoint picks its data by info_type: 2 here, 1 for titles and 3
        // for gifts.
        if (GKGameVO.kid != GKGameVO.CurrentKid)
        {
            string host = ServerProxy.Instance.GetCurrentServerVO().Address;
            args["info_type"] = 2;
            // The indicator is keyed by the guest API name, so it matches the request actually
            // sent.
            NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.GET_GUEST_THRONE_DETAIL, vo);
            GKNet.Instance.GuestSend<ReceiveThroneKingListVO>(host, NetAPI.SendAPI.GET_GUEST_THRONE_DETAIL, args,
                receive =>
                {
                    // The history is stored under CurrentKid, the kingdom being viewed, not under
                    // the player's own kid.
                    ThroneBattleProxy.Instance.SeedKingHistory(receive.king_history, GKGameVO.CurrentKid);
                    if (callBack != null)
                    {
                        callBack();
                    }
                },null);
        }
        else
        {
            // In the player's own kingdom the args dictionary stays empty and the request goes to
            // GAME_SERVER.
            NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.GET_THRONE_KING_LIST, vo);
            GKNet.Instance.Send<ReceiveThroneKingListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_THRONE_KING_LIST, args,
                receive =>
                {
                    ThroneBattleProxy.Instance.SeedKingHistory(receive.king_history, GKGameVO.CurrentKid);
                    if (callBack != null)
                    {
                        callBack();
                    }
                });
        }
    }

    /// <summary>
    /// Loads throne titles the same way as the king list, seeding them under CurrentKid before
    /// invoking the optional callBack.
    /// </summary>
    public void OnGetThroneTitles(Action callBack, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();

        if (GKGameVO.kid != GKGameVO.CurrentKid)
        {
            string host = ServerProxy.Instance.GetCurrentServerVO().Address;
            // info_type 1 selects the titles payload from the guest detail endpoint.
            args["info_type"] = 1;
            NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.GET_GUEST_THRONE_DETAIL, vo);
            GKNet.Instance.GuestSend<ReceiveThroneTitlesVO>(host, NetAPI.SendAPI.GET_GUEST_THRONE_DETAIL, args,
                receive =>
                {
                    ThroneBattleProxy.Instance.SeedThroneTitles(receive.titles, GKGameVO.CurrentKid);
                    if (callBack != null)
                    {
                        callBack();
                    }
                },null);
        }
        else
        {
            NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.GET_THRONE_TITLES, vo);
            GKNet.Instance.Send<ReceiveThroneTitlesVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_THRONE_TITLES, args,
                receive =>
                {
                    ThroneBattleProxy.Instance.SeedThroneTitles(receive.titles, GKGameVO.CurrentKid);
                    if (callBack != null)
                    {
                        callBack();
                    }
                });
        }        
    }

    /// <summary>
    /// Loads throne gifts, seeding king_gifts under CurrentKid. player_id is only sent on the
    /// own-kingdom path; the guest path sends just info_type 3.
    /// </summary>
    public void OnGetThroneGiftsByPlayer(int player_id, Action callBack, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();

        if (GKGameVO.kid != GKGameVO.CurrentKid)
        {
            string host = ServerProxy.Instance.GetCurrentServerVO().Address;
            args["info_type"] = 3;
            NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.GET_GUEST_THRONE_DETAIL, vo);
            GKNet.Instance.GuestSend<ReceiveThroneGiftsVO>(host, NetAPI.SendAPI.GET_GUEST_THRONE_DETAIL, args,
                receive =>
                {
                    ThroneBattleProxy.Instance.SeedThroneGifts(receive.king_gifts, GKGameVO.CurrentKid);
                    if (callBack != null)
                    {
                        callBack();
                    }
                },null);
        }
        else
        {
            // Only the non-guest GET_THRONE_GIFTS request is filtered by player.
            args["player_id"] = player_id;

            NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.GET_THRONE_GIFTS, vo);
            GKNet.Instance.Send<ReceiveThroneGiftsVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_THRONE_GIFTS, args,
                receive =>
                {
                    ThroneBattleProxy.Instance.SeedThroneGifts(receive.king_gifts, GKGameVO.CurrentKid);
                    if (callBack != null)
                    {
                        callBack();
                    }
                });
        }
    }

    /// <summary>
    /// Fetches one player's throne title info and hands title_info straight to callback. Nothing is
    /// cached, and callback is called without a null check, so it must be supplied.
    /// </summary>
    public void GetThronePlayerTitleInfo(int player_id, Action<ApiThroneTitleInfo> callback)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();

        args["player_id"] = player_id;
        GKNet.Instance.Send<ReceiveThroneTitleInfo>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_THRONE_PLAYER_TITLE_INFO, args,
            receive =>
            {
                callback(receive.title_info);
            });
    }

    /// <summary>
    /// Grants title_id to player_id and reseeds the full title list from the reply under the
    /// player's own kid, not CurrentKid. callBack is invoked unconditionally, so callers must pass
    /// one.
    /// </summary>
    public void GrantPlayerThroneTitle(int player_id, int title_id, Action callBack)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();

        args["player_id"] = player_id;
        args["title_id"] = title_id;
        GKNet.Instance.Send<ReceiveThroneTitlesVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.THRONE_GRANT_TITLE, args,
            receive =>
            {
                ThroneBattleProxy.Instance.SeedThroneTitles(receive.titles, GKGameVO.kid);
                callBack();
            });
    }

    /// <summary>
    /// Grants the chest chest_id to player_id and reseeds the gift list under the player's own kid.
    /// Unlike the title grant, callBack here may be null.
    /// </summary>
    public void GrantPlayerThroneGift(int player_id, int chest_id, Action callBack)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();

        args["player_id"] = player_id;
        args["chest_id"] = chest_id;
        GKNet.Instance.Send<ReceiveThroneGiftsVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.THRONE_GRANT_GIFT, args,
            receive =>
            {
                ThroneBattleProxy.Instance.SeedThroneGifts(receive.king_gifts, GKGameVO.kid);
                if (callBack != null) 
                {
                    callBack();
                }
            });
    }
    
    /// <summary>
    /// Requests the saved troop presets with no arguments and passes the whole reply to callBack,
    /// if there is one. Nothing is cached here.
    /// </summary>
    public void GetTroopSettingsList(Action<TroopSettingList> callBack)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        GKNet.Instance.Send<TroopSettingList>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_TROOP_SETTING_LIST, args,
            receive =>
            {
                if (callBack != null)
                {
                    callBack(receive);
                }
            });
    }

    /// <summary>
    /// Saves the troops dictionary into preset slot pos exactly as given. The reply is the full
    /// preset list, which goes to the optional callBack.
    /// </summary>
    public void SetTroopSettingsList(int pos, Dictionary<int, int> troops, Action<TroopSettingList> callBack)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();

        args["pos"] = pos;
        args["troops"] = troops;
        GKNet.Instance.Send<TroopSettingList>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SET_TROOP_SETTING_LIST, args,
            receive =>
            {
                if (callBack != null)
                {
                    callBack(receive);
                }
            });
    }
    
    /// <summary>
    /// Moves the player's city to another kingdom for a gold price. The reply updates the city,
    /// items and resources, then switches the client to the new kingdom and its map.
    /// </summary>
    public void CrossToServer(int price, Action callback = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("gold", price);
        
        GKNet.Instance.Send<kvkCrossServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CROSS_TO_KINGDOM, args, delegate(kvkCrossServerVO receive)
        {
            // The item navigation dialog is closed before the state switch.
            GKFrameManager.Instance.Hide("itemnavigationdialog");
            CityProxy.Instance.Seed(receive.city);
            if(receive.item != null)
                ItemProxy.Instance.ChangePlayerItems(receive.item);
            PlayerProxy.Instance.SeedResource(receive.player_resource);
            // Both kid and CurrentKid are set from the city's to_world_id. This must come after
            // CityProxy.Seed, because the value is read from the freshly seeded city.
            GKGameVO.CurrentKid = GKGameVO.kid = CityProxy.Instance.City.to_world_id;
            // Sockets other than GAME_SERVER are closed, since they belong to the kingdom being
            // left.
            GKWebSocketManager.Instance.CloseOthers(NetAPI.GAME_SERVER);
            // The map reloads at the city's new coordinates in the new kingdom, and the fog is
            // cleared once it arrives.
            MapProxy.Instance.GoToMap(receive.city.xCoord, receive.city.yCoord, GKGameVO.CurrentKid, false, delegate()
                { MapFogProxy.Instance.Clear(); } );
            // Rally views are told to refresh because marches depend on the kingdom the city is
            // in.
            SendNotification(new RallyStatusNotication("update_rally_march"));
            if(callback != null)
                callback();
        });        
    }
    
    /// <summary>
    /// Requests a move back to the home kingdom at coordinates x,y for a gold price. It only seeds
    /// the city, items and resources and notifies rally views. It does not change kid or the map;
    /// the ReceiveInitCityVO overload does that.
    /// </summary>
    public void CrossBackServer(int price, int x, int y, Action callback = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("gold", price);
        args.Add("x", x);
        args.Add("y", y);
        
        GKNet.Instance.Send<kvkCrossServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CROSS_BACK_KINGDOM, args, delegate(kvkCrossServerVO receive)
        {
            CityProxy.Instance.Seed(receive.city);
            if(receive.item != null)
                ItemProxy.Instance.ChangePlayerItems(receive.item);
            PlayerProxy.Instance.SeedResource(receive.player_resource);
            SendNotification(new RallyStatusNotication("update_rally_march"));
            if(callback != null)
                callback();
        });        
    }
    
    /// <summary>
    /// Finishes a return move: both kingdom ids are taken from the cached city's from_world_id, so
    /// CityProxy.City must already hold the moved city. Other sockets are closed, the item dialog
    /// is hidden, and the map is loaded at the given coordinates with fog viewpoints rebuilt.
    /// </summary>
    public void CrossBackServer(ReceiveInitCityVO receive)
    {
        GKGameVO.CurrentKid = GKGameVO.kid = CityProxy.Instance.City.from_world_id;
        GKWebSocketManager.Instance.CloseOthers(NetAPI.GAME_SERVER);
        GKFrameManager.Instance.Hide("itemnavigationdialog");
        MapProxy.Instance.GoToMap(receive.xCoord, receive.yCoord, GKGameVO.CurrentKid, false, delegate()
            { MapFogProxy.Instance.InitViewpoints(); } );
    }
    
    /// <summary>
    /// Fetches the cross-kingdom server list and hands it to CrossKVKProxy along with isFirst,
    /// which is passed through unchanged.
    /// </summary>
    public void GetCrossServerList(bool isFirst = false)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        GKNet.Instance.Send<kvkCrossDataVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_CROSS_SERVER_LIST, args, delegate(kvkCrossDataVO receive)
        {
            CrossKVKProxy.Instance.SeedCrossServer(receive, isFirst);

        });        
    }
    //-------------------cross server ---
    public void OnTrain(long workerId, int trainNum, TroopVO troop, Dictionary<string, long> resources = null, NetIndicatorVO vo = null)
    {
        // Trains trainNum troops of troop's type on worker workerId. buy_and_use is 1 only when
        // the caller's resources hold a positive item_count: 3 gives 1, while 0 or no key gives 0.
        int buyAndUse = 0;

        if (resources != null && resources.ContainsKey("item_count"))
            buyAndUse = resources["item_count"] > 0 ? 1 : 0;

        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("jw_id", workerId);
        args.Add("troop_type", troop.type_id);
        args.Add("troop_count", trainNum);
        // WrapResources takes resources by ref, and resources["gold"] is read only after this
        // call. buyAndUse above was computed from the dictionary as it stood before wrapping.
        args.Add("resource", WrapResources(ref resources));
        args.Add("buy_and_use", buyAndUse);

        // If the gold check fails, nothing is sent and no indicator is shown.
        if (PlayerProxy.Instance.HasEnoughGold(Convert.ToInt32(resources["gold"])))
        {
            NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.TROOP_TRAIN, vo);
            GKNet.Instance.Send<ReceiveTrainVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.TROOP_TRAIN, args,
                receive =>
                {
                    // The reply's job is seeded into CityProxy, so the worker's training timer
                    // follows the server.
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                    if (receive.item != null)
                    {
                        ItemProxy.Instance.ChangePlayerItems(receive.item);
                    }
                    CityProxy.Instance.SeedWorker(receive.job);
                });
        }
    }

    /// <summary>
    /// Collects finished training from worker workerId: the job, troops and traps are reseeded, and
    /// player_config only when present. error receives server errors, and callback runs last.
    /// </summary>
    public void OnTrainCollect(long workerId, Action callback, Action<SELSAVIO.Net.ServerPacket.Error> error)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("jw_id", workerId);
        GKNet.Instance.Send<ReceiveTrainCollectVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.TROOP_TRAIN_COLLECT, args,
            receive =>
            {
                CityProxy.Instance.SeedWorker(receive.job);
                CityProxy.Instance.SeedTroops(receive.troops);
                CityProxy.Instance.SeedTraps(receive.traps);
                if (receive.player_config != null)
                {
                    PlayerProxy.Instance.SeedConfig(receive.player_config);
                }
                if (callback != null)
                {
                    callback();
                }
            },
            error);
    }

    /// <summary>
    /// Trains troops instantly for gems. The gem amount is checked with HasEnoughGold before
    /// anything is sent.
    /// </summary>
    public void OnInstantTrain(int trainNum, TroopVO troop, int gems, NetIndicatorVO _Vo = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("troop_type", troop.type_id);
        args.Add("troop_count", trainNum);
        args.Add("gems", gems);

        if (PlayerProxy.Instance.HasEnoughGold(gems))
        {
            NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.TROOP_INSTANT_TRAIN, _Vo);
            GKNet.Instance.Send<ReceiveInstantTrainVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.TROOP_INSTANT_TRAIN, args,
            receive =>
            {
                CityProxy.Instance.SeedTroops(receive.troops);
                CityProxy.Instance.SeedTraps(receive.traps);
                // player_config and player_resource are seeded here without a null check, unlike
                // the collect paths.
                PlayerProxy.Instance.SeedConfig(receive.player_config);
                PlayerProxy.Instance.SeedResource(receive.player_resource);
                if(receive.item != null)
                {
                    ItemProxy.Instance.ChangePlayerItems(receive.item);
                }
                // The finish toaster is built from the requested count and type, not from the
                // reply.
                var worker = new TroopWorker() { t_count = trainNum, t_type = troop.type_id};
                TroopProxy.Instance.ShowTrainFinishToaster(worker);
            });
        }
    }

    /// <summary>
    /// Cancels training job workerId and refunds through the reply's config and resources.
    /// </summary>
    public void OnTrainCancel(long workerId)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("jw_id", workerId);
        GKNet.Instance.Send<ReceiveTrainCancelVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.TROOP_CANCEL_JOB, args,
            receive =>
            {
                // The returned job is stored with zero start and end times.
                receive.job.start_time = 0;
                receive.job.end_time = 0;
                CityProxy.Instance.SeedWorker(receive.job);
                PlayerProxy.Instance.SeedConfig(receive.player_config);
                PlayerProxy.Instance.SeedResource(receive.player_resource);
                List<Worker> workers = CityProxy.Instance.GetTrainWorkers();
                // The worker is looked up after SeedWorker by the requested id. List.Find yields
                // null if no training worker matches, and that null is sent in the notification.
                Worker worker = workers.Find(w => { return w.id == workerId; });
                SendNotification(new WorkerNotication("cancelWorker", worker));
            });
    }
    
    /// <summary>
    /// Uses count of itemId. For items whose type ItemProxy reports as a choose box, index is added
    /// to args. index must then be a boxed int, because the (int) unbox throws on null or any other
    /// type.
    /// </summary>
    public  void OnUseItem(int itemId, int count, Action callback =null,Action error =null, object index = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("item_id", itemId);
        args.Add("item_count", count);
        
        bool isChooseBox = false;
        // Without an item definition the item is treated as not a choose box, and no index is
        // sent.
        var itemGDS = GDSManager.Instance.GetItemGDS(itemId);        
        if (itemGDS != null)
        {            
            isChooseBox = ItemProxy.Instance.IsChooseBox(itemGDS.TYPE);
        }        
        
        if (isChooseBox)
            args.Add("index", (int)index);
        
        GKNet.Instance.Send1<ReceiveUseItemVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ITEM_USE, args, delegate(ReceiveUseItemVO  receive) {
            // Exceptions while applying the reply are logged and swallowed, so callback still
            // runs.
            try
            {
                ReceiveUseItem(receive);
            }
            catch(Exception ex)
            {
                Debug.LogError("----ReceiveUseItemVO: " + ex.Message);
            }
                    
            if(callback != null)
                callback();
        }, error); 
    }

    /// <summary>
    /// Buys count of itemId without using them, updating items and resources when present.
    /// </summary>
    public void OnBuyItem(int itemId, int count, Action callback = null, Action error = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("item_id", itemId);
        args.Add("item_count", count);

        GKNet.Instance.Send1<ReceiveBuyItemVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ITEM_BUY, args, delegate(ReceiveBuyItemVO receive)
        {
            try
            {
                // Returning here exits the whole delegate, so callback is skipped for a null
                // reply. A thrown exception, by contrast, is logged and callback still runs.
                if (receive == null)
                    return;
                   
                if(receive.item != null)
                {
                    ItemProxy.Instance.ChangePlayerItems(receive.item);
                }
                  
                
                if(receive.player_resource != null)
                    PlayerProxy.Instance.SeedResource(receive.player_resource); 
                
                
            }
            catch (System.Exception e)
            {
                Debug.LogError("----ReceiveBuyItemVO error!");
                
            }
            
            if(callback != null)
                callback();
        }, error); 
    }

    /// <summary>
    /// Buys and immediately uses itemId, with count defaulting to 1. It follows OnUseItem's
    /// choose-box index rule and reply handling, but targets ITEM_BUY_AND_USE.
    /// </summary>
    public void OnBuyAndUseItem(int itemId, int count =1, Action callback = null, Action error = null, object index = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("item_id", itemId);
        args.Add("item_count", count);
        
        bool isChooseBox = false;
        var itemGDS = GDSManager.Instance.GetItemGDS(itemId);        
        if (itemGDS != null)
        {            
            isChooseBox = ItemProxy.Instance.IsChooseBox(itemGDS.TYPE);
        }        
        
        if (isChooseBox)
            args.Add("index", (int)index);
        
        GKNet.Instance.Send1<ReceiveUseItemVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ITEM_BUY_AND_USE, args, delegate(ReceiveUseItemVO receive)
        {
            try
            {
                ReceiveUseItem(receive);
            }
            catch (System.Exception e)
            {
                Debug.LogError("----buy and use ReceiveUseItemVO error!");
            }
        
            if(callback != null)
                callback();
        }, error);         
    }

    /// <summary>
    /// Applies every section of a use-item reply that is present. Each part is seeded into its own
    /// proxy, so one reply can update resources, items, buffs, config, wishes, rewards, jobs and
    /// mini-game swords together. A null reply does nothing.
    /// </summary>
    private void ReceiveUseItem(ReceiveUseItemVO receive)
    {
        if (receive == null)
            return;

        if (receive.player_resource != null)
            PlayerProxy.Instance.SeedResource(receive.player_resource);
        if (receive.item != null)
        {
            ItemProxy.Instance.ChangePlayerItems(receive.item);
        }
            

        if (receive.player_buff != null)
        {
            // changeBuff returns the affected buff, and its workers are refreshed only when one
            // comes back.
            var buffvo = BuffProxy.Instance.changeBuff(receive.player_buff);
            if (buffvo != null)
            {
                BuffProxy.Instance.setBuffWorkers(buffvo);
            }
        }

        if (receive.player_config != null)
            PlayerProxy.Instance.SeedConfig(receive.player_config);
   
        if (receive.player_wish != null)
        {
            WishingTreeProxy.Instance.Seed(receive.player_wish);
        }

        if (receive.rewards != null)
        {
            ////宝箱展示
            GameRewardsProxy.Instance.NotifyChestObtainView(receive.rewards);
            GameRewardsProxy.Instance.SeedRewards(receive.rewards);
        }
        // inventory and item both go through ChangePlayerItems, so either section updates held
        // items.
        if (receive.inventory != null)
            ItemProxy.Instance.ChangePlayerItems(receive.inventory);

        if(receive.job != null)
            CityProxy.Instance.SeedWorker(receive.job);

        // int.MinValue marks swords as absent. Any other value, including 0, is passed to the
        // mini-game and triggers a resource_change notification.
        if (receive.swords != int.MinValue)
        {
            SmallGameProxy.Instance.SeedMonsterInfo(null, null, receive.swords);
            SendNotification(new DefaultNotication("resource_change"));
        }
		
		// Only a positive chip_balance is broadcast, so a balance of 0 sends no update.
		if (receive.chip_balance > 0)
		{
			SendNotification(new ChipBalanceNotification("update_chip_balance", receive.chip_balance));
		}
    }
    
    /// <summary>
    /// Loads the peddler shop. The gold refresh count is cached on CityProxy, and the city peddler
    /// flag is refreshed before the optional callback gets the reply.
    /// </summary>
    public void GetPeddlerItems(Action<GetPeddlerItemsVO> callback = null, Action error = null, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.GET_PEDDLER_ITEMS, vo);
        GKNet.Instance.Send1<GetPeddlerItemsVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_PEDDLER_ITEMS, args, delegate(GetPeddlerItemsVO receive)
        {
            // time_limit_shop is dereferenced without a check, so every successful reply is
            // expected to carry it.
            CityProxy.Instance.peddlerRefreshCount = receive.time_limit_shop.gold_refresh_count;
            SendNotification(new DefaultNotication("update_city_peddler_flag"));
            if (callback != null)
                callback(receive);
        }, error);
    }
    
    /// <summary>
    /// Buys peddler item id. pos is only the screen position used for the reward effect.
    /// </summary>
    public void BuyPeddlerItem(int id, Vector3 pos, Action<BuyPeddlerItemVO> callback = null, Action error = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["item_id"] = id;
        GKNet.Instance.Send1<BuyPeddlerItemVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.BUY_PEDDLER_ITEM, args, delegate(BuyPeddlerItemVO receive)
        {
            if (receive.rewards != null)
            {
                if (receive.rewards.inventory != null)
                {
                    // items is taken from the rewards before SeedRewards runs, and both are passed
                    // to the reward effect at pos.
                    var items = GameRewardsProxy.Instance.GetChangeRewards(receive.rewards);
                    GameRewardsProxy.Instance.SeedRewards(receive.rewards);
                    SendNotification(new OpenRewardsEffectNotication(pos, receive.rewards, items));
                }
                // Config, resources and alliance data come nested inside rewards and are each
                // seeded only when present.
                if (receive.rewards.player_config != null)
                    PlayerProxy.Instance.SeedConfig(receive.rewards.player_config);

                if (receive.rewards.player_resource != null)
                    PlayerProxy.Instance.SeedResource(receive.rewards.player_resource);

                if (receive.rewards.alliance!= null)
                    AllianceProxy.Instance.SeedAllianceVO(receive.rewards.alliance);
            }

            // The refresh count is updated whether or not rewards came back.
            CityProxy.Instance.peddlerRefreshCount = receive.time_limit_shop.gold_refresh_count;

            SendNotification(new DefaultNotication("update_city_peddler_flag"));
            if (callback != null)
                callback(receive);
        }, error);
    }
    
    /// <summary>
    /// Spends the peddler refresh: resources are reseeded when present, and the new refresh count
    /// is cached before the flag notification and callback.
    /// </summary>
    public void RefreshPeddlerItems(Action<RefreshPeddlerItemsVO> callback = null, Action error = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        GKNet.Instance.Send1<RefreshPeddlerItemsVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.REFRESH_PEDDLER_ITEMS, args, delegate (RefreshPeddlerItemsVO receive)
        {
            if (receive.player_resource != null)
                PlayerProxy.Instance.SeedResource(receive.player_resource);

            CityProxy.Instance.peddlerRefreshCount = receive.time_limit_shop.gold_refresh_count;

            SendNotification(new DefaultNotication("update_city_peddler_flag"));
            if (callback != null)
                callback(receive);
        }, error);
    }

    /// <summary>
    /// Starts healing wounded troops. resources is replaced by the WrapResources result, and the
    /// gold check runs first. The call then returns silently for an empty list or when no idle
    /// worker is found.
    /// </summary>
    public void OnHeal(List<HospitalTroopVO> hospitalTroops, Dictionary<string, long> resources = null)
    {
        resources = WrapResources(ref resources);

        if (PlayerProxy.Instance.HasEnoughGold(Convert.ToInt32(resources["gold"])))
        {
            if (hospitalTroops == null || hospitalTroops.Count == 0)
                return;

            // The troops actually sent are the found worker's hospitalWorker.troops, not the
            // hospitalTroops list itself.
            Worker worker = CityProxy.Instance.FindIdleWorkers(hospitalTroops);

            if (worker == null)
            {
                return;
            }

            int buyAndUse = 0;
            // Unlike OnTrain, buy_and_use here is derived from the already-wrapped resources.
            if (resources != null && resources.ContainsKey("item_count"))
                buyAndUse = resources["item_count"] > 0 ? 1 : 0;

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("jw_id", worker.id);
            param.Add("cure_troops", worker.hospitalWorker.troops);
            param.Add("resource", resources);
            param.Add("buy_and_use", buyAndUse);

            GKNet.Instance.Send<ReceiveHealTroopVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.HOSPITAL_START_CURE, param,
                receive =>
                {
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                    if (receive.item != null)
                    {
                        ItemProxy.Instance.ChangePlayerItems(receive.item);
                    }
                    CityProxy.Instance.SeedWorker(receive.job);
                    // The hospital is reseeded with both the still-held and the now-curing troops
                    // from the reply.
                    HospitalProxy.Instance.SeedHospital(receive.hold_troops, receive.cure_troops);
                });
        }        
    }
    
    /// <summary>
    /// Heals troops instantly for gold, sent as "gems". An empty or null list returns before
    /// anything else happens.
    /// </summary>
    public void OnInstantHeal(List<HospitalTroopVO> hospitalTroops, int gold)
    {
        if (hospitalTroops == null || hospitalTroops.Count == 0)
        {
            return;
        }

        // cureTroops maps type id strings to counts and skips non-positive cure counts. Example:
        // types 101 and 102 with cure counts 5 and 0 give {"101": 5}. The same collection is
        // reused, so it is rebuilt on every call and is filled even if the gold check then fails.
        cureTroops.Clear();
        foreach (HospitalTroopVO troopvo in hospitalTroops)
        {
            if (troopvo.cure_count > 0)
            {
                cureTroops.Add(troopvo.type_id.ToString(), troopvo.cure_count);
            }
        }

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("gems", gold);
        param.Add("cure_troops", cureTroops);

        if (PlayerProxy.Instance.HasEnoughGold(gold))
        {        
            GKNet.Instance.Send<ReceiveInstantHealTroopVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.HOSPITAL_INSTANT_CURE, param,
                receive =>
                {
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                    HospitalProxy.Instance.SeedHospital(receive.hold_troops, receive.cure_troops);
                    // Cured troops are seeded and then collected at once, since an instant cure
                    // has no waiting job.
                    HospitalProxy.Instance.CollectHospital(receive.cure_troops);
                    if (receive.item != null)
                    {
                        ItemProxy.Instance.ChangePlayerItems(receive.item);
                    }
                    if (receive.troops != null)
                    {
                        // The toaster shows the rise in the city troop total across SeedTroops:
                        // 1000 before and 1050 after shows 50.
                        int before = CityProxy.Instance.getTotalCityTroop();	// Will +- after seed troop

                        CityProxy.Instance.SeedTroops(receive.troops);
                        int after = CityProxy.Instance.getTotalCityTroop();
                        HospitalProxy.Instance.showHospitalFinishToaster(after - before);
                    }
                    if (receive.player_config != null)
                        PlayerProxy.Instance.SeedConfig(receive.player_config); 
                });    
        }
    }

    /// <summary>
    /// Collects a finished hospital job workerId: cured troops leave the hospital and join the
    /// city, and the job is reseeded. error receives server errors, and callback runs last.
    /// </summary>
    public void OnHospitalCollect(long workerId, Action callback, Action<SELSAVIO.Net.ServerPacket.Error> error)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("jw_id", workerId);
        GKNet.Instance.Send<ReceiveHospitalCollectVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.HOSPITAL_COLLECT, param,
            receive =>
            {
                HospitalProxy.Instance.CollectHospital(receive.cure_troops);
                CityProxy.Instance.SeedTroops(receive.troops);
                CityProxy.Instance.SeedWorker(receive.job);
                if (receive.player_config != null)
                {
                    PlayerProxy.Instance.SeedConfig(receive.player_config);
                }
                if (callback != null)
                {
                    callback();
                }
            },
            error);           
    }

    /// <summary>
    /// troop holds the type at index 0 and the count at index 1, so it needs at least two elements.
    /// The toaster reports those requested values, not the reply.
    /// </summary>
    public void OnDismissTroopInCity(int[] troop)
    {
        int utype = troop[0];
        int ucount = troop[1];
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("utype", utype);
        param.Add("ucount", ucount);
        GKNet.Instance.Send<ReceiveDismissTroopInCityVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.DISMISS_TROOP_INCITY, param,
            receive =>
            {
                CityProxy.Instance.SeedTroops(receive.troops);
                CityProxy.Instance.SeedTraps(receive.traps);
                PlayerProxy.Instance.SeedResource(receive.player_resource);
                if (receive.player_config != null)
                {
                    PlayerProxy.Instance.SeedConfig(receive.player_config);
                }
                TroopProxy.Instance.ShowDismissToaster(utype, ucount);
            });
    }

    /// <summary>
    /// Dismisses ucount wounded troops of type utype. Only the held list is reseeded, and null is
    /// passed for the cure list.
    /// </summary>
    public void OnDismissTroopWounded(int utype, int ucount)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("utype", utype); 
        param.Add("ucount", ucount);
        GKNet.Instance.Send<ReceiveDismissTroopWoundedVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.DISMISS_TROOP_WOUNDED, param, 
            receive =>
            {
                HospitalProxy.Instance.SeedHospital(receive.hold_troops, null);
            });
    }

}
