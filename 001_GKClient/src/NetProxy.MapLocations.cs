/*
 * Client-side request methods for the game server, covering new game and account unbinding, login
 * chests, seven-day login, merchants, alliance positions and buildings, bookmarks, the cave
 * monster mini-game, a gift claim, message reads and map searches. Each method packs its arguments
 * into a string-keyed dictionary and sends it through GKNet.Instance to NetAPI.GAME_SERVER under
 * an API id. The typed response is handled in a delegate, and no result is returned directly to
 * the caller. Success handlers mostly write the response into singleton proxies such as ItemProxy,
 * PlayerProxy or MapMerchantProxy, then invoke the caller's callback or send a named notification
 * so views refresh. Error handling differs per method: some forward the caller's error delegate,
 * some log or report the server code, and others pass none at all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.Net;
using GKServer;
using GKView;
using GKClient;
using static SELSAVIO.Net.ServerPacket;

public partial class NetProxy : Proxy
{
    public void OnStartNewGame(System.Action error = null)
    {
        // The only request field is the device's mobile id; the response body is ignored on
        // success.
        var param = new Dictionary<string, object>();
        param["mid"] = AccountProxy.MobileID;
        GKNet.Instance.Send1<BindIAccountServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.START_NEW_GAME, param, (BindIAccountServerVO receive) =>
        {
            // Account data is cleared and the new-game flag stored before the restart notification
            // goes out, so listeners see the reset state when they restart.
            AccountProxy.ResetAccountInfo();
            GKPrefs.SetNewGameFlag(1);
            this.SendNotification(new DefaultNotication("restart_game"));
        }, error);
    }

    public void OnUnbindAccount(string type, string id, System.Action callback = null, System.Action error = null)
    {
        // Builds a signature from the account id, the current Unix time and a fixed suffix; only
        // the type, the time and the MD5 digest are sent, not the id itself.
        int time = Utils.UnixTimeStamp();
        string vHash = Utils.Md5Sum(id + time + "YOUR_SALT_HERE");
        var param = new Dictionary<string, object>();
        param["type"] = type;
        param["t"] = time;
        param["v"] = vHash;
        GKNet.Instance.Send1<BindIAccountServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.UNBIND_ACCOUNT, param, (BindIAccountServerVO receive) =>
        {
            // The server sends back the remaining bound ids, and all three are copied over, so a
            // platform that is no longer bound is overwritten with whatever the server holds for
            // it.
            if (receive != null)
            {
                AccountProxy.FacebookID = receive.account.facebook_id;
                AccountProxy.WechatID = receive.account.wechat_id;
                AccountProxy.GooglePlusID = receive.account.google_id;
            }

            // The caller's callback runs even when the response is null; on a failed request only
            // the error delegate runs.
            if (callback != null)
            {
                callback();
            }
        }, error);
    }

    #region  Login Activity

    public void OnGetLoginChestList(System.Action callBack)
    {
        GKNet.Instance.Send<ReceiveLoginChestVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_LOGIN_CHEST_LIST, new Dictionary<string, object>(), (receive) =>
        {
            // The whole chest list from the server replaces the local chest state before the
            // caller is notified.
            ActivityLoginProxy.Instance.SeedChests(receive.chest_list);
            if (callBack != null) callBack();
        }, (error) =>
        {
            // Failures are only logged, and callBack is not invoked in that case.
            Debug.LogWarning("error" + error);
        }, false);
    }

    public void OnOpenLoginChest(int chestType, System.Action<ApiReceiveRewardsVO> callBack)
    {
        var param = new Dictionary<string, object>();
        param["chest_type"] = chestType;
        GKNet.Instance.Send<ReceiveOpenChestVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.OPEN_LOGIN_CHEST, param, (receive) =>
        {
            // callBack is invoked without a null check, so it must be supplied. It also runs
            // before the rewards and chest list are seeded, so code inside it still sees the state
            // from before the chest was opened.
            callBack(receive.rewards);
            GameRewardsProxy.Instance.SeedRewards(receive.rewards);
            ActivityLoginProxy.Instance.SeedChests(receive.chest_list);
        });
    }

    public void OnUnlockLoginChest(int chestType, int itemId, System.Action callback = null, System.Action errorCallback = null)
    {
        var param = new Dictionary<string, object>();
        param["chest_type"] = chestType;
        param["item_id"] = itemId;
        GKNet.Instance.Send<ReceiveUnLockChestVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.UNLOCK_LOGIN_CHEST, param, (receive) =>
        {
            // Both the inventory change, such as a spent unlock item, and the refreshed chest list
            // are applied before the optional callback.
            ItemProxy.Instance.ChangePlayerItems(receive.inventory);
            ActivityLoginProxy.Instance.SeedChests(receive.chest_list);
            if (callback != null) callback();
        }, error =>
        {
            // The Error object is dropped here; callers are told only that the request failed, not
            // why.
            if (errorCallback != null) errorCallback();
        }, false);
    }

    public void OnGetChestRewardsList(int chestId, System.Action<ReceiveLoginRewardsVO> callBack)
    {
        var param = new Dictionary<string, object>();
        param["chest_id"] = chestId;
        GKNet.Instance.Send<ReceiveLoginRewardsVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_CHEST_REWARDS, param, (receive) =>
        {
            // On failure the handler below does nothing, so the caller receives no signal at all
            // and must not wait on callBack.
            if (callBack != null) callBack(receive);
        }, error =>
        {
        }, false);
    }

    #endregion

    #region  Message

    public void GetReportById(string messageId, System.Action<MessageContentVO> callBack)
    {
        var param = new Dictionary<string, object>();
        param.Add("message_id", messageId);
        GKNet.Instance.Send<SingleMessageVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ZPROTO_MESSAGE_GET_MESSAGE_BY_ID, param, (receive) =>
        {
            // The raw server message is turned into view data by MessageProxy; callBack must be
            // non-null, since it is called unchecked.
            var vo = MessageProxy.Instance.GenerateData(receive.message);
            callBack(vo);
        });
    }

    #endregion


    #region Seven Days Login
    public void OnGetCanClaimSevenDay(System.Action<SevenDaysViewVO> callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // Uses the same seven-day list request as OnGetSevenDaysList but does not call Seed7Days;
        // it only returns the parsed view data to the caller.
        GKNet.Instance.Send<SevenDaysServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_SEVENDAYS_LIST, param, delegate (SevenDaysServerVO receive)
        {
            if (callback != null)
            {
                callback(SevenDaysLoginProxy.Instance.Parse(receive));
            }
        }, null);
    }

    public void OnGetSevenDaysList(NetIndicatorVO vo = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // The indicator is shown with the caller's optional NetIndicatorVO before the request;
        // this method never hides it itself.
        NetIndicatorManager.Instance.ShowIndicator(13800, vo);
        GKNet.Instance.Send<SevenDaysServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_SEVENDAYS_LIST, param, delegate (SevenDaysServerVO receive)
        {
            // Seeds the proxy only and invokes nothing, so interested views must pick up the
            // change from the proxy.
            SevenDaysLoginProxy.Instance.Seed7Days(receive);
        });
    }

    public void OnClaimSevenDaysItem(int day, System.Action<ApiReceiveRewardsVO> callback = null, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // The day to claim goes to the server as an int.
        param.Add("day", day);
        NetIndicatorManager.Instance.ShowIndicator(13801, vo);
        GKNet.Instance.Send<SevenDaysClaimServerVo>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CLAIM_SEVENDAYS_ITEM, param, delegate (SevenDaysClaimServerVo receive)
        {
            if (callback != null)
            {
                // The caller gets the rewards before the inventory is updated, so reading item
                // counts inside the callback gives the pre-claim values.
                callback(receive.rewards);
            }
            ItemProxy.Instance.ChangePlayerItems(receive.rewards.inventory);
        });
    }
    #endregion

    #region Merchant
    public void OnGetMerchantItemList(MapCellVO vo, System.Action callBack, System.Action errorCallback, bool init = false, NetIndicatorVO VO = null)
    {
        var param = new Dictionary<string, object>();
        // With no map cell, the request is sent without a monster_id, and the success handler then
        // skips all merchant seeding and only calls callBack.
        if (vo != null)
        {
            param["monster_id"] = vo.obj_id;
        }
        NetIndicatorManager.Instance.ShowIndicator(13700, VO);
        GKNet.Instance.Send<ReceiveMerchantItemListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.MERCHANT_SALE_LIST, param, (receive) =>
        {
            // A negative merchant obj_id marks the merchant that is not tied to a map monster. Its
            // id, type id, status and time window are then filled from merchant_status_in_city,
            // and the status int is cast to MapMerchantStatus.
            if (vo != null && vo.merchant.obj_id < 0)
            {
                vo.merchant.id = receive.merchant_status_in_city.gen_id;
                vo.merchant.coc_id = receive.merchant_status_in_city.coc_id;
                vo.merchant.status = (MapMerchantStatus)(receive.merchant_status_in_city.status);
                vo.merchant.startTime = receive.merchant_status_in_city.start_time;
                vo.merchant.endTime = receive.merchant_status_in_city.end_time;
                MapMerchantProxy.Instance.SeedMerchantVOInCity(receive.merchant_status_in_city);
            }
            if (vo != null)
                MapMerchantProxy.Instance.SeedMerchant(vo.merchant, receive.merchant_saled_list);
            // callBack is called without a null check and must be supplied.
            callBack();
        }, error =>
        {
            // Server error text is shown only for a map merchant (obj_id zero or above) outside
            // the initial load. Errors during init or for the in-city merchant are passed silently
            // to errorCallback.
            if (!init && vo != null && vo.merchant.obj_id >= 0)
                NetRTS.HandleSvrCode(error.error_no, error.errStr);

            if (errorCallback != null) errorCallback();
        }, false);
    }

    public void OnRefreshMerchantItemList(long obj_id, System.Action callBack)
    {
        var param = new Dictionary<string, object>();
        param["monster_id"] = obj_id;
        GKNet.Instance.Send<ReceiveMerchantItemListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.MERCHANT_SALE_LIST, param, (receive) =>
        {
            // Only the item list is re-seeded here; unlike OnGetMerchantItemList, the merchant's
            // own status is not touched.
            MapMerchantProxy.Instance.SeedMerchantItems(receive.merchant_saled_list, true);
            callBack();
        });
    }

    public void OnExchangeMerchantItem(long monsterId, int id, int itemId, string itemName, int count, Vector3 position)
    {
        var param = new Dictionary<string, object>();
        param["monster_id"] = monsterId;
        param["merchant_item_id"] = id;
        GKNet.Instance.Send<ReceiveExchangeMerchantItemVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.MERCHANT_EXCHANGE_ITEM, param, (receive) =>
        {
            ItemProxy.Instance.ChangePlayerItems(receive.rewards.inventory);
            PlayerProxy.Instance.SeedConfig(receive.rewards.player_config);
            PlayerProxy.Instance.SeedResource(receive.rewards.player_resource);
            // Inventory, config, resources and the merchant's sale list are all refreshed from the
            // same response before any effect is shown.
            MapMerchantProxy.Instance.SeedMerchantItems(receive.merchant_saled_list, true);
            // The fly-in effect is built from the caller's itemId and count, not from the server
            // rewards. For example, itemId 301 with count 5 gives an inventory entry "301" mapped
            // to 5, shown at position.
            this.SendNotification(new OpenRewardsEffectNotication(position, new ApiReceiveRewardsVO
            {
                inventory = new Dictionary<string, int>
              {
                { itemId.ToString(), count },
              }
            }));
            var toasterParam = new Dictionary<string, object>();
            toasterParam["itemname"] = itemName;
            toasterParam["count"] = count;
            // The toast text is looked up by I18n key with itemname and count as placeholders.
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.item.purchase.successfully", toasterParam), "common_tanhao");
        }, error =>
        {
            NetRTS.HandleSvrCode(error.error_no, error.errStr);
            // After reporting the error, a refresh notification is sent so the merchant view can
            // re-read its data, which may have changed on the server.
            this.SendNotification(new DefaultNotication("update_merchant_data"));
        }, false);
    }
    #endregion

    #region Alliance

    public void OnGetAllianceLeaderPos(System.Action callBack)
    {
        GKNet.Instance.Send<ReceiveAllianceLeaderPOS>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_ALLIANCE_LEADER_POS, new Dictionary<string, object>(), (receive) =>
        {
            PlayerProxy.Instance.SeedConfig(receive.player_config);
            // Each coordinate is read from the response by "x" and "y" keys and converted with
            // Convert.ToInt32.
            AllianceProxy.Instance.LeaderX = Convert.ToInt32(receive.leader_pos["x"]);
            AllianceProxy.Instance.LeaderY = Convert.ToInt32(receive.leader_pos["y"]);
            AllianceProxy.Instance.RecommendX = Convert.ToInt32(receive.recommend_pos["x"]);
            AllianceProxy.Instance.RecommendY = Convert.ToInt32(receive.recommend_pos["y"]);
            // The server flags leadership as an int; only exactly 1 counts as leader.
            AllianceProxy.Instance.isLeader = receive.is_leader == 1;
            if (callBack != null) callBack();
        });
    }

    public void GetAllianceMemberListMapPos(System.Action<List<AllianceMemberMapPosVO>, List<ApiMapViewPoint>> callBack)
    {
        // The request is sent only when GKGameVO.kid equals GKGameVO.CurrentKid; otherwise nothing
        // is sent and callBack never runs.
        if (GKGameVO.kid == GKGameVO.CurrentKid)
        {
            GKNet.Instance.Send<AllianceMemberListMapPosVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_MEMBER_LIST_MAP_POS, new Dictionary<string, object>(), (receive) =>
            {
                if (callBack != null)
                {
                    // Both lists from the response go straight to the caller with no proxy
                    // caching.
                    callBack(receive.member_pos_list, receive.merchant_xys);
                }
            });
        }
    }
    #endregion

    #region BookMark

    public void SaveBookMarkInfo(BookMarkVO vo)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // A new bookmark is keyed by world id and coordinates; the server's returned bookmark_info
        // supplies the stored record.
        param["world_id"] = vo.kingdomId;
        param["x"] = vo.x;
        param["y"] = vo.y;
        param["name"] = vo.name;
        param["type"] = (int)vo.type;
        GKNet.Instance.Send<ReceiveBookmarkVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SAVE_BOOKMARK_INFO, param, delegate (ReceiveBookmarkVO receive)
        {
            BookmarkProxy.Instance.SeedBookmark(receive.bookmark_info);
        });
    }
    public void UpdateBookMarkInfo(BookMarkVO vo)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // Updates address the bookmark by id and send no world id, so only position, name and type
        // can change.
        param["id"] = vo.id;
        param["x"] = vo.x;
        param["y"] = vo.y;
        param["name"] = vo.name;
        param["type"] = (int)vo.type;
        GKNet.Instance.Send<ReceiveBookmarkVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.UPDATE_BOOKMARK_INFO, param, delegate (ReceiveBookmarkVO receive)
        {
            BookmarkProxy.Instance.SeedBookmark(receive.bookmark_info);
            // Unlike a save, an update also sends a notification so an open bookmark list
            // refreshes.
            this.SendNotification(new DefaultNotication("updatebookmarklist"));
        });
    }

    public void GetBookMarkInfoList(Action callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        GKNet.Instance.Send<ReceiveBookmarkListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_BOOKMARK_LIST, param, delegate (ReceiveBookmarkListVO receive)
        {
            // Each entry is seeded one by one; a null bookmark_list would throw here before the
            // callback runs.
            foreach (ApiReceiveBookMarkVO bookMark in receive.bookmark_list)
            {
                BookmarkProxy.Instance.SeedBookmark(bookMark);
            }
            if (callback != null)
            {
                callback();
            }
        });
    }

    //数据要等收到Server 返回才能删除
    public void DeleteBookMarkInfo(List<BookMarkVO> list)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // Ids are copied into a List<long> so the server receives a plain list of ids rather than
        // the view objects.
        List<long> longIntList = new List<long>();
        for (int i = 0; i < list.Count; i++)
        {
            longIntList.Add(list[i].id);
        }
        param["id"] = longIntList;
        GKNet.Instance.Send<ServerResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.DELETE_BOOKMARK_INFO, param, delegate (ServerResponseVO receive)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // The same BookMarkVO instances the caller passed are removed from the proxy's
                // list, so the caller should pass entries taken from BookMarkList.
                BookmarkProxy.Instance.BookMarkList.Remove(list[i]);
            }
            this.SendNotification(new DefaultNotication("updatebookmarklist"));
        });
    }

    #endregion

    #region  King

    public void ChooseKingFlag(int flag)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["flag"] = flag;
        GKNet.Instance.Send<ServerResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.THRONE_CHOOSE_KING_FLAG, param, delegate (ServerResponseVO receive)
        {
            // The success toast uses a null parameter set and a 0f final argument; no local state
            // changes after choosing a flag.
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.selectkingflag.success", null), "common_tanhao", 0f);
        });
    }

    #endregion

    #region CaveMonster

    public void GetCaveMonsterInfo(int type, Action showIndicator, Action hideIndicator)
    {
        if (showIndicator != null)
        {
            // The caller's show action runs before the request is sent.
            showIndicator();
        }
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["type"] = type;
        // hideIndicator is also passed as the error delegate, so the indicator is hidden whether
        // the request succeeds or fails.
        GKNet.Instance.Send1<ReceiveCaveMonster>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_CAVE_MONSTER_INFO, param, delegate (ReceiveCaveMonster receive)
        {
            // The full monster state, including the game config, is seeded before the update
            // notification goes out.
            SmallGameProxy.Instance.SeedMonsterInfo(receive.cave_mon, receive.cfg_monster_game, receive.swords, receive.free_attack_count);
            this.SendNotification(new DefaultNotication("update_cave_monster_info"));

            if (hideIndicator != null)
            {
                hideIndicator();
            }
        }, hideIndicator);
    }

    public void AttackCaveMonster(int type, Action<Dictionary<string, int>> callback, Action<Error> error)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["type"] = type;
        GKNet.Instance.Send<ReceiveAttackCaveMonster>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ATTACK_CAVE_MONSTER, param, delegate (ReceiveAttackCaveMonster receive)
        {
            // The config argument is null here, as an attack response has no config; swords and
            // free attack count are still refreshed before the rewards are given to the caller.
            SmallGameProxy.Instance.SeedMonsterInfo(receive.cave_mon, null, receive.swords, receive.free_attack_count);
            if (callback != null)
            {
                callback(receive.rewards);
            }
        }, error);
    }

    public void SwitchAttackCaveMode(int mode, int type, Action callback, Action<Error> error)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["to_mode"] = mode;
        param["type"] = type;
        GKNet.Instance.Send<ReceiveCaveMonster>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SWITCH_ATTACK_CAVE_MODE, param, delegate (ReceiveCaveMonster receive)
        {
            // int.MinValue is passed in the swords position instead of a value from the response,
            // which has no swords count for a mode switch.
            SmallGameProxy.Instance.SeedMonsterInfo(receive.cave_mon, receive.cfg_monster_game, int.MinValue, receive.free_attack_count);
            this.SendNotification(new DefaultNotication("update_cave_monster_info"));

            if (callback != null)
            {
                callback();
            }
        }, error);
    }

    public void OpenCaveMonstChest(int no, int slot_id, int type, Action callback, Action<Error> error)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // no and slot_id pick the chest; type selects the monster kind, as in the other cave
        // requests.
        param["no"] = no;
        param["slot_id"] = slot_id;
        param["type"] = type;
        GKNet.Instance.Send<ReceiveCaveMonster>(NetAPI.GAME_SERVER, NetAPI.SendAPI.OPEN_CAVE_MONSTER_CHEST, param, delegate (ReceiveCaveMonster receive)
        {
            // Only the monster and config are seeded, using the shorter SeedMonsterInfo overload;
            // no notification is sent here.
            SmallGameProxy.Instance.SeedMonsterInfo(receive.cave_mon, receive.cfg_monster_game);
            if (callback != null)
            {
                callback();
            }
        }, error);
    }

    public void ClaimCaveMonstReward(int type, Action callback, Action<Dictionary<string, int>> rewardCallback, Action<Error> error)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["type"] = type;
        GKNet.Instance.Send<ReceiveAttackCaveMonster>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CLAIM_CAVE_MONSTER_REWARD, param, delegate (ReceiveAttackCaveMonster receive)
        {
            // Monster state is refreshed with a null config before either callback runs.
            SmallGameProxy.Instance.SeedMonsterInfo(receive.cave_mon, null);
            if (callback != null)
            {
                callback();
            }

            if (rewardCallback != null)
            {
                // rewardCallback runs only when the response carries rewards; callback runs either
                // way.
                if (receive.rewards != null)
                {
                    rewardCallback(receive.rewards);
                }
            }
        }, error);
    }

    #endregion

    #region  Player Eva Gift

    public void GetPlayerEvaGift()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        GKNet.Instance.Send<EvaGiftDataVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_EVA_GIFT, param, delegate (EvaGiftDataVO receive)
        {
            // The gift state from the server replaces what EvaGiftProxy holds.
            EvaGiftProxy.Instance.SeedGift(receive.server_gift);
        });
    }

    public void ClaimPlayerEvaGift(Vector3 flyPos, NetIndicatorVO vo, System.Action callback = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        NetIndicatorManager.Instance.ShowIndicator(13138, vo);
        GKNet.Instance.Send<EvaGiftRewardVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CLAIM_EVA_GIFT, param, delegate (EvaGiftRewardVO receive)
        {
            if (receive.server_gift != null)
            {
                // A server status of 2 clears the stored gift by seeding null; any other status
                // leaves the proxy's gift unchanged.
                if (receive.server_gift.status == 2)
                {
                    EvaGiftProxy.Instance.SeedGift(null);
                }
            }
            ApiReceiveRewardsVO rewardsVO = new ApiReceiveRewardsVO();
            rewardsVO.inventory = receive.inventory;
            // The change set is computed before ChangePlayerItems runs, so whatever state
            // GetChangeRewards reads is the inventory from before this claim.
            var changerewards = GameRewardsProxy.Instance.GetChangeRewards(rewardsVO);
            ItemProxy.Instance.ChangePlayerItems(receive.inventory);
            // The fly effect starts at flyPos and receives both the raw rewards and the computed
            // change set.
            this.SendNotification(new OpenRewardsEffectNotication(flyPos, rewardsVO, changerewards));
            if (callback != null)
            {
                callback();
            }
        });
    }

    #endregion

    #region Messages
    public void ReadMessage(List<long> messageIds, List<long> types, long channel, int set_status)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // Message ids and their groups go to the server as separate parallel lists, along with the
        // channel and the status to set.
        param["message_list"] = messageIds;
        param["channel"] = channel;
        param["set_status"] = set_status;
        param["group"] = types;
        // The success handler is empty and no error delegate is passed, so callers get no
        // confirmation.
        GKNet.Instance.Send<ServerResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.MESSAGE_READ, param, delegate (ServerResponseVO receive)
        {

        });
    }
    #endregion

    #region Map
    public void FindEntityCell(System.Action<int[]> callback, int type = 0, int level = 0)
    {
        var param = new Dictionary<string, object>();
        // A type of 0 means no filter: neither obj_type nor obj_level is sent, so level is ignored
        // unless type is non-zero.
        if (type != 0)
        {
            param.Add("obj_type", type);
            param.Add("obj_level", level);
        }
        // The raw API id 13010 is shared with FindGPSList, which sends the same request with other
        // fields.
        GKNet.Instance.Send<FindCellVO>(NetAPI.GAME_SERVER, 13010, param, delegate (FindCellVO receive)
        {
            if (callback != null)
            {
                // The result is a two-element array, x then y, taken from fte_pos.
                callback(new int[] { receive.fte_pos.x, receive.fte_pos.y });
            }
        });

    }
    #endregion
    #region AllianceTerritory


    public void GetAllianceBuildingInfo(int type, NetIndicatorVO vo = null)
    {
        // A single type is wrapped into a one-element array so both overloads take the same path.
        GetAllianceBuildingInfo(new int[] { type }, vo);
    }

    public void GetAllianceBuildingInfo(int[] types, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // All requested types go in one request, and the same array is passed to SeedTerritoryInfo
        // so the proxy knows which types the response covers.
        param["building_type"] = types;
        NetIndicatorManager.Instance.ShowIndicator(16201, vo);
        GKNet.Instance.Send<AllianceBuildingResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_ALLIANCE_BUILDING_INFO, param, delegate (AllianceBuildingResponseVO receive)
        {
            AllianceTerritoryProxy.Instance.SeedTerritoryInfo(receive, types);
            // Listeners are told after seeding, so they read the updated territory state.
            this.SendNotification(new DefaultNotication("update_alliance_city_status"));
        });
    }

    public void GetAllianceBuildingDetails(long objId, Action<AllianceBuildingResultVO> callBack, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["building_objid"] = objId;
        NetIndicatorManager.Instance.ShowIndicator(16202, vo);
        GKNet.Instance.Send<AllianceBuildingDetailsResponeVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_ALLIANCE_BUILDING_DETAILS, param, delegate (AllianceBuildingDetailsResponeVO receive)
        {
            if (callBack != null)
            {
                // Only the detail object is forwarded; nothing is seeded into a proxy here.
                callBack(receive.detail);
            }
        });
    }

    public void PlaceAllianceBuilding(int x, int y, int typeId, long objId, int use_gold, System.Action callback, int scene_obj_type)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["x"] = x;
        param["y"] = y;
        param["building_typeid"] = typeId;
        param["building_objid"] = objId;
        param["use_gold"] = use_gold;
        // scene_obj_type is sent only when it is non-zero.
        if (scene_obj_type != 0)
        {
            param["scene_obj_type"] = scene_obj_type;
        }
        GKNet.Instance.Send<AllianceBuildingResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.PLACE_ALLIANCE_BUILDING, param, delegate (AllianceBuildingResponseVO receive)
        {
            // Territory, config and resources are all seeded from the one response before the
            // callback, covering any gold spent when use_gold is set.
            AllianceTerritoryProxy.Instance.SeedTerritoryInfo(receive, typeId);
            PlayerProxy.Instance.SeedConfig(receive.player_config);
            PlayerProxy.Instance.SeedResource(receive.player_resource);
            if (callback != null)
            {
                callback();
            }
        });
    }

    public void InvokeAllianceBuilding(int typeId, long objId, System.Action callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["building_objid"] = objId;
        // Only the object id is sent; typeId is used only locally when seeding the result.
        GKNet.Instance.Send<AllianceBuildingDetailsResponeVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_BUILDING_RETRACT, param, delegate (AllianceBuildingDetailsResponeVO receive)
        {
            AllianceBuildingResponseVO vo = new AllianceBuildingResponseVO();
            vo.buildings = new List<AllianceBuildingResultVO>();
            // The returned detail is rewritten to x and y of -1 and a value of 0, then wrapped in
            // a placement-style response so SeedTerritoryInfo records the building as no longer on
            // the map.
            receive.detail.x = -1;
            receive.detail.y = -1;
            receive.detail.building_value = 0;
            vo.buildings.Add(receive.detail);
            AllianceTerritoryProxy.Instance.SeedTerritoryInfo(vo, typeId);
            if (callback != null)
            {
                callback();
            }
        });
    }

    public void RePlaceAllianceBuilding(AllianceBuildingVO building, long objId, int itemid, int item_count, int gold, int x, int y, Action callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["x"] = x;
        param["y"] = y;
        param["item_id"] = itemid;
        param["item_count"] = item_count;
        param["gold"] = gold;
        param["building_objid"] = objId;
        // The gold check runs after the parameters are built; if it fails nothing is sent and
        // callback never runs.
        if (PlayerProxy.Instance.HasEnoughGold(gold, true))
        {
            GKNet.Instance.Send<AddAllianceBuildingValueVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_BUILDING_MOVE, param, delegate (AddAllianceBuildingValueVO receive)
        {
            // Resources and items spent on the move are refreshed, then the caller's building
            // object is updated in place from the returned detail.
            PlayerProxy.Instance.SeedResource(receive.player_resource);
            ItemProxy.Instance.ChangePlayerItems(receive.item);
            building.Seed(receive.detail);
            if (callback != null)
            {
                callback();
            }
        });
        }
    }
    #endregion

    public void FindGPSList(int main_type, int min_distance, int obj_fte, System.Action<FindGPSListVO> callback, Action error = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // Type and level are sent as -1, so this search is driven by main type, minimum distance
        // and the fte value instead.
        param["obj_type"] = -1;
        param["obj_level"] = -1;
        param["obj_main_type"] = main_type;
        param["obj_min_distance"] = min_distance;
        param["obj_fte"] = obj_fte;
        GKNet.Instance.Send1<FindGPSListVO>(NetAPI.GAME_SERVER, 13010, param, delegate (FindGPSListVO receive)
        {
            if (receive.views != null)
            {
                // Server view points are seeded first with true, then each marching worker is
                // seeded again as its own view point on top of them.
                MapFogProxy.Instance.SeedViewPoints(receive.views, true);
                // Only workers of type MARCH are taken; CityProxy.Instance.City must be loaded, or
                // this lookup throws.
                var workers = CityProxy.Instance.City.workers.FindAll(w => w.type == WorkerType.MARCH);
                foreach (var item in workers)
                {
                    MapFogProxy.Instance.SeedViewPoint(item);
                }
            }

            // The callback gets the full response even when views is null and nothing was seeded.
            if (callback != null)
                callback(receive);
        }, error);
    }
}
