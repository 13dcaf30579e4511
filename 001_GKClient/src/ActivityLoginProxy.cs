/*
 * Keeps the player's login chests on the client and routes chest actions to the server through
 * NetProxy. SeedChests builds the cached list from server data, and SeedChest later refreshes one
 * entry in place; both send "get_login_chest_list" so views can redraw. Lookups by chest type rely
 * on the list holding bronze, silver and gold at indices 0, 1 and 2, so SeedChests must run before
 * SeedChest, GetLoginBoxByType or HaveCanOpenChest. LoginChestVO derives open, lock and countdown
 * state from the server's end time and open counts.
 */
using SELSAVIO.MVC;
using System;
using GKClient;
using GKView;
using System.Collections.Generic;
using GKServer;
using UnityEngine;


public class ActivityLoginProxy : Proxy
{
	public const string NAME = "ActivityLoginProxy";

	/// <summary>
	/// Stays null until SeedChests runs, so null means no list has been loaded yet.
	/// </summary>
	private List<LoginChestVO> loginChests;

	public ActivityLoginProxy() : base(NAME) { }
	
	public override void OnRegister()
	{
	}
	
	public override void OnRemove()
	{
	}

	static public ActivityLoginProxy Instance
	{
		get { return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as ActivityLoginProxy; }
	}

	public void CheckResetTime()
	{
		// Passes a null callback, so it asks the server for a fresh list with nobody waiting on
		// the reply.
		NetProxy.Instance.OnGetLoginChestList(null);
	}
	
	public void GetLoginChestList(Action callBack)
	{ 
		// Once SeedChests has filled the cache, the callback runs at once and no request is sent.
		if(loginChests != null)
		{ 
			if(callBack != null)
			{ 
				callBack();
			}
		} 
		else
		{ 
			NetProxy.Instance.OnGetLoginChestList(callBack);
		}
	}

	public void LoginChest(GameObject triggerObj, LoginChestVO chest, Action<ApiReceiveRewardsVO> callBack)
	{
		NetIndicatorManager.Instance.ShowIndicator ( 13311 , new NetIndicatorVO(){ trigger = triggerObj } );

		// The callback is invoked without a null check, so callers must pass one.
		ActivityLoginProxy.Instance.OpenChest (chest.chest_type, (ApiReceiveRewardsVO rewards) => {
			
			callBack(rewards);
		} );
	}

	public void OpenChest(int chestType, Action<ApiReceiveRewardsVO> callBack)
	{
		NetProxy.Instance.OnOpenLoginChest(chestType, callBack);
	}

	public void OpenChestRewards(LoginChestVO chest , Action<ApiReceiveRewardsVO> openChest)
	{ 
		Dictionary<string ,object> dic = new Dictionary<string,object>();
		dic["chest"] = chest;
		dic["open"] = openChest;

		GKFrameManager.Instance.Show("obtain_chest_dialog", "obtain_chest_content", dic , "transformwindow");
	}
	
	public void GetChestRewardsList(int chestId, Action<ReceiveLoginRewardsVO> callback)
	{ 
		NetProxy.Instance.OnGetChestRewardsList(chestId, callback);
	}

	public void UnLockChest(int chestType , int itemId ,Action callback , Action error)
	{ 
		NetProxy.Instance.OnUnlockLoginChest(chestType , itemId , callback , error);
	}

	public List<LoginChestVO> LoginChests
	{
		get{ return loginChests; }
	}

	public void SeedChest(ApiLoginChestVO chest)
	{
		// Uses fixed indices, so loginChests must already hold at least three entries in bronze,
		// silver, gold order. Any other chest type changes nothing but still sends the
		// notification.
		switch((LoginChestType)chest.chest_type)
		{ 
		case LoginChestType.bronze:
			loginChests[0].Seed(chest);
			break;
		case LoginChestType.silver:
			loginChests[1].Seed(chest);
			break;
		case LoginChestType.gold:
			loginChests[2].Seed(chest);
			break;
		}

		SendNotification ( new DefaultNotication ( "get_login_chest_list" )  );
	}
	
