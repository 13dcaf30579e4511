/*
 * Caches recent kingdom, alliance and cross chat messages newest first, with message counts, turns
 * server chat records into ChatVOs and tells views through ChatNotification. Single messages go
 * through PushChatCacheList; full lists from the Seed*List methods are always sent to views and
 * replace the cache only when isCache is set. Cross chat is requested through NetProxy until a
 * cross list arrives while the cross event is open. Alliance dynamic messages are sent on without
 * caching or counting.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using GKView;
using UnityEngine;

public class ChatProxy : SELSAVIO.MVC.Proxy
{
	public const string NAME = "ChatProxy";
	public CHAT_TYPE currentChatType = CHAT_TYPE.KINGDOM;
	public CHAT_TYPE notifyChatType = CHAT_TYPE.NONE;
	
	/// <summary>
	/// Each channel's cache holds at most this many messages.
	/// </summary>
	private const int CACHE_CAPACITY = 20;
	// KINGDOM      = 1,
	// ALLIANCE     = 2,
	// CITY_WAR     = 4,
	// ALLIANCE_DYN = 5,
	// CROSS        = 6,
	private Dictionary<int, List<ChatVO> > _cacheList; // cache chat vo list
	/// <summary>
	/// Counts rise by one per pushed message and are overwritten by list loads, so they can exceed
	/// the cached list length.
	/// </summary>
	private Dictionary<int, int> _chatCount; // store all chat count  
    /// <summary>
    /// Set once a cross list arrives while the cross event is open; from then on cached cross data
    /// is sent instead of a server request.
    /// </summary>
    private bool isRequestServerCrossData = false;

	public ChatProxy() : base(NAME, null)
	{
	}

	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{
	}

	public static ChatProxy Instance{
		get{
			return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as ChatProxy;
		}
	}

	//-------------------------------------------------------------
	// cache handle
	//-------------------------------------------------------------
	private Dictionary<int, List<ChatVO> > cacheList{
		get{
			// Only the kingdom, alliance and cross keys exist, so any other channel id used with
			// these dictionaries throws KeyNotFoundException.
			if(_cacheList == null ) {
				_cacheList = new Dictionary<int, List<ChatVO> >();
				_cacheList.Add(kingdom, new List<ChatVO>());
				_cacheList.Add(alliance, new List<ChatVO>());
				_cacheList.Add(cross, new List<ChatVO>());
			}

			return _cacheList;
		}
	}

	private Dictionary<int, int> chatCount{
		get{
			if(_chatCount == null) {
				_chatCount = new Dictionary<int, int>();
				_chatCount.Add(kingdom, 0);
				_chatCount.Add(alliance, 0);
				_chatCount.Add(cross, 0);
			}
			return _chatCount;
		}
	}

	/// <summary>
	/// These fixed channel ids are the dictionary keys; system (0) has no cache or count entry.
	/// </summary>
	public int system
	{
		get{
			return 0;
		}
	}

	public int kingdom
	{
		get{
			return 1;
		}
	}

	public int alliance
	{
		get{
			return 2;
		}
	}
	
	public int cross
	{
		get{
			return 6;
		}
	}	

	public List<ChatVO> GetChatCacheList(int type)
	{
		return cacheList[type];
	}

	public int GetMsgCount(int type)
	{
		return chatCount[type];
	}

	/// <summary>
	/// Unlike the int overload, this sends the cache as a notification instead of returning it;
	/// (int)type must equal the key ids above, and any type other than kingdom, alliance or cross
	/// does nothing.
	/// </summary>
	public void GetChatCacheList(CHAT_TYPE type)
	{
		if(type == CHAT_TYPE.KINGDOM)
		{
			SendNotification(new ChatNotification("UPDATE_CHAT_KINGDOM", cacheList[(int)type], chatCount[(int)type]));
		}
		else if(type == CHAT_TYPE.ALLIANCE)
		{
			SendNotification(new ChatNotification("UPDATE_CHAT_ALLIANCE", cacheList[(int)type], chatCount[(int)type]));
		}
		else if(type == CHAT_TYPE.CROSS)
        {
            if (!isRequestServerCrossData)
            {
                  // Until cross data is loaded, asks NetProxy for the cross cache instead of
                  // sending the empty local list.
                  NetProxy.Instance.OnAssignChatCache(6);
            }
            else
            {
                SendNotification(new ChatNotification("UPDATE_CHAT_CROSS", cacheList[(int)type], chatCount[(int)type]));
            }
		}
	}

	public void PushChatCacheList(int chat_type, ChatVO vo)
	{
		// count
		chatCount[chat_type] += 1;

		// cahce
		var count = cacheList[chat_type].Count;
        // With 20 cached messages, count becomes 21, the oldest at index 19 is dropped, and the
        // insert at 0 keeps the list at 20.
        if (++count > CACHE_CAPACITY)
		{
			cacheList[chat_type].RemoveAt(19);
		}

		cacheList[chat_type].Insert(0, vo);

		SendNotification(new ChatNotification("ADD_CHAT_MSG", vo));
	}

	public void SeedSystemMsg(ChatServerVO _vo)
	{

	}

	public void SeedKingdomMsg(ChatServerVO _vo)
	{
		var vo = new ChatVO(_vo.player_id, _vo.player_name, _vo.msg, _vo.avatar, _vo.vip_level, _vo.time, (int)CHAT_TYPE.KINGDOM, _vo.alliance_name);
        if (vo.isBroadcast) {
            // Broadcast-flagged kingdom messages also show as a banner of title and text, and this
            // happens before the sender check, so the player's own broadcast still shows.
            BroadcastProxy.Instance.ShowBroadcast(new BroadCastVO() {content = vo.chatTitle + ": " + vo.chatMSG});
        }

		// do not push and notify when message is send my self
		if(PlayerProxy.Instance.playerId == _vo.player_id) return;

		PushChatCacheList(kingdom, vo);
	}

	public void SeedKingdomList(List<ChatServerVO> _kingdomList, int kingdomCount, bool isCache=false)
	{
		if(_kingdomList == null) return;

		// vo list
		var list = new List<ChatVO>();
		foreach(var _vo in _kingdomList)
		{
			list.Add(new ChatVO(_vo.player_id, _vo.player_name, _vo.msg, _vo.avatar, _vo.vip_level, _vo.time, (int)CHAT_TYPE.KINGDOM, _vo.alliance_name));
		}

		SendNotification(new ChatNotification("UPDATE_CHAT_KINGDOM", list, kingdomCount));

		if(isCache) {
			// The new list object itself becomes the cache, so later pushes change the list that
			// was sent to views.
			cacheList[kingdom] = list;
			chatCount[kingdom] = kingdomCount;
		}
	}

	public void SeedAllianceMsg(ChatServerVO _vo)
	{
		var vo = new ChatVO(_vo.player_id, _vo.player_name, _vo.msg, _vo.avatar, _vo.vip_level, _vo.time, (int)CHAT_TYPE.ALLIANCE, string.Empty);
		PushChatCacheList(alliance, vo);
	}

	public void SeedAllianceList(List<ChatServerVO> _allianceList, int allianceCount, bool isCache=false)
	{
		if(_allianceList == null) return;
		// vo list
		var list = new List<ChatVO>();
		foreach(var _vo in _allianceList)
		{
			list.Add(new ChatVO(_vo.player_id, _vo.player_name, _vo.msg, _vo.avatar, _vo.vip_level, _vo.time, (int)CHAT_TYPE.ALLIANCE, string.Empty));
		}

		SendNotification(new ChatNotification("UPDATE_CHAT_ALLIANCE", list, allianceCount));

		if(isCache) {
			cacheList[alliance] = list;
			chatCount[alliance] = allianceCount;
		}
	}

	public void SeedCrossMsg(ChatServerVO _vo)
	{
		var vo = new ChatVO(_vo.player_id, _vo.player_name, _vo.msg, _vo.avatar, _vo.vip_level, _vo.time, (int)CHAT_TYPE.CROSS, _vo.alliance_name);
		PushChatCacheList(cross, vo);
	}

	public void SeedCrossList(List<ChatServerVO> _crossList, int crossCount, bool isCache=false)
	{
		if(_crossList == null) return;

		var list = new List<ChatVO>();
		foreach(var _vo in _crossList)
		{
			list.Add(new ChatVO(_vo.player_id, _vo.player_name, _vo.msg, _vo.avatar, _vo.vip_level, _vo.time, (int)CHAT_TYPE.CROSS, _vo.alliance_name));
		}

		SendNotification(new ChatNotification("UPDATE_CHAT_CROSS", list, crossCount));

		if(isCache) {
			cacheList[cross] = list;
			chatCount[cross] = crossCount;
		}

		// The flag is set only while the cross event is open, so outside it every request goes
		// back to the server.
		if(ActivityProxy.Instance.isOpenCrossEvent()){
			isRequestServerCrossData = true;
		}
	}

	public void ResetPartionData()
	{
		var list = cacheList[kingdom];
		for(var i=0; i<list.Count; i++)
		{
			list[i].ResetData();
		}
		list = cacheList[alliance];
		for(var i=0; i<list.Count; i++)
		{
			list[i].ResetData();
		}

		// Cross messages are reset only while the cross event is open; kingdom and alliance
		// messages always are.
		if(ActivityProxy.Instance.isOpenCrossEvent()) {
			list = cacheList[cross];
			for(var i=0; i<list.Count; i++)
			{
				list[i].ResetData();
			}
		}		
	}

	//--------------------------------------------------------
	// alliance dynamic
	//--------------------------------------------------------
	public void SeedAllianceDynMsg(ChatServerVO _vo)
	{
		// Dynamic messages have no cache entry, so they are sent straight on without counting.
		SendNotification(new ChatNotification("ADD_ALLIANCE_DYNAMIC", new ChatVO(_vo.player_id, _vo.player_name, _vo.msg, _vo.avatar, _vo.vip_level, _vo.time, (int)CHAT_TYPE.ALLIANCE_DYNAMIC, string.Empty)));
	}

	public void SeedAllianceDynamic(List<ChatServerVO> _dynamicList, int dynamicCount)
	{
		if(_dynamicList == null) return;
		// vo list
		var list = new List<ChatVO>();
		foreach(var _vo in _dynamicList)
		{
			list.Add(new ChatVO(_vo.player_id, _vo.player_name, _vo.msg, _vo.avatar, _vo.vip_level, _vo.time, (int)CHAT_TYPE.ALLIANCE_DYNAMIC, string.Empty));
		}

		SendNotification(new ChatNotification("UPDATE_ALLIANCE_DYNAMIC", list, dynamicCount));
	}
}
