/*
 * Sends game-server requests for timed tasks, alliance invites and gifts, market lookups, embassy
 * reinforcements, VIP items, in-app payments, push settings, activities, map view points and
 * account binding, and writes each reply into the matching singleton proxy. Most methods build a
 * string-keyed dictionary body and pass it with a typed reply class to GKNet.Instance.Send, Send1
 * or Reveive. Proxy updates happen inside the reply lambdas, so they run only after a reply
 * arrives, not when the method returns. Client state lives in the proxies (PlayerProxy, ItemProxy,
 * CityProxy, PaymentProxy, ActivityProxy, AccountProxy and others), not in this class. Callers see
 * results through optional callbacks, those proxies, or the notifications sent from here, and the
 * order of proxy updates and callbacks in each handler decides which state a callback sees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using GKServer;
using GKClient;
using GKView;
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;

public partial class NetProxy : Proxy
{
    #region 任务相关
    /// <summary>
    /// 刷新时空任务
    /// </summary>
    /// <param name="type">1:银币商队任务　２:金币商队任务</param>
    public void OnRefreshTimeTaskList(int type, int gold, Action callBack, Action errorCallBack)
    {
        // The body is built before the gold check, so a short-gold return simply discards it
        // without sending anything.
        Dictionary<string, object> body = new Dictionary<string, object>();
        body.Add("type", type);
        body.Add("gold", gold);

        // When the player lacks the gold, errorCallBack runs and no request is sent. This is the
        // only path in this method that reaches errorCallBack, because the Send call below passes
        // no error handler.
        if (!PlayerProxy.Instance.HasEnoughGold(gold, true))
        {
            if (errorCallBack != null)
            {
                errorCallBack();
            }
            return;
        }
        // The refresh countdown for this type is always updated. The task list and resources are
        // applied only when present, and callBack runs last so it sees all of them.
        GKNet.Instance.Send<RefreshAllianceTaskListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_QUEST_REFRESH_LIST, body, (receive) =>
        {
            //////刷新时空任务倒计时
            TaskProxy.Instance.updateTimeTaskRefreshTime(receive.refresh, type);
            // A reply without a list leaves the stored timed tasks for this type unchanged, while
            // the countdown above is still refreshed.
            if (receive.list != null)
            {
                //////刷新时空任务列表
                TaskProxy.Instance.updatePlayerTimeTasks(receive.list, receive.gds_list, type);
            }
            // Resources are seeded only when the server includes them, so a free refresh that
            // returns no resources keeps the current totals.
            if (receive.player_resource != null)
            {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }
            // callBack takes no arguments; callers read the refreshed tasks from TaskProxy.
            if (callBack != null)
            {
                callBack();
            }
        });
    }
    #endregion

    #region  联盟相关
    /// <summary>
    /// 接受邀请
    /// </summary>
    /// <param name="invite_id"></param>
    /// <param name="status"></param>
    public void ReplyInvite(long invite_id, int status, long message_id, Action<int> callback)
    {
        // The invite id, the reply status and the id of the message that carried the invite are
        // all sent, so the server can settle the invite and its message in one call.
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["invite_id"] = invite_id;
        body["status"] = status;
        body["message_id"] = message_id;
        // Player config is seeded before the callback, so the callback sees any config the reply
        // changed.
        GKNet.Instance.Send<AllianceAcceptResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_INVITE_REPLY, body, (receive) =>
        {
            // SeedConfig runs with no null check on player_config, unlike the VIP and gift
            // handlers further down.
            PlayerProxy.Instance.SeedConfig(receive.player_config);
            if (callback != null)
            {
                // The callback gets the invite status returned by the server, which may differ
                // from the status that was requested.
                callback(receive.alliance_invite.status);
            }
        });
    }
    #endregion

    #region 市场相关
    /// <summary>
    /// 查询市场中心信息
    /// </summary>
    public void RequestCheckMarket(int playerID, Action<int, int, long, int> callback)
    {
        // Only the target player's id is sent; the reply describes that player's city.
        var body = new Dictionary<string, object>();
        body["target_pid"] = playerID;
        // The callback receives x coordinate, y coordinate, city id and level, in that order, and
        // nothing is written to any proxy.
        GKNet.Instance.Send<ApiResourceHelpCheck>(NetAPI.GAME_SERVER, NetAPI.SendAPI.REQUEST_CHECK_MARKET, body, (receive) =>
        {
            if (callback != null)
                callback(receive.city.xCoord, receive.city.yCoord, receive.city.city_id, receive.city.level);
        });
    }
    #endregion

    #region 大使馆相关
    /// <summary>
    /// There is no callback; callers read the reinforcement list from CityProxy after the reply
    /// arrives.
    /// </summary>
    public void RequestGetReinforceList()
    {
        Dictionary<string, object> body = new Dictionary<string, object>();

        // The whole reply object is handed to CityProxy, which does the work of storing it.
        GKNet.Instance.Send<ApiEmbassyReinforceList>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_REINFORCE_MARCH_LIST, body, (receive) =>
        {
            CityProxy.Instance.SeedEmbassyReinforceList(receive);
        });
    }
    #endregion

    #region vip相关
    /// <summary>
    /// Collects the reward attached to a message on the given channel. On success the inventory is
    /// updated before callback runs.
    /// </summary>
    public void CollectReward(long messageId, int channel, Action callback, Action errorCallBack)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["message_id"] = messageId;
        body["channel_id"] = channel;
        // This method supplies its own error handler, so both server error handling and
        // errorCallBack run on failure.
        GKNet.Instance.Send<ReceiveInitItemVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.MESSAGE_COLLECT_REWARD, body, (receive) =>
        {
            ItemProxy.Instance.ChangePlayerItems(receive.inventory);
            if(callback != null)
            {
                callback();
            }
        }, (err) =>
        {
            // NetRTS.HandleSvrCode receives the server's error number and text before
            // errorCallBack runs, so callers do not have to report the error themselves.
            NetRTS.HandleSvrCode(err.error_no, err.errStr);
            if (errorCallBack != null)
            {
                errorCallBack();
            }
        });
    }

    /// <summary>
    /// Loads the VIP worker state with an empty request and then notifies listeners under the same
    /// name OnVIPStartItem uses.
    /// </summary>
    public void InitVIPConfig()
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        GKNet.Instance.Send<ReceiveVIPWorkerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.VIP_GET_STATUS, body, (obj) =>
        {
            // The second argument to SeedWorker is false here and in OnVIPStartItem.
            CityProxy.Instance.SeedWorker(obj.job, false);

            // The notification is sent even if the reply carried no job, unlike OnVIPStartItem,
            // which sends it only when a job is present.
            SendNotification(new DefaultNotication("vip_worker_update"));
        });
    }

    /// <summary>
    /// Starts a VIP item. The item id and the gold to spend are sent together, and gold is checked
    /// locally before anything is sent.
    /// </summary>
    public void OnVIPStartItem(int item_id, int gold, Action callback = null)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body.Add("item_id", item_id);
        body.Add("gold", gold);
        // When gold is short this returns silently: no request is sent and callback never runs, so
        // callers must not rely on the callback to close a dialog in that case.
        if (!PlayerProxy.Instance.HasEnoughGold(gold, true))
        {
            return;
        }
        GKNet.Instance.Send<ReceiveVIPStartVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.VIP_START, body, (receive) =>
        {
            if (receive.player_resource != null)
            {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }
            // "vip_worker_update" is sent here through CityProxy, and only when the reply carries
            // a job, so listeners are not woken for replies that changed no worker.
            if (receive.job != null)
            {
                CityProxy.Instance.SeedWorker(receive.job, false);
                // Resources, worker and items are each applied only when present, and callback
                // runs after all of them.
                CityProxy.Instance.SendNotification(new DefaultNotication("vip_worker_update"));
            }
            if (receive.item != null)
            {
                ItemProxy.Instance.ChangePlayerItems(receive.item);
            }
            if(callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Buys VIP points by using count copies of an item, or gold in its place. item_count is sent
    /// alongside item_id and gold.
    /// </summary>
    public void OnVIPPointItem(int item_id, int gold, int count, Action callback = null)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body.Add("item_id", item_id);
        body.Add("gold", gold);
        body.Add("item_count", count);
        // As in OnVIPStartItem, short gold ends the call with no request and no callback.
        if (!PlayerProxy.Instance.HasEnoughGold(gold, true))
        {
            return;
        }

        GKNet.Instance.Send<ReceiveVIPPointVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.VIP_POINT_BUY, body, (receive) =>
        {
            if (receive.player_resource != null)
            {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }
            if (receive.player_config != null)
            {
                PlayerProxy.Instance.SeedConfig(receive.player_config);
            }
            if (receive.item != null)
            {
                ItemProxy.Instance.ChangePlayerItems(receive.item);
            }
            if (callback != null)
            {
                callback();
            }
        });
    }
        #endregion

    #region 支付相关

    /// <summary>
    /// Sends a store receipt to the server for validation together with the product's iap_id and
    /// the transaction id.
    /// </summary>
    public void OnPayment(string receipt_data, int iap_id, string transaction_id, Action<IapGDS> callback, Action<int> errorback)
    {
        Dictionary<string, object> body = new Dictionary<string, object>()
        {
            { "receipt_data", receipt_data },
            { "iap_id", iap_id },
            { "transaction_id", transaction_id }
        };
        // errorback is passed straight through to Send1 and is never invoked by this method
        // itself.
        GKNet.Instance.Send1<ReceivePaymentVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT, body, (receive) =>
        {
            // PaymentProxy is refreshed before the callback, so the callback sees the updated
            // payment state.
            PaymentProxy.Instance.RefreshPayment(receive, true);
            if (callback != null)
            {
                // The callback gets only the first config entry. A null or empty iap_cfg yields
                // null, so callbacks must handle a null IapGDS.
                IapGDS iap = receive.iap_cfg == null || receive.iap_cfg.Count <= 0 ? null : receive.iap_cfg[0];
                callback(iap);
            }
        }, null, errorback);
    }

    /// <summary>
    /// Registers a handler for VALIDATE_PAYMENT_RECEIPT, the same API OnPayment uses, and applies
    /// replies with the same RefreshPayment(receive, true) call.
    /// </summary>
    public void OnReceivePaymentRefresh()
    {
        // No callback is taken; listeners must watch PaymentProxy for changes.
        GKNet.Instance.Reveive<ReceivePaymentVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT, (receive) =>
        {
            PaymentProxy.Instance.RefreshPayment(receive, true);
        });
    }
    /// <summary>
    /// 获取铜锁已购买列表
    /// </summary>
    public void OnIapList(Action callback, Action error = null, int iap_class = 0, int iap_type = 0)
    {
        // Both filters default to 0, so a call with no filter arguments sends iap_class 0 and
        // iap_type 0.
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["iap_class"] = iap_class;
        body["iap_type"] = iap_type;
        GKNet.Instance.Send1<AcceptIAPList>(NetAPI.GAME_SERVER, NetAPI.SendAPI.IAP_LIST, body, (receive) =>
        {
            // iap_class picks the store in PaymentProxy: 0 or any negative value goes to seed, and
            // a positive value such as 2 goes to seedFunctionIapList. Both receive the same four
            // fields.
            if (iap_class > 0)
            {
                PaymentProxy.Instance.seedFunctionIapList(receive.product_ids, receive.extra_gold, receive.bought_count, receive.iap_cfg);
            }
            else
            {
                PaymentProxy.Instance.seed(receive.product_ids, receive.extra_gold, receive.bought_count, receive.iap_cfg);
            }
            // Weekly, monthly, quarterly and yearly card draw and end times are seeded in both
            // branches, after the list, and before callback runs.
            PaymentProxy.Instance.seedTimeCardTime(receive.weekly_card_draw_time, receive.weekly_card_end_time,receive.monthly_card_draw_time,receive.monthly_card_end_time, receive.quarterly_card_draw_time,receive.quarterly_card_end_time, receive.yearly_card_draw_time,receive.yearly_card_end_time);
            if (callback != null)
            {
                callback();
            }
        }, error, null);
    }

    /// <summary>
    /// 金币随机礼包
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="error"></param>
    public void OnIapRandomList(Action callback, Action error = null)
    {
        // Loads the gold random-pack list. The reply's next_time is stored with the products, so
        // PaymentProxy holds the list and its next refresh time together.
        Dictionary<string, object> body = new Dictionary<string, object>();
        // The error lambda ignores the server error and calls error with no arguments, so callers
        // can't tell why it failed.
        GKNet.Instance.Send<AcceptIAPRandomList>(NetAPI.GAME_SERVER, NetAPI.SendAPI.IAP_RANDOM_LIST, body, (receive) =>
        {
            PaymentProxy.Instance.seedRandom(receive.product_ids, receive.extra_gold, receive.iap_cfg, receive.next_time);
            if (callback != null)
            {
                callback();
            }
        }, (err) =>
        {
            if (error != null)
            {
                error();
            }
        });
    }

    /// <summary>
    /// 获取每日特惠列表
    /// </summary>
    public void OnDailyIapList(Action callback, Action error = null)
    {
        // Fetches today's daily deals. Today's purchase counts and their configs are seeded
        // together.
        Dictionary<string, object> body = new Dictionary<string, object>();
        // error is passed straight to Send1, and the final argument is null, as in OnIapList.
        GKNet.Instance.Send1<AcceptDailyIAPList>(NetAPI.GAME_SERVER, NetAPI.SendAPI.DAILY_IAP_LIST, body, (receive) =>
        {
            PaymentProxy.Instance.seedDailyIapList(receive.iap_today_counts, receive.iap_cfg);
            if (callback != null)
            {
                callback();
            }
        }, error, null);
    }

    /// <summary>
    /// 我要爆币获取部分参数
    /// </summary>
    public void OnIAppPayTransData(string transdata, Action<string> callback, Action error = null)
    {
        // Sends the caller's transdata string unchanged and returns the server's data string
        // through callback.
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["transdata"] = transdata;
        // Nothing is stored in any proxy; the returned string goes only to callback, and failures
        // reach error without details.
        GKNet.Instance.Send<IAppPayTransDataReceive>(NetAPI.GAME_SERVER, NetAPI.SendAPI.IAPPPAY_TRANSDATA, body, (receive) =>
        {
            if (callback != null)
            {
                callback(receive.data);
            }
        }, (err) =>
        {
            if (error != null)
            {
                error();
            }
        });
    }

    /// <summary>
    /// Claims the gold for a time card identified by iap_id. The reply has the same type as a
    /// receipt validation.
    /// </summary>
    public void OnDrawGoldByCard(int iap_id, Action callback, Action error = null)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["iap_id"] = iap_id;
        GKNet.Instance.Send<ReceivePaymentVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.DRAW_GOLD_BY_CARD, body, (receive) =>
        {
            // The second argument is false here, while OnPayment and OnReceivePaymentRefresh pass
            // true for the same reply type.
            PaymentProxy.Instance.RefreshPayment(receive, false);
            if (callback != null)
            {
                callback();
            }
        }, (err) =>
        {
            if (error != null)
            {
                error();
            }
        });
    }
    #endregion

    #region 推送相关
    /// <summary>
    /// Any switch passed as -1 or lower is left out of the request, so one call can change just
    /// some settings. For example, OnSNSSettings(null, -1, 1, -1, -1, -1, -1, -1) sends only
    /// {"alliance": 1}.
    /// </summary>
    public void OnSNSSettings(string end_point, int worldmap, int alliance, int alliance_war, int resource, int social, int events, int bonus, Action callback = null)
    {
        Dictionary<string, object> req = new Dictionary<string, object>();
        // end_point is sent only when non-empty, so later calls can change switches without
        // re-registering the endpoint.
        if (!string.IsNullOrEmpty(end_point))
        {
            req["end_point"] = end_point;
        }
        // Each switch is added to the body under its own key, but only when its value is 0 or
        // above.
        if (worldmap > -1)
        {
            req["worldmap"] = worldmap;
        }
        if (alliance > -1)
        {
            req["alliance"] = alliance;
        }
        if (alliance_war > -1)
        {
            req["alliance_war"] = alliance_war;
        }
        if (resource > -1)
        {
            req["resource"] = resource;
        }
        if (social > -1)
        {
            req["social"] = social;
        }
        if (events > -1)
        {
            // The events parameter is sent under the key "event", not "events".
            req["event"] = events;
        }
        if (bonus > -1)
        {
            // The bonus parameter is sent under the key "buff".
            req["buff"] = bonus;
        }
        // Only the keys present in the reply are written into snsSwitch; every missing key leaves
        // its slot unchanged.
        GKNet.Instance.Send<Dictionary<string, int>>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SNS_ARNS, req, (receive) =>
        {
            // A null reply skips every update and the callback too.
            if (receive != null)
            {
                if (receive.ContainsKey("worldmap"))
                {
                    // snsSwitch slots follow a fixed order: 0 worldmap, 1 alliance, 2
                    // alliance_war, 3 resource, 4 social, 5 event, 6 buff. Any code reading
                    // snsSwitch must use the same indices.
                    PushNotificationProxy.Instance.snsSwitch[0] = receive["worldmap"];
                }
                if (receive.ContainsKey("alliance"))
                {
                    PushNotificationProxy.Instance.snsSwitch[1] = receive["alliance"];
                }
                if (receive.ContainsKey("alliance_war"))
                {
                    PushNotificationProxy.Instance.snsSwitch[2] = receive["alliance_war"];
                }
                if (receive.ContainsKey("resource"))
                {
                    PushNotificationProxy.Instance.snsSwitch[3] = receive["resource"];
                }
                if (receive.ContainsKey("social"))
                {
                    PushNotificationProxy.Instance.snsSwitch[4] = receive["social"];
                }
                if (receive.ContainsKey("event"))
                {
                    PushNotificationProxy.Instance.snsSwitch[5] = receive["event"];

                    // A returned event value of 1 also schedules the solo alliance event timer
                    // notification. A value of 0 only stores the flag; this method removes nothing
                    // already scheduled.
                    if (PushNotificationProxy.Instance.snsSwitch[5] == 1)
                    {
                        PushNotificationProxy.Instance.AddSoloAllianceEventTimerNotification();
                    }
                }
                if (receive.ContainsKey("buff"))
                {
                    PushNotificationProxy.Instance.snsSwitch[6] = receive["buff"];
                }
                // callback runs only when a reply arrived, after every switch present in it has
                // been stored.
                if (callback != null)
                {
                    callback();
                }
            }
        });
    }
    #endregion

    #region 活动相关
    /// <summary>
    /// The indicator is keyed by the API name and shown before sending, so callers may pass a
    /// NetIndicatorVO to configure it.
    /// </summary>
    public void OnGetActivityList(NetIndicatorVO vo = null, Action<List<ActivityVO>> CallBack = null)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        // ShowIndicator is called before the request goes out, so the indicator is already up
        // while the request is pending.
        NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.GET_ACTIVITY_LIST, vo);
        GKNet.Instance.Send<ActivityListServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_ACTIVITY_LIST, body, (obj) =>
        {
            // SeedActivity stores the activities and returns the list that is handed to CallBack.
            List<ActivityVO> list = ActivityProxy.Instance.SeedActivity(obj.list);
            if(CallBack != null)
            {
                CallBack(list);
            }
        });
    }

    /// <summary>
    /// Uses the same API as OnGetActivityInfoInstant, but shows an indicator and stores the result
    /// through SeedActivityPaymentData, with no callback.
    /// </summary>
    public void OnGetActivityInfo(long id, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> req = new Dictionary<string, object>();
        req.Add("id", id);
        NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.GET_ACTIVITY_GDS, vo);
        GKNet.Instance.Send<Activity_PaymentDataServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_ACTIVITY_GDS, req, (receive) =>
        {
            ActivityProxy.Instance.SeedActivityPaymentData(receive);
        });
    }

    /// <summary>
    /// Shows no indicator. SeedPaymentData runs only when callback is non-null, so a null callback
    /// sends the request and then discards the reply.
    /// </summary>
    public void OnGetActivityInfoInstant(long id, Action<Activity_PaymentDataVO> callback)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body.Add("id", id);
        GKNet.Instance.Send<Activity_PaymentDataServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_ACTIVITY_GDS, body, (receive) =>
        {
            // The converted data object is what the callback receives.
            if (callback != null)
            {
                Activity_PaymentDataVO data = ActivityProxy.Instance.SeedPaymentData(receive);
                callback(data);
            }
        });
    }

    /// <summary>
    /// Only id and page are sent. type is used only locally to tag the stored log.
    /// </summary>
    public void OnGetActivityLog(long id, int page, int type, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body.Add("id", id);
        body.Add("page", page);
        NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.GET_ACTIVITY_LOG, vo);
        GKNet.Instance.Send<Activity_PaymentListLogVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_ACTIVITY_LOG, body, (receive) =>
        {
            // false marks this as the regular activity log; OnGetActivityLordLog passes true for
            // the same reply type.
            ActivityProxy.Instance.SeedActivityPaymentLog(receive.list, type, false);
        });
    }

    /// <summary>
    /// Same request shape as OnGetActivityLog, but on the lord-log API, and the log is stored with
    /// the flag true.
    /// </summary>
    public void OnGetActivityLordLog(long id, int page, int type, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body.Add("id", id);
        body.Add("page", page);
        NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.GET_ACTIVITY_LORD_LOG, vo);
        GKNet.Instance.Send<Activity_PaymentListLogVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_ACTIVITY_LORD_LOG, body, (receive) =>
        {
            // true marks the stored entries as lord log entries.
            ActivityProxy.Instance.SeedActivityPaymentLog(receive.list, type, true);
        });
    }
    #endregion

    #region 联盟礼物盒
    /// <summary>
    /// callBack is invoked without a null check, so callers must supply one; the gift list is
    /// passed on without being stored.
    /// </summary>
    public void OnGetAllianceGiftList(Action<List<ApiAllianceGiftVO>> callBack)
    {
        var body = new Dictionary<string, object>();
        GKNet.Instance.Send<ReceiveAllianceGiftVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_ALLIANCE_GIFT_LIST, body, (receive) =>
        {
            // receive.list goes directly to the caller.
            callBack(receive.list);
        });
    }

    /// <summary>
    /// Opens every alliance gift at once and applies the returned config, resources, alliance,
    /// equipment and items.
    /// </summary>
    public void OnOpenAllAllianceGift(Vector3 flyPos, Action<Dictionary<string, int>> callBack, Action<List<long[]>> resourceBack)
    {
        var body = new Dictionary<string, object>();
        GKNet.Instance.Send<ReceiveOpenAllAllianceGiftVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.OPENALL_ALLIANCE_GIFT, body, (receive) => {

            // Each part of the reply is applied only when present, so a partial reply leaves the
            // other proxies untouched.
            if(receive.player_config != null)
            {
                PlayerProxy.Instance.SeedConfig(receive.player_config);
            }
            // resourceBack runs only when resources come back.
            if (receive.player_resource != null)
            {
                if (resourceBack != null)
                {
                    // The reward list is computed before SeedResource, while PlayerProxy still
                    // holds the resource values from before this reply.
                    List<long[]> reward_list = gerResourceRewards(receive.player_resource);
                    resourceBack(reward_list);
                }
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }
            if(receive.alliance != null)
            {
                AllianceProxy.Instance.SeedAllianceVO(receive.alliance, null, 0, 0);
            }
            if (receive.equip_list != null)
            {
                EquipProxy.Instance.ChangePlayerEquip(receive.equip_list);
            }
            // Changed rewards are computed from the returned inventory before ChangePlayerItems
            // applies it, so GetChangeRewards sees the old items. It is called even when inventory
            // is null.
            Dictionary<string, int> changeRewards = GameRewardsProxy.Instance.GetChangeRewards(receive.inventory);
            if (callBack != null)
            {
                callBack(changeRewards);
            }
            // Items are applied last, after callBack has been given the change dictionary.
            if (receive.inventory != null)
            {
                ItemProxy.Instance.ChangePlayerItems(receive.inventory);
            }
        });
    }

    /// <summary>
    /// Opens one gift by id. Unlike the open-all version, config, alliance and inventory are
    /// applied without null checks.
    /// </summary>
    public void OnOpenAllianceGift(long id, Action<ReceiveOpenAllianceGiftVO> callBack, Action<List<long[]>> resourceBack)
    {
        var body = new Dictionary<string, object>();
        body["id"] = id;
        GKNet.Instance.Send<ReceiveOpenAllianceGiftVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.OPEN_ALLIANCE_GIFT, body, (receive) =>
        {
            // SeedConfig and SeedAllianceVO run before callBack, so the callback sees the updated
            // config and alliance.
            PlayerProxy.Instance.SeedConfig(receive.player_config);
            AllianceProxy.Instance.SeedAllianceVO(receive.alliance, null, 0, 0);
            // callBack receives the raw reply and runs before equipment, items and resources are
            // applied, so at that point those proxies still hold the earlier values.
            callBack(receive);
            if(receive.equip_list != null)
            {
                EquipProxy.Instance.ChangePlayerEquip(receive.equip_list);
            }
            ItemProxy.Instance.ChangePlayerItems(receive.inventory);
            // As in OnOpenAllAllianceGift, resource rewards are computed before SeedResource
            // stores the new totals.
            if (receive.player_resource != null)
            {
                if (resourceBack != null)
                {
                    List<long[]> reward_list = gerResourceRewards(receive.player_resource);
                    resourceBack(reward_list);
                }
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }
        });
    }

    /// <summary>
    /// Deletes one gift by id and passes the server's deleted-id list to callBack as an object;
    /// callBack must be non-null.
    /// </summary>
    public void OnClearAllianceGift(long id, Action<object> callBack)
    {
        var body = new Dictionary<string, object>();
        body["id"] = id;
        GKNet.Instance.Send<ReceiveClearAllianceGiftVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CLEAR_ALLIANCE_GIFT, body, (receive) =>
        {
            callBack(receive.del_list);
        });
    }

    /// <summary>
    /// Clears all gifts with an empty request; the reply is handled the same way as in
    /// OnClearAllianceGift.
    /// </summary>
    public void OnClearAllAllianceGift(Action<object> callBack)
    {
        var body = new Dictionary<string, object>();
        GKNet.Instance.Send<ReceiveClearAllianceGiftVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CLEAR_ALL_ALLIANCE_GIFT, body, (receive) =>
        {
            callBack(receive.del_list);
        });
    }

        #endregion

        #region  视野相关

    /// <summary>
    /// Loads the player's map view points and then adds one for each march in the city.
    /// </summary>
    public void InitViewPoints()
    {
        // This request is sent with a null body instead of an empty dictionary.
        GKNet.Instance.Send<MapViewPointVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_PLAYER_MAP_VIEWS, null, receive =>
        {
            // The server's view points are seeded first with true; the per-march points are added
            // afterwards.
            MapFogProxy.Instance.SeedViewPoints(receive.views, true);

            //遍历行军, 按服务器给出的类型筛选出行军并刷新视野点
            var marches = CityProxy.Instance.City.workers.FindAll(w => w.type == WorkerType.MARCH);
            // Each worker of type MARCH adds its own view point, so marches already underway
            // appear in the fog view.
            foreach (var m in marches)
            {
                MapFogProxy.Instance.SeedViewPoint(m);
            }
        });
    }

    #endregion

    #region 账号相关
    /// <summary>
    /// Fetches the current user's linked Google, WeChat and Facebook ids and stores them in
    /// AccountProxy.
    /// </summary>
    public void OnGetAccountInfo(Action callback = null)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        // The user id comes from PlayerProxy, so this depends on the player already being loaded.
        body["user_id"] = PlayerProxy.Instance.UserId;
        GKNet.Instance.Send<AccountInfoServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_ACCOUNT_USER, body, (receive) =>
        {
            // All three ids are overwritten from the reply, including any that came back empty.
            AccountProxy.GooglePlusID = receive.account.google_id;
            AccountProxy.WechatID = receive.account.wechat_id;
            AccountProxy.FacebookID = receive.account.facebook_id;
            if (callback != null)
                callback();
        });
    }

    /// <summary>
    /// The caller builds the bind arguments. After binding, all three linked ids are refreshed from
    /// the reply.
    /// </summary>
    public void OnBindFacebook(Dictionary<string, object> args, Action callback)
    {
        GKNet.Instance.Send<BindIAccountServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.BIND_FACEBOOK, args, (receive) =>
        {
            AccountProxy.FacebookID = receive.account.facebook_id;
            AccountProxy.WechatID = receive.account.wechat_id;
            AccountProxy.GooglePlusID = receive.account.google_id;
            if (callback != null)
                callback();
        });
    }

    /// <summary>
    /// Looks up the game account linked to the Facebook login and offers to switch to it.
    /// </summary>
    public void OnGetOtherFBInfo(Action callback = null)
    {
        GKNet.Instance.Send1<AccountInfoServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_FB_OTHER_USER, AccountProxy.GetFBInfoArgs(), (receive) =>
        {
            // The alert text shows the other account's kingdom, name and level from the reply.
            string content = I18N.T("alert.notice.switchaccount.step3", new Dictionary<string, object>() { { "kingdom_id", receive.account.current_world }, { "name", receive.player_config.name }, { "level", receive.player_config.level } });
            // Cancel is an empty action, so declining leaves the current account untouched.
            GKAlert.Show(content, I18N.T("common.notice", null), ALERT_LEVEL.NOTICE, 6, I18N.T("common.confirm", null), () =>
            {
                // The switch happens only on confirm: five AccountProxy fields are replaced with
                // the other account's values, and then "restart_game" is sent.
                AccountProxy.FacebookID = receive.account.facebook_id;
                AccountProxy.WechatID = receive.account.wechat_id;
                AccountProxy.GooglePlusID = receive.account.google_id;
                AccountProxy.UserID = receive.account.id;
                AccountProxy.OrgMobileID = receive.account.org_mobile_id;
                // The restart notification goes out after every account field is set, so the
                // restart uses the new identity.
                SendNotification(new DefaultNotication("restart_game"));
            }, () =>
            {
            }, I18N.T("common.cancel", null), NGUIText.Alignment.Left);
            // callback runs right after the alert is shown, not when the player confirms, so it
            // can't be used to detect a switch.
            if (callback != null)
                callback();
        }, () => 
        {
            // On failure callback still runs, so callers get the same signal for success and
            // error.
            if (callback != null)
                callback();
        }, null);
    }

    /// <summary>
    /// Binding arguments for Google come from AccountProxy.BindGPArgs, not from the caller.
    /// </summary>
    public void OnBindGoogle(Action callback)
    {
        Dictionary<string, object> args = null;
        // After binding, all three linked ids are refreshed from the reply.
        args = AccountProxy.BindGPArgs();
        GKNet.Instance.Send<BindIAccountServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.BIND_GOOGLE, args, (receive) =>
        {
            AccountProxy.FacebookID = receive.account.facebook_id;
            AccountProxy.GooglePlusID = receive.account.google_id;
            AccountProxy.WechatID = receive.account.wechat_id;
            if (callback != null)
                callback();
        });
    }

    /// <summary>
    /// Same switch flow as OnGetOtherFBInfo for Google, but with plain Send, no callback and no
    /// error handler.
    /// </summary>
    public void OnGetOtherGPInfo()
    {
        // On confirm the same five AccountProxy fields are replaced and "restart_game" is sent;
        // cancel does nothing.
        GKNet.Instance.Send<AccountInfoServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_GP_OTHER_USER, AccountProxy.GetGPInfoArgs(), (receive) =>
        {
            string content = I18N.T("alert.notice.switchaccount.step3", new Dictionary<string, object>() { { "kingdom_id", receive.account.current_world }, { "name", receive.player_config.name }, { "level", receive.player_config.level } });
            GKAlert.Show(content, I18N.T("common.notice", null), ALERT_LEVEL.NOTICE, 6, I18N.T("common.confirm", null), () =>
            {
                AccountProxy.FacebookID = receive.account.facebook_id;
                AccountProxy.GooglePlusID = receive.account.google_id;
                AccountProxy.WechatID = receive.account.wechat_id;
                AccountProxy.UserID = receive.account.id;
                AccountProxy.OrgMobileID = receive.account.org_mobile_id;
                SendNotification(new DefaultNotication("restart_game"));
            }, () =>
            {
            }, I18N.T("common.cancel", null), NGUIText.Alignment.Left);
        });
    }

    /// <summary>
    /// Binding arguments for WeChat come from AccountProxy.BindWXArgs; afterwards all three linked
    /// ids are refreshed.
    /// </summary>
    public void OnBindWX(Action callback)
    {
        Dictionary<string, object> args = null;
        args = AccountProxy.BindWXArgs();
        GKNet.Instance.Send<BindIAccountServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.BIND_WX, args, (receive) =>
        {
            AccountProxy.FacebookID = receive.account.facebook_id;
            AccountProxy.WechatID = receive.account.wechat_id;
            AccountProxy.GooglePlusID = receive.account.google_id;
            if (callback != null)
                callback();
        });
    }

    /// <summary>
    /// WeChat version of the account switch: it shows the other account and restarts only on
    /// confirm, with no callback.
    /// </summary>
    public void OnGetOtherWXInfo()
    {
        GKNet.Instance.Send<AccountInfoServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_WX_OTHER_USER, AccountProxy.GetWXInfoArgs(), (receive) =>
        {
            string content = I18N.T("alert.notice.switchaccount.step3", new Dictionary<string, object>() { { "kingdom_id", receive.account.current_world }, { "name", receive.player_config.name }, { "level", receive.player_config.level } });
            GKAlert.Show(content, I18N.T("common.notice", null), ALERT_LEVEL.NOTICE, 6, I18N.T("common.confirm", null), () =>
            {
                AccountProxy.FacebookID = receive.account.facebook_id;
                AccountProxy.WechatID = receive.account.wechat_id;
                AccountProxy.GooglePlusID = receive.account.google_id;
                AccountProxy.UserID = receive.account.id;
                AccountProxy.OrgMobileID = receive.account.org_mobile_id;
                SendNotification(new DefaultNotication("restart_game"));
            }, () =>
            {
            }, I18N.T("common.cancel", null), NGUIText.Alignment.Left);
        });
    }
    #endregion
}
