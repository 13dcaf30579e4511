/*
 * Wraps game-server requests for castle achievements, the wheel game, alliance war history,
 * titles, comments, membership and applications, dragons and runes as methods of the NetProxy
 * partial class. Each method builds a string-keyed message body, sends it through GKNet.Instance
 * with a NetAPI.SendAPI key and an expected reply type, and handles the reply in a lambda. Those
 * handlers write returned data into shared singletons such as ItemProxy, PlayerProxy, DragonProxy,
 * AllianceProxy and CityProxy, before or after the caller's callback, so the order inside each
 * handler decides what state a callback sees. Methods that accept an Action error go through Send1
 * and hand it on; the rest use Send.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKServer;
using SELSAVIO.Net;

public partial class NetProxy : Proxy
{

    //获取城堡系统数据
    public void getCastleAchievementList(Action<CastleAchievementListVO> callback)
    {
        // The request body is empty. The reply reaches the caller only when both achievement_list
        // is present and a callback was given, so a reply without that list is dropped without
        // notice.
        Dictionary<string, object> messageBody = new Dictionary<string, object>();
        GKNet.Instance.Send<CastleAchievementListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_CASTLE_ACHIEVEMENT_LIST, messageBody, (CastleAchievementListVO receive) =>
        {
            if (receive.achievement_list != null && callback != null)
            {
                callback(receive);
            }
        }, null);
    }
    //领取城堡系统预约数据
    public void ClaimCastleAchievement(int aid, Action<List<CastleAchievementVO>> callback, Action error)
    {
        Dictionary<string, object> messageBody = new Dictionary<string, object>();
        messageBody["aid"] = aid;
        // The callback receives only the refreshed achievement list, not the whole reply. The
        // reward inventory is merged into ItemProxy under its own check, so it is applied even
        // when the callback is null or the list is missing.
        GKNet.Instance.Send1<ClaimCastleAchievementVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CLAIM_CASTLE_ACHIEVEMENT, messageBody, (ClaimCastleAchievementVO receive) =>
        {
            if (receive.achievement_list != null && callback != null)
            {
                callback(receive.achievement_list);
            }
            if (receive.rewards != null)
            {
                ItemProxy.Instance.ChangePlayerItems(receive.rewards.inventory);
            }
        }, error);
    }
    //获取转盘数据
    public void getWheelGameInfo(Action<WheelGameInfoVO> callback)
    {
        Dictionary<string, object> messageBody = new Dictionary<string, object>();
        // The reply is forwarded unchanged and no local model is touched, so any cached wheel
        // state has to be updated by the callback itself.
        GKNet.Instance.Send<WheelGameInfoVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_WHEEL_GAME_INFO, messageBody, (WheelGameInfoVO receive) =>
        {
            if (callback != null)
            {
                callback(receive);
            }
        }, null);
    }
    //重置转盘
    public void refreshWheelGameInfo(Action<WheelGameInfoVO> callback)
    {
        Dictionary<string, object> messageBody = new Dictionary<string, object>();
        // Same shape as getWheelGameInfo but with the refresh key. The new wheel state reaches
        // client code only through the callback.
        GKNet.Instance.Send<WheelGameInfoVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.REFRESH_WHEEL_GAME_INFO, messageBody, (WheelGameInfoVO receive) =>
        {
            if (callback != null)
            {
                callback(receive);
            }
        }, null);
    }
    //拉动转盘
    public void playWheelGame(Action<PlayWheelGameVO> callback, Action error)
    {
        Dictionary<string, object> messageBody = new Dictionary<string, object>();
        GKNet.Instance.Send1<PlayWheelGameVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.PLAY_WHEEL_GAME, messageBody, (PlayWheelGameVO receive) =>
        {

            // The won item is merged before the callback runs, so a callback that reads ItemProxy
            // already sees it.
            if (receive.item != null)
            {
                ItemProxy.Instance.ChangePlayerItems(receive.item);
            }
            if (receive.player_resource != null)
            {
                // Resources are passed to PlayerProxy.delaySeedResource as a coroutine started on
                // MainGame.Instance with a 3f argument. activeWheelGame2ndJackpot calls
                // SeedResource directly instead.
                MainGame.Instance.StartCoroutine(PlayerProxy.Instance.delaySeedResource(receive.player_resource, 3f));
            }
            if (callback != null)
            {
                callback(receive);
            }
        }, error);
    }
    //转盘头奖
    public void activeWheelGame2ndJackpot(Action<ActiveWheelGame2ndJackpotVO> callback)
    {
        Dictionary<string, object> messageBody = new Dictionary<string, object>();
        // Items and resources are both applied synchronously here, and both come before the
        // callback, so the callback reads updated values.
        GKNet.Instance.Send<ActiveWheelGame2ndJackpotVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ACTIVE_WHEEL_GAME_2ND_JACKPOT, messageBody, (ActiveWheelGame2ndJackpotVO receive) =>
        {
            if (receive.item != null)
            {
                ItemProxy.Instance.ChangePlayerItems(receive.item);
            }
            if (receive.player_resource != null)
            {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }
            if (callback != null)
            {
                callback(receive);
            }
        }, null);
    }
    /// <summary>
    /// Sends his_id with less_than fixed at 1. The reply goes to the callback as is, and no error
    /// handler is passed.
    /// </summary>
    public void GetAllianceWarHistoryList(long his_id, System.Action<AllianceWarHistoryListVO> callBack)
    {
        Dictionary<string, object> messageBody = new Dictionary<string, object>();
        messageBody["his_id"] = his_id;
        messageBody["less_than"] = 1;
        GKNet.Instance.Send<AllianceWarHistoryListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_WAR_HISTORY, messageBody, (AllianceWarHistoryListVO receive) =>
        {
            if (callBack != null)
            {
                callBack(receive);
            }
        }, null);
    }
    /// <summary>
    /// 任命盟职务
    /// </summary>
    /// <param name="pid">Pid.</param>
    /// <param name="title">Title.</param>
    public void AppointAllianceTitle(long pid, int title)
    {
        // The selected member is sent as target_id together with the title number.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["title"] = title;
        dic["target_id"] = pid;
        GKNet.Instance.Send<AllianceTitlesVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_APPOINT_TITLE, dic, (AllianceTitlesVO receive) =>
        {
            // The server returns the full title list, which replaces the alliance's titles before
            // the notification goes out. This lets listeners of update_alliance_titles read the
            // new list; the toast only confirms success.
            AllianceProxy.Instance.alliance.SeedTitleList(receive.title_list);
            ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.appoint.success"), "common_tanhao", 0);
            SendNotification(new DefaultNotication("update_alliance_titles"));
        });
    }
    /// <summary>
    /// 罢免盟职务
    /// </summary>
    /// <param name="pid">Pid.</param>
    public void CancelAllianceTitle(long pid)
    {
        // Only target_id is sent. The handler matches AppointAllianceTitle apart from the toast
        // text key.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["target_id"] = pid;
        GKNet.Instance.Send<AllianceTitlesVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_CANCEL_TITLE, dic, (AllianceTitlesVO receive) =>
        {
            AllianceProxy.Instance.alliance.SeedTitleList(receive.title_list);
            ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.depose.success"), "common_tanhao", 0);
            SendNotification(new DefaultNotication("update_alliance_titles"));
        });
    }

    /// <summary>
    /// The value -1 is both the default and a mode switch. It is sent as dragon_type, and the reply
    /// is parsed as a DragonInfoList whose player_dragons are seeded. Any other value expects a
    /// single DragonInfo; for example, GetDragonInfo() loads the list and GetDragonInfo(2) loads
    /// one dragon. The callback runs after seeding in both cases.
    /// </summary>
    public void GetDragonInfo(int dragon_type = -1, Action callback = null)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["dragon_type"] = dragon_type;
        if (dragon_type == -1)
        {
            GKNet.Instance.Send<DragonInfoList>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_DRAGON_INFO, dic, (DragonInfoList receive) =>
            {
                DragonProxy.Instance.SeedDragon(receive.player_dragons, true);
                if (callback != null)
                {
                    callback();
                }
            });
        }
        else
        {
            GKNet.Instance.Send<DragonInfo>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_DRAGON_INFO, dic, (DragonInfo receive) =>
            {
                DragonProxy.Instance.SeedDragon(receive.player_dragon, true);
                if (callback != null)
                {
                    callback();
                }
            });
        }
    }
    /// <summary>
    /// 领取龙七天礼物
    /// </summary>
    /// <param name="dragon_type"></param>
    public void GetDragonGift(int dragon_type)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["dragon_type"] = dragon_type;
        // Asks for the seven-day rewards of one dragon type and passes the single reply to
        // DragonProxy.SeedDragonGift.
        GKNet.Instance.Send<DragonSevenDaysReward>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_DRAGON_SEVENDAYS_REWARDS, dic, (DragonSevenDaysReward receive) =>
        {
            DragonProxy.Instance.SeedDragonGift(receive);
        });
    }
    /// <summary>
    /// 领取所有龙的礼物
    /// </summary>
    public void GetDragonGift()
    {
        // Uses the same API key as the typed overload but with an empty body, so the reply is
        // parsed as a list and its reward_list is seeded.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        GKNet.Instance.Send<DragonSevenDaysRewardList>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_DRAGON_SEVENDAYS_REWARDS, dic, (DragonSevenDaysRewardList receive) =>
        {
            DragonProxy.Instance.SeedDragonGift(receive.reward_list);
        });
    }
    /// <summary>
    /// 取消
    /// </summary>
    public void OnDragonStageCancel(long workerId, int dragon_type)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // Goes through SET_DRAGON_INFO with a fixed action value of 15 plus the worker id (sent as
        // jw_id) and dragon_type. The returned dragon replaces the local one.
        dic["action"] = 15;
        dic["jw_id"] = workerId;
        dic["dragon_type"] = dragon_type;
        GKNet.Instance.Send<GKServer.DragonVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SET_DRAGON_INFO, dic, (GKServer.DragonVO receive) =>
        {
            DragonProxy.Instance.SeedDragon(receive.player_dragon, true);
        }
        );
    }
    /// <summary>
    /// 龙升级
    /// </summary>
    /// <param name="action">Action.</param>
    /// <param name="dragon">Dragon.</param>
    public void UpgradeDragon(int action, DragonVO dragon, int gold)
    {
        // The gold argument is sent as gems. The handler seeds items, the dragon and any
        // resources, then branches on gold, not on the reply. With gold 50 it opens the upgrade
        // confirm; with gold 0 it registers a push notification instead. In both cases it uses the
        // dragon object passed in, not receive.player_dragon.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["action"] = action;
        dic["dragon_id"] = dragon.id;
        dic["gems"] = gold;
        dic["dragon_type"] = dragon.DragonType;
        GKNet.Instance.Send<GKServer.DragonVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SET_DRAGON_INFO, dic, (GKServer.DragonVO receive) =>
        {
            ItemProxy.Instance.SeedPlayerItems(receive.item);
            DragonProxy.Instance.SeedDragon(receive.player_dragon, true);
            if (receive.player_resource != null)
            {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }
            if (gold > 0)
            {
                DragonProxy.Instance.OpenDragonUpgradeConfirm(dragon);
            }
            else
            {
                PushNotificationProxy.Instance.AddDragonUpgradeNotification(dragon);
            }
        },
            null, false);
    }
    /// <summary>
    /// 龙进化
    /// </summary>
    public void StepDragon(int action, DragonVO dragon)
    {
        // Same request as UpgradeDragon without gems. Each part of the reply is null-checked
        // before seeding, and the step confirm always opens afterwards with the caller's dragon
        // object.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["action"] = action;
        dic["dragon_id"] = dragon.id;
        dic["dragon_type"] = dragon.DragonType;
        GKNet.Instance.Send<GKServer.DragonVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SET_DRAGON_INFO, dic, (GKServer.DragonVO receive) =>
        {
            if (receive.item != null)
            {
                ItemProxy.Instance.SeedPlayerItems(receive.item);
            }
            if (receive.player_dragon != null)
            {
                DragonProxy.Instance.SeedDragon(receive.player_dragon, true);
            }
            if (receive.player_resource != null)
            {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }
            DragonProxy.Instance.OpenDragonStepConfirm(dragon);
        },
            null, false);
    }
    /// <summary>
    /// 喂养龙
    /// </summary>
    public void FeedDragonXP(int action, DragonVO dragon, int gold, int item_type, System.Action callback, System.Action error)
    {
        // Sends gems and item_type along with the dragon. The callback runs only after items,
        // dragon and resources are seeded, so it sees the fed dragon. Failures go to the error
        // action through Send1.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["action"] = action;
        dic["dragon_id"] = dragon.id;
        dic["gems"] = gold;
        dic["item_type"] = item_type;
        dic["dragon_type"] = dragon.DragonType;
        GKNet.Instance.Send1<GKServer.DragonVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SET_DRAGON_INFO, dic, (GKServer.DragonVO receive) =>
        {
            ItemProxy.Instance.SeedPlayerItems(receive.item);
            DragonProxy.Instance.SeedDragon(receive.player_dragon, true);
            if (receive.player_resource != null)
            {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }
            if (callback != null)
            {
                callback();
            }
        },
      error, null);
    }
    /// <summary>
    /// 确认培养
    /// </summary>
    /// <param name="dragonid">Dragonid.</param>
    public void ConfirmUpgrade(int action, long dragonid, int dragon_type)
    {
        // Takes the dragon id and type directly instead of a DragonVO. The reply only reseeds the
        // dragon.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["action"] = action;
        dic["dragon_id"] = dragonid;
        dic["dragon_type"] = dragon_type;
        GKNet.Instance.Send<GKServer.DragonVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SET_DRAGON_INFO, dic, (GKServer.DragonVO receive) =>
        {
            DragonProxy.Instance.SeedDragon(receive.player_dragon, true);
        },
            null, false);
    }
    /// <summary>
    /// Items are seeded before the dragon. There is no callback, so the UI learns of the change
    /// through DragonProxy.
    /// </summary>
    public void UpgradeSkillStar(int action, int skillid, long dragonid, int dragon_type)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["action"] = action;
        dic["skill_id"] = skillid;
        dic["dragon_id"] = dragonid;
        dic["dragon_type"] = dragon_type;
        GKNet.Instance.Send<GKServer.DragonVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SET_DRAGON_INFO, dic, (GKServer.DragonVO receive) =>
        {
            ItemProxy.Instance.SeedPlayerItems(receive.item);
            DragonProxy.Instance.SeedDragon(receive.player_dragon, true);
        },
            null, false);
    }
    /// <summary>
    /// Sends the talent id and gem cost. On success the dragon is reseeded and a success toast is
    /// shown.
    /// </summary>
    public void UseDragonTalent(int action, int talentId, long dragonid, int gold, int dragon_type)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["action"] = action;
        dic["gems"] = gold;
        dic["talent_id"] = talentId;
        dic["dragon_id"] = dragonid;
        dic["dragon_type"] = dragon_type;
        GKNet.Instance.Send<GKServer.DragonVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SET_DRAGON_INFO, dic, (GKServer.DragonVO receive) =>
        {
            DragonProxy.Instance.SeedDragon(receive.player_dragon, true);
            ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.usedragontalent.success"), "common_tanhao", 0);
        },
            null, false);
    }
    /// <summary>
    /// General-purpose SET_DRAGON_INFO call that adds optional fields only when they carry a value.
    /// An itemType above 0 adds both item_type and item_count, a price above 0 adds item_gold, a
    /// dragonId above 0 and a non-empty name are added, and dragon_type is added only when above
    /// -1. For example, SetDragonInfo(3, itemType: 7, itemCount: 2) sends action, item_type and
    /// item_count only.
    /// </summary>
    public void SetDragonInfo(int action, System.Action<ApiReceiveRewardsVO> callback = null, int itemType = 0, int itemCount = 0, int price = 0,
        System.Action itemCallBack = null, string dragonName = "", long dragonId = 0, int dragon_type = -1, Action error = null)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["action"] = action;
        if (itemType > 0)
        {
            dic["item_type"] = itemType;
            dic["item_count"] = itemCount;
        }
        if (price > 0)
        {
            dic["item_gold"] = price;
        }
        if (dragonId > 0)
        {
            dic["dragon_id"] = dragonId;
        }
        if (!string.IsNullOrEmpty(dragonName))
        {
            dic["dragon_name"] = dragonName;
        }
        if(dragon_type > -1)
        {
            dic["dragon_type"] = dragon_type;
        }
        GKNet.Instance.Send1<GKServer.DragonVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SET_DRAGON_INFO, dic, (GKServer.DragonVO receive) =>
        {
            DragonProxy.Instance.SeedDragon(receive.player_dragon, true);
            if (callback != null)
            {
                // For action 5 the callback gets receive.rewards and the rewards inventory is
                // merged; any other action passes null. Both steps sit inside the callback check,
                // so without a callback no rewards inventory is merged here. receive.item is
                // merged either way, then itemCallBack runs.
                callback(action == 5 ? receive.rewards : null);
                if (action == 5)
                {
                    ItemProxy.Instance.ChangePlayerItems(receive.rewards.inventory);
                }
            }
            ItemProxy.Instance.ChangePlayerItems(receive.item);
            if (itemCallBack != null)
            {
                itemCallBack();
            }
        },
            error);
    }
    /// <summary>
    /// 领取龙7天礼物
    /// </summary>
    /// <param name="day">Day.</param>
    /// <param name="callback">Callback.</param>
    public void OnClaimDragonSevenDaysItem(int day, int dragon_type, System.Action<ApiReceiveRewardsVO> callback)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // The day is zero-based here, while the index sent is one-based: day 0 becomes index 1 and
        // day 6 becomes index 7. The callback runs before the reward inventory is merged into
        // ItemProxy.
        dic["index"] = day + 1;
        dic["dragon_type"] = dragon_type;
        GKNet.Instance.Send<DragonSevenDaysClaimServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_DRAGON_REWARD, dic, (DragonSevenDaysClaimServerVO receive) =>
        {
            callback(receive.rewards);
            ItemProxy.Instance.ChangePlayerItems(receive.rewards.inventory);
        },
            null, false);
    }
    /// <summary>
    /// 开启徽章
    /// </summary>
    public void OnActivePlayerRune(int runeId, System.Action callback)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // The rune id is sent as group_id. The returned player_config is seeded before the
        // callback runs.
        dic["group_id"] = runeId;
        GKNet.Instance.Send<ActivePlayerRuneServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ACTIVE_PLAYER_RUNE, dic, (ActivePlayerRuneServerVO receive) =>
        {
            PlayerProxy.Instance.SeedConfig(receive.player_config);
            callback();
        },
            null, false);
    }

    /// <summary>
    /// 制作徽章
    /// </summary>
    /// <param name="runeID">组件ID.</param>
    /// <param name="count">制作次数</param>
    public void OnRusePlayerRune(int runeID, int count, Action error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // Crafts count runes of the given id. No success callback is taken; the only effect of a
        // reply is the inventory merge, and errors reach the error action through Send1.
        dic["rune_id"] = runeID;
        dic["count"] = count;
        GKNet.Instance.Send1<OpPlayerRuneServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.RUSE_PLAYER_RUNE, dic, (OpPlayerRuneServerVO receive) =>
        {

            ItemProxy.Instance.ChangePlayerItems(receive.inventory);

        }, error);
    }

    /// <summary>
    /// 拆解徽章
    /// </summary>
    /// <param name="runeID">组件ID.</param>
    /// <param name="count">拆解个数</param>
    public void OnBreakPlayerRune(int runeID, int count, Action error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["rune_id"] = runeID;
        dic["count"] = count;
        // Mirror of OnRusePlayerRune with the break key. The reply's inventory is merged the same
        // way.
        GKNet.Instance.Send1<OpPlayerRuneServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.BREAK_PLAYER_RUNE, dic, (OpPlayerRuneServerVO receive) =>
        {
            ItemProxy.Instance.ChangePlayerItems(receive.inventory);
        }, error);
    }

    /// <summary>
    /// 检查联盟求助礼包状况
    /// </summary>
    public void OnUpdateAllianceFirstState(Action callback)
    {
        // Empty body. The reply's player_config is reseeded before the optional callback runs.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        GKNet.Instance.Send<AllianceJoinResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.UPDATE_ALLIANCE_OPEN_FIRST_STATE, dic, (AllianceJoinResponseVO receive) =>
        {
            PlayerProxy.Instance.SeedConfig(receive.player_config);
            if (callback != null)
            {
                callback();
            }
        },
            null, false);

    }


    /// <summary>
    /// The override has an empty body, so removing the proxy runs no cleanup from this class part.
    /// </summary>
    public override void OnRemove()
    {
    }

    /// <summary>
    /// Builds [code, gain] pairs by subtracting PlayerProxy's current amounts from player_resource,
    /// keeping only positive differences in the order wood (2), food (1), stone (3), ore (4). For
    /// example, wood 1500 against 1200 locally gives {2, 300}, while food 800 against 900 is
    /// skipped. It must run before the new resources are seeded into PlayerProxy; afterwards every
    /// difference is zero and the list is empty.
    /// </summary>
    List<long[]> gerResourceRewards(ApiResourceVO player_resource)
    {
        List<long[]> vos = new List<long[]>();

        long value = player_resource.wood - PlayerProxy.Instance.Wood;
        if (value > 0)
        {
            vos.Add(new long[2] { 2, value });
        }
        value = player_resource.food - PlayerProxy.Instance.Food;
        if (value > 0)
        {
            vos.Add(new long[2] { 1, value });
        }
        value = player_resource.stone - PlayerProxy.Instance.Stone;
        if (value > 0)
        {
            vos.Add(new long[2] { 3, value });
        }
        value = player_resource.ore - PlayerProxy.Instance.Ore;
        if (value > 0)
        {
            vos.Add(new long[2] { 4, value });
        }
        return vos;
    }

    /// <summary>
    /// 获取联盟留言列表
    /// </summary>
    /// <param name="allianceid">Allianceid.</param>
    /// <param name="Page">Page.</param>
    public void OnGetAllianceCommentList(long allianceid, int Page = 0, NetIndicatorVO vo = null)
    {
        // The indicator is shown under the API key before sending, even when vo is null. The reply
        // replaces the comment list in CityProxy.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["allianceid"] = allianceid;
        dic["page"] = Page;
        NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.ALLIANCE_COMMENT_GET_LIST, vo);
        GKNet.Instance.Send<ApiAllianceCommentVo>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_COMMENT_GET_LIST, dic, (ApiAllianceCommentVo receive) =>
        {
            CityProxy.Instance.SeedAllianceCommentList(receive);
        },
            null);
    }

    /// <summary>
    /// 添加联盟留言
    /// </summary>
    /// <param name="allianceid">Allianceid.</param>
    /// <param name="Content">Content.</param>
    public void OnAddAllianceComment(long allianceid, string Content, Action callback = null, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["allianceid"] = allianceid;
        dic["content"] = Content;
        NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.ALLIANCE_ADD_COMMENT, vo);
        // The indicator is shown the same way as in OnGetAllianceCommentList.
        GKNet.Instance.Send<ApiAllianceCommentVo>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_ADD_COMMENT, dic, (ApiAllianceCommentVo receive) =>
        {
            // The callback runs before SeedAllianceCommentList, so code in it that reads CityProxy
            // still sees the list from before the new comment.
            if (callback != null)
                callback();
            CityProxy.Instance.SeedAllianceCommentList(receive);

        },
            null);
    }

    /// <summary>
    /// 修改联盟留言
    /// </summary>
    /// <param name="allianceid">Allianceid.</param>
    /// <param name="number">Number.</param>
    /// <param name="Attr">Attr.</param>
    /// <param name="Page">Page.</param>
    public void OnChangeAllianceComment(long allianceid, int number, int Attr, int Page, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["allianceid"] = allianceid;
        dic["number"] = number;
        dic["attr"] = Attr;
        dic["page"] = Page;
        NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.ALLIANCE_CHANGE_COMMENT, vo);

        // The reply is a single AllianceCommentVO, seeded on its own through SeedAllianceComment
        // rather than replacing the whole list.
        GKNet.Instance.Send<AllianceCommentVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_CHANGE_COMMENT, dic, (AllianceCommentVO receive) =>
        {
            CityProxy.Instance.SeedAllianceComment(receive);
        },
        null);
    }

    /// <summary>
    /// 创建联盟
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="tag">Tag.</param>
    /// <param name="lang">Lang.</param>
    /// <param name="badge">Badge.</param>
    /// <param name="callBack">Call back.</param>
    public void OnCreateAlliance(string name, string tag, string lang, string badge, Action callBack)
    {
        // The badge argument is sent under the key icon.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["name"] = name;
        dict["tag"] = tag;
        dict["lang"] = lang;
        dict["icon"] = badge;
        GKNet.Instance.Send<CreateAllianceInfoVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_CREATE, dict, (CreateAllianceInfoVO receive) =>
        {
            // The new alliance is seeded with a null title list and both counts at 0. The player
            // config is updated next and the callback runs last.
            AllianceProxy.Instance.SeedAllianceVO(receive.alliance, null, 0, 0);
            PlayerProxy.Instance.SeedConfig(receive.player_config);
            if (callBack != null)
            {
                callBack();
            }
        },
            null);
    }
    /// <summary>
    /// 获取联盟信息
    /// </summary>
    /// <param name="alliance_id">Alliance identifier.</param>
    /// <param name="callBack">Call back.</param>
    public void OnGetAllianceInfo(long alliance_id, Action<GKClient.AllianceVO> callBack = null)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["alliance_id"] = alliance_id;
        GKNet.Instance.Send<AllianceInfoResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_GET_INFO, dict, (AllianceInfoResponseVO receive) =>
        {
            // Compares the player's allianceID with the returned id. On a match, the shared
            // AllianceProxy.alliance is updated with apply and comment counts, and that shared
            // object is returned. For any other alliance a fresh AllianceVO is seeded with -1
            // counts and AllianceProxy is left untouched, so only the own-alliance result is
            // shared state.
            GKClient.AllianceVO alliance = null;
            if (PlayerProxy.Instance.allianceID == receive.alliance.id)
            {
                AllianceProxy.Instance.SeedAllianceVO(receive.alliance, receive.title_list, receive.apply_count, receive.comment_count);
                alliance = AllianceProxy.Instance.alliance;
            }
            else
            {
                alliance = new GKClient.AllianceVO();
                alliance.Seed(receive.alliance, receive.title_list, -1, -1);
            }
            if (callBack != null)
            {
                callBack(alliance);
            }
        },
            null);
    }

    /// <summary>
    /// 查找联盟
    /// </summary>
    /// <param name="page">Page.</param>
    /// <param name="search">Search.</param>
    /// <param name="callBack">Call back.</param>
    public void OnGetAllianceRecommentList(int page, string search, System.Action<AllianceRecommentResponseVO> callBack, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["page"] = page;
        dict["search"] = search;
        // The indicator is shown only when vo is given, unlike the comment methods, which always
        // call ShowIndicator.
        if (vo != null)
        {
            NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.ALLIANCE_RECOMMENT_LIST, vo);
        }

        GKNet.Instance.Send<AllianceRecommentResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_RECOMMENT_LIST, dict, (AllianceRecommentResponseVO receive) =>
        {
            if (callBack != null)
            {
                callBack(receive);
            }
        },
            null);
    }
    /// <summary>
    /// 获取已经成功申请列表
    /// </summary>
    /// <param name="callBack">Call back.</param>
    public void OnGetPlayerAllianceAppliedList(Action callBack)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        GKNet.Instance.Send<PlayerAllianceAppliedResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_PLAYER_APPLIED_LIST, dict, (PlayerAllianceAppliedResponseVO receive) =>
        {
            // A null list clears the existing AppliedDictionary in place. Otherwise the field is
            // replaced by the received dictionary, so anyone holding the old reference keeps the
            // old contents.
            if (receive.list == null)
            {
                AllianceProxy.Instance.AppliedDictionary.Clear();
            }
            else
            {
                AllianceProxy.Instance.AppliedDictionary = receive.list;
            }
            if (callBack != null)
            {
                callBack();
            }
        },
            null);
    }
    /// <summary>
    /// 取消申请
    /// </summary>
    /// <param name="apply_id">Apply identifier.</param>
    /// <param name="callBack">Call back.</param>
    public void OnCancelAllianceApplied(long apply_id, Action<CancelAllianceAppliedResponseVO> callBack)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        // Pass-through: the reply goes to the callback and no local state is changed.
        dict["apply_id"] = apply_id;
        GKNet.Instance.Send<CancelAllianceAppliedResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_PLAYER_CANCEL_APPLY, dict, (CancelAllianceAppliedResponseVO receive) =>
        {
            if (callBack != null)
            {
                callBack(receive);
            }
        },
            null);
    }
    /// <summary>
    /// 获取联盟成员列表
    /// </summary>
    /// <param name="alliance_id">Alliance identifier.</param>
    /// <param name="callBack">Call back.</param>
    public void OnGetAllianceMemberList(long alliance_id, Action<AllianceMemberResponseVO> callBack)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["alliance_id"] = alliance_id;
        // An empty error lambda is passed, so on a server error the callback is not called and
        // nothing else happens here.
        GKNet.Instance.Send<AllianceMemberResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_MEMBER_LIST, dict, (AllianceMemberResponseVO receive) =>
        {
            if (callBack != null)
            {
                callBack(receive);
            }
        },
            (ServerPacket.Error error) => {
            },
            false);
    }
    /// <summary>
    /// 踢出联盟
    /// </summary>
    /// <param name="alliance_id">Alliance identifier.</param>
    /// <param name="callBack">Call back.</param>
    public void OnKickAllianceMember(long alliance_id, long target_id, Action<AllianceKickMemberResponseVO> callBack)
    {
        // Pass-through: AllianceProxy is not updated, so the caller's callback must refresh any
        // member view.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["alliance_id"] = alliance_id;
        dict["target_id"] = target_id;
        GKNet.Instance.Send<AllianceKickMemberResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_MEMBER_KICK, dict, (AllianceKickMemberResponseVO receive) =>
        {
            if (callBack != null)
            {
                callBack(receive);
            }
        },
            null);
    }
    /// <summary>
    /// 提升职位
    /// </summary>
    /// <param name="alliance_id">Alliance identifier.</param>
    /// <param name="callBack">Call back.</param>
    public void OnPromoteAllianceMember(long alliance_id, long target_id, Action<AlliancePromoteMemberResponseVO> callBack)
    {
        // Same shape as OnKickAllianceMember with the promote key. Local alliance data stays as it
        // was until the caller acts on the reply.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["alliance_id"] = alliance_id;
        dict["target_id"] = target_id;
        GKNet.Instance.Send<AlliancePromoteMemberResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_MEMBER_PROMOTE, dict, (AlliancePromoteMemberResponseVO receive) =>
        {
            if (callBack != null)
            {
                callBack(receive);
            }
        },
            null);
    }
    /// <summary>
    /// 降职
    /// </summary>
    /// <param name="alliance_id">Alliance identifier.</param>
    /// <param name="callBack">Call back.</param>
    public void OnDemoteAllianceMember(long alliance_id, long target_id, Action<AllianceDemoteMemberResponseVO> callBack)
    {
        // Same shape as OnPromoteAllianceMember with the demote key.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["alliance_id"] = alliance_id;
        dict["target_id"] = target_id;
        GKNet.Instance.Send<AllianceDemoteMemberResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_MEMBER_DEMOTE, dict, (AllianceDemoteMemberResponseVO receive) =>
        {
            if (callBack != null)
            {
                callBack(receive);
            }
        },
            null);
    }
    /// <summary>
    /// 转移
    /// </summary>
    /// <param name="alliance_id">Alliance identifier.</param>
    /// <param name="callBack">Call back.</param>
    public void OnTransferAllianceMember(long alliance_id, long to_id, Action<AllianceTransferResponseVO> callBack, Action error)
    {
        // The new leader is sent as to_id. Failures reach the error action through Send1, and the
        // reply goes to the callback without updating local state.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["alliance_id"] = alliance_id;
        dict["to_id"] = to_id;
        GKNet.Instance.Send1<AllianceTransferResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_TRANSFER_LEADERSHIP, dict, (AllianceTransferResponseVO receive) =>
        {
            if (callBack != null)
            {
                callBack(receive);
            }
        },
        error, null);
    }
    /// <summary>
    /// 接受或拒绝申请
    /// </summary>
    /// <param name="apply_id">Apply identifier.</param>
    /// <param name="status">Status.</param>
    /// <param name="callBack">Call back.</param>
    public void OnApplyAllianceMember(long apply_id, int status, Action<AllianceApplyReplyResponseVO> callBack)
    {
        // The application id and status are sent as given. The reply is passed to the callback
        // without touching AllianceProxy.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["apply_id"] = apply_id;
        dict["status"] = status;
        GKNet.Instance.Send<AllianceApplyReplyResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_APPLY_REPLY, dict, (AllianceApplyReplyResponseVO receive) =>
        {
            if (callBack != null)
            {
                callBack(receive);
            }
        },
            null);
    }
}