	public void SeedChests(List<ApiLoginChestVO> chest_list)
	{
		// Replaces the whole list instead of merging, so entries from an earlier load are dropped.
		loginChests = new List<LoginChestVO>();
		for(int i = 0; i < chest_list.Count; i++) 
		{
			LoginChestVO vo = new LoginChestVO();
			vo.Seed(chest_list[i]);
			loginChests.Add(vo);
		}
		SendNotification ( new DefaultNotication ( "get_login_chest_list" )  );
	}

	public bool HaveCanOpenChest
	{
		// Because && binds tighter than ||, the lock test applies only to gold: bronze or silver
		// counts as soon as its timer is done, while gold also needs to be unlocked.
		get{ return GetLoginBoxByType(LoginChestType.bronze).IsCanOpen ||
					GetLoginBoxByType(LoginChestType.silver).IsCanOpen ||
					GetLoginBoxByType(LoginChestType.gold).IsCanOpen && !GetLoginBoxByType(LoginChestType.gold).IsLock; 
		}
	}

	public LoginChestVO GetLoginBoxByType(LoginChestType type)
	{
		switch(type)
		{ 
		case LoginChestType.bronze:
			return loginChests[0];
		case LoginChestType.silver:
			return loginChests[1];
		case LoginChestType.gold:
			return loginChests[2];
		}
		// Any type other than the three listed gives null.
		return null;
	}
}

public class LoginChestVO
{ 
	public long id;
	public int player_id;
	public int chest_type;
	public int chest_id;
	public int start_time;
	public int end_time;
	public int addupCount;
	public int maxCount;
	public int freeOpenCount;
	public int leftCount;
	public string rewardData;
	public List<ItemVO> rewards;

	public LoginChestVO(){}

	public bool IsCanOpen
	{ 
		get{ return LeftTime <= 0; }
	}

	public bool IsFreeOpen
	{ 
		get{ return freeOpenCount > 0; }
	}

	public bool IsLock
	{ 
		get{return maxCount <= addupCount;}
	}
	
	public int LeftTime
	{ 
		// Seconds until end_time measured against the server clock; zero or less means the chest
		// can be opened.
		get{ return end_time - Settings.ServerTime; }
	}

	public string ChestName
	{
		get{ return ((LoginChestType)this.chest_type).ToString(); }
	}

	public int NeedGold
	{ 
		// chest_type 2 reads the silver cost, and every other type reads the gold cost.
		get{ return chest_type == 2 ? GameConfigGDS.sliver_chest_gold : GameConfigGDS.gold_chest_gold; }
	}

	public int OpenCount
	{
		get {return addupCount;}
	}
	
	public int OpenMaxCount
	{
		get{ return maxCount; }
	}
	
	public bool IsReachMaxOpenCount
	{
		get{ return OpenCount >= OpenMaxCount; }
	}

	public int LeftMoreTimes
	{
		get
		{
			int getTimes = 0;
			if(chest_type == 2)
			{ 
				getTimes = GameConfigGDS.silver_chest_must_get_times;
			} 
			else
			{ 
				getTimes = GameConfigGDS.gold_chest_must_get_times;
			}
			// Opens left in the current cycle of getTimes. With getTimes 10 and addupCount 23, 23
			// % 10 is 3, giving 7.
			return Mathf.Max(0 , getTimes - addupCount% getTimes);
		}
	}

	public void Seed(ApiLoginChestVO chest)
	{ 
		this.id = chest.id;
		this.player_id = chest.player_id;
		this.chest_type = chest.chest_type;
		this.chest_id = chest.chest_id;
		this.start_time = chest.start_time;
		this.end_time = chest.end_time;
		this.addupCount = chest.continu_count;
		this.maxCount = chest.max_count;
		this.freeOpenCount = chest.free_opend_count;
		// With max_count 5 and continu_count 2 this gives 3.
		this.leftCount = chest.max_count - chest.continu_count;
		this.rewardData = chest.reward_data;
		// A local push notification is queued only while the chest is still counting down. Type 3
		// is skipped once it is locked, that is once addupCount reaches maxCount.
		if(this.LeftTime > 0)
		{ 
			if(this.chest_type == 3)
			{ 
				if(!IsLock)
				{ 
					PushNotificationProxy.Instance.AddLoginChestTimerNotification(this.LeftTime , this.chest_type);
				}
			} 
			else
			{ 
				PushNotificationProxy.Instance.AddLoginChestTimerNotification(this.LeftTime , this.chest_type);
			}
		}
	}
}
