/*
 * Wires the game server's push messages and a set of player requests into the partial NetProxy
 * class. ReceiveServerBroadCast registers one GKNet handler per push API on the given address, and
 * each handler passes the decoded payload to the matching singleton proxy (City, Player, Map, Chat
 * and others), sometimes raising a notification afterwards. Each request method builds a parameter
 * dictionary and sends one request to NetAPI.GAME_SERVER through GKNet.Instance.Send or Send1. Its
 * success delegate seeds the returned fields into those proxies, then runs the caller's callback.
 * Several requests are sent only when PlayerProxy.HasEnoughGold passes, so a shortfall sends
 * nothing.
 */
using UnityEngine;
using SELSAVIO.Net;
using GKServer;
using SELSAVIO.MVC;
using System.Collections.Generic;
using System;
using SELSAVIO.I18N;

public partial class NetProxy : Proxy
{
    /// <summary>
    /// Binds one handler per push API to svrAddress. The handlers keep no state of their own; each
    /// forwards its payload to other proxies, so all lasting effects happen in those proxies.
    /// </summary>
    public void ReceiveServerBroadCast(string svrAddress)
    {
        // The common broadcast carries optional fields for many subsystems. Most blocks are
        // guarded by a null check, so a push only touches the parts it carries. The seeds from
        // building through merchant status are called without a guard, which leaves null handling
        // to those Seed methods.
        GKNet.Instance.Reveive<ServerResponseVO>(svrAddress, NetAPI.ReceiveAPI.COMMON_BROADCAST , delegate(ServerResponseVO receive) 
        {
            // The true flag here differs from the false flag that the worker and city seeds
            // receive below; its meaning lives in DragonProxy.
            if(receive.player_dragon != null)
            {
                DragonProxy.Instance.SeedDragon(receive.player_dragon, true);
            }

            if (receive.job != null)
            {
                // The job is stored before its type is checked, so every job is recorded whatever
                // its type. Only VIP and DRAGON_STAGE jobs raise anything extra.
                CityProxy.Instance.SeedWorker(receive.job, false);
                if (receive.job.type == (int)WorkerType.VIP)
                {
                    CityProxy.Instance.SendNotification(new DefaultNotication("vip_worker_update"));
                }
                else if (receive.job.type == (int)WorkerType.DRAGON_STAGE)
                {
                    // Maps the stage job id back to the dragon it belongs to. When no dragon
                    // matches, only a log line is written: no status notification is sent and no
                    // local push is queued.
                    DragonVO dragonVO  = DragonProxy.Instance.getStageJobDragonVO(receive.job.id);
                    if (dragonVO != null)
                    {
                        SendNotification(new DragonUpgradeNotication(dragonVO, "update_dragon_status"));
                        PushNotificationProxy.Instance.AddDragonUpgradeNotification(dragonVO);
                    }
                    else
                    {
                        Debug.Log("Dont find dragon for stage job:" + receive.job.id);
                    }
                }
            }

            if(receive.throne_detail != null)
            {
                // Throne data is seeded for the current kingdom id, GKGameVO.kid. The notification
                // then tells listeners the throne state changed.
                ThroneBattleProxy.Instance.SeedThroneInfo(receive.throne_detail, GKGameVO.kid);
                SendNotification(new DefaultNotication("throne_state_change"));
            }

            CityProxy.Instance.SeedBuilding(receive.building, false);
            CityProxy.Instance.SeedBuildings(receive.list);
            PlayerProxy.Instance.SeedConfig(receive.player_config);
            PlayerProxy.Instance.SeedResource(receive.player_resource);

            #region troop and trap
            CityProxy.Instance.SeedTroops(receive.troops);
            CityProxy.Instance.SeedTraps(receive.traps);
            #endregion

            // Scene objects are seeded against the current kingdom id, the same way the add-object
            // push further down does it.
            MapProxy.Instance.SeedMap(receive.scene_objs, GKGameVO.kid);
            // receive.item goes to ChangePlayerItems here. Its presence also gates the tutorial
            // flags further down, while receive.inventory goes through the same ChangePlayerItems
            // call separately.
            ItemProxy.Instance.ChangePlayerItems(receive.item);
            WatcherTowerProxy.Instapnce.SeedWatchNotify(receive.watchtower_notify_attack);
            CityProxy.Instance.SeedCityStates(receive.city_states);
            BuffProxy.Instance.changeBuff(receive.player_buff);

            #region city
            CityProxy.Instance.Seed(receive.city, false);
            #endregion

            #region merchant
            MapMerchantProxy.Instance.SeedMerchantVOInCity(receive.merchant_status_in_city);
            #endregion
            // Once the alliance is seeded, the hall-of-war rally list is requested again so it
            // matches the new alliance data.
            if (receive.alliance != null)
            {
                AllianceProxy.Instance.SeedAllianceVO(receive.alliance);

                Instance.OnGetHallofwarRallyList();
            }

            #region update_meesage list need to update
            if (receive.update_message != null)
            {
                // The request parameters are reset before CheckNewMessage runs for the pushed
                // channel and max id. The channel integer is cast to MessageProxy.MAX_ID. This
                // call passes true, while OnSendMessage passes false for the same check.
                MessageProxy.Instance.ResetRequestParm();
                MessageProxy.Instance.CheckNewMessage((MessageProxy.MAX_ID)receive.update_message.channel, receive.update_message.max, true);
            }
            #endregion
            #region research,troops,building,items
            if ( receive.techs != null)
            {
                ResearchProxy.Instance.SeedPlayerResearchs(receive.techs, false);
            }

            if (receive.being_marched_notify != null)
            {
                PlayerProxy.Instance.NotifyPlayerMarch(receive.being_marched_notify.player_name);
            }

            if (receive.ui_notify_all != null)
            {
                MarchProxy.Instance.NotifyRallyInfo(receive.ui_notify_all);
            }

            // ui_notify_one is a string and counts only when non-empty. ui_notify_all is checked
            // only for null. Both go to the same NotifyRallyInfo.
            if(!string.IsNullOrEmpty(receive.ui_notify_one))
            {
                MarchProxy.Instance.NotifyRallyInfo(receive.ui_notify_one);
            }
            #endregion
            #region task
            if(receive.mission_list != null)
            {
                TaskProxy.Instance.updatePlayerTasks(receive.mission_list);
            }
            #endregion

            if(receive.notice != null)
            {
                SendNotification(new PushNoticeNotication(receive.notice.id, receive.notice.type, receive.notice.args));
            }

            #region hold_troop
            if (receive.hold_troops != null)
            {
                HospitalProxy.Instance.SeedHospital(receive.hold_troops, null);
            }
            #endregion

            #region task complete
            // A mission_finish_id of zero or less means no task finished, so no toaster is shown.
            if (receive.mission_finish_id > 0)
            {
                TaskProxy.Instance.showTaskCompleteToaster(receive.mission_finish_id);
            }
            #endregion

            // Converts the drop dictionary into id/count pairs. For example, {"1001": 5} becomes
            // [[1001, 5]]. The pairs follow the dictionary's enumeration order. A key that is not
            // numeric makes Convert.ToInt32 throw, and then no drop notification is sent.
            if (receive.drop != null)
            {
                int[][] drops = new int[receive.drop.Count][];
                int i = 0;
                foreach (KeyValuePair<string, int> pair in receive.drop)
                {

                    int id = Convert.ToInt32(pair.Key);
                    drops[i++] = new int[] { id, pair.Value };
                }
                SendNotification(new MapDropNotication("map_drop", drops));
            }
            // The two tutorial triggers are read only when the push also carries item data. Each
            // fires only on the exact value 1.
            if (receive.item != null)
            {             
                if(receive.sfte_vip_active == 1)
                {
                    VIPProxy.Instance.sfte_vip_active = 1;
                    SendNotification(new DefaultNotication("SMALL_FTE_VIP_START"));
                }
                if(receive.sfte_level_3_speedup_active == 1)
                {
                    // The static run flag is set before the notification goes out through Facade,
                    // so listeners reacting to SPEEDUP_FTE_START already see it as true.
                    SpeedupTutorialTask.run = true;
                    Facade.Instance.SendNotification(new DefaultNotication("SPEEDUP_FTE_START"));
                }
            }

            if (receive.inventory != null)
            {
                ItemProxy.Instance.ChangePlayerItems(receive.inventory);
            }

            if(receive.view_delta != null)
            {
                MapFogProxy.Instance.UpdateViewPoint(receive.view_delta);
            }


            if(receive.forbid_info != null)
            {
                PlayerProxy.Instance.SeedBan(receive.forbid_info.type, receive.forbid_info.ornot, receive.forbid_info.endtime);
            }


            // Runs when the push names a non-empty min_ver and Utils.CompareVersion returns true
            // for the current GAME_VERSION against it. The result is reported as a SERVER_ERROR
            // network error carrying error_type 4.
            if (!string.IsNullOrEmpty(receive.min_ver) && Utils.CompareVersion(GKVersion.GAME_VERSION, receive.min_ver))
            {
                SendNotification(new NetErrorNotication(null, GKWebSocketErrors.SERVER_ERROR, new ServerPacket.Error() { error_type = 4 }));
            }

            if(receive.guard_towers != null)
            {
                ThroneBattleProxy.Instance.SeedThroneTower(receive.guard_towers, GKGameVO.kid);
            }

            if (receive.server_gift != null)
            {
                EvaGiftProxy.Instance.SeedGift(receive.server_gift);
            }
            if (receive.kingdom_flag != null)
            {
                ServerProxy.Instance.SeedServerFlag(receive.kingdom_flag);
            }

            if (receive.equip_on_list != null)
            {
                EquipProxy.Instance.SeedEquipmentEquip(receive.equip_on_list);
            }

            if (receive.equip_list != null)
            {
                EquipProxy.Instance.ChangePlayerEquip(receive.equip_list);
            }

            // Both the alliance job and the alliance research set this flag. That way a push
            // containing either or both sends the "alliance_research_change" notification just
            // once.
            bool allicanceResearch = false;
            if (receive.alliance_job != null)
            {
                CityProxy.Instance.SeedWorker(receive.alliance_job,false);
                allicanceResearch = true;
            }
            if (receive.alliance_research != null)
            {
                AllianceResearchProxy.Instance.SeedAllianceResearch(receive.alliance_research);
                allicanceResearch = true;
            }
            if(allicanceResearch)
            {
                SendNotification(new DefaultNotication("alliance_research_change"));
            }
        });

        // The single scene object is wrapped in a one-element list so that the same SeedMap path
        // used by the common broadcast handles it.
        GKNet.Instance.Reveive<ServerResponseMap>(svrAddress, NetAPI.ReceiveAPI.ADD_MAP_OBJ_BROADCAST, delegate(ServerResponseMap receive)
        {
            MapProxy.Instance.SeedMap(new List<ApiSceneObj>(new ApiSceneObj[] { receive.scene_obj }), GKGameVO.kid);
        });

        GKNet.Instance.Reveive<ServerResponseMap>(svrAddress, NetAPI.ReceiveAPI.DELETE_MAP_OBJ_BROADCAST, delegate(ServerResponseMap receive)
        {
            MapProxy.Instance.SeedDeleteObj(receive.scene_obj);
        });

        // Object state updates arrive as an untyped dictionary and are handed on unparsed.
        GKNet.Instance.Reveive<Dictionary<string, object>>(svrAddress, NetAPI.ReceiveAPI.UPDATE_MAP_OBJ_BROADCAST, delegate(Dictionary<string, object> receive)
        {
            MapProxy.Instance.SeedSceneObjStates(receive);
        });

        GKNet.Instance.Reveive<ServerResponseWatcherTowerObjVO>(svrAddress, NetAPI.ReceiveAPI.WATER_TOWER_BROADCAST, delegate(ServerResponseWatcherTowerObjVO receive)
        {
            WatcherTowerProxy.Instapnce.Seed(receive);
        });

        // The payload is ignored. Any push on this API is passed to NetRTS.HandleSvrCode with the
        // fixed code 11004.
        GKNet.Instance.Reveive<Dictionary<string, string>>(svrAddress, NetAPI.ReceiveAPI.OTHER_LOGIN_IN, delegate(Dictionary<string, string> receive)
        {
            NetRTS.HandleSvrCode(11004, string.Empty);
        });
        
        GKNet.Instance.Reveive<ChatServerVO>(svrAddress, NetAPI.ReceiveAPI.CHAT_SYSTEM, delegate(ChatServerVO receive)
        {
            ChatProxy.Instance.SeedSystemMsg(receive);
        });

        GKNet.Instance.Reveive<ChatServerVO>(svrAddress, NetAPI.ReceiveAPI.CHAT_KINGDOM, delegate(ChatServerVO receive)
        {
            ChatProxy.Instance.SeedKingdomMsg(receive);
        });

        GKNet.Instance.Reveive<ChatServerVO>(svrAddress, NetAPI.ReceiveAPI.CHAT_ALLIANCE, delegate(ChatServerVO receive)
        {
            // Alliance messages sent by the local player are dropped here. OnSendChatMessage
            // already adds its own copy to the chat cache when the send succeeds, so this check
            // stops the message from appearing twice.
            if (receive.player_id == PlayerProxy.Instance.playerId)
            {
                return;
            }
            ChatProxy.Instance.SeedAllianceMsg(receive);
        });

        #region 游戏服推送：跨服聊天
        // Pushed cross-kingdom chat follows the alliance rule: the local player's own messages are
        // skipped because OnSendChatMessage caches them under channel 6.
        GKNet.Instance.Reveive<ChatServerVO>(svrAddress, NetAPI.ReceiveAPI.CHAT_CROSS, delegate(ChatServerVO receive)
        {
            if (receive.player_id == PlayerProxy.Instance.playerId)
            {
                return;
            }
            ChatProxy.Instance.SeedCrossMsg(receive);
        });
        #endregion

        // Alliance dynamic messages are seeded into both the dynamic list and the alliance list.
        // Unlike the alliance channel, they are not filtered by sender.
        GKNet.Instance.Reveive<ChatServerVO>(svrAddress, NetAPI.ReceiveAPI.CHAT_ALLIANCE_DYN, delegate(ChatServerVO receive)
        {
            ChatProxy.Instance.SeedAllianceDynMsg(receive);
            ChatProxy.Instance.SeedAllianceMsg(receive);
        });
    }

