/*
 * Holds the client's in-app purchase state: offer lists rebuilt from parallel server lists, and
 * draw and end timestamps for four kinds of timed card. The seed methods clear a list and refill
 * it from ids, extra gold, bought counts and config entries that must line up by index, while the
 * Init…ForUI methods request data through NetProxy and send a notification once the response
 * arrives. Claim and remaining-time checks compare the stored timestamps with Settings.ServerTime,
 * in days normally and in minutes when IS_CARD_TEST_MODE is set. Pending purchases and a
 * once-per-day card popup marker are kept in PlayerPrefs as JSON keyed by player id, and store and
 * price calls are passed to GKPlatform.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using SELSAVIO.MVC;
using GKServer;
using GKClient;
using RTLService;
using System.Text;

/// <summary>
/// Instance casts the facade lookup with "as", so it yields null if the registered entry under NAME
/// is missing or is not a PaymentProxy.
/// </summary>
public class PaymentProxy : Proxy {
	/*
	* 商业化道具
	*/ 
	public new const string NAME = "PaymentProxy";

	// 可用的商业化道具
	public List<IapVO> iapList = new List<IapVO>();
	/// <summary>
	/// Filled only by seedRandom, each entry carrying the refresh time it was given.
	/// </summary>
	public List<IapVO> iapRandomList = new List<IapVO>();
	/// <summary>
	/// Config entries that sit past the end of the id list in seed or seedFunctionIapList; the card
	/// getters below search it by iap_type.
	/// </summary>
	public List<IapGDS> iapTimeCardList = new List<IapGDS>();
	/// <summary>
	/// One entry per config row passed to seedDailyIapList, with today's purchase count as the
	/// bought count.
	/// </summary>
	public List<IapVO> iapDailyList = new List<IapVO>();
	/// <summary>
	/// Built by seedFunctionIapList with the same grouping rules as iapList and returned as-is by
	/// getIapFunctionList.
	/// </summary>
	public List<IapVO> iapFunctionList = new List<IapVO>();
	// 周卡领取时间
	public int weekly_card_draw_time = 0;
	// 周卡结束时间
	public int weekly_card_end_time = 0;
	// 月卡领取时间
	public int monthly_card_draw_time = 0;
	// 月卡结束时间
	public int monthly_card_end_time = 0;
	/// <summary>
	/// Quarterly and yearly timestamps follow the weekly and monthly pairs; an end time of 0 makes
	/// isDayClaim and isMinuteClaim return false.
	/// </summary>
	public int quarterly_card_draw_time = 0;
	public int quarterly_card_end_time = 0;
	public int yearly_card_draw_time = 0;
	public int yearly_card_end_time = 0;

	/// <summary>
	/// Set to true by seedTimeCardTime and never cleared in this class.
	/// </summary>
	public bool isMonthCardInited = false;

	/*月卡一分钟测试代码*/
	public bool IS_CARD_TEST_MODE = false;

	public PaymentProxy() : base(NAME) {

	}
    // 快速引用方式
    public static PaymentProxy Instance {
		get {
			return Facade.Instance.RetrieveProxy(PaymentProxy.NAME) as PaymentProxy;
		}
	}

	/// <summary>
	/// Rebuilds iapList, folding grouped offers into one entry. Example: datas [101,102,103],
	/// cfg[0] and cfg[1] share group_id 5, cfg[2] has group 0. Index 0 collects configs 101 and 102
	/// (both are in datas), marks both seen and adds one VO for 101 holding both configs; index 1
	/// is skipped because 102 is already marked; index 2 is added with no group list. Result: two
	/// entries.
	/// </summary>
	public void seed(List<int> datas, List<int> extra_gold, List<int> bought_count, List<IapGDS> iap_cfg) {
		iapList.Clear();
		if (datas == null) {
			return;
		}
		// Ids already represented in the list; any later id found here is skipped, so duplicates
		// and other members of a group produce no extra entry.
		List<int> needRefreshZero_iaps = new List<int>();
		int index = 0;
		foreach(int iap_type in datas) {
			// extra_gold and bought_count are read at the same index as datas, and a null list
			// means 0 for every entry.
			int extra_gold_count = extra_gold == null ? 0 : extra_gold[index];
			int bought_count_count = bought_count == null ? 0 : bought_count[index];
			List<IapGDS> multipleIapGDS = null;
			if (!needRefreshZero_iaps.Contains(iap_type)) {
				// iap_cfg[index] must be the config for datas[index]; the group search runs over
				// the whole iap_cfg, including trailing card rows, but only rows whose id appears
				// in datas are kept.
				if (iap_cfg[index].group_id > 0) {
					List<IapGDS> groupIapGDSList = iap_cfg.FindAll(p => p.group_id == iap_cfg[index].group_id);
					if (groupIapGDSList != null) {
						multipleIapGDS = new List<IapGDS>();
						foreach (IapGDS obj in groupIapGDSList) {
							int temp_iapID = obj.iap_id;
							if (datas.Contains(temp_iapID)) {
								needRefreshZero_iaps.Add(temp_iapID);
								multipleIapGDS.Add(obj);
							}
						}
					}
				} else {
					needRefreshZero_iaps.Add(iap_type);
				}
				// A refresh time of -1 is passed for normal offers; seedRandom passes the real
				// one.
				iapList.Add(new IapVO(iap_type, extra_gold_count, bought_count_count, iap_cfg[index], -1, multipleIapGDS));
			}
			index++;
		}
		// Rows beyond datas.Count become the time card list; when there are none, iapTimeCardList
		// keeps whatever an earlier call stored.
		if (iap_cfg.Count > datas.Count) {
			iapTimeCardList.Clear();
			for(int i = datas.Count; i < iap_cfg.Count; i++) {
				iapTimeCardList.Add(iap_cfg[i]);
			}
		}
	}
	/// <summary>
	/// Unlike seed, no grouping is done: every id becomes an entry with a bought count of 0 and the
	/// supplied refreshTime, with extra_gold read by index as in seed.
	/// </summary>
	public void seedRandom(List<int> datas, List<int> extra_gold, List<IapGDS> iap_cfg,int refreshTime) {
		iapRandomList.Clear();
		if (datas == null) {
			return;
		}
		int index = 0;
		foreach(int iap_type in datas) {
			int extra_gold_count = extra_gold == null ? 0 : extra_gold[index];
			iapRandomList.Add(new IapVO(iap_type, extra_gold_count, 0, iap_cfg[index], refreshTime,null));
			index++;
		}

	}
	/// <summary>
	/// Overwrites all eight timestamps together, then marks the cards as loaded and sends
	/// "update_bigship_claimed_status" so listeners can re-read claim state.
	/// </summary>
	public void seedTimeCardTime(int weekly_card_draw_time, int weekly_card_end_time,
	                             int monthly_card_draw_time, int monthly_card_end_time,
	                             int quarterly_card_draw_time, int quarterly_card_end_time,
	                             int yearly_card_draw_time, int yearly_card_end_time) {
		this.weekly_card_draw_time = weekly_card_draw_time;
		this.weekly_card_end_time = weekly_card_end_time;
		
		this.monthly_card_draw_time = monthly_card_draw_time;
		this.monthly_card_end_time = monthly_card_end_time;

		this.quarterly_card_draw_time = quarterly_card_draw_time;
		this.quarterly_card_end_time = quarterly_card_end_time;
		
		this.yearly_card_draw_time = yearly_card_draw_time;
		this.yearly_card_end_time = yearly_card_end_time;
        isMonthCardInited = true;
        SendNotification(new DefaultNotication("update_bigship_claimed_status"));
    }
	/// <summary>
	/// Length follows iap_cfg, so iap_today_counts needs at least as many entries; ids come from
	/// the config rows, not from a separate id list.
	/// </summary>
	public void seedDailyIapList(List<int> iap_today_counts, List<IapGDS> iap_cfg) {
		if (iapDailyList.Count > 0) {
			iapDailyList.Clear();
		}
		for (int i = 0; i < iap_cfg.Count; i++) {
			iapDailyList.Add(new IapVO(iap_cfg[i].iap_id, 0, iap_today_counts[i], iap_cfg[i], -1,null));
		}
	}
	/// <summary>
	/// Same algorithm as seed but writing iapFunctionList; it also rewrites iapTimeCardList from
	/// trailing config rows, so whichever of the two runs last decides the card list.
	/// </summary>
	public void seedFunctionIapList(List<int> datas, List<int> extra_gold, List<int> bought_count, List<IapGDS> iap_cfg) {
        iapFunctionList.Clear();
        if (datas == null)
        {
            return;
        }
        List<int> needRefreshZero_iaps = new List<int>();
        int index = 0;
        foreach (int iap_type in datas)
        {
            int extra_gold_count = extra_gold == null ? 0 : extra_gold[index];
            int bought_count_count = bought_count == null ? 0 : bought_count[index];
            List<IapGDS> multipleIapGDS = null;
            if (!needRefreshZero_iaps.Contains(iap_type))
            {
                if (iap_cfg[index].group_id > 0)
                {
                    List<IapGDS> groupIapGDSList = iap_cfg.FindAll(p => p.group_id == iap_cfg[index].group_id);
                    if (groupIapGDSList != null)
                    {
                        multipleIapGDS = new List<IapGDS>();
                        foreach (IapGDS obj in groupIapGDSList)
                        {
                            int temp_iapID = obj.iap_id;
                            if (datas.Contains(temp_iapID))
                            {
                                needRefreshZero_iaps.Add(temp_iapID);
                                multipleIapGDS.Add(obj);
                            }
                        }
                    }
                }
                else
                {
                    needRefreshZero_iaps.Add(iap_type);
                }
                iapFunctionList.Add(new IapVO(iap_type, extra_gold_count, bought_count_count, iap_cfg[index], -1, multipleIapGDS));
            }
            index++;
        }
        if (iap_cfg.Count > datas.Count)
        {
            iapTimeCardList.Clear();
            for (int i = datas.Count; i < iap_cfg.Count; i++)
            {
                iapTimeCardList.Add(iap_cfg[i]);
            }
        }
    }
	/// <summary>
	/// Returns the first entry of iapList, or null when it is empty.
	/// </summary>
	public IapVO getFirstSpecialIapVO() {
		if(iapList == null || iapList.Count <= 0)
			return null;
		return iapList [0];
	}
	/// <summary>
	/// Null when iapList is empty or no entry has a matching IapId; with duplicate ids the first
	/// match wins.
	/// </summary>
	public IapVO getIapVOByID(int iap_id) {
		if(iapList == null || iapList.Count <= 0)
			return null;
		return iapList.Find (i => {
			return i.IapId == iap_id;
		});
	}

	/// <summary>
	/// The first card config whose iap_type is the week card, or null when seed has not stored one;
	/// the three getters below work the same way for their card types.
	/// </summary>
	public IapGDS getWeekCardIapGDS() {
		return iapTimeCardList.Find (i => {
            return i.iap_type == (int)IAPTypeConstants.WEEK_CARD;
		});
	}

	public IapGDS getMonthCardIapGDS() {
		return iapTimeCardList.Find (i => {
            return i.iap_type == (int)IAPTypeConstants.MONTH_CARD;
		});
	}
	
	public IapGDS getQuarterCardIapGDS() {
		return iapTimeCardList.Find (i => {
            return i.iap_type == (int)IAPTypeConstants.QUARTER_CARD;
        });
    }
	public IapGDS getYearCardIapGDS() {
		return iapTimeCardList.Find (i => {
            return i.iap_type == (int)IAPTypeConstants.YEAR_CARD;
		});
	}

	/// <summary>
	/// Shows the message with a fixed icon name through ToasterProxy.
	/// </summary>
	private void ShowToaster(string message) {
		ToasterProxy.Instance.ShowToaster(message, "common_tanhao");
	}

	/// <summary>
	/// 初始化GOK逻辑需要的Android或iOS的第三方支付接口
	/// </summary>
	public void InitIAPForLogic() {
		// All store calls below forward to GKPlatform, which owns the platform payment state.
		GKPlatform.Instance.InitIAPForLogic();
	}

    public string localizedPriceString(string productID)
    {
        return GKPlatform.Instance.localizedPriceString(productID);
    }
    public string originalPriceString(string productID, float percent)
    {
        return GKPlatform.Instance.originalPriceString(productID, percent);
    }

	/// <summary>
	/// iapVO is passed along with the product and iap ids so the platform side has the full offer
	/// at purchase time.
	/// </summary>
	public void BuyProductID(string productID, int iap_id, IapVO iapVO) {
		GKPlatform.Instance.BuyProductID(productID, iap_id, iapVO);
	}

	public bool isIAPInitialized() {
		return GKPlatform.Instance.isIAPInitialized ();
	}

    /// <summary>
    /// 初始化大厅Iap列表并发送消息
    /// </summary>
    /// <param name="showIndicator">显示转圈指示器</param>
    /// <param name="hideIndicator">隐藏转圈指示器</param>
    /// <param name="iap_class">礼包类型 新功能道具刷新</param>
    /// <param name="iap_type">访问到服务端，当动态数据刷新时的做法</param>
    public void InitIAPForUI(Action showIndicator, Action hideIndicator, int iap_class, int iap_type) {
		// showIndicator is invoked directly, so it must not be null; hideIndicator is also handed
		// to NetProxy as the failure callback, so the indicator is hidden whether the request
		// succeeds or fails, and on success the notification is sent first.
		showIndicator ();
		NetProxy.Instance.OnIapList (delegate {
            SendNotification(new DefaultNotication("purchaseUIInitialzed"));
			hideIndicator ();
		}, hideIndicator, iap_class, iap_type);
	}
	public void InitIAPRandomForUI(Action showIndicator, Action hideIndicator) {

		showIndicator ();
		// Same pattern as InitIAPForUI but without class or type filters and with the
		// "purchaseRandomUpdated" notification.
		NetProxy.Instance.OnIapRandomList (delegate {
			SendNotification(new DefaultNotication("purchaseRandomUpdated"));
			hideIndicator ();
		}, hideIndicator);
		
	}
	public void InitDailyIAPForUI(Action showIndicator, Action hideIndicator) {
		showIndicator ();
		// Sends the same "purchaseUIInitialzed" notification as InitIAPForUI, so the same
		// listeners react to the daily list.
		NetProxy.Instance.OnDailyIapList (delegate {
            SendNotification(new DefaultNotication("purchaseUIInitialzed"));
			hideIndicator ();
		}, hideIndicator);
	}
	/// <summary>
	/// 根据图片文件名返回测试新UI对应的底图颜色
	/// </summary>
	/// <returns>The I ap effect color.</returns>
	/// <param name="picP">Pic p.</param>
	public Color getIAPEffectColor(string picP) {
		// Any name not listed, including "random" and null, keeps this yellow default; each listed
		// color is 0–255 channels divided by 255 with alpha 0.8.
		Color color = Color.yellow;
		switch (picP) {
		case "beginner":
			color = new Color (229f / 255f, 102f / 255f, 205f / 255f, 0.8f);
			break;
		case "battle_surge":
			color = new Color (132f / 255f, 210f / 255f, 226f / 255f, 0.8f);
			break;
		case "christmas":
			color = new Color (236f / 255f, 115f / 255f, 115f / 255f, 0.8f);
			break;
		case "craft":
			color = new Color (129f / 255f, 139f / 255f, 241f / 255f, 0.8f);
			break;
		case "gold":
			color = new Color (105f / 255f, 90f / 255f, 233f / 255f, 0.8f);
			break;
		case "hero_gift":
			color = new Color (90f / 255f, 135f / 255f, 239f / 255f, 0.8f);
			break;
		case "kingdom_dev":
			color = new Color (198f / 255f, 234f / 255f, 1f, 0.8f);
			break;
		case "resource":
			color = new Color (133f / 255f, 163f / 255f, 230f / 255f, 0.8f);
			break;
		case "valentine":
            color = new Color(214f / 255f, 75f / 255f, 142f / 255f, 0.8f);
			break;
		case "labour_day":
			color = new Color (175f / 255f, 70f / 255f, 77f / 255f, 0.8f);
			break;
		case "max_resource":
			color = new Color (129f / 255f, 181f / 255f, 217f / 255f, 0.8f);
			break;
		case "thanksgiving":
			color = new Color (209f / 255f, 66f / 255f, 142f / 255f, 0.8f);
			break;
		case "random":
			break;
		}
		return color;
	}
	/// <summary>
	/// 获取单个道具ProductID
	/// </summary>
	/// <param name="iap"></param>
	public string getPrefabProductID(IapVO iap) {
		// Resolves IapVO to its config, config to its iap_demand string, and that string to a
		// store product id through GKPlatform.
		return getPrefabProductID (iap.IapGDS);
	}
	/// <summary>
	/// 获取单个道具ProductID
	/// </summary>
	/// <param name="iap"></param>
	public string getPrefabProductID(IapGDS iap) {
		return getPrefabProductID(iap.iap_demand);
	}
	/// <summary>
	/// 获取单个道具ProductID
	/// </summary>
	/// <param name="iap_demand"></param>
	public string getPrefabProductID(string iap_demand) {
		return GKPlatform.Instance.GetProductID(iap_demand);
	}
	public void showScreenIndicator() {
		SendNotification (new ScreenIndicatorNotification ("show_screen_indicator", false));
	}
	
	public void hideScreenIndicator() {
		SendNotification (new ScreenIndicatorNotification ("hide_screen_indicator", false));
	}
	/// <summary>
	/// 获取Iap完成购买时本地存储名
	/// </summary>
	/// <returns>The purchase player pref string.</returns>
	public string getPurchasePlayerPrefsKey() {
		// One fixed key shared by all players; its value is a JSON object mapping player id to a
		// list of [productID, iapID] pairs.
		return "UNITY_ANDROID_GOKPurchasePending";
	}
	/// <summary>
	/// 保存Iap完成购买时本地存储内容
	/// </summary>
	public void savePurchasePlayerPrefs(int iapID, string productID) {
		// Example: stored {"7":[["p1","100"]]} for player 7; saving (200,"p1") overwrites to
		// [["p1","200"]], while saving (300,"p2") appends a second pair. Each product id appears
		// at most once per player.
		string key = getPurchasePlayerPrefsKey ();
		string args = PlayerPrefs.GetString(key);
		Dictionary<string, object> dic = Utils.getPrefsArgs(args);
		string playerId = PlayerProxy.Instance.playerId.ToString();
		if(!dic.ContainsKey(playerId)) {
			List<string[]> playerList = new List<string[]>();
			playerList.Add(new string[] { productID, iapID.ToString() });
			dic.Add(playerId, playerList);
		} else {
			// The stored value may come back from JSON in several shapes, so dic2List converts it
			// to a list of pairs first.
			List<string[]> playerList = dic2List(dic[playerId]);
			string[] playerData = playerList.Find(d => d[0] == productID);
			if(playerData == null) {
				playerList.Add(new string[] { productID, iapID.ToString() });
			} else {
				playerData[1] = iapID.ToString();
			}
			dic[playerId] = playerList;
		}
		string json = JsonUtil.ToJson(dic);
		Debug.Log("$$$ IAP save purchase result json: " + json);
		PlayerPrefs.SetString(key, json);
	}
	/// <summary>
	/// 移除Iap完成购买时本地存储内容
	/// </summary>
	/// <param name="productID">productID.</param>
	public void deletePurchasePlayerPrefs(string productID) {
		// Nothing is written when the key is empty or the player has no entry; otherwise the last
		// pair for productID is removed and the whole object is saved again.
		string key = getPurchasePlayerPrefsKey ();
		string args = PlayerPrefs.GetString(key);
		if (!string.IsNullOrEmpty(args)) {
			// A value that does not parse becomes an empty object, so the player lookup below just
			// fails.
			Dictionary<string, object> dic = JsonUtil.ToObject<Dictionary<string, object>>(args);
			if (dic == null) {
				dic = new Dictionary<string, object>();
			}
			string playerId = PlayerProxy.Instance.playerId.ToString();
			if(dic.ContainsKey(playerId)) {
				List<string[]> playerList = dic2List(dic[playerId]);
				string[] playerData = playerList.FindLast(d => d[0] == productID);
				if(playerData != null) {
					playerList.Remove(playerData);
				}
				dic[playerId] = playerList;
				string json = JsonUtil.ToJson(dic);
				Debug.Log("$$$ IAP del productID: " + productID + ", result json: " + json);
				PlayerPrefs.SetString(key, json);
			}
		}
	}

    /// <summary>
    /// 获取之前保存的已经完成购买支付的iap ID内容
    /// 只保存购买支付内容 如果iapID不为最初支付的ID 
    /// 则会在服务端检测到购买支付后直接进行iapid身份确认
    /// </summary>
    /// <returns></returns>
    public int getIapIDFromPlayerPrefs(string productID) {
		// Returns 0 when nothing is stored for this player and product; Convert.ToInt32 throws if
		// the stored id is not numeric.
		int iap_id = 0;
		string key = getPurchasePlayerPrefsKey ();
		string args = PlayerPrefs.GetString(key);
		if (!string.IsNullOrEmpty(args)) {
			Dictionary<string, object> dic = JsonUtil.ToObject<Dictionary<string, object>>(args);
			if (dic == null) {
				dic = new Dictionary<string, object>();
			}
			string playerId = PlayerProxy.Instance.playerId.ToString();
			if(dic.ContainsKey(playerId)) {
				List<string[]> playerList = dic2List(dic[playerId]);
				string[] playerData = playerList.FindLast(d => d[0] == productID);
				if(playerData != null) {
					iap_id = Convert.ToInt32(playerData[1]);
				}
			}
		}
		Debug.Log ("$$$ IAP get Saved IapID:" + iap_id + ",productID:" + productID);
		return iap_id;
	}
	/// <summary>
	/// Fixed mapping for six product ids; any other id gives 0, the same value
	/// getIapIDFromPlayerPrefs uses for "not found".
	/// </summary>
	public int getDefaultIapID(string productID) {
		int iap_id = 0;
		switch (productID) {
		case "com.elvaza.rok.0.99":
			iap_id = 94000001;
			break;
		case "com.elvaza.rok.4.99":
			iap_id = 94000002;
			break;
		case "com.elvaza.rok.9.99":
			iap_id = 94000003;
			break;
		case "com.elvaza.rok.19.99":
			iap_id = 94000004;
			break;
		case "com.elvaza.rok.49.99":
			iap_id = 94000005;
			break;
		case "com.elvaza.rok.99.99":
			iap_id = 94000006;
			break;
		}
		return iap_id;
	}
	
	/// <summary>
	/// 将存储信息转换List<string[]>类型
	/// </summary>
	/// <returns>The dic2list.</returns>
	/// <param name="args">Arguments.</param>
	private List<string[]> dic2List(object args) {
		// Normalizes a stored value into [productID, iapID] pairs. Null or an unknown type gives
		// an empty list; a list or jagged array is used directly; a dictionary is read as iap id
		// keys mapping to product id values and flipped into pairs, a later key replacing the id
		// of an earlier pair with the same product.
		List<string[]> playerList = null;
		if (args == null) {
			playerList = new List<string[]>();
		} else if (args is Dictionary<string, object>) {
			Dictionary<string, object> dic = (Dictionary<string, object>)args;
			playerList = new List<string[]>();
			foreach (KeyValuePair<string, object> d in dic) {
				string productID = (string)d.Value;
				string[] playerData = playerList.Find(a => a[0] == productID);
				if (playerData == null) {
					playerList.Add(new string[] {productID, d.Key});
				} else {
					playerData[1] = d.Key;
				}
			}
			dic = null;
			args = playerList;
		} else if (args is List<string[]>) {
			playerList = (List<string[]>)args;
		} else if (args is string[][]) {
			string[][] data = (string[][])args;
			playerList = data.ToList ();
		}else {
			playerList = new List<string[]>();
		}
		return playerList;
	}
	/// <summary>
	/// 显示IAP道具界面上大图
	/// </summary>
	/// <param name="texture">Texture.</param>
	public void setLargeAssetBundleTexture(UnityEngine.Object obj, UITexture texture, string gdsPic) {
		// The suffix picks the size variant, e.g. gdsPic "gold" loads "gold_l".
		setAssetBundleTexture (obj, texture, gdsPic, "_l");
	}
	/// <summary>
	/// 显示IAP道具界面上中等图
	/// </summary>
	/// <param name="texture">Texture.</param>
	public void setMiddleAssetBundleTexture(UnityEngine.Object obj, UITexture texture, string gdsPic) {
		setAssetBundleTexture (obj, texture, gdsPic, "_m");
	}
	/// <summary>
	/// 显示IAP道具界面上小图
	/// </summary>
	/// <param name="texture">Texture.</param>
	public void setSmallAssetBundleTexture(UnityEngine.Object obj, UITexture texture, string gdsPic) {
		// A local small placeholder texture is shown first and stays until the bundle load
		// replaces it.
		texture.mainTexture = Resources.Load<Texture2D>("Textures/localbundle/beginner_s");
		setAssetBundleTexture (obj, texture, gdsPic, "_s");
	}
	/// <summary>
	/// 通过配置表名和扩展名访问图片资源 并赋给目标图片组件
	/// </summary>
	/// <param name="texture">Texture.</param>
	/// <param name="gdsPic">Gds pic.</param>
	/// <param name="ext">Ext.</param>
	private void setAssetBundleTexture(UnityEngine.Object obj, UITexture texture, string gdsPic, string ext) {
		// An empty or null gdsPic does nothing, leaving the current texture in place.
		if (!String.IsNullOrEmpty(gdsPic)) {
			string assetName = gdsPic + ext;
			// For IAPItem targets a loading indicator is shown on the item, keyed by assetName so
			// the callback can hide it; the trigger's UIPanel is destroyed before showing.
			if(obj is IAPItem) {
				NetIndicatorVO vo = new NetIndicatorVO();
				vo.trigger = (obj as IAPItem).indicator;
				vo.POS = INDICATOR_POS.CUSTOM;
				vo.Mask = false;
				vo.isCollider = false;
				GameObject.Destroy (vo.trigger.GetComponent<UIPanel>());
				NetIndicatorManager.Instance.ShowIndicator (assetName, vo);
			}
			// For IAPItem targets the loaded texture is applied only if the item's first offer
			// still has an iap_pic_p and the result name starts with it, so a texture loaded for
			// an earlier offer is not put on an item whose data has changed; then the indicator
			// stays. Other targets always get the texture, and a null result changes nothing.
			ResourceManager.Instance.getBundleAssets(obj, assetName, typeof(Texture2D), delegate(UnityEngine.Object result) {
				if(result != null) {
					bool showIndicator = true;
					if(obj is IAPItem) {
						string iapPicP = null;
						IAPItemData iapData = (obj as IAPItem).itemData;
						if(iapData != null && iapData.voList != null && iapData.voList.Count > 0 && iapData.voList[0].IapGDS != null) {
							iapPicP = iapData.voList[0].IapGDS.iap_pic_p;
							if(string.IsNullOrEmpty(iapPicP)) {
								iapPicP = null;
							}
						}
						if(iapPicP == null || !result.name.StartsWith(iapPicP)) {
							showIndicator = false;
						}	
					}
					if(!showIndicator) {
						return;
					}
					NetIndicatorManager.Instance.HideIndicator(assetName);
					texture.mainTexture = result as Texture2D;
				}
			}, String.Empty, false);
		}
	}
	/// <summary>
	/// 周月卡是否可以领取
	/// </summary>
	/// <returns><c>true</c>, if time card claim was ised, <c>false</c> otherwise.</returns>
	public bool isTimeCardClaim() {
		// True if any of the four cards has an unclaimed period; evaluation stops at the first
		// true.
		return isWeekCardClaim () || isMonthCardClaim () || isQuarterCardClaim () || isYearCardClaim ();
	}


	/// <summary>
	/// Each card check picks minute periods in test mode and day periods otherwise, using that
	/// card's timestamp pair.
	/// </summary>
	public bool isWeekCardClaim() {
		if(IS_CARD_TEST_MODE) {
			return isMinuteClaim(weekly_card_draw_time, weekly_card_end_time);
		}
		return isDayClaim (weekly_card_draw_time, weekly_card_end_time);
	}
	public bool isMonthCardClaim() {
		if(IS_CARD_TEST_MODE) {
			return isMinuteClaim(monthly_card_draw_time, monthly_card_end_time);
		}
		return isDayClaim (monthly_card_draw_time, monthly_card_end_time);
	}
	public bool isQuarterCardClaim() {
		if(IS_CARD_TEST_MODE) {
			return isMinuteClaim(quarterly_card_draw_time, quarterly_card_end_time);
		}
		return isDayClaim (quarterly_card_draw_time, quarterly_card_end_time);
	}
	public bool isYearCardClaim() {
		if(IS_CARD_TEST_MODE) {
			return isMinuteClaim(yearly_card_draw_time, yearly_card_end_time);
		}
		return isDayClaim (yearly_card_draw_time, yearly_card_end_time);
	}
	/// <summary>
	/// 如果四种月卡任意也有剩余时间大于0那么不能购买
	/// </summary>
	public bool isCanBuy() {
		// True only when server time has reached every end time; a card with end time 0 never
		// blocks buying.
		int time = Settings.ServerTime;
		return time >= weekly_card_end_time && time >= monthly_card_end_time 
			&& time >= quarterly_card_end_time && time >= yearly_card_end_time;
	}

	/// <summary>
	/// Periods are whole days counted back from endTime, not calendar days. claimedTime places the
	/// last draw in a period and surplusTime places now; a claim is open when now is later than the
	/// draw and falls in a different period. Time past endTime or an end time of 0 gives false.
	/// </summary>
	private bool isDayClaim(int drawTime, int endTime) {
		if(endTime == 0) {
			return false;
		}
		if(Settings.ServerTime >= endTime) {
			return false;
		}
		int surplusTime = endTime - Settings.ServerTime - 1;
		int claimedTime = endTime - drawTime - 1;
		if(surplusTime < claimedTime && surplusTime / Time_HelperSystem.Sec_In_Day != claimedTime / Time_HelperSystem.Sec_In_Day) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same rule with 60-second periods. Example: end 1000, draw 400 gives claimed 599, period 9;
	/// at server time 500 surplus is 499, period 8, so true; at 420 surplus is 579, still period 9,
	/// so false.
	/// </summary>
	public bool isMinuteClaim(int drawTime, int endTime) {
		if(endTime == 0) {
			return false;
		}
		int surplusTime = endTime - Settings.ServerTime - 1;
		int claimedTime = endTime - drawTime - 1;
		if(surplusTime < claimedTime && surplusTime / 60 != claimedTime / 60) {
			return true;
		}
		return false;
	}

	public int getRemainWeekTime() {
		return getRemainTime (weekly_card_end_time);
	}
	
	public int getRemainMonthTime() {
		return getRemainTime (monthly_card_end_time);
	}
	public int getRemainQuarterTime() {
		return getRemainTime (quarterly_card_end_time);
	}
	public int getRemainYearTime() {
		return getRemainTime (yearly_card_end_time);
	}

	/// <summary>
	/// Returns minutes in test mode and days otherwise, matching the unit the claim checks use.
	/// </summary>
	public int getRemainTime(int endTime) {
		if (IS_CARD_TEST_MODE) {
			return getRemainMinutes (endTime);
		}
		return getRemainDays (endTime);
	}
	/// <summary>
	/// 获取还剩余时间（x分钟）
	/// </summary>
	/// <returns>剩余分钟数</returns>
	/// <param name="endTime">End time.</param>
	public int getRemainMinutes(int endTime) {
		// Rounds up: 61 seconds left gives 1 + 1 = 2 minutes, 120 seconds gives exactly 2.
		int secondsLeft = endTime - Settings.ServerTime;
		int remain = secondsLeft / 60;
		remain += secondsLeft % 60 == 0 ? 0 : 1;
		return remain;
	}
	/// <summary>
	/// 获取还剩余时间（x天）
	/// </summary>
	/// <returns>剩余天数</returns>
	/// <param name="endTime">End time.</param>
	public int getRemainDays(int endTime) {
		// Same rounding up in whole days of Time_HelperSystem.Sec_In_Day seconds.
		int secondsLeft = endTime - Settings.ServerTime;
		int remain = secondsLeft / Time_HelperSystem.Sec_In_Day;
		remain += secondsLeft % Time_HelperSystem.Sec_In_Day == 0 ? 0 : 1;
		return remain;
	}
	/// <summary>
	/// Seconds until the next minute in test mode, otherwise until the next day, as computed by
	/// Utils.
	/// </summary>
	public int getNextSeconds() {
		if(IS_CARD_TEST_MODE) {
			return Utils.getToNextMinuteSeconds();
		}
		return Utils.getToNextDaySeconds ();
	}
	
	/// <summary>
	/// Subtracts one period and clamps at zero: 3 gives 2, 0 gives 0.
	/// </summary>
	public int setClaimedRemainTime(int remainDay) {
		return Math.Max (remainDay - 1, 0);
	}

	/// <summary>
	/// Seconds until an offer should next refresh, chosen by time_type. ONLY_THIS_TIME with both
	/// dates and refresh time 0 counts down to its end, with refresh time 1 waits for the next
	/// hour, and any other refresh time leaves 0; NIGHT uses its end time when present, else the
	/// next five-minute mark; all other types wait for the next hour. Any exception is logged and 0
	/// returned.
	/// </summary>
	public int toNextTime(IapGDS IapGDS) {
		int toNextTimeSeconds = 0;
		try {
			if (IapGDS.time_type == (int)IAPTimeTypeConstants.ONLY_THIS_TIME) {
				if (String.IsNullOrEmpty (IapGDS.start_time) || String.IsNullOrEmpty (IapGDS.end_time)) {
					toNextTimeSeconds = Utils.getToNextHourSeconds();
				} else {
					if(IapGDS.iap_refresh_time == 0) {			
						toNextTimeSeconds = getNextTime(IapGDS);
					} else if(IapGDS.iap_refresh_time == 1) {
						toNextTimeSeconds = Utils.getToNextHourSeconds();
					}
				}
			} else if (IapGDS.time_type == (int)IAPTimeTypeConstants.NIGHT) {
				if (!String.IsNullOrEmpty (IapGDS.end_time)) {
					toNextTimeSeconds = getNextTime(IapGDS);
				} else {
					toNextTimeSeconds = Utils.getToNextFiveMinutsSeconds();
				}
			} else if (IapGDS.time_type == (int)IAPTimeTypeConstants.PEM) {
				toNextTimeSeconds = Utils.getToNextHourSeconds();
			} else {
				toNextTimeSeconds = Utils.getToNextHourSeconds();
			}
		} catch(Exception e) {
			Debug.Log(e.Message);
		}
		return toNextTimeSeconds;
	}

	#region 月卡系列
	/// <summary>
	/// 月卡购买成功
	/// </summary>
	public void OpenMonthCard() {
		// Shows the card dialog, records today as already shown, and stops the current tutorial
		// task.
		GKFrameManager.Instance.Show("weekmonthcardview_dialog", "weekmonthcardview_content", null, "popbigwindow");
		Instance.saveMonthCardShowPlayerPrefs ();
		(Facade.RetrieveProxy ("Tutorial") as TutorialProxy).StopCurrentTask ();
	}
	#endregion
	public void saveMonthCardShowPlayerPrefs() {
		// Stores today's "year_dayOfYear" string per player, replacing any earlier day.
		string key = getMonthCardShowPlayerPrefsKey ();
		string args = PlayerPrefs.GetString(key);
		Dictionary<string, object> dic = Utils.getPrefsArgs(args);
		string playerId = PlayerProxy.Instance.playerId.ToString();	
		string data = currentMonthCardShowPlayerPrefsData();
		if(!dic.ContainsKey(playerId)) {
			dic.Add(playerId, data);
		} else {
			dic[playerId] = data;
		}
		PlayerPrefs.SetString(key, JsonUtil.ToJson(dic));
	}

	public string getMonthCardShowPlayerPrefs() {
		string key = getMonthCardShowPlayerPrefsKey ();
		string args = PlayerPrefs.GetString(key);
		Dictionary<string, object> dic = Utils.getPrefsArgs(args);
		string playerId = PlayerProxy.Instance.playerId.ToString();	
		if(!dic.ContainsKey(playerId)) {
			return string.Empty;
		}
		// The stored value is cast to string, matching what saveMonthCardShowPlayerPrefs writes.
		return (string)dic[playerId];
	}
	/// <summary>
	/// 今天是否显示过月卡 显示过 不显示
	/// </summary>
	/// <returns><c>true</c>, if showed month card window was ised, <c>false</c> otherwise.</returns>
	public bool isShowedMonthCardWindow() {
		// True only if the stored string equals today's, e.g. "<year>_45" saved earlier on day 45
		// matches only while the server date is still day 45.
		string args = getMonthCardShowPlayerPrefs ();
		string data = currentMonthCardShowPlayerPrefsData ();
		return args == data;
	}

	public string currentMonthCardShowPlayerPrefsData() {
		DateTime date = Settings.ServerTime.ToDateTime();
		return getMonthCardShowPlayerPrefsData (date.Year, date.DayOfYear);
	}

	public string getMonthCardShowPlayerPrefsData(int year, int dayofyear) {
		return year + "_" + dayofyear;
	}

	public string getMonthCardShowPlayerPrefsKey() {
		return "UNITY_ANDROID_GOKMonthCardShow";
	}

	#region 支付通知数据
	/// <summary>
	/// Player resources and config are applied only when present, card timestamps are always
	/// reseeded (which also sends the claim status notification), and the platform is told of the
	/// payment unless isNotify is false.
	/// </summary>
	public void RefreshPayment(ReceivePaymentVO receive, bool isNotify = true) {
		if(receive.player_resource != null) {
			PlayerProxy.Instance.SeedResource(receive.player_resource);
		}
		if(receive.player_config != null) {
			PlayerProxy.Instance.SeedConfig(receive.player_config);
		}
        seedTimeCardTime (receive.weekly_card_draw_time, receive.weekly_card_end_time,
		                  receive.monthly_card_draw_time, receive.monthly_card_end_time, 
		                  receive.quarterly_card_draw_time, receive.quarterly_card_end_time,
		                  receive.yearly_card_draw_time, receive.yearly_card_end_time);
		if (isNotify) {
			//OpenIAP打点操作
			GKPlatform.Instance.NotifyPaymentSuccess ();
		}
	}
	#endregion

	#region 列表数据
	/// <summary>
	/// GIFT selects config type 1, FUNCTION returns the function list, and every other view type
	/// gets types 2 and 3.
	/// </summary>
	public List<IapVO> getIapList(IAPViewTypeConstants type) {
		if(type == IAPViewTypeConstants.GIFT) {
			return getIapGiftList();
		}

        if (type == IAPViewTypeConstants.FUNCTION) {
            return getIapFunctionList();
        }

		return getIapNormalList ();
	}

	public List<IapVO> getIapGiftList() {
		return iapList.FindAll(i => {
			return i.IapGDS.iap_type == 1;
		});
	}
	public List<IapVO> getIapNormalList() {
		return iapList.FindAll(i => {
			return i.IapGDS.iap_type == 2 || i.IapGDS.iap_type == 3;
		});
	}

    /// <summary>
    /// Returns the live list, so changes made by a caller change the proxy's state.
    /// </summary>
    public List<IapVO> getIapFunctionList() {
        return iapFunctionList;
    }

	/// <summary>
	/// True when at least one offer has config type 1, the same rule getIapGiftList filters by.
	/// </summary>
	public bool haveIapGifts() {
		return iapList.FindIndex(i => {
			return i.IapGDS.iap_type == 1;
		}) >= 0;
	}
	#endregion

    /// <summary>
    /// Filters iapList to dragon seven-day offers; the result is a new list.
    /// </summary>
    public List<IapVO> getDragonIapList() {
        return iapList.FindAll(i => {
            return i.IapGDS.iap_type == (int)IAPTypeConstants.DRAGON_SEVEN_DAYS;
        });
    }

    public void OpenDragonGift(System.Object data) {
        GKFrameManager.Instance.Show("dragon_sevendays_login_dialog", "dragon_sevendays_login_content", data, "popwindow");
    }

	/// <summary>
	/// 获取当前IAP剩余显示时间
	/// </summary>
	/// <returns>The next time.</returns>
	/// <param name="IapGDS">IapGDS.</param>
	private int getNextTime(IapGDS IapGDS) {
		#region 拆解时间
		// start and end are parsed into date parts and time parts and read as UTC.
		int[][] start;
		IapGDS.ParseStartTime (out start);
		int[][] end;
		IapGDS.ParseEndTime (out end);
		DateTime startTime = new DateTime(start[0][0], start[0][1], start[0][2], start[1][0], start[1][1], start[1][2], DateTimeKind.Utc);
		DateTime endTime = new DateTime(end[0][0], end[0][1], end[0][2], end[1][0], end[1][1], end[1][2], DateTimeKind.Utc);
		#endregion
		#region 获取IAP生效的起始时间戳 和结束时间戳
		int thisStartTime = Utils.formatterDateTimestamp(startTime);
		int thisEndTime = Utils.formatterDateTimestamp(endTime);
		#endregion
		#region 获取当前相对开始时间和结束时间的时间戳
		// Clamps now into [start, end]. Example: start 1000, end 5000; now 500 gives 4000, now
		// 3000 gives 2000, now 6000 gives 0.
		int current = Settings.ServerTime;
		if(current < thisStartTime) {
			current = thisStartTime;
		} else if(current > thisEndTime) {
			current = thisEndTime;
		}
		#endregion
		return thisEndTime - current;
	}

	/// extent random pay-------------------
	public void randomShowPaymentDialog() {
		// Only above level 5; Random.Range(0, 2) on ints yields 0 or 1, so the dialog opens about
		// half the time.
		if (PlayerProxy.Instance.Level > 5) {
			int result = UnityEngine.Random.Range (0, 2);
			if (result == 1) {
				MainGame.Instance.OpenPaymentDialog();
			}
		}
	}
}
