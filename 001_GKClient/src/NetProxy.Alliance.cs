/*
 * Wraps alliance-related game-server requests for the client. Each method builds a string-keyed
 * parameter dictionary and sends it through GKNet.Instance with a request constant and a typed
 * reply. In the success lambda it seeds the reply into singleton proxies such as AllianceProxy,
 * PlayerProxy, ItemProxy or CityProxy, then may post a notification, show a toast or invoke the
 * caller's callback. Gold-spending requests first ask PlayerProxy.Instance.HasEnoughGold(gold);
 * when that is false nothing is sent and no callback runs. Replies arrive later than the call
 * returns, so callers see results only through the callbacks or the seeded proxy state.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.Net;
using SELSAVIO.MVC;
using GKView;
using SELSAVIO.I18N;
using SELSAVIO;
using UnityEngine;
using GKServer;
using GKClient;

public partial class NetProxy : Proxy {

	#region Alliance -------------------------------------------------------
	/// <summary>
	/// 加入联盟
	/// </summary>
	public void OnJoinAlliance(long alliance_id, System.Action<GKServer.AllianceJoinResponseVO> callBack) {
		var parm = new Dictionary<string, object>{
			{ "alliance_id", alliance_id }
		};

		// The reply goes to callBack untouched and no proxy is seeded here, so applying the join
		// result is left to the caller; a null callBack just drops it.
		GKNet.Instance.Send<GKServer.AllianceJoinResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_APPLY_JOIN, parm, (receive)=> {
			if (callBack != null)
				callBack(receive);
		});
	}

	/// <summary>
	/// 获取联盟请求列表
	/// </summary>
	public void OnGetAllianceApplyList(long alliance_id, System.Action<GKServer.AllianceApplyResponseVO> callBack) {
		var parm = new Dictionary<string, object>{
			{ "alliance_id", alliance_id }
		};

		// Same pass-through as the join request: the apply list reaches the caller only through
		// callBack.
		GKNet.Instance.Send<GKServer.AllianceApplyResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_APPLY_LIST, parm, (receive)=> {
			if (callBack != null)
				callBack(receive);
		});
	}

	/// <summary>
	/// 修改联盟名称
	/// </summary>
	public void OnChangeAllianceName(long alliance_id, int gold, string name) {
		// This dictionary is sent only if the gold check below passes.
		var parm = new Dictionary<string, object>{
			{ "alliance_id", alliance_id },
			{ "name", name },
			{ "gold", gold }						//是否消耗金币 -1是不消耗，大于0则减去gold数量的金币
		};

		// If the check fails, the method returns quietly: no request, no toast, no state change.
		// How the -1 no-cost value is judged is decided inside PlayerProxy.HasEnoughGold.
		if (PlayerProxy.Instance.HasEnoughGold(gold)) // 金币是否足够
		{
			GKNet.Instance.Send<GKServer.AllianceChangeVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_CHANGE_NAME, parm, (receive) => {
				// The alliance and the player's resources, after any gold charge, are both seeded
				// before the toast, so the cached state already reflects the change when the toast
				// appears.
				AllianceProxy.Instance.SeedAllianceVO(receive.alliance);
				PlayerProxy.Instance.SeedResource(receive.player_resource);

				ToasterProxy.Instance.ShowToaster(I18n.T("toaster.changealliancename.ok"), "common_tanhao");
			});
		}	
	}

	/// <summary>
	/// 修改联盟简称
	/// </summary>
	public void OnChangeAllianceTag(long alliance_id, int gold, string tag) {
		// Same flow as the name change; only the "tag" key, the request constant and the toast key
		// differ.
		var parm = new Dictionary<string, object>{
			{ "alliance_id", alliance_id },
			{ "tag", tag },
			{ "gold", gold }						//是否消耗金币 -1是不消耗，大于0则减去gold数量的金币
		};

		if (PlayerProxy.Instance.HasEnoughGold(gold)) // 金币是否足够
		{
			GKNet.Instance.Send<GKServer.AllianceChangeVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_CHANGE_TAG, parm, (receive) => {
				AllianceProxy.Instance.SeedAllianceVO(receive.alliance);
				PlayerProxy.Instance.SeedResource(receive.player_resource);

				ToasterProxy.Instance.ShowToaster(I18n.T("toaster.changealliancetag.ok"), "common_tanhao");
			});
		}	
	}

	/// <summary>
	/// 修改联盟战旗
	/// </summary>
	public void OnChangeAllianceBadge(long alliance_id, int gold, string badge) {
		// The badge string is sent under the key "icon", matching ALLIANCE_CHANGE_ICON rather than
		// the parameter name.
		var parm = new Dictionary<string, object>{
			{ "alliance_id", alliance_id },
			{ "icon", badge },
			{ "gold", gold }						//是否消耗金币 -1是不消耗，大于0则减去gold数量的金币
		};

		if (PlayerProxy.Instance.HasEnoughGold(gold)) // 金币是否足够
		{
			GKNet.Instance.Send<GKServer.AllianceChangeVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_CHANGE_ICON, parm, (receive) => {
				AllianceProxy.Instance.SeedAllianceVO(receive.alliance);
				PlayerProxy.Instance.SeedResource(receive.player_resource);

				ToasterProxy.Instance.ShowToaster(I18n.T("toaster.changealliancebadge.ok"), "common_tanhao");
			});
		}	
	}

	/// <summary>
	/// 修改联盟语言
	/// </summary>
	public void OnChangeAllianceLanguage(long alliance_id, string lan) {
		// There is no gold check for the language, yet the reply's player_resource is still seeded
		// like in the paid changes.
		var parm = new Dictionary<string, object>{
			{ "alliance_id", alliance_id },
			{ "lang", lan }
		};

		GKNet.Instance.Send<GKServer.AllianceChangeVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_CHANGE_LAN, parm, (receive) => {
			AllianceProxy.Instance.SeedAllianceVO(receive.alliance);
			PlayerProxy.Instance.SeedResource(receive.player_resource);

			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.changealliancelan.ok"), "common_tanhao");
		});
	}

	/// <summary>
	/// 修改联盟招募状态
	/// </summary>
	public void OnChangeAllianceRecruitment(long alliance_id, int needCheck) {
		// needCheck is forwarded as the integer "status" value without any local validation.
		var parm = new Dictionary<string, object>{
			{ "alliance_id", alliance_id },
			{ "status", needCheck }
		};

		GKNet.Instance.Send<GKServer.AllianceChangeVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_CHANGE_STATUS, parm, (receive) => {
			AllianceProxy.Instance.SeedAllianceVO(receive.alliance);
			PlayerProxy.Instance.SeedResource(receive.player_resource);

			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.changealliancerecruit.ok"), "common_tanhao");
		});
	}

	/// <summary>
	/// 修改联盟简介
	/// </summary>
	public void OnChangeAllianceDesc(long alliance_id, string desc, System.Action errCallBack) {
		var parm = new Dictionary<string, object>{
			{ "alliance_id", alliance_id },
			{ "desc", desc }
		};

		// Only this change request passes a second lambda, which runs when the request fails.
		GKNet.Instance.Send<GKServer.AllianceChangeVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_CHANGE_DESC, parm, (receive) => {
			AllianceProxy.Instance.SeedAllianceVO(receive.alliance);
			PlayerProxy.Instance.SeedResource(receive.player_resource);
			// Besides seeding, this change posts a notification built from the alliance_id and
			// desc that were sent, not from values in the reply.
			SendNotification(new AllianceDescNotification(alliance_id, desc));

			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.allidesc.ok"), "common_tanhao");
		}, (arg)=> {
			// errCallBack is invoked without a null check and with the error argument dropped, so
			// callers pass a delegate here.
			errCallBack();
		});
	}

	/// <summary>
	/// 弹劾盟主
	/// </summary>
	public void ImpeachLeader(System.Action callback)
	{
		// No parameters are sent; the request is identified by the endpoint constant alone.
		var parm = new Dictionary<string, object>{};

		GKNet.Instance.Send<GKServer.AllianceChangeVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_IMPEACH, parm, (receive) => {
			AllianceProxy.Instance.SeedAllianceVO(receive.alliance);
			PlayerProxy.Instance.SeedResource(receive.player_resource);

			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.alliance.impeach.success"), "common_tanhao");
			// callback runs after the toast and only on success.
			if (callback != null)
				callback();
		});
	}

	/// <summary>
	/// 获取盟会大盟会战的集结列表
	/// </summary>
	public void OnGetHallofwarRallyList(Action callBack = null)
	{
		var parm = new Dictionary<string, object>
        {
		};

		GKNet.Instance.Send<GKServer.HallofwarRallyListResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CITY_HALLOFWAR_MARCH_LIST, parm, (receive) => {
			// The whole reply is stored on AllianceProxy before the notification fires, so
			// listeners of "update_rally_notification" can read the new list from
			// RallyListResponse.
			AllianceProxy.Instance.RallyListResponse = receive;
			this.SendNotification (new RallyStatusNotication ("update_rally_notification"));
			if (callBack != null) {
				callBack ();
			}
        });
    }

	/// <summary>
	/// job_id is sent under the key "jw_id".
	/// </summary>
	public void OnGetRallyTroopList(long job_id, Action callBack = null) {
		var parm = new Dictionary<string, object>
		{
			{ "jw_id", job_id }
		};

		// The generic ServerResponseVO reply is not read; only a debug log and the optional
		// callBack follow.
		GKNet.Instance.Send<ServerResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.RALLY_TROOP_INFO, parm, (receive) => {
			Debug.Log("onGetRally");
			if (callBack != null)
			{
				callBack();
			}
		});
	}

	/// <summary>
	/// self_reserve and gold follow the meanings noted on their entries; if HasEnoughGold fails,
	/// the request is skipped and neither callback runs.
	/// </summary>
	public void OnWarRallyUnlockSlot(int item_id, int item_count, long jw_id, long march_id, int self_reserve, int gold, Action<WarRallUnlockSlotResponseVO> callback, Action callback1) 
	{
		var parm = new Dictionary<string, object>{
			{"item_id", item_id},
			{"item_count", item_count},
			{"jw_id", jw_id},
			{"march_id", march_id},
			{"self_reserve", self_reserve}, //	(number): 预留的自己部队槽位数量
			{"gold", gold} //	(number): 是否消耗金币 -1是不消耗，大于0则减去gold数量的金币

		};

		if (PlayerProxy.Instance.HasEnoughGold(gold)) 
		{
			GKNet.Instance.Send<WarRallUnlockSlotResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.WAR_RALLY_UNLOCK_SLOT, parm, (receive) => {
				// The typed reply reaches callback first, then the parameterless callback1; either
				// may be null, and no proxy state is updated here.
				if (callback != null)
				{
					callback(receive);
				}

				if (callback1 != null)
				{
					callback1();
				}
			});
		}
	}
	/// <summary>
	/// Same slot-unlock flow as OnWarRallyUnlockSlot, but keyed by building_id and sent to
	/// ALLOC_BUILDING_SLOTS; the reply reuses WarRallUnlockSlotResponseVO.
	/// </summary>
	public void OnAllianceBuildingUnlockSlot(int item_id, int item_count, long building_id, int self_reserve, int gold, Action<WarRallUnlockSlotResponseVO> callback, Action callback1)
	{
		var parm = new Dictionary<string, object>
		{
			{ "item_id", item_id },
			{ "item_count", item_count },
			{ "gold", gold },
			{ "self_reserve", self_reserve },
			{ "building_id", building_id }
		};

		if (PlayerProxy.Instance.HasEnoughGold(gold)) {
			GKNet.Instance.Send<GKServer.WarRallUnlockSlotResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLOC_BUILDING_SLOTS, parm, (receive) => {
				if (callback != null)
				{
					callback(receive);
				}

				if (callback1 != null)
				{
					callback1();
				}
			});
		}
	}
	/// <summary>
	/// building must be non-null: its id is read when building the parameters, and the same
	/// instance is updated from the reply.
	/// </summary>
	public void OnAddAllianceBuildingValue(AllianceBuildingVO building, int item_id, int item_count, int gold, Action callback = null) 
	{
		var parm = new Dictionary<string, object>
		{
			{ "building_objid", building.id },
			{ "item_id", item_id },
			{ "item_count", item_count },
			{ "gold", gold }							//是否消耗金币 -1是不消耗，大于0则减去gold数量的金币
		};

		if (PlayerProxy.Instance.HasEnoughGold(gold)) 
		{
			GKNet.Instance.Send<AddAllianceBuildingValueVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_BUILDING_ADD_VALUE, parm, (receive) => {
				// Resources, inventory and the building are updated in that order before callback
				// runs; building.Seed acts on the object the caller passed in, so anyone holding
				// it sees the new detail.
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

	#region chat

	/// <summary>
	/// 邀请玩家进入联盟
	/// </summary>
	public void InvitesPlayer(long alliance_id, int playerid, System.Action callBack) 
	{
		var parm = new Dictionary<string, object>{
			{ "alliance_id", alliance_id },
			{ "to_id", playerid },
		};

		// callBack runs before the success toast, and only when the invite succeeds.
		GKNet.Instance.Send<GKServer.ServerResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_INVITE, parm, (receive)=> {
			if (callBack != null)
				callBack();
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.allianceinvite.succ"), "common_tanhao");
		});
	}

	public void SearchPlayer(string playerName, int page, Action<List<PlayerVO>, int> callBack) 
	{
		var parm = new Dictionary<string, object>{
			{ "s_name", playerName },
			{ "page", page }
		};

		// Each compact search entry is copied into a new PlayerVO with only id, avatar (from ic),
		// name (from na) and power (from po) set.
		GKNet.Instance.Send<GKServer.SearchPlayerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SEARCH_PLAYER, parm, (receive) => {
			List<PlayerVO> list = new List<PlayerVO>();
			int count = 0;
			// When the reply has no list, callBack still receives an empty list and count 0; count
			// is read from the reply only when list is present.
			if (receive.list != null)
			{
				foreach (var item in receive.list)
				{
					PlayerVO p = new PlayerVO();
					p.id = item.id;
					p.avatar = item.ic;
					p.name = item.na;
					p.power = item.po;
					list.Add(p);
				}
				count = receive.count;
			}

			// callBack is invoked without a null check.
			callBack(list, count);
		});

	}

	/// <summary>
	/// 离开联盟
	/// </summary>
	public void QuitAlliance(int player_id, long alliance_id) {
			// player_id is not sent; it is used only for the exit notification after the reply.
			var parm = new Dictionary<string, object>{
				{ "alliance_id", alliance_id }
			};


			GKNet.Instance.Send<AllianceInfoResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_EXIT, parm, (receive) => {
				// After a successful exit the player's alliance is cleared, the exit notification
				// goes out with player_id, alliance tips are cleared, and then OnAssignChatCache
				// is called with -1, in that order.
				PlayerProxy.Instance.QuitAlliance();
				this.SendNotification(new ExitAllianceNotication(player_id));
				AllianceTipProxy.Instance.ClearTips();
				NetProxy.Instance.OnAssignChatCache(-1);
			});
	}

	/// <summary>
	/// 修改公告
	/// </summary>
	public void EditNotice(long alliance_id, string notice) {
		var parm = new Dictionary<string, object>{
			{ "alliance_id", alliance_id },
			{ "notice", notice }
		};

		// Only the alliance is seeded here; the reply type carries no player resources for this
		// request.
		GKNet.Instance.Send<AllianceInfoResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_CHANGE_NOTICE, parm, (receive) => {
			AllianceProxy.Instance.SeedAllianceVO(receive.alliance);

			// The notification carries the notice text that was sent, not text read back from the
			// reply.
			SendNotification(new AllianceNoticeNotification(alliance_id, notice));

			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.alliannouncement.ok"), "common_tanhao");
		});
	}

	/// <summary>
	/// 发送通告
	/// </summary>
	public void OnSendMessageToAll(long alliance_id, string content) {
		// "title" is sent as an empty string; only the content carries the message.
		var parm = new Dictionary<string, object>{
			{ "to_alliance_id", alliance_id },
			{ "title", string.Empty },
			{ "content", content }
		};
		// The message request state is reset before sending, so it happens whether or not the send
		// succeeds.
		MessageProxy.Instance.ResetRequestParm();
		GKNet.Instance.Send<ReceiveSendMessageVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_SEND_MESSAGE, parm, (receive) => {

			// update_message is optional; when present its channel integer is cast to
			// MessageProxy.MAX_ID and its max is passed to CheckNewMessage with true.
			if (receive.update_message != null) {
				MessageProxy.Instance.CheckNewMessage((MessageProxy.MAX_ID)receive.update_message.channel, receive.update_message.max, true);
			}

			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.sendmessage.succ"), "common_tanhao");
		});
	}

	#endregion

	#region Reinforcement Capacity
	/// <summary>
	/// 获取指定玩家名下范围内的资源点支援容量用于增债
	/// <para>EmbassyCapacityVO的x,y和city_id玩家自己的坐标和city_id</para>
	/// </summary>
	public void GetReinforceCapacity(long playerId, int target_obj_type = 0, Action<EmbassyCapacityVO> callBack = null) {
		// target_obj_type defaults to 0 when the caller omits it.
		var parm = new Dictionary<string, object>{
			{ "target_player_id", playerId },
			{ "target_obj_type", target_obj_type }
		};

		GKNet.Instance.Send<GKServer.ServerResponseEmbassyCapacityVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_REINFORCE_CAPACITY, parm, (receive) => {
			// The value object is built from capacity, used_capacity, x, y and city_id, with -1
			// filling the last two constructor arguments.
			if (callBack != null)
				callBack(new EmbassyCapacityVO(receive.capacity, receive.used_capacity, receive.x, receive.y, receive.city_id, -1, -1));
		});
	}
	#endregion

	#region Alliance Help
	/// <summary>
	/// 发起单人请求联盟帮助
	/// </summary>
	/// <param name="workerId">Worker identifier.</param>
	public void RequestTimeQuestHelp(long workerId, long allianceId, Action callback = null, Action errorCallback = null)
	{
		// workerId is sent under the key "job_id".
		var parm = new Dictionary<string, object>{
			{ "job_id", workerId },
			{ "alliance_id", allianceId }
		};

		GKNet.Instance.Send<GKServer.ReceiveAllianceHelpVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_REQUEST_HELP, parm, (receive) => {
			// The returned job replaces the worker record in CityProxy before the toast and the
			// success callback.
			CityProxy.Instance.SeedWorker(receive.job);
            ToasterProxy.Instance.ShowToaster (I18n.T ("toaster.alliancehelp.requesthelp"), "common_help");
			if (callback != null)
			{
				callback();
			}
		}, (error) => {
			if (errorCallback != null)
			{
				errorCallback();
			}
		});
	}

	/// <summary>
	/// 获取联盟帮助列表
	/// </summary>
	public void GetAllianceHelpList(long allianceId, Action<GKServer.ReceiveAllianceHelpListVO> callBack) 
	{
		var parm = new Dictionary<string, object>{
			{ "alliance_id", allianceId }
		};

		GKNet.Instance.Send<GKServer.ReceiveAllianceHelpListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_HELP_LIST, parm, (receive) => {
			// callBack is invoked without a null check and gets the reply unchanged.
			callBack(receive);
		});
	}

	/// <summary>
	/// 帮助联盟成员
	/// </summary>
	/// <param name="callBack"></param>
	public void HelpAllianceMembers(long job_id, Action callBack)
	{
		var parm = new Dictionary<string, object>{
			{ "job_id", job_id }
		};

		// The reply is parsed as a help list but not read; callBack is invoked without a null
		// check.
		GKNet.Instance.Send<ReceiveAllianceHelpListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_HELP_MEMBERS, parm, (receive) => {
			callBack();
		});
	}

	/// <summary>
	/// 一键全部帮助
	/// </summary>
	/// <param name="allianceId"></param>
	/// <param name="callBack"></param>
	public void HelpAll(long allianceId, Action callBack)
	{
		var parm = new Dictionary<string, object>{
			{ "alliance_id", allianceId }
		};

		GKNet.Instance.Send<GKServer.ServerResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_HELP_ALL, parm, (receive) => {
			// callBack runs unchecked on success; nothing is seeded, so the caller refreshes the
			// help list itself.
			callBack();
		});
	}
	#endregion

	#region Alliance Store
	/// <summary>
	/// 购买产品到联盟商店
	/// </summary>
	/// <param name="allianceId"></param>
	/// <param name="itemId"></param>
	/// <param name="count"></param>
	/// <param name="point"></param>
	/// <param name="callBack"></param>
	public void BuyCatalogToAllianceShop(long allianceId, int itemId, int count, int point, Action callBack)
	{
		var parm = new Dictionary<string, object>{
			{ "alliance_id", allianceId },
			{ "item", itemId },
			{ "count", count },
			{ "point", point }
		};

		GKNet.Instance.Send<ReceiveAllianceCataLogBuyVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_CATALOG_BUY, parm, (receive) => {
			// The alliance and the shop item are seeded together, so the alliance cache and the
			// store entry change in the same step.
			AllianceProxy.Instance.SeedAllianceVO(receive.alliance);
			AllianceStoreProxy.Instance.SeedAllianceStoreItem(receive.shop_item);

			if (callBack != null)
			{
				callBack();
			}
		});
	}

	/// <summary>
	/// 购买联盟商店产品
	/// </summary>
	/// <param name="allianceId"></param>
	/// <param name="itemId"></param>
	/// <param name="count"></param>
	/// <param name="point"></param>
	/// <param name="callBack"></param>
	public void BuyAllianceShopItem(long allianceId, int itemId, int count, int point, Action callBack)
	{
		var parm = new Dictionary<string, object>{
			{ "alliance_id", allianceId },
			{ "item", itemId },
			{ "count", count },
			{ "point", point }
		};

		GKNet.Instance.Send<ReceiveAllianceStoreBuyVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_SHOP_BUY, parm, (receive) => {
			// Buying from the store updates the player's config and items, not the alliance.
			PlayerProxy.Instance.SeedConfig(receive.player_config);
			ItemProxy.Instance.ChangePlayerItems(receive.item);

			if (callBack != null)
			{
				callBack();
			}
		});
	}

	/// <summary>
	/// 获取联盟商店上架产品列表
	/// </summary>
	/// <param name="allianceId"></param>
	/// <param name="callBack"></param>
	public void GetAllianceStoreList(long allianceId, Action<List<ApiShopItemVO>> callBack)
	{
		var parm = new Dictionary<string, object>{
			{ "alliance_id", allianceId }
		};

		GKNet.Instance.Send<GKServer.ReceiveAllianceStoreListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_SHOP_LIST, parm, (receive) => {
			if (callBack != null)
			{
				// Only the list is forwarded; the rest of the reply is dropped.
				callBack(receive.list);
			}
		});
	}

	/// <summary>
	/// 获取联盟商店贡献历史记录
	/// </summary>
	/// <param name="allianceId"></param>
	/// <param name="callback"></param>
	public void GetAllianceStoreTotalHistoryList(long allianceId, Action<List<ApiAllianceShopVO>> callback)
	{
		var parm = new Dictionary<string, object>{
			{ "alliance_id", allianceId }
		};

		// On success the list is forwarded; on failure callback receives null, so callers tell
		// failure apart from a result by that null.
		GKNet.Instance.Send<ReceiveAllianceShopPointListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_SHOP_POINT_LIST, parm, (receive) => {
			callback(receive.list);
		}, (error) => {
			callback(null);
		});
	}

	/// <summary>
	/// 获取联盟商店购买历史记录
	/// </summary>
	/// <param name="allianceId"></param>
	/// <param name="callback"></param>
	public void GetAllianceStoreBuyHistoryList(long allianceId, Action<List<ApiAllianceShopBuyVO>> callback)
	{
		var parm = new Dictionary<string, object>{
			{ "alliance_id", allianceId }
		};

		// With no error lambda, callback never runs when this request fails.
		GKNet.Instance.Send<ReceiveAllianceShopBuyListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_SHOP_BUY_HISTORY, parm, (receive) => {
			callback(receive.list);
		});
	}
	#endregion

	/// <summary>
	/// 获取surverlist
	public void GetTipList(long allianceId)
	{
		var parm = new Dictionary<string, object>{
			{ "alliance_id", allianceId }
		};
		// The tip list is handed straight to AllianceTipProxy; no callback follows.
		GKNet.Instance.Send<GKServer.AllianceTipListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_ALLIANCE_TIP_LIST, parm, (receive) => {
			AllianceTipProxy.Instance.SeedAllianceTip(receive.tip_list);
		});
	}

	/// <summary>
	/// 获取任务，采集tip
	public void GetTipByType(long allianceId, int type)
	{
		var parm = new Dictionary<string, object>{
			{ "alliance_id", allianceId },
			{ "type_id", type }
		};
		// The reply is a raw string-to-int map passed as-is to SeedAllianceTip, the same method
		// name used for tip_list above.
		GKNet.Instance.Send<Dictionary<string, int>>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_ALLIANCE_TIP_TYPE, parm, (receive) => {
			AllianceTipProxy.Instance.SeedAllianceTip(receive);
		});
	}

	#region Explore
	public void Explore(int localX, int localY)
	{
		var parm = new Dictionary<string, object>
		{
			{"x", localX},
			{"y", localY}
		};

		// The config, fog view point and resources are seeded before the notification, then the
		// rewards, so handlers of the explore notification see the updated player and fog state.
		GKNet.Instance.Send<ExploreInfoVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.EXPLORE_MAP_FOG, parm, (receive) =>
		{
			PlayerProxy.Instance.SeedConfig(receive.player_config);
			MapFogProxy.Instance.SeedViewPoint(receive.explore_info);
			PlayerProxy.Instance.SeedResource(receive.rewards.player_resource);
			// The notification takes the explored point and radius from explore_info and the full
			// rewards object.
			this.SendNotification (new ExploreMapFogNotification(receive.explore_info.x, receive.explore_info.y, receive.explore_info.radius, receive.rewards));
			GameRewardsProxy.Instance.SeedRewards (receive.rewards);
		});
	}
	#endregion
    public void getCityListRangeMapTower(long  obj_id ,Action<CityListRangeMapTower> callback,Action error)
    {
        var param = new Dictionary<string, object>
		{
			{ "obj_id", obj_id}
		};
        // Send1 is used here and the caller's error delegate is passed through unchanged; callback
        // is null-checked.
        GKNet.Instance.Send1<CityListRangeMapTower>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_CITY_LIST_RANGE_MAPTOWER, param, (receive) =>
        {
            if (callback!=null)
            {
                callback(receive);
            }
        },error);
    }

	/// <summary>
	/// rallyType is sent under the key "notify_id".
	/// </summary>
	public void ClearNotify(string rallyType)
	{
		var parm = new Dictionary<string, object>
		        {
					{ "notify_id", rallyType },
				};
		// The reply is ignored; for the caller this request is fire-and-forget.
		GKNet.Instance.Send<ServerResponseVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_RALLY_CLEAR_UI_NOTIFY, parm, (receive) =>
		{
		});
	}

	#region Alliance Research
	/// <summary>
	/// 获取联盟成员研究列表
	/// </summary>
	public void AllianceResearchList(Action callback)
	{
		var param = new Dictionary<string, object>
		{
		};
		// The research list is seeded before callback, so callback can read it from
		// AllianceResearchProxy.
		GKNet.Instance.Send<ApiAllianceResearchListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_RESEARCH_LIST, param, (receive) =>
		{
			AllianceResearchProxy.Instance.SeedAllianceResearchs(receive.alliance_research_list);

			if (callback != null)
			{
				callback();
			}
		});
	}

	/// <summary>
	/// 获取历史捐献记录
	/// </summary>
	public void AllianceResearchGetDonate(Action callback)
	{
		var param = new Dictionary<string, object>
		{
		};
		GKNet.Instance.Send<ApiAllianceResearchGetDonateVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_RESEARCH_GET_DONATE, param, (receive) =>
		{
			// The contribution data may be missing; only when present is it seeded and
			// "alliance_research_change" posted, while callback runs in both cases.
			if (receive.alliance_research_contribute != null) {
				AllianceResearchProxy.Instance.SeedContribute (receive.alliance_research_contribute);
				this.SendNotification (new DefaultNotication("alliance_research_change"));
			}

			if (callback != null)
			{
				callback();
			}
		});
	}
	#endregion
}
