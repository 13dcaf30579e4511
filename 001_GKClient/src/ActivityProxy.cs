/*
 * Turns server event data into client activity objects and reports each result through MVC
 * notifications. SeedActivity sorts the activity list by event_id, then keeps the first running
 * activity and the top-up activity for later reads. The payment-event methods build view objects
 * from server payloads: SeedPaymentData returns its result, and the Seed... methods send theirs as
 * notifications. A PlayerPrefs flag called "activity_state" records whether every listed activity
 * has been marked, and AttrActive reads it back. A separate counter of calls triggers the app
 * rating prompt once per game version.
 */
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;
using GKClient;
using GKView;
using GKServer;
using UnityEngine;


public class ActivityProxy : Proxy
{
	public const string NAME = "ActivityProxy";
	
	public ActivityVO mainActivity; 
	public ActivityVO topupActivity; 	//充值活动
	public int BronzeChestCount = 0;	//获取铜宝箱的次数
	
	public ActivityProxy() : base(NAME) {}
	
	public override void OnRegister()
	{
	}
	
	public override void OnRemove()
	{
	}
	
	static public ActivityProxy Instance
	{
		get { return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as ActivityProxy; }
	}
	
	static public bool AttrActive
	{
		get
		{ 
			// True when the flag is missing or holds anything but 1, so activities count as unseen
			// until UpdateActivityState stores 1.
			return PlayerPrefs.HasKey("activity_state") == false || PlayerPrefs.GetInt("activity_state") != 1;
		} 
	}

	public List<ActivityVO> SeedActivity(List<ActivityServerVO> list)
	{
		if(list == null)
		{
			// No notification is sent on null input, and mainActivity and topupActivity keep their
			// earlier values.
			return null;
		}

		ActivityVO item = null;
		var temp = new List<ActivityVO>();
		foreach(ActivityServerVO a in list)
		{
			item = new ActivityVO();
			item.event_id = a.event_id;
			item.event_type = a.event_type;
			item.event_floor= a.event_floor;
			item.event_group= a.event_group;
			item.asset_name = a.asset_name;
			item.event_date = a.event_date;
			item.show_time = a.show_time;
			item.show_end_time = a.show_end_time;
			item.start_time = a.start_time;
			item.end_time = a.end_time;
			item.access_leadboard = a.access_leadboard;
			item.label =a.label;
			item.order=a.event_order;
			
			// Without ext, the per-player fields such as points and difficulty keep their default
			// values.
			if(a.ext != null)
			{
				item.id = a.ext.key_id;
				item.self_point=a.ext.self_point;
				item.event_point= a.ext.point;
				item.requirement=a.ext.req_point;
				item.origin_level=a.ext.origin_level;
				item.difficullty=a.ext.difficulty;
				item.doubles=a.ext.doubles;
				item.cur_order=a.ext.order_id;
				item.event_count=a.ext.event_count;
			}
			
			temp.Add(item);
		}

		//按活动id小到大排序
		temp.Sort(delegate(ActivityVO x, ActivityVO y)
		{
			// Ascending by event_id, so each Find below returns the lowest-id match.
			return x.event_id- y.event_id;
		});

		// An empty list clears both cached activities so that stale ones are not kept.
		if (temp.Count>0)
		{
			//正在进行中的活动
			mainActivity=temp.Find(f=>f.end_left_time>0);
			//充值活动
			topupActivity=temp.Find(f=>f.event_id==ACTIVITY_STAGE.TOP_UP_ID);
		}
		else
		{
			mainActivity=null;
			topupActivity=null;
		}
		
		//发送通知
		SendNotification(new ActivityNotification(temp));
		return temp;
	}
	
	public Activity_PaymentDataVO SeedPaymentData(Activity_PaymentDataServerVO list)
	{
		Activity_PaymentDataVO vo = new Activity_PaymentDataVO();
		
		// demande and alliance_list are walked with no null check, so the payload must carry both;
		// world_rank_info is the only optional list.
		foreach(Activity_PaymentDemandeServerVO d in list.demande)
		{
			vo.demande.Add(new Activity_PaymentDemandVO{id=d.id,type=d.type,count=d.count,point=d.point,cur_point=d.current_point,max_point=d.max_point});
		}
		
		foreach(Activity_PaymentAlliancePointServerVO point in list.alliance_list)
		{
			vo.alliance_points.Add(new Activity_PaymentAlliancePointVO{order=point.order,player_id=point.player_id,
			player_name=point.player_name,point=point.point,avatar=point.avatar});
		}

		if (list.world_rank_info!=null)
		{
			foreach(Activity_kvk_info point in list.world_rank_info)
			{
				vo.kvklist.Add(new Activity_kvkVO{id = point.id,flag =point.flag,king_name= point.king_name,
									alliance_tag= point.alliance_tag,event_point= point.point});
			}
		}

		// Ascending by rank order, for example orders 3, 1, 2 become 1, 2, 3.
		vo.alliance_points.Sort(delegate(Activity_PaymentAlliancePointVO x, Activity_PaymentAlliancePointVO y)
		{
			return x.order - y.order;
		});
		
		vo.event_group_point = list.event_group_point;
		vo.event_group_access_point= list.event_group_access_point;
		vo.event_group_reward_content = list.event_group_reward_content;
		vo.order_reward_content = list.order_reward_content;
		vo.reward_content = list.reward_content;
		vo.event_group_reward_range= list.event_group_reward_range;
		vo.order_reward_range= list.order_reward_range;
		vo.id = list.id;
		
		return vo;
	}
	
