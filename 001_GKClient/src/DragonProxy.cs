/*
 * Keeps the client's copy of the player's dragons and their seven-day gift records, turns server
 * replies into DragonVO and DragonGiftVO objects, and forwards dragon actions to NetProxy. Full
 * refreshes move existing objects into pool lists and reuse the one with the same dragon type, so
 * an object stays the same instance across refreshes; single updates find or create by type.
 * Seeding a dragon can raise a level-up dialog, a push notification, a gift request and update
 * notifications, and seeding a gift ties it to a dragon, creating that dragon if needed. The rest
 * builds asset names and paths, loads textures with a placeholder first, opens dialogs and answers
 * talent and cost queries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.AssetBundles;

public class DragonProxy : Proxy
{
	public new const string NAME = "DragonProxy";

	public const int DRAGON_STEP_MAX = 5;
	/// <summary>
	/// Current dragons in the order of the last full refresh; several methods below index it
	/// directly, so that order matters.
	/// </summary>
	public List<DragonVO> dragonList =new List<DragonVO>();
	/// <summary>
	/// Receives every DragonVO at the start of a full refresh; entries whose type is absent from
	/// the reply stay here until that type comes back.
	/// </summary>
	public List<DragonVO> dragonPool =new List<DragonVO>();
	/// <summary>
	/// Gift records are matched through their dragon's DragonType; giftPool recycles them the same
	/// way dragonPool recycles dragons.
	/// </summary>
	public List<DragonGiftVO> giftList =new List<DragonGiftVO>();
	public List<DragonGiftVO> giftPool =new List<DragonGiftVO>();
	
	public DragonProxy() : base(NAME, null)
	{
	}

	public static DragonProxy Instance
	{
		get
		{
			return Facade.Instance.RetrieveProxy(NAME) as DragonProxy;
		}
	}
	
	/// <summary>
	/// Both overloads call the same NetProxy method: this one with -1 for the type and an optional
	/// callback, the other with a real type and no callback.
	/// </summary>
	public void GetDragonInfo(Action callback = null)
	{
		NetProxy.Instance.GetDragonInfo(-1, callback);
	}

	public void GetDragonInfo(int dragon_type)
	{
		NetProxy.Instance.GetDragonInfo(dragon_type, null);
	}

	public void GetDragonGift()
	{
		NetProxy.Instance.GetDragonGift(-1);
	}

	public void GetDragonGift(int dragon_type)
	{
		NetProxy.Instance.GetDragonGift(dragon_type);
	}

	/// <summary>
	/// Everything in dragonList goes to the pool first. Each server entry then reclaims the pooled
	/// object of the same dragon_type or gets a new one, so dragonList ends up in reply order.
	/// Per-dragon seeding runs with sendNoti false, and update_dragon_status is sent here once for
	/// each dragon.
	/// </summary>
	public void SeedDragon(List<GKServer.DragonInfoApi> dragon_list, bool sendNoti = true)
	{
		foreach(DragonVO item in dragonList)
		{
			dragonPool.Add(item);
		}
		dragonList.Clear();

		foreach(GKServer.DragonInfoApi serverVO in dragon_list)
		{
			DragonVO target = dragonPool.Find(d => d.DragonType == serverVO.dragon_type);
			if(target != null)
			{
				// Removing the match stops a second entry with the same dragon_type in one reply
				// from claiming the same object.
				dragonPool.Remove(target);
				SeedDragon(target, serverVO, false);
			}
			else
			{
				target = new DragonVO();
				SeedDragon(target, serverVO, false);
			}
			dragonList.Add(target);
			SendNotification(new DragonUpgradeNotication(target, "update_dragon_status"));
		}
	}

	/// <summary>
	/// Finds the entry by dragon_type and seeds it in place, or appends a new DragonVO before
	/// seeding it, so the dragon is already in dragonList when its notifications go out.
	/// </summary>
	public void SeedDragon(GKServer.DragonInfoApi info, bool sendNoti = true)
	{
		DragonVO target = dragonList.Find(d => d.DragonType == info.dragon_type);
		if(target != null)
		{
			SeedDragon(target, info, sendNoti);
		}
		else
		{
			target = new DragonVO();
			dragonList.Add(target);
			SeedDragon(target, info, sendNoti);
		}
	}

	public void SeedDragon(DragonVO _dragon, GKServer.DragonInfoApi info, bool sendNoti = true)
	{
		// A stage of -999 is treated as no earlier data, so a first seed never opens the level-up
		// dialog. The old level has to be read before Seed overwrites it: a known dragon at level
		// 4 that receives level 5 opens the dialog, while a first seed at level 5 does not.
		bool isHaveOldData = _dragon.stage != -999;
		int _oldLevel = _dragon.level;
		_dragon.Seed(info);
		int _newLevel = info.level;
		if(isHaveOldData && (_newLevel > _oldLevel ))
		{
			// When a dragon window is already open, the level-up goes to it as a notification;
			// otherwise OpenDragonUpgradeLevel shows it or queues it.
			QuickWindow.instance.Hide();
			if( GKFrameManager.Instance.GKFrame.HasWindow("dragon_dialog") || 
				GKFrameManager.Instance.GKFrame.HasWindow("dragon_prop_dialog"))
			{
				SendNotification(new DragonUpgradeNotication(_dragon, "open_dragon_upgradelevel"));
			}
			else
			{
				Instance.OpenDragonUpgradeLevel(_dragon);
			}
		}

		AddNotification(_dragon);

		// A dragon with no gift record in giftList triggers a server request for its type's gift.
		DragonGiftVO giftVO = getDragonGiftVOByType(_dragon.DragonType);
		if(giftVO == null)
		{
			GetDragonGift(_dragon.DragonType);
		}

		if(sendNoti)
		{
			SendNotification(new DragonUpgradeNotication(_dragon, "update_dragon_status"));
		}
	}

	/// <summary>
	/// Uses the same pool pattern as the dragon refresh, matching on the gift's dragon type. Reused
	/// and new gifts both re-enter giftList through the private overload, which also sends
	/// update_dragon_gift for each one.
	/// </summary>
	public void SeedDragonGift(List<GKServer.DragonSevenDaysReward> reward_list)
	{
		foreach(DragonGiftVO item in giftList)
		{
			giftPool.Add(item);
		}
		giftList.Clear();
		foreach(GKServer.DragonSevenDaysReward vo in reward_list)
		{
			DragonGiftVO target = giftPool.Find(d => d.dragon.DragonType == vo.player_dragon.dragon_type);
			if(target != null)
			{
				giftPool.Remove(target);
				SeedDragonGift(target, vo);
			}
			else
			{
				target = SeedNewDragonGift(vo);
			}
		}
	}

	public void SeedDragonGift(GKServer.DragonSevenDaysReward reward)
	{		
		DragonGiftVO target = giftList.Find(d => d.dragon.DragonType == reward.player_dragon.dragon_type);
		if(target != null)
		{
			SeedDragonGift(target, reward);
		}
		else
		{
			target = SeedNewDragonGift(reward);
		}
	}

	/// <summary>
	/// If dragonList has no dragon of the same type, that dragon is created and seeded first, then
	/// appended. The new gift is not yet in giftList at that point, so seeding the dragon also
	/// sends a gift request for that type.
	/// </summary>
	public DragonGiftVO SeedNewDragonGift(GKServer.DragonSevenDaysReward reward)
	{
		DragonGiftVO target = new DragonGiftVO();
		DragonVO dragon = dragonList.Find(d => d.DragonType == reward.player_dragon.dragon_type);
		if(dragon == null)
		{
			dragon = new DragonVO();
			SeedDragon(dragon, reward.player_dragon);
			dragonList.Add(dragon);
		}
		SeedDragonGift(target, reward, dragon);
		return target;
	}

	/// <summary>
	/// The dragon is attached before the gift enters giftList, because every giftList lookup here
	/// reads d.dragon.DragonType or d.dragon.id.
	/// </summary>
	public void SeedDragonGift(DragonGiftVO _dragonGift, GKServer.DragonSevenDaysReward reward, DragonVO dragon)
	{
		_dragonGift.SeedDragon(dragon);
		SeedDragonGift(_dragonGift, reward);
	}

	private void SeedDragonGift(DragonGiftVO _dragonGift, GKServer.DragonSevenDaysReward reward)
	{
		_dragonGift.Seed(reward);
		if(!giftList.Contains(_dragonGift))
		{
			giftList.Add(_dragonGift);
		}
		SendNotification(new DragonUpgradeNotication(_dragonGift, "update_dragon_gift"));
	}

	/// <summary>
	/// Sends the first-time-experience notification only when the chosen dragon (the first unopened
	/// one, otherwise the first dragon) is still unopened and PlayerProxy reports FTE complete.
	/// </summary>
	public void StartDragonFTE()
	{
		DragonVO notOpenEgg = getFTEEggDragon();
		if(notOpenEgg != null && notOpenEgg.IsNotOpen && PlayerProxy.Instance.FTEComplete)
		{
			SendNotification(new DefaultNotication("goto_dragon_position_fte") );
		}
	}

	private void AddNotification(DragonVO dragon)
	{
		PushNotificationProxy.Instance.AddDragonBornNotification(dragon);
	}	
	
	/// <summary>
	/// An index outside dragonList throws. getFirstDragonVO and getFTEEggDragon therefore throw on
	/// an empty list, while getDefaultDragon checks for that case first.
	/// </summary>
	public DragonVO getDragonVO(int index)
	{
		return dragonList[index];
	}

	public DragonVO getFirstDragonVO()
	{
		return getDragonVO(0);
	}

	public DragonVO getDragonVOByType(int dragon_type)
	{
		return dragonList.Find(d => d.DragonType == dragon_type);
	}

	public DragonVO getDragonVOById(long dragon_id)
	{
		return dragonList.Find(d => d.id == dragon_id);
	}

	public DragonGiftVO getDragonGiftVO(int index)
	{
		return giftList[index];
	}

	public DragonGiftVO getDragonGiftVOByType(int dragon_type)
	{
		return giftList.Find(d => d.dragon.DragonType == dragon_type);
	}
	
	public DragonGiftVO getDragonGiftVOById(long dragon_id)
	{
		return giftList.Find(d => d.dragon.id == dragon_id);
	}
	
	public DragonVO getDefaultDragon()
	{
		if(dragonList.Count == 0)
		{
			return null;
		}
		DragonVO target = dragonList.Find(d => d.IsGarrison);
		if(target == null)
		{
			target = getFirstDragonVO();
		}
		return target;
	}

	public DragonVO getTravalDragon()
	{
		return dragonList.Find(d => d.IsTravaling);
	}

	public DragonVO getFTEEggDragon()
	{
		DragonVO target =dragonList.Find(d =>d.IsNotOpen);
		if (target == null)
		{
			return getFirstDragonVO();
		}
		return target;
		
	}

	/// <summary>
	/// Returns the first gift that isShowDragonChest accepts, otherwise the first gift, and null
	/// only when giftList is empty.
	/// </summary>
	public DragonGiftVO getDefaultDragonGift()
	{
		if(giftList.Count == 0)
		{
			return null;
		}
		DragonGiftVO target = null;
		//Dragon first
		foreach(DragonGiftVO gift in giftList)
		{
			if(isShowDragonChest(gift))
			{
				target = gift;
				break;
			}
		}
		
		if(target == null)
		{
			target = getFirstDragonGiftVO();
		}
		
		return target;
	}

	public DragonGiftVO getFirstDragonGiftVO()
	{
		return getDragonGiftVO(0);
	}

	public DragonVO getStageJobDragonVO(long stage_jw_id)
	{
		return dragonList.Find(d => d.stage_jw_id == stage_jw_id);
	}
	public DragonVO getPrepareDragonVO()
	{
		return dragonList.Find(d => d.IsPrePare);
	}
	public DragonGiftVO getPrepareDragonGiftVO()
	{
		return giftList.Find(d => d.dragon.IsPrePare);
	}

	/// <summary>
	/// Builds the I18n key from the type; for example, type 2 looks up dragon.2.name.
	/// </summary>
	public string getDragonTypeName(int dragonType)
	{
		return I18n.T("dragon." + dragonType + ".name");
	}
	
	/// <summary>
	/// If the bundle returns nothing, the local dragon_type_0 prefab from Resources is used
	/// instead. A loaded asset that is not a GameObject reaches the callback as null.
	/// </summary>
	public void loadDragonPrefab( int dragonType, UnityEngine.Object obj, Action<GameObject> callback)
	{
		string prefabName = getDragonPrefabName(dragonType);
		Bundles.Instance.LoadAsset( obj ,prefabName, typeof(GameObject),receive =>
		{
			if(prefabName != getDragonPrefabName (dragonType) )
			{
				return;
			}
			if(receive == null)
			{
				receive = UnityEngine.Resources.Load<GameObject>("Textures/localbundle/dragon_type_0");
			}
			if(callback != null)
			{
				callback(receive as GameObject);
			}
		});
	}
	
	/// <summary>
	/// The callback can run twice: at once with the placeholder at getDefaultEggPath, then later
	/// with the bundle texture or, if the bundle returns null, the Resources texture from
	/// getEggPath. The second call is skipped when neither loads. A negative type returns without
	/// any callback. The icon, skill and UI loaders below follow the same pattern.
	/// </summary>
	public void loadEggTexture2D(int dragonType, Action<Texture2D> callback, UnityEngine.Object uobj = null)
	{
		if(dragonType < 0)
		{
			return;
		}
		
		if(callback != null)
		{
			callback(loadTexture(getDefaultEggPath));
		}
		
		string iconName = getEggName(dragonType);
		// LoadAsset receives uobj, or MainGame.Instance.chrome when the caller passed none.
		Bundles.Instance.LoadAsset(uobj == null? MainGame.Instance.chrome : uobj , iconName, typeof(Texture2D), obj =>
		{
			if(iconName != getEggName (dragonType))
			{
				return;
			}
			if( obj == null )
			{
				obj = loadTexture(getEggPath(dragonType));
			}
			else
			{
				Debug.Log("obj.name:"+obj.name);
			}
			
			if(callback != null && obj != null)
			{
				callback(obj as Texture2D);
			}
		});
	}
	
	private Texture2D loadTexture(string path)
	{
		return UnityEngine.Resources.Load<Texture2D>(path);
	}
	
	public string getDragonPrefabName(int dragonType)
	{
		return "dragon_type_" + dragonType;
	}
	
	/// <summary>
	/// Bundle names and Resources paths share a suffix; for example, type 3 gives dragon_egg_3 in
	/// the bundle and Textures/Dragon/dragon_egg_3 locally.
	/// </summary>
	public string getEggPath(int dragonType)
	{
		return "Textures/Dragon/dragon_egg_" + dragonType;
	}
	
	public string getEggName(int dragonType)
	{
		return "dragon_egg_" + dragonType;
	}
	
	public string getDefaultEggPath
	{
		get
		{
			return "Textures/Equip/equip_icon_default";
		}
	}
	
	public void loadDragonIconTexture2D(int dragonType, Action<Texture2D> callback, UnityEngine.Object uobj = null)
	{
		if(dragonType < 0)
		{
			return;
		}

		if(callback != null)
		{
			callback(loadTexture(getDefaultDragonIconPath));
		}

		string iconName = getDragonIconName(dragonType);
		Bundles.Instance.LoadAsset(uobj == null? MainGame.Instance.chrome : uobj , iconName, typeof(Texture2D), obj =>
		{
			if(iconName != getDragonIconName (dragonType))
			{
				return;
			}
			if( obj == null )
			{
				obj = loadTexture(getDragonIconPath(dragonType));
			}
			else
			{
				Debug.Log("obj.name:"+obj.name);
			}

			if(callback != null && obj != null)
			{
				callback(obj as Texture2D);
			}
		});
	}

	public string getDragonIconName(int dragonType)
	{
		return "dragon_icon_" + dragonType;
	}

	public string getDragonIconPath(int dragonType)
	{
		return "Textures/Dragon/dragon_icon_" + dragonType;
	}

	public string getDefaultDragonIconPath
	{
		get
		{
			return "Textures/Item/default";
		}
	}
	
	public void loadDragonSkillTexture2D(int dragonSkillID, Action<Texture2D> callback, UnityEngine.Object uobj = null)
	{
		if(dragonSkillID < 0)
		{
			return;
		}

		if(callback != null)
		{
			callback(loadTexture(getDefaultDragonSkillIconPath));
		}

		string iconName = getDragonSkillIconName(dragonSkillID);
		Bundles.Instance.LoadAsset(uobj == null? MainGame.Instance.chrome : uobj , iconName, typeof(Texture2D), obj =>
		{
			if(iconName != getDragonSkillIconName (dragonSkillID))
			{
				return;
			}
			if( obj == null )
			{
				obj = loadTexture(getDragonSkillIconPath(dragonSkillID));
			}
			else
			{
				Debug.Log("obj.name:"+obj.name);
			}

			if(callback != null && obj != null)
			{
				callback(obj as Texture2D);
			}
		});
	}

	public string getDragonSkillIconName(int dragonSkillID)
	{
		return "dragon_skill_" + dragonSkillID;
	}
	
	public string getDragonSkillIconPath(int dragonSkillID)
	{
		return "Textures/Dragon/skill/dragon_skill_" + dragonSkillID;
	}
	
	public string getDefaultDragonSkillIconPath
	{
		get
		{
			return "Textures/Item/default";
		}
	}


	/// <summary>
	/// For example, talent 7 gives Textures/Dragon/talent/dragontalent_7_ico.
	/// </summary>
	public string getDragonTalentIconPath(int dragonTalentID)
	{
		return "Textures/Dragon/talent/dragontalent_"+dragonTalentID +"_ico";

	}

	public void loadDragonUITexture2D(int dragonType, Action<Texture2D> callback, UnityEngine.Object uobj = null)
	{
		if(dragonType < 0)
		{
			return;
		}
		
		if(callback != null)
		{
			callback(loadTexture(getDefaultDragonUIPath));
		}
		
		string iconName = getDragonUIName(dragonType);
		Bundles.Instance.LoadAsset(uobj == null? MainGame.Instance.chrome : uobj , iconName, typeof(Texture2D), obj =>
		                           {
			if(iconName != getDragonUIName (dragonType))
			{
				return;
			}
			if( obj == null )
			{
				obj = loadTexture(getDragonUIPath(dragonType));
			}
			else
			{
				Debug.Log("obj.name:"+obj.name);
			}
			
			if(callback != null && obj != null)
			{
				callback(obj as Texture2D);
			}
		});
	}
	
	public string getDragonUIName(int dragonType)
	{
		return "dragon_ui_" + dragonType;
	}
	
	public string getDragonUIPath(int dragonType)
	{
		return "Textures/Dragon/dragon_ui_" + dragonType;
	}
	
	public string getDefaultDragonUIPath
	{
		get
		{
			return "Textures/Equip/equip_icon_default";
		}
	}

	public bool isShowEgg(DragonVO dragon)
	{
		return dragon.IsEgg || dragon.IsNotOpen || dragon.IsPrePare;
	}

	/// <summary>
	/// Every dragon action goes through SetDragonInfo with a leading action code. All calls except
	/// Garrison pass 0 for the id slot and the dragon type after it.
	/// </summary>
	public void OpenDragonEgg(int dragon_type, Action callback)
	{
		NetProxy.Instance.SetDragonInfo(7, rewards=>
		{
			if(callback != null)
			{
				callback();
			}
		}, 0, 0, 0, null, string.Empty, 0, dragon_type);
	}

	/// <summary>
	/// After the server replies, the dragon's push notification is registered again and its gift is
	/// requested.
	/// </summary>
	public void StartEgg(DragonVO dragon)
	{
		NetProxy.Instance.SetDragonInfo(0, rewards => 
		{
			AddNotification(dragon);
			GetDragonGift(dragon.DragonType);
		}, 0, 0, 0, null, string.Empty, 0, dragon.DragonType);
	}

	public void Talk(int dragon_type, Action callback = null, Action error = null)
	{
		NetProxy.Instance.SetDragonInfo(4, receive => 
		{
			if(callback != null)
			{
				callback();
			}
		}, 0, 0, 0, null, string.Empty, 0, dragon_type, error);
	}
	
	public void Stroke(int dragon_type, Action callback = null, Action error = null)
	{
		NetProxy.Instance.SetDragonInfo(1, receive =>
		{
			if(callback != null)
			{
				callback();
			}
		}, 0, 0, 0, null, string.Empty, 0, dragon_type, error);
	}

	/// <summary>
	/// Passes dragon_id where the other calls pass 0, and -1 where they pass a dragon type.
	/// </summary>
	public void Garrison(long dragon_id, Action callback = null)
	{
		NetProxy.Instance.SetDragonInfo(17, receive =>
		{
			if(callback != null)
			{
				callback();
			}
		}, 0, 0, 0, null, string.Empty, dragon_id, -1);
	}
	
	/// <summary>
	/// Here the second argument is null and the success callback goes in the sixth, unlike Talk and
	/// Stroke; error is passed last.
	/// </summary>
	public void Traval(DragonVO dragon, Action callback, Action error)
	{
		NetProxy.Instance.SetDragonInfo(2, null, 0, 0, 0, callback, string.Empty, 0, dragon.DragonType,error);
	}
	
	public void FinishTraval(DragonVO dragon, Action callback, Action error)
	{
		NetProxy.Instance.SetDragonInfo(3, null, 0, 0, 0, callback, string.Empty, 0, dragon.DragonType,error);
	}
	
	public void UpgradeDragon(DragonVO dragon, int gold)
	{
		NetProxy.Instance.UpgradeDragon(11, dragon, gold);
	}

	public void FeedDragonExp(DragonVO dragon, int gold, int item_type, Action callback, Action error)
	{
		NetProxy.Instance.FeedDragonXP(16, dragon, gold, item_type, callback, error);
	}

	public void ConfirmUpgrade(long dragonId, int dragon_type)
	{
		NetProxy.Instance.ConfirmUpgrade (13, dragonId, dragon_type);
	}

	public void UpgradeSkillStar(int skillId, long dragonId, int dragon_type)
	{
		NetProxy.Instance.UpgradeSkillStar (14, skillId, dragonId, dragon_type);
	}

	public void UseDragonTalent(int talentId, long dragonId, int gold, int dragon_type)
	{
		NetProxy.Instance.UseDragonTalent (12, talentId, dragonId, gold, dragon_type);
	}

	public void ClaimTravalReward(DragonVO dragon, Action<GKServer.ApiReceiveRewardsVO> callback, Action error)
	{
		NetProxy.Instance.SetDragonInfo(5, callback, 0, 0, 0, null, string.Empty, 0, dragon.DragonType, error);
	}

	public void OpenDragonDialog(DragonVO dragon)
	{
		GKFrameManager.Instance.Show("dragon_dialog", "dragon_content", dragon, "popbigwindow");
	}
	
	public void OpenDragonTraval(DragonVO dragon)
	{
		GKFrameManager.Instance.Show("dragon_traval_dialog", "dragon_traval_confirm", dragon, "popsmallwindow");
	}

	public void OpenDragonAbility(DragonVO dragon)
	{
		GKFrameManager.Instance.Show("dragon_ability_dialog", "dragon_ability", dragon, "smalldetailwindow");
	}

	public void ChangeDragonName(string dragonName, int dragonType)
	{
		NetProxy.Instance.SetDragonInfo(8, null, 0, 0, 0, null, dragonName, 0, dragonType);
	}

	/// <summary>
	/// Shows network indicator 13801 before the request. The callback is called without a null
	/// check, so a callback must be supplied.
	/// </summary>
	public void OnClaimDragonSevenDaysItem(int day, int dragon_type, Action<GKServer.ApiReceiveRewardsVO> callback, NetIndicatorVO vo = null)
	{
		NetIndicatorManager.Instance.ShowIndicator(13801, vo);
		NetProxy.Instance.OnClaimDragonSevenDaysItem(day, dragon_type, rewards =>{
			callback(rewards);
		});
	}

	public void OpenDragonUpgradeConfirm(DragonVO dragon)
	{
		GKFrameManager.Instance.Show( "dragon_stage_success_dialog","dragon_stage_success", dragon, "smalldetailwindow");
		SendNotification(new DragonUpgradeNotication(dragon, "hide_dragon_upgrade_buttoneffect"));
	}

	public void OpenDragonStepConfirm(DragonVO dragon)
	{
		GKFrameManager.Instance.Show("dragon_step_success_dialog","dragon_step_success", dragon, "smalldetailwindow");
	}

	/// <summary>
	/// While PlayerProxy is in a level-up sequence, the dragon level-up is added to its levelups
	/// queue instead of being shown at once.
	/// </summary>
	public void OpenDragonUpgradeLevel(DragonVO dragon)
	{
		if(PlayerProxy.Instance.isLevelUping)
		{
			PlayerProxy.Instance.levelups.Add(new LevelupData(LevelupData.LEVELUP_TYPE.Dragon, dragon));
		}
		else
		{
			GKFrameManager.Instance.Show("dragon_upgrade_success_dialog", "dragon_upgrade_success", dragon, "smalldetailwindow");
		}
	}

	/// <summary>
	/// Cost grows linearly with times: with dragon_feed_begin_item at 1000, times 3 gives 1600.
	/// Gold steps by 2, so a begin of 10 and times 3 gives 16.
	/// </summary>
	public int getFoodConsume(int times)
	{
		int begin = GameConfigGDS.dragon_feed_begin_item;
		return begin + 200 * times;
	}

	public int getGoldConsume(int times)
	{
		int begin = GameConfigGDS.dragon_feed_begin_gold;
		return begin + 2 * times;
	}

	/// <summary>
	/// Type 0 logs and returns null, and types 1 to 4 read the second to fifth unlock condition
	/// from GameConfigGDS. The chosen string goes through Utils.ParseCSVArray and is then
	/// deserialized as int[][].
	/// </summary>
	public int[][] getDragonUnlockCondition(int dragon_type)
	{
		if(dragon_type == 0)
		{
			Debug.Log("Dragon type: " + dragon_type + " dont find condition");
			return null;
		}
		string condition = "";
		if(dragon_type == 4)
		{
			condition = GameConfigGDS.fifth_dragon_unlock_condition;
		}
		else if(dragon_type == 3)
		{
			condition = GameConfigGDS.fourth_dragon_unlock_condition;
		}
		else if(dragon_type == 2)
		{
			condition = GameConfigGDS.third_dragon_unlock_condition;
		}
		else if(dragon_type == 1)
		{
			condition = GameConfigGDS.second_dragon_unlock_condition;
		}
		return  JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(condition)) ;
	}

	/// <summary>
	/// The skill row matching both id and star must exist, or the call throws. Only the first
	/// effect pair is used, its first number as key and its second as a float value; for example,
	/// [[5, 30]] gives {5: 30f}.
	/// </summary>
	public Dictionary<int, float> buffDic(List<DragonSkillGDS> dragonSkillGDS,long DRAGON_SKILL_ID ,int star)
	{
		Dictionary<int, float> buffDic =new Dictionary<int, float> ();
		DragonSkillGDS skillgds = dragonSkillGDS.Find(s =>s.DRAGON_SKILL_ID ==DRAGON_SKILL_ID &&s.DRAGON_SKILL_STAR ==star);
		int[][] skillEffect;
		skillgds.ParseSkillEffect(out skillEffect);
		if (skillEffect.Length >0)
		{
			buffDic[skillEffect[0][0]] =Convert.ToSingle(skillEffect[0][1]);
		}


		return buffDic;
	}

	/// <summary>
	/// A null gift gives false and an unopened egg never shows the chest. A hatched dragon needs
	/// both a gift and IsPaymentCall. A gift with no dragon, or one whose dragon is in another
	/// state, shows whenever HasGift is true.
	/// </summary>
	public bool isShowDragonChest(DragonGiftVO dragonGift)
	{
		if (dragonGift ==null)
		{
			return false;
		}
		DragonVO dragon = dragonGift.dragon;
		if(dragon != null)
		{
			if(dragon.IsNotOpen)
			{
				//To open egg
				return false;
			}
			if(dragon.IsDragon)
			{
				//Dragon
				return dragonGift.HasGift && dragon.IsPaymentCall;
			}
		}
		return dragonGift.HasGift;
	}

	/// <summary>
	/// Reads the dragon at index 2 of dragonList, so the answer depends on refresh order, and the
	/// call throws when fewer than three dragons are loaded. isBattleFuryActive does the same with
	/// index 1 and talent 620001.
	/// </summary>
	public bool isMudMarchActive()
	{
		bool active = false;
		
		List<DragonTalentVO> talents = dragonList[2].TalentList;
		
		foreach(DragonTalentVO talent in talents)
		{
			if(talent.talent_id == 630001)
			{
				active = talent.IsActive;
				break;
			}
		}
		return active;
	}
	public bool isBattleFuryActive()
	{
		bool active = false;

		List<DragonTalentVO> talents = dragonList[1].TalentList;

		foreach(DragonTalentVO talent in talents)
		{
			if(talent.talent_id == 620001)
			{
				active = talent.IsActive;
				break;
			}
		}
		return active;
	}
	//InfantrySmartAttack
	public bool isInfantrySmartAttackActived()
	{
		return isDragonTalentActived(15);
	}
	//AttackRescue
	public bool isAttackRescueActived()
	{
		return isDragonTalentActived(10);
	}
	//CavalrySmartAttack
	public bool isCavalrySmartAttackActived()
	{
		return isDragonTalentActived(16);
	}
	//Massacre
	public bool isMassacreActived()
	{
		return isDragonTalentActived(12);
	}
	//SecretScout
	public bool isSecretScoutActived()
	{
		return isDragonTalentActived(19);
	}
	//ArcherOverkill
	public bool isArcherOverkillActived()
	{
		return isDragonTalentActived(20);
	}
	//SiegeOverkill
	public bool isSiegeOverkillActived()
	{
		return isDragonTalentActived(21);
	}
	/// <summary>
	/// These talent checks read the player's state list, not dragonList; a null list counts as
	/// inactive.
	/// </summary>
	private bool isDragonTalentActived(int state)
	{
		if(PlayerProxy.Instance.playerVO.states == null)
		{
			return false;
		}
		return PlayerProxy.Instance.playerVO.states.Contains(state);
	}
}