    #region player
    /// <summary>
    /// Sends an empty parameter set. Only a reply with player_id above zero is seeded and runs the
    /// callback; any other reply leaves the callback uncalled. No error delegate is passed.
    /// </summary>
    public void getPlayerInfo(Action callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();

        GKNet.Instance.Send<ReceiveInitPlayerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.INIT_PLAYER_INFO, param, delegate(ReceiveInitPlayerVO obj)
        {            
            Debug.Log("---- #7 init player. ");
            if (obj.player_id > 0)
            {
                Debug.Log("---- #7 init player. ");
                PlayerProxy.Instance.Seed(obj);
                if (callback != null)
                {
                    callback();
                }
            }
            

        },null,false);
    }

    /// <summary>
    /// The gold check happens on the client before sending. If gold is short, nothing is sent and
    /// the callback never runs. On success the callback runs before KtProxy.ChangeAvatar.
    /// </summary>
    public void OnChangePlayerAvatar(int avatar, int price, Action callback=null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("avatar", avatar);
        param.Add("gold", price);

        if (PlayerProxy.Instance.HasEnoughGold(price))
            GKNet.Instance.Send<ReceiveChangePlayerConfigVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.PLAYER_CHANGE_AVATAR, param, delegate(ReceiveChangePlayerConfigVO obj)
            {
                if (obj.player_config != null)
                {
                    PlayerProxy.Instance.SeedConfig(obj.player_config);
                    // The avatar change notification goes out only when the reply carries
                    // player_config, right after that config is seeded.
                    PlayerProxy.Instance.sendAvatarChangeNotification();
                }

                if (obj.player_resource != null)
                {
                    PlayerProxy.Instance.SeedResource(obj.player_resource);
                }

                if (obj.item != null)
                {
                    ItemProxy.Instance.ChangePlayerItems(obj.item);
                }

                if(callback!=null)
                {
                    callback();
                }

                KtProxy.Instance.ChangeAvatar();
            });
    }

    /// <summary>
    /// Works like OnChangePlayerAvatar but takes no callback. With too little gold the call does
    /// nothing.
    /// </summary>
    public void OnChangePlayerName(string name, int price)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("name", name);
        param.Add("gold", price);

        if (PlayerProxy.Instance.HasEnoughGold(price))
            GKNet.Instance.Send<ReceiveChangePlayerConfigVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.PLAYER_CHANGE_NAME, param, delegate(ReceiveChangePlayerConfigVO obj)
            {
                if (obj.player_config != null)
                    PlayerProxy.Instance.SeedConfig(obj.player_config);
                if (obj.player_resource != null)
                    PlayerProxy.Instance.SeedResource(obj.player_resource);

                if (obj.item != null)
                {
                    ItemProxy.Instance.ChangePlayerItems(obj.item);
                }

                KtProxy.Instance.ChangeName();
            });
    }
    #endregion

    
    #region skill
    /// <summary>
    /// Asks for the next level. For example, id "12" at level 3 sends skill_id 12 and to_level 4.
    /// An id that is not numeric makes Convert.ToInt64 throw before anything is sent. The reply
    /// fields are seeded without null checks.
    /// </summary>
    public void OnLevelUpSkill(string id, int level, Action callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("skill_id",Convert.ToInt64(id));
        param.Add("to_level", level+1);

        GKNet.Instance.Send<ReceiveLevelUpSkillVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.LEVELUP_PLAYER_SKILL, param, delegate(ReceiveLevelUpSkillVO obj)
        {
            PlayerProxy.Instance.SeedConfig(obj.player_config);
            SkillProxy.Instance.SeedPlayerSkills(obj.skills);
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// The callback runs only when the reply carries skills, so a reply without skills finishes
    /// silently.
    /// </summary>
    public void OnResetSkill(int type,int gold, Action callback = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("type",type);
        param.Add("gold", gold);
        if(PlayerProxy.Instance.HasEnoughGold(gold))
            GKNet.Instance.Send<ReceiveResetSkillVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.RESET_PLAYER_SKILL, param, delegate(ReceiveResetSkillVO obj)
            {
                if (obj.player_config != null)
                {
                    PlayerProxy.Instance.SeedConfig(obj.player_config);
                }

                if (obj.player_resource != null)
                {
                    PlayerProxy.Instance.SeedResource(obj.player_resource);
                }

                if (obj.item != null)
                {
                    ItemProxy.Instance.ChangePlayerItems(obj.item);
                }

                if (obj.skills != null)
                {
                    SkillProxy.Instance.ResetPlayerSkills(obj.skills);
                    if (callback != null)
                    {
                        callback();
                    }
                }
            });
    }
    #endregion

    #region reasearch
    /// <summary>
    /// The callback runs in both branches, so callers are notified even when gold is short and no
    /// request is sent. The gold check reads resources["gold"] after WrapResources has taken the
    /// dictionary by reference. The dictionary it leaves therefore needs a "gold" key, or the
    /// indexer throws; a value above int.MaxValue makes Convert.ToInt32 throw.
    /// </summary>
    public void OnStudyResearch(string id, int level, long workerID, Dictionary<string, long> resources = null, Action callback = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("work_id",workerID);
        param.Add("tech_id", Convert.ToInt64(id));
        param.Add("to_level", level+1);
        param.Add("resource", WrapResources(ref resources));
        if( PlayerProxy.Instance.HasEnoughGold(Convert.ToInt32(resources["gold"])))
            GKNet.Instance.Send<ReceiveStudyResearchVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.RESEARCH_STUDY, param, delegate(ReceiveStudyResearchVO receive)
            {
                CityProxy.Instance.SeedWorker(receive.job, false);
                PlayerProxy.Instance.SeedResource(receive.player_resource);
                if (callback != null)
                {
                    callback();
                }
            });
        else
        {
            if(callback != null)
            {
                callback();
            }
        }

    }

    /// <summary>
    /// Sends the gold price directly rather than a resource map. As in OnStudyResearch, the
    /// callback runs whether or not the request is sent.
    /// </summary>
    public void OnInstantStudyResearch(string id, int level, int gold, Action callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("tech_id", Convert.ToInt64(id));
        param.Add("to_level", level + 1);
        param.Add("gold", gold);
        if (PlayerProxy.Instance.HasEnoughGold(gold))
            GKNet.Instance.Send<ReceiveInstantStudyResearchVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.RESEARCH_INSTANT_STUDY, param, delegate(ReceiveInstantStudyResearchVO receive)
            {
                if (receive.player_config != null)
                {
                    PlayerProxy.Instance.SeedConfig(receive.player_config);
                }

                if (receive.player_resource != null)
                {
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                }

                if (receive.techs != null)
                {
                    ResearchProxy.Instance.SeedPlayerResearchs(receive.techs, false);
                }

                if (callback != null)
                {
                    callback();
                }
            });
        else
        {
            if (callback != null)
            {
                callback();
            }
        }
    }

    /// <summary>
    /// Takes no callback. Callers see the result only through the seeded config, resources and job.
    /// </summary>
    public void OnCancelResearch(long workerID)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("work_id", workerID);
        GKNet.Instance.Send<ReceiveCancelResearchVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.RESEARCH_CANCEL, param, delegate(ReceiveCancelResearchVO receive)
        {
            if (receive.player_config != null)
            {
                PlayerProxy.Instance.SeedConfig(receive.player_config);
            }

            if (receive.player_resource != null)
            {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }

            if (receive.job != null)
            {
                CityProxy.Instance.SeedWorker(receive.job, false);
            }
        });		
    }
    

    #endregion

    #region message
    /// <summary>
    /// A thin wrapper: the raw reply goes to callBack and failures go to errorCallBack, with no
    /// proxy seeded here.
    /// </summary>
    public void OnRequestMessage(int channel, long maxId, Action<ReceiveMessageVO> callBack, Action<ServerPacket.Error> errorCallBack)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("message_id", maxId);
        param.Add("channel", channel);
        GKNet.Instance.Send<ReceiveMessageVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.REQUEST_MESSAGE, param, delegate(ReceiveMessageVO receive)
        {
            if (callBack != null)
            {
                callBack(receive);
            }
        },errorCallBack,false);
    }
    #endregion

    #region wall
    /// <summary>
    /// The reply is typed as city init data and passed whole to SeedWall.
    /// </summary>
    public void OnRepairWall(long cityID, Action callBack = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("city_id", cityID);
        GKNet.Instance.Send<ReceiveInitCityVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ZPROTO_CITY_RECOVER_DEFENCE, param, delegate(ReceiveInitCityVO obj)
        {
            CityProxy.Instance.SeedWall(obj);
            if (callBack != null)
            {
                callBack();
            }

        },null,false);
    }

    /// <summary>
    /// Resources, the worker job and the city are all seeded from the reply without null checks,
    /// and then the callback runs.
    /// </summary>
    public void OnOutFire(long cityID, Action callBack = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("city_id", cityID);
        GKNet.Instance.Send<WallOutFireVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ZPROTO_CITY_OUTFIRE, param, delegate(WallOutFireVO obj)
        {
            PlayerProxy.Instance.SeedResource(obj.player_resource);
            CityProxy.Instance.SeedWorker(obj.job, false);
            CityProxy.Instance.Seed(obj.city, false);
            if (callBack != null)
            {
                callBack();
            }

        },null,false);
    }

    #endregion

    #region chat
    /// <summary>
    /// The title is always "o". When the player is in an alliance, the alliance tag is appended
    /// after a fixed marker. For example, content "hi" with tag "ABC" is sent as
    /// "hi{#&amp;tag&amp;#}ABC".
    /// </summary>
    public void OnSendMessage(int playerid, string content, bool hasToaster, NetIndicatorVO vo = null)
    {
        var param = new Dictionary<string, object>();
        param["to_id"] = playerid;
        param["title"] = "o";
        if (AllianceProxy.Instance.alliance != null)
        {
            param["content"] = content + "{#&tag&#}" + AllianceProxy.Instance.alliance.tag;
        }
        else
        {
            param["content"] = content;
        }

        // The indicator is shown with vo before the send starts, so it covers the whole round
        // trip.
        NetIndicatorManager.Instance.ShowIndicator(13132, vo);
        GKNet.Instance.Send<ReceiveSendMessageVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SEND_MESSAGE, param, delegate(ReceiveSendMessageVO receive) 
        {
            // After a successful send, the reply's message channel and max id are checked with
            // false, unlike the push path. The toaster appears only if the caller asked for it.
            MessageProxy.Instance.CheckNewMessage((MessageProxy.MAX_ID)receive.update_message.channel, receive.update_message.max, false);
            if (hasToaster)
            {
                ToasterProxy.Instance.ShowToaster(I18n.T("toaster.sendmessage.succ"), "common_tanhao");
            }
        }, null,false);
    }

    /// <summary>
    /// The callback runs before the inventory from the reply is applied, so code in the callback
    /// still sees the old item counts.
    /// </summary>
    public void OnSendGift(int to_player,int item_id,int item_count,Action callback)
    {
        var param = new Dictionary<string, object>();
        param.Add("to_player", to_player);
        param.Add("item_id", item_id);
        param.Add("item_count", item_count);
        GKNet.Instance.Send<ReceiveSendGiftVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SEND_GIFT, param, delegate(ReceiveSendGiftVO receive)
        {
            if (callback != null)
                callback();
            if (receive.inventory != null)
                ItemProxy.Instance.ChangePlayerItems(receive.inventory);
        }, null, false);
    }

    /// <summary>
    /// Requests a history page for the given chat type and the player's alliance id. The reply
    /// fills the kingdom, alliance, alliance dynamic and cross-kingdom lists.
    /// </summary>
    public void OnGetChatList(int Type = 0,int Page = 0,NetIndicatorVO vo = null)
    {
        var param = new Dictionary<string, object>();
        param["chat_type"] = Type;
        param["page"] = Page;
        param["chat_id"] = PlayerProxy.Instance.allianceID;
        GKNet.Instance.Send<ChatListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CHAT_HISTORY, param, delegate(ChatListVO receive)
        {
            ChatProxy.Instance.SeedKingdomList(receive.world, receive.world_max_count);
            ChatProxy.Instance.SeedAllianceList(receive.alliance, receive.alliance_max_count);
            ChatProxy.Instance.SeedAllianceDynamic(receive.alliance_dyn, receive.alliance_dyn_max_count);
            ChatProxy.Instance.SeedCrossList(receive.cross_kingdom, receive.cross_kingdom_max_count);//添加跨服聊天频道
        }, null, false);
    }

    /// <summary>
    /// Always requests chat type 0, page 0, whatever type is passed. The type only picks which
    /// lists are seeded: 6 refreshes only the cross-kingdom list, and anything else refreshes
    /// kingdom, alliance and cross-kingdom lists, but not alliance dynamics. REFRESH_CHAT_MSG is
    /// sent in both cases.
    /// </summary>
    public void OnAssignChatCache(int type = -1)
    {
        var param = new Dictionary<string, object>();
        param["chat_type"] = 0;
        param["page"] = 0;
        param["chat_id"] = PlayerProxy.Instance.allianceID;
        GKNet.Instance.Send<ChatListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CHAT_HISTORY, param, delegate(ChatListVO receive)
        {
            if (type == 6)
            {
                ChatProxy.Instance.SeedCrossList(receive.cross_kingdom, receive.cross_kingdom_max_count, true);//添加跨服聊天频道
            }
            else
            {
                ChatProxy.Instance.SeedKingdomList(receive.world, receive.world_max_count, true);
                ChatProxy.Instance.SeedAllianceList(receive.alliance, receive.alliance_max_count, true);
                ChatProxy.Instance.SeedCrossList(receive.cross_kingdom, receive.cross_kingdom_max_count, true);//添加跨服聊天频道
            }
            
            SendNotification(new ChatNotification("REFRESH_CHAT_MSG"));
        }, null ,false);
    }

    /// <summary>
    /// Sends the message under the raw command id through Send1. On success, the sent message is
    /// rebuilt locally and pushed into the chat cache; this is why the alliance and cross-kingdom
    /// pushes skip the player's own messages.
    /// </summary>
    public void OnSendChatMessage(int cmd, string msg, NetIndicatorVO vo = null, Action callback = null, Action errCallback = null)
    {
        var param = new Dictionary<string, object>();
        param["msg"] = msg;
        GKNet.Instance.Send1<EmptyClassVo>(NetAPI.GAME_SERVER, cmd, param, delegate(EmptyClassVo receive)
        {
            // Maps the command to a cache channel: 12001 goes to 1, 12002 to 2, 12004 to 6, and
            // any other command to 0.
            var ch_type = 0;
            if (cmd == 12001)
            {
                ch_type = 1;
            }
            else if (cmd == 12002)
            {
                ch_type = 2;
            }
            else if (cmd == 12004)//跨服聊天
            {
                ch_type = 6;
            }
            var player = PlayerProxy.Instance;
            var alliance = AllianceProxy.Instance.alliance;
            // The local copy takes its timestamp from Settings.ServerTime and its alliance tag
            // from the current alliance, or an empty string when there is none.
            var chatVo = new GKView.ChatVO(player.playerId, player.Name, msg, player.Avatar, player.VIP, Settings.ServerTime, ch_type, alliance != null ? alliance.tag : string.Empty);
            ChatProxy.Instance.PushChatCacheList(ch_type, chatVo);
            if (callback != null)
                callback();
        }, delegate()
        {
            if (errCallback != null)
                errCallback();
        });
    }

    /// <summary>
    /// Sends the text, target and source languages, type and tag, plus an MD5 digest of the message
    /// joined with a fixed suffix. The callback gets the reply first; then UPDATE_TRANSLATION_MSG
    /// carries the returned msg, type and tag to listeners.
    /// </summary>
    public void OnTranslation(string msg, string target, string source = "", string tag="", int type = 1,Action<TranslationServerVO> callback = null,NetIndicatorVO vo = null)
    {
        var param = new Dictionary<string, object>();
        param["tolang"] = target;
        param["source"] = source;
        param["msg"] = msg;
        param["type"] = type;
        param["tag"] = tag;
        
        param["v"] = Utils.Md5Sum(msg + "TRANSLATION_SALT_PLACEHOLDER");
        GKNet.Instance.Send<TranslationServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.REQUEST_TRANSLATION, param, delegate(TranslationServerVO receive)
        {
            if (callback != null)
            {
                callback(receive);
            }
            SendNotification(new ChatNotification("UPDATE_TRANSLATION_MSG", receive.msg, receive.type, receive.tag));
        },null,false);
    }
    #endregion

    #region task
    /// <summary>
    /// The callback runs before the mission list, resources, inventory and config from the reply
    /// are seeded, so it sees the state from before acceptance.
    /// </summary>
    public void OnAcceptTask(int mission_id, Action callBack, Action error)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("mission_id",mission_id);
        GKNet.Instance.Send1<AcceptTaskVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ACCEPT_TASK, param, delegate(AcceptTaskVO receive)
        {
            if (callBack != null)
            { 
                callBack();
            }
            if(receive.mission_list != null)
            {
                TaskProxy.Instance.updatePlayerTasks(receive.mission_list);
            }
            if (receive.player_resource != null)
            {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }
            if (receive.inventory != null)
            {
                ItemProxy.Instance.ChangePlayerItems(receive.inventory);
            }
            if (receive.player_config != null)
            {
                PlayerProxy.Instance.SeedConfig(receive.player_config);
            }
        }, error);
    }

    #endregion

    #region time task

    /// <summary>
    /// The refresh time for type is always updated. The task list is updated only when present. The
    /// list notification is sent before the callback runs.
    /// </summary>
    public void GetTimeTaskList(int type, Action callBack = null)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("type", type);
        GKNet.Instance.Send<GetAllianceTaskListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_QUEST_GET_LIST, param, delegate(GetAllianceTaskListVO receive)
        {
            TaskProxy.Instance.updateTimeTaskRefreshTime(receive.refresh, type);
            if(receive.list != null)
            {
                TaskProxy.Instance.updatePlayerTimeTasks(receive.list, receive.gds_list, type);
            }
            SendNotification(new DefaultNotication("updateAllianceTaskListNotification"));
            if (callBack != null)
            {
                callBack();
            }
        }, null, false);
    }

    /// <summary>
    /// The callback runs first. Then the job, refresh time, task list and alliance are seeded,
    /// followed by the reward fields. Reward inventory goes to SeedPlayerItems rather than
    /// ChangePlayerItems, the call used by the other handlers here.
    /// </summary>
    public void OnAcceptTimeTask(int type,int pos, long workerID, Action callBack, Action<ServerPacket.Error> error)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("type", type);
        param.Add("pos_id", pos);
        param.Add("jw_id", workerID);
        GKNet.Instance.Send<AcceptAllianceTaskVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_QUEST_ACCEPT_QUEST, param, delegate(AcceptAllianceTaskVO receive)
        {
            if (callBack != null)
            {
                callBack();
            }
            if(receive.job != null)
            {
                CityProxy.Instance.SeedWorker(receive.job,false);
            }
            TaskProxy.Instance.updateTimeTaskRefreshTime(receive.refresh, type);
            if(receive.list != null)
            {
                // Only the common list is passed here; the second list argument is null, unlike
                // GetTimeTaskList, which passes gds_list.
                TaskProxy.Instance.updatePlayerTimeTasks(receive.list, null, type);
            }
            if(receive.alliance!= null)
            {
                AllianceProxy.Instance.SeedAllianceVO(receive.alliance);
            }

            if(receive.rewards.player_config != null)
            {
                PlayerProxy.Instance.SeedConfig(receive.rewards.player_config);
            }

            if(receive.rewards.player_resource != null)
            {
                PlayerProxy.Instance.SeedResource(receive.rewards.player_resource);
            }

            if(receive.rewards.inventory != null)
            {
                ItemProxy.Instance.SeedPlayerItems(receive.rewards.inventory);
            }

        }, error);
    }

    /// <summary>
    /// The server error object is discarded. The delegate below calls the parameterless error
    /// action only when one was given, and the callback runs after the job, refresh time and list
    /// are seeded.
    /// </summary>
    public void OnStartTimeTask(int type, int pos_id, Action callBack, Action error)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("type", type);
        param.Add("pos_id", pos_id);
        GKNet.Instance.Send<StartAllianceTaskVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_QUEST_BEGIN_QUEST, param, delegate(StartAllianceTaskVO receive)
        {
            if (receive.job != null)
            {
                CityProxy.Instance.SeedWorker(receive.job, false);
            }
            TaskProxy.Instance.updateTimeTaskRefreshTime(receive.refresh, type);
            if (receive.list != null)
            {
                TaskProxy.Instance.updatePlayerTimeTasks(receive.list, null, type);
            }
            if (callBack != null)
            {
                callBack();
            }
        }, delegate(ServerPacket.Error obj) {
            if(error!=null)
            {
                error();
            }
        },false);
    }
    #endregion
}