	public void SeedActivityPaymentData(Activity_PaymentDataServerVO list)
	{
		Activity_PaymentDataVO vo = SeedPaymentData(list);
		
		SendNotification(new ActivityNotification(vo));
	}
	
	public void SeedActivityPaymentLog(List<Activity_PaymentLogServerVO> list, int type, bool isLord = false)
	{
		if(list == null)
		{
			return;
		}
		
		Activity_PaymentLogListVO vo = new Activity_PaymentLogListVO();
		foreach(Activity_PaymentLogServerVO log in list)
		{
			Activity_PaymentLogVO logVO = new Activity_PaymentLogVO();
			logVO.event_date = log.event_date;
			logVO.id = log.id;
			logVO.start_time = log.start_time;
			logVO.end_time = log.end_time;
			logVO.cur_stage = log.current_order;
			logVO.total_stage = log.total_count;
			logVO.world_rank = log.world_rank;
			logVO.type = type;
			
			List<Activity_PaymentPlayerServerVO> topEntries = null;
			
			// Only the first 10 leaderboard entries are kept; GetRange copies them into a new
			// list.
			if(log.leaderboard.Count > 10)
			{
				topEntries = log.leaderboard.GetRange(0, 10);
			}
			else
			{
				topEntries =  log.leaderboard;
			}
			
			foreach(Activity_PaymentPlayerServerVO p in topEntries)
			{
				logVO.list.Add(new Activity_PaymentLogSubVO{order=p.order, p_id = p.p_id, name = p.name, items =p.items, alliance_tag = p.tag, world = p.world});
			}
			
			logVO.insertAllRankData();
			vo.list.Add(logVO);
		}
		// The same log data goes out under one of two notification names, chosen by isLord.
		if (!isLord)
		{
			SendNotification(new ActivityNotification(vo, "get_payment_activity_log"));
		}
		else
		{
			SendNotification(new ActivityNotification(vo, "get_payment_activity_lord_log"));
		}
	}
	
	public void UpdateActivityState(List<ActivityVO> list)
	{
		if(list == null)
		{
			return ;
		}
		
		int state = 1;
		
		foreach(ActivityVO vo in list)
		{
			// Each activity is marked in PlayerPrefs under its id as text. A missing key reads 0,
			// so a single unmarked activity sets state to 0; an empty list leaves state at 1.
			if(PlayerPrefs.GetInt(vo.id.ToString()) != 1)
			{
				state = 0;
				break;
			}
		}
		
		SetActivityAttr(state);
	}
	
	public void SetActivityAttr(int attr)
	{
		PlayerPrefs.SetInt("activity_state", attr);
		
		SendNotification(new DefaultNotication("update_activity_state"));
	}

	public bool isOpenCrossEvent()
	{
		return CrossKVKProxy.Instance.isPreOpenCross();
	}


	//FAQ是否开启评分过
	public int isOpenHelpshiftRate
	{
		get
		{
			// The key includes the game version, so a new version starts again at 0 and can prompt
			// once more.
			return PlayerPrefs.GetInt( "HelpshiftRate_" + GKVersion.GAME_VERSION , 0);
		}
		set
		{
			PlayerPrefs.SetInt( "HelpshiftRate_" + GKVersion.GAME_VERSION , value);
		}
	}		

	public void showHelpshiftRate()
	{
		if (!GKPlatformConsts.isHelpshiftRate) 
		{
			return;
		}

		if (isOpenHelpshiftRate==0) 
		{
			// When the config has no counter entry, times stays 0 and no prompt is ever shown.
			int times=0;
			if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.RATING_POPUP_COUNTER)) 
			{
				times = System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.RATING_POPUP_COUNTER]);
			}

			// BronzeChestCount is held only in memory, so the count starts over at each launch.
			// With times 3, the third call sets the flag and shows the prompt, and later calls
			// stop at the isOpenHelpshiftRate check.
			if (times > 0 && BronzeChestCount < times) 
			{
				BronzeChestCount++; 

				if (BronzeChestCount >= times) 
				{
					isOpenHelpshiftRate=1;

					HelpshiftProxy.Instance.showAlertToRateAppWithURL();
				}
			}
		}
	}
}
