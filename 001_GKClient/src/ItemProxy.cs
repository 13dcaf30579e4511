/*
 * Keeps the player's item inventory in a dictionary keyed by item id. Server dictionaries of
 * string id to absolute count feed it, and every real count change sends a "player_item_change"
 * notification. Buying and using go through netItem, which saves the request in instance fields
 * under a static lock and may stop for a confirmation alert first. setItem then sends the network
 * call chosen by the item's game-data type, or by its id when the type has no case of its own.
 * Success toasters read those saved fields. "New" badges persist in PlayerPrefs per player and
 * item, and grid UI rows are pooled per component type with at most eight kept for each type.
 */
using ItemType = ItemTypeConstants;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.AssetBundles;
using SELSAVIO.I18N;
using GKServer;
using GKClient;
using CellType = MapTypeConstants;

public class ItemProxy : Proxy
{
    /// <summary>
    /// Passed to the base Proxy as the registration name and used again by Instance to look the
    /// proxy up, so the two must stay the same string.
    /// </summary>
    public const string NAME = "ItemProxy";
	
	/// <summary>
	/// Item ids that setItem, getUseItemConfirmationStatus and netItem compare directly against the
	/// id of the current request; they must equal the ids in the item game data.
	/// </summary>
	public const int ID_CHANGE_NAME = 40101;  // 改名字
    public const int ID_CHANGE_AVATAR = 40102;  // 换头像
    public const int ID_CHANGE_DRAGON_NAME = 40103;  // 换龙名字
	
    /// <summary>
    /// The teleport ids decide the confirmation step: the advanced, beginner and random ids always
    /// ask for confirmation, and the alliance id asks only when coordinates are passed.
    /// </summary>
    public const int ID_RANDOM_TELEPORT_CITY = 20001;  // 大世界随机迁城本ID。
    public const int ID_ADVANCED_TELEPORT_CITY = 20002;  // 高级坐标迁城本ID。
    public const int ID_BEGINNER_TELEPORT_CITY = 20003;  // 新手坐标迁城本ID。
    public const int ID_ALLIANCE_TELEPORT = 20004;  // 联盟传送本ID。
    public const int ID_CROSS_TELEPORT = 20005;  // 跨服传送本ID.
    public const int ID_ALLIANCE_CITY_TELEPORT = 20006;  // 联盟领地传送本。
	
    public const int ID_ALLIANCE_TASK_REFRESH = 41102;  // 联盟任务刷新道具
    public const int ID_PERSONAL_TASK_REFRESH = 41103;  // 个人任务刷新道具
    public const int ID_VIP_TASK_REFRESH = 41104;  // vip任务刷新道具
    public const int ID_DURABLE_ASH = 40301;  // 耐久度恢复灰尘.
    public const int ID_CITY_DEFENSE = 40302;  // 城防值恢复灰尘.
    public const int ID_RALLY_WARRANT = 40601;  // 勇气令状.
    public const int ID_RALLY_ALLIANCE_DOMINION = 40602;  // 主权旗帜
    public const int ID_COST_TRAINING_STONE = 40404;	// 消耗体会石
    public const int ID_SILVER_CHEST_KEY = 40907;  // 银宝箱钥匙道具。
    public const int ID_GOLD_CHEST_KEY = 40908;  // 金宝箱钥匙道具。
	public const int ID_PRIMARY_LUCKY = 44001;	// 初级强化符
	public const int ID_MIDDLE_LUCKY = 44002;		// 中级强化符
	public const int ID_HIGH_LUCKY = 44003;		// 高级强化符
	public const int ID_SENDGIFT = 45001;		// 赠送道具
    public const int ID_JACKPOT = -88888;   //活动累冲抽奖
	
	/// <summary>
	/// Return values of getUseItemConfirmationStatus; netItem sends the request at once only for 0,
	/// and any larger value stops the call until the user confirms or the error action runs.
	/// </summary>
	public const int USE_STATE_OK = 0;
    public const int USE_STATE_BUFF_CONFIRM = 1;  // buff叠加
    public const int USE_STATE_TELEPORT_CITY_CONFIRM = 2;  // 其它服传送
    /// <summary>
    /// States 3 to 6 have no branch of their own in netItem, so they reach its final else and run
    /// the error action; getUseItemConfirmationStatus has already shown its own alert for them by
    /// then.
    /// </summary>
    public const int USE_STATE_NO_FARM_WARNING = 3;  // 提示没有农场
    public const int USE_STATE_NO_LOGGINGCAMP_WARNING = 4;  // 提示没有木场
    public const int USE_STATE_NO_QUARRY_WARNING = 5;  // 提示没有石场
    public const int USE_STATE_NO_MINE_WARNING = 6;  // 提示没有矿场
    public const int USE_STATE_OVER_STAMINA_WARNING = 7; // 精力值超额
    public const int USE_STATE_OVER_ALLIANCE_BUILDING_WARNING = 8; // 联盟建筑防御值超额
    public const int USE_STATE_OVER_FEED_DRAGON_WARNING = 9;  // 喂龙超额
    /// <summary>
    /// Passed as the second argument to PropertyProxy.GetProperty in getBuildingFreeTime.
    /// </summary>
    public const int BUILDING_FREE_TIME = 300;  // 建筑工事默认免费
    public const string DEFAULT_ICON_PATH = "Textures/Item/default";  // 默认图片。
    public const string DEFAULT_ICON_BG_PATH = "Textures/Item/material_icon_bg";  // 材料背景图片。
    /// <summary>
    /// Ends with a slash, so getItemIconPath can join it to an icon name with a plain format and no
    /// separator of its own.
    /// </summary>
    public const string ITEM_ICON_DIRECTORY = "Textures/Item/";  // 道具图片目录。
	
	/// <summary>
	/// Backing store for _playItems: item id to the player's ItemVO. SeedPlayerItem removes entries
	/// whose count reaches 0, so every stored entry had a positive count when it was last seeded.
	/// </summary>
	private Dictionary<int, ItemVO> __playItems;
    /// <summary>
    /// Creates the dictionary on first access, so code that reads the inventory never sees null.
    /// </summary>
    private Dictionary<int, ItemVO> _playItems {
        get {
            if (__playItems == null)
            {
                __playItems = new Dictionary<int, ItemVO>();
            }
            return __playItems;
        }
    }
	
    /// <summary>
    /// Upper bound for each per-type stack in gridItemCache; cacheGridItem destroys any transform
    /// beyond this count instead of pooling it.
    /// </summary>
    private const int CACHE_MAX = 8;
    /// <summary>
    /// Pool of inactive grid row transforms keyed by component type. The get*ItemObject methods
    /// look up with item.GetType(), so callers of cacheGridItem must pass that same runtime type or
    /// the pooled rows are never reused.
    /// </summary>
    private Dictionary<Type, Stack<Transform>> _gridItemCache;
    private Dictionary<Type, Stack<Transform>> gridItemCache {
        get {
            if (_gridItemCache == null)
            {
                _gridItemCache = new Dictionary<Type, Stack<Transform>>();
            }
            return _gridItemCache;
        }
    }
    /// <summary>
    /// RGB 211, 141, 18 divided by 255 because a Unity Color takes channels from 0 to 1;
    /// setPriceTextColor uses it when the player's gold covers the price.
    /// </summary>
    private readonly Color PRICE_COLOR = new Color(211.0f/255.0f, 141.0f/255.0f, 18.0f/255.0f, 1.0f);

    /// <summary>
    /// These five fields describe the most recent netItem call only. itemSuccessCallback and
    /// confirmUseCallback read them later, after a network reply or an alert, so a newer request
    /// replaces what those callbacks will see.
    /// </summary>
    private int currentItemID; //当前的itemID
    private int currCount; //当前购买数量
    private bool isBuy;  //是否要购买
    private bool isUse;  //是否要使用
    private System.Object currObj; //此次网络请求用到的参数
	
	/// <summary>
	/// Registers under NAME with no data object; the inventory lives in _playItems, not in the
	/// proxy data.
	/// </summary>
	public ItemProxy() : base(NAME, null)
    {
		
    }
	public override void OnRegister()
    {
		
    }

    public override void OnRemove()
    {
		
    }

    /// <summary>
    /// Looks the proxy up through the facade on every access; the as cast gives null when whatever
    /// is registered under NAME is not an ItemProxy.
    /// </summary>
    public static ItemProxy Instance
    {
        get 
        {
            return Facade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
        }
    }
	
	//初始化用户道具
	public void SeedPlayerItems(Dictionary<string, int> items)
    {
		// A null dictionary is ignored, so callers may pass a server field that can be absent.
		if (items == null)
        {
            return;
        }
        foreach (KeyValuePair<string, int> kv in items)
        {
            // Keys are decimal id strings; Convert.ToInt32 throws FormatException on any other
            // text, which ends the loop with the earlier items already applied.
            int id = Convert.ToInt32(kv.Key);
            int count = kv.Value;
            SeedPlayerItem(id, count);
        }
    }
    /// <summary>
    /// Counts coming in are absolute totals, not deltas, because SeedPlayerItem overwrites the
    /// stored count; a server update for one item can therefore use the same path as the initial
    /// seed.
    /// </summary>
    public void ChangePlayerItems(Dictionary<string, int> items)
    {
        SeedPlayerItems(items);
    }
	
	/// <summary>
	/// Brings one item to an absolute count. An existing entry is updated only when the count
	/// differs, so seeding the same counts twice sends no notifications. Ids not yet held are added
	/// only with a positive count and only when game data knows them.
	/// </summary>
	private void SeedPlayerItem(int id, int count)
    {
        if (_playItems.ContainsKey (id))
        {
            ItemVO item = _playItems[id];
            if (item.count != count)
            {
                // The count is written before removal so the notification that follows carries the
                // final value, for example 0 when the item is used up.
                _playItems[id].count = count;
                if (count == 0)
                {
                    // Removal also deletes the PlayerPrefs key, so getting the item again later
                    // marks it new regardless of the count it had before.
                    removePlayerItem(id);
                }
                else
                {
                    // The new flag is set only when the count rises above the one stored in
                    // PlayerPrefs. With 5 stored, a change to 7 sets the flag and stores 7; a drop
                    // to 3 changes nothing, and a later rise to 6 is still not new because 6 is
                    // less than 7.
                    addNewPlayerItem(item);
                }
                SendItemChangeNotification(item);
            }
        }
        else if (count > 0)
        {
            // Checks the id against game data first, so _playItems holds only ids that have an
            // ItemGDS entry; unknown ids are logged and skipped.
            ItemVO itemVO = getGdsItemVO(id);
            if (itemVO == null)
            {
                Debug.LogWarning("Player item: " + id + " is not exists in gds!");
                return;
            }
            ItemVO value = new ItemVO(id, count);
            // Runs before the dictionary insert so the new ItemVO already carries its isNew flag
            // when listeners receive the notification.
            addNewPlayerItem (value);
            _playItems.Add (id, value);
            SendItemChangeNotification (value);
        }
    }
	
	/// <summary>
	/// Exceptions raised while sending are logged with their stack trace and not rethrown, so a
	/// seeding loop goes on to the next item.
	/// </summary>
	private void SendItemChangeNotification(ItemVO item)
    {
        try
        {
            this.SendNotification(new ItemNotication("player_item_change", item));
        }
        catch (Exception e)
        {
            Debug.Log(e.StackTrace);
        }
    }
	
	/// <summary>
	/// Adapter for API item objects; a null item is ignored, and otherwise the id is converted to
	/// int and the count applied as an absolute total.
	/// </summary>
	private void seedPlayerItem(ApiItemVO item)
    {
        if (item == null)
        {
            return;
        }
        SeedPlayerItem(Convert.ToInt32(item.id), item.count);
    } 
	
	/// <summary>
	/// Fills the quick buy window: total is the player's gold divided by the store price, for
	/// example 1250 gold at price 300 gives 4. The handler buys without using, because buyItem
	/// calls netItem with use set to false.
	/// </summary>
	public void showBuyItemWindow(int id)
    {
        BuyItemVO buyItemVO = new BuyItemVO();
        buyItemVO.itemId = id;
        buyItemVO.use = 0;
        buyItemVO.totalCoin = PlayerProxy.Instance.Gold;
        buyItemVO.price = StoreProxy.Instance.getStorePrice(id);
        buyItemVO.total = buyItemVO.totalCoin / buyItemVO.price;
        buyItemVO.icoSign = "ico_gold";
        buyItemVO.BuyItemHandler = (int itemId, int count) =>
        {
            buyItem(itemId, count, null);
        };
        QuickWindow.instance.Show("buyitem_window_content", buyItemVO);
    }
	
	/// <summary>
	/// Static, so one lock guards the request fields of every ItemProxy. Monitor locks are
	/// re-entrant, so confirmUseCallback and itemSuccessCallback can take it again on the same
	/// thread while netItem or setItem already holds it.
	/// </summary>
	private static System.Object Locker = new System.Object();
	
	//购买道具
	public void buyItem(int currentItemID, int currCount, System.Object obj, bool showWarning = true, Action callback = null, Action error = null)
    {
        netItem(currentItemID, currCount, obj, true, false, showWarning, callback, error);
    }
	/// <summary>
	/// Use only: setItem leaves the price at 0, so the network call charges no gold.
	/// </summary>
	public void useItem(int currentItemID, int currCount, System.Object obj, bool showWarning = true, Action callback = null, Action error = null)
    {
        netItem(currentItemID, currCount, obj, false, true, showWarning, callback, error);
    }
	/// <summary>
	/// Buy and use in one request: the confirmation checks run, and setItem charges store price
	/// times count, for example 50 times 3 gives 150.
	/// </summary>
	public void getAndUseItem(int currentItemID, int currCount, System.Object obj, bool showWarning = true, Action callback = null, Action error = null)
    {
        netItem(currentItemID, currCount, obj, true, true, showWarning, callback, error);
    }
	
	/// <summary>
	/// Saves the request in the shared fields, then for use requests asks
	/// getUseItemConfirmationStatus whether to stop. When it does, the alert's confirm button
	/// replays the saved request through confirmUseCallback, and its cancel button runs the
	/// caller's callback unchanged. With state 0 the request goes straight to setItem.
	/// </summary>
	private void netItem(int currentItemID, int currCount, System.Object obj, bool buy, bool use, bool showWarning = true, Action callback = null, Action error = null)
    {
        lock (Locker)
        {
            this.currentItemID = currentItemID;
            this.currCount = currCount;
            this.isBuy = buy;
            this.isUse = use;
            this.currObj = obj;
            if (use)
            {
                // Computed only for use requests, so a plain purchase never triggers the
                // resource-building alerts, which getUseItemConfirmationStatus shows as a side
                // effect.
                int useState = getUseItemConfirmationStatus(currentItemID, currCount, obj);
                if (useState > 0)
                {
                    // The item grants a buff of a subtype the player already has active; the user
                    // must confirm before the new buff is applied.
                    if (useState == USE_STATE_BUFF_CONFIRM)  // buff叠加。
                    {
                        showUseItemWarning(I18n.T("alert.notice.buff.effect.simu"), I18n.T("common.notice"), () =>
                        {
                            confirmUseCallback(callback);
                        }, callback, null, null, ALERT_LEVEL.NOTICE);
                    }
                    else if (useState == USE_STATE_TELEPORT_CITY_CONFIRM)  // 其它服传送。
                    {
                        // With showWarning false the teleport proceeds with no alert; the other
                        // states always show their alert.
                        if (showWarning)
                        {
                            string warning = string.Empty;
                            // Picks the text key by comparing the current kingdom id with the home
                            // one: "without" when they differ and the item is not the advanced
                            // teleport, otherwise "within".
                            if (GKGameVO.CurrentKid != GKGameVO.kid && currentItemID != ItemProxy.ID_ADVANCED_TELEPORT_CITY)  // 如果在跨服，除了高级迁城不可跨服，其他都可以跨服。
                            {
                                warning = I18n.T("alert.notice.use.teleport.without");
                            }
                            else
                            {
                                warning = I18n.T("alert.notice.use.teleport.within");
                            }
                            showUseItemWarning(warning, I18n.T("common.warning"), () =>
                            {
                                confirmUseCallback(callback);
                            }, callback, I18n.T("common.yes"), I18n.T("common.no"), ALERT_LEVEL.WARNING);
                        }
                        else
                        {
                            confirmUseCallback(callback);
                        }
                    }
                    else if (useState == USE_STATE_OVER_STAMINA_WARNING)  // 精力值超额警示
                    {
                        showUseItemWarning(I18n.T("alert.notice.add_stamina_over", new Dictionary<string, object>{ { "name" , I18n.T("common.stamina") } }), I18n.T("common.notice"), () => 
                        {
                            confirmUseCallback(callback);
                        }, callback, I18n.T("common.continue"), I18n.T("common.cancel"), ALERT_LEVEL.NOTICE);
                    }
                    else if (useState == USE_STATE_OVER_ALLIANCE_BUILDING_WARNING)  // 联盟建筑防御上限警示
                    {
                        showUseItemWarning(I18n.T("alert.notice.add_alliancebuilding_over"), I18n.T("common.notice"), () => 
                        {
                            confirmUseCallback(callback);
                        }, callback, I18n.T("common.continue"), I18n.T("common.cancel"), ALERT_LEVEL.NOTICE);
                    }
                    else if (useState == USE_STATE_OVER_FEED_DRAGON_WARNING)  // 喂龙超额
                    {
                        showUseItemWarning(I18n.T("alert.notice.add_dragonlove_over"), I18n.T("common.notice"), () => 
                        {
                            confirmUseCallback(callback);
                        }, callback, I18n.T("common.continue"), I18n.T("common.cancel"), ALERT_LEVEL.NOTICE);
                    }
                    else
                    {
                        // Every other positive state ends here, which in practice means the
                        // missing resource-building states 3 to 6.
                        if (error != null)
                        {
                            error();
                        }
                    }
                    // Nothing is sent until the user confirms; the confirm path rebuilds the call
                    // from the saved fields, not from these parameters.
                    return;
                }
            }
            // State 0 and every buy-only call reach this line while still holding Locker.
            setItem(currentItemID, currCount, obj, buy, use, callback, error);
        }
    }
	
	/// <summary>
	/// Checks gold for purchases, then dispatches on the game-data type of the item and, for types
	/// without a case, on the item id. For a purchase price is store price times count; for a plain
	/// use it stays 0. Most network calls send it along, and their success handlers go through
	/// itemSuccessCallback.
	/// </summary>
	private void setItem(int currentItemID, int currCount, System.Object obj, bool buy, bool use, Action callback, Action error = null)
    {
        int price = 0;
        if (buy)  //如果是要付金币的请求
        {
            price = StoreProxy.Instance.getStorePrice(currentItemID) * currCount;  //购买道具价格
            // With too little gold the callback still runs, so the caller's flow finishes, and a
            // "gold_not_enough" notification is sent in place of any request.
            if (!PlayerProxy.Instance.HasEnoughGold (price, true))
            {
                if (callback != null)
                {
                    callback();
                }
                this.SendNotification (new DefaultNotication ("gold_not_enough"));
                return;
            }
        }
		
        // getItemGDSType gives 1 for ids with no game data, so such ids are routed as whichever
        // type has the value 1, or through the id switch.
        int itemType = getItemGDSType (currentItemID);
        
        if (use)
        {
            // Most cases cast obj to the shape they need (Worker, int, string or arrays); a caller
            // passing another shape gets an InvalidCastException, or a NullReferenceException
            // where an as cast gives null.
            switch ((ItemTypeConstants)itemType)
            {
                case ItemTypeConstants.MARCH_SPEED_UP:  // 行军加速道具
                case ItemTypeConstants.SPEEDUP_BUILDING:
                case ItemTypeConstants.SPEEDUP_TECH:
                case ItemTypeConstants.SPEEDUP_TRAIN:
                case ItemTypeConstants.SPEEDUP_CURE:
                case ItemTypeConstants.SPEEDUP_FORGE:
                case ItemTypeConstants.SPEEDUP:  // 加速道具
                {
                    // obj must be the Worker whose job is sped up; getSpeedupItem(Worker) passes
                    // the worker as its data for this reason.
                    NetProxy.Instance.OnJobWorkerSpeedupByItems((Worker)obj, currentItemID, currCount, price, () => 
                    {
                        itemSuccessCallback(callback);
                    }, error);
                    break;
                }
                // Also expects the Worker in obj; no error action is forwarded here.
                case ItemTypeConstants.MARCH_RECALL:  // 从联盟领地召回部队
                {
                    NetProxy.Instance.OnMarchCallBack((Worker)obj, currentItemID, currCount, price, () => 
                    {
                        itemSuccessCallback(callback);
                    });
                    break;
                }
                case ItemTypeConstants.VIP_POINT:  // VIP 点数
                {
                    NetProxy.Instance.OnVIPPointItem(currentItemID, price, currCount, () => 
                    {
                        itemSuccessCallback(callback);
                    });
                    break;
                }
                case ItemTypeConstants.VIP_ACTIVE:  // 开启VIP
                {
                    NetProxy.Instance.OnVIPStartItem(currentItemID, price, () => 
                    {
                        itemSuccessCallback(callback);
                    });
                    break;
                }
                case ItemTypeConstants.LOGIN_CHEST_KEY:  // 开箱子 
                {
                    // A null obj is treated as chest index 3; otherwise obj must be a boxed int.
                    if (obj == null)
                    {
                        obj = 3;
                    }
                    ActivityLoginProxy.Instance.UnLockChest((int)obj, currentItemID, () => 
                    {
                        itemSuccessCallback(callback);
                    }, error);
                    break;
                }
                case ItemTypeConstants.SPEAKER:  // 发喇叭
                {
                    // obj is the message text; 12001 is passed through as the chat channel
                    // argument.
                    NetProxy.Instance.OnSendChatMessage(12001, (string)obj, null, () => 
                    {
                        itemSuccessCallback(callback);
                    }, error);
                    break; 
                }
                case ItemTypeConstants.ROULETTE_SEC_REWARD:  // 钥匙：第二（活动）大奖
                {
                    // obj must be an ActiveWheelGame2ndJackpotVO array of at least one element;
                    // the reply is written into slot 0, so the caller reads the result from the
                    // array it passed in.
                    ActiveWheelGame2ndJackpotVO[] secondJackpotVO = null;
                    NetProxy.Instance.activeWheelGame2ndJackpot((ActiveWheelGame2ndJackpotVO receive) => 
                    {
                        secondJackpotVO = (ActiveWheelGame2ndJackpotVO[])obj;
                        secondJackpotVO[0] = receive;
                        itemSuccessCallback(callback);
                    });
                    break;
                }
                case ItemTypeConstants.ALLIANCE_BUILDING_VALUE:  // 防御道具
                {
                    // After a successful defense fill, a chat message is built from a localisation
                    // key and the building's typeid and sent with 12002.
                    AllianceBuildingVO building = obj as AllianceBuildingVO;
                    NetProxy.Instance.OnAddAllianceBuildingValue(building, currentItemID, currCount, price, () => 
                    {
                        itemSuccessCallback(callback);
                        NetProxy.Instance.OnSendChatMessage(12002, Utils.CreatePushChat(new string[] {"system.chat.alliance.buildingdefense", building.typeid.ToString()}), null);
                    });
                    break;
                }
                case ItemTypeConstants.DRAGON_ADD_CLOSE:  // 道具:将亲密度提升到当前阶段加成值
                {
                    DragonVO dragonVO = obj as DragonVO;
                    // This call passes 0 as the dragon id argument, while the experience and step
                    // cases below pass dragonVO.id.
                    NetProxy.Instance.SetDragonInfo(DragonAction.CLOSE_ADD, null, currentItemID, currCount, price, () =>
                     {
                         itemSuccessCallback(callback);
                     }, string.Empty, 0, dragonVO.DragonType);
                    break;
                }
                case ItemTypeConstants.LUCKY:  // 从宝石Level1升到Level2
                {
                    // obj is int[] { bag equipment id, bag type }; currCount is not forwarded, so
                    // one combine is requested per call.
                    int[] sourceEquip = (int[])obj;
                    int bagEquipID = sourceEquip[0];
                    int bagType = sourceEquip[1];
                    NetProxy.Instance.OnGemCombine(bagEquipID, bagType, currentItemID, price, null, () =>
                    {
                        itemSuccessCallback(callback);
                    }, error);
                    break;
                }
                case ItemTypeConstants.REMOVE:  // 拆解消耗的道具
                {
                    // obj is long[] { owner equipment id, gem slot index }; the slot index is
                    // narrowed to int.
                    long[] sourceEquip = (long[])obj;
                    long ownerEquipID = sourceEquip[0];
                    int gemSlotIndex = (int)sourceEquip[1];
                    NetProxy.Instance.OnGemUnInlay(ownerEquipID, gemSlotIndex, currentItemID, price, () =>
                    {
                        itemSuccessCallback(callback);
                    });
                    break;
                }
                case ItemTypeConstants.SOCKET:  // 开孔消耗的道具
                {
                    // Same long[] layout as the REMOVE case: owner equipment id, then slot index.
                    long[] data = (long[])obj;
                    long ownerEquipID = data[0];
                    int gemSlotIndex = (int)data[1];
                    NetProxy.Instance.OnEquipOpenHole(ownerEquipID, gemSlotIndex, currentItemID, price, () => 
                    {
                        itemSuccessCallback(callback);
                    });
                    break;
                }
                case ItemTypeConstants.DRAGON_EXP_ADD:  // 一般经验道具
                {
                    DragonVO dragonVO = obj as DragonVO;
					NetProxy.Instance.SetDragonInfo(DragonAction.WORKER_EXP, null, currentItemID, currCount, price, () =>
                    {
                        itemSuccessCallback(callback);
                    }, string.Empty, dragonVO.id, dragonVO.DragonType);
                    break;
                }
                case ItemTypeConstants.DRAGON_SOUL:  // 突破道具
                {
                    DragonVO dragonVO = obj as DragonVO;
                    NetProxy.Instance.SetDragonInfo(DragonAction.WORKER_STEP, null, currentItemID, currCount, price, () =>
                    {
                        itemSuccessCallback(callback);
                    }, string.Empty, dragonVO.id, dragonVO.DragonType);
                    break;
                }
                case ItemTypeConstants.EQUIP_BAG:  // 装备背包道具
                {
                    // Always asks for one slot, whatever currCount is.
                    NetProxy.Instance.OnUnLockEquipmentSlot(currentItemID, 1, price, () => 
                    {
                        itemSuccessCallback(callback);
                    });
                    break;
                }
                case ItemTypeConstants.SKILL_RESET:  // 技能重置
                {
                    // The version sent is the item's 1-based position among SKILL_RESET ids in
                    // game-data order: with ids [a, b, c] item b sends 2. An id not in the list
                    // falls back to 1.
                    int[] skillResetArray = getSkillResetItem();
                    int versionId = 1;
                    for (int i = 0; i < skillResetArray.Length; i++)
                    {
                        if (currentItemID == skillResetArray[i])
                        {
                            versionId = i + 1;
                            break;
                        }
                    }
                    NetProxy.Instance.OnResetSkill(versionId, price, () => 
                    {
                        itemSuccessCallback(callback);
                    });
                    break;
                }
                case ItemTypeConstants.RALLY:  // 勇气令状
                {
                    // obj is the rally slot UI object; its first checkbox picks unlock flag 1 when
                    // ticked and 0 otherwise, and its rallyVO supplies the job, march and target
                    // ids.
                    RallyAttackLockedItem rallyAttackLockedItem = (RallyAttackLockedItem)obj;
                    int unLockFlag = -1;
                    if (rallyAttackLockedItem.checkbox1 != null && rallyAttackLockedItem.checkbox1.value)  // 占领联盟领地
                    {
                        unLockFlag = 1;
                    }
                    else
                    {
                        unLockFlag = 0;
                    }
                    if (unLockFlag >= 0)
                    {
                        long job_id = -1;
                        long march_id = -1;
                        if (rallyAttackLockedItem.rallyVO != null)
                        {
                            job_id = rallyAttackLockedItem.rallyVO.job_id;
                            march_id = rallyAttackLockedItem.rallyVO.march_id;
                        }
                        // The alliance-building unlock is used only when the rally target is an
                        // alliance building and the item is the dominion banner; other rallies
                        // need both job_id and march_id, and without them only the callback runs,
                        // with no request sent.
                        if (rallyAttackLockedItem.rallyVO != null && rallyAttackLockedItem.rallyVO.d_objtype == (int)CellType.ALLIANCE_BUILDING && currentItemID == ID_RALLY_ALLIANCE_DOMINION)  // 占领联盟领地。
                        {
                            NetProxy.Instance.OnAllianceBuildingUnlockSlot(currentItemID, currCount, rallyAttackLockedItem.rallyVO.d_obj_id, 0, price, 
                            rallyAttackLockedItem.callback, () =>
                            {
                                itemSuccessCallback(callback);
                            });
                        }
                        else if (job_id != -1 && march_id != -1)
                        {
                            NetProxy.Instance.OnWarRallyUnlockSlot(currentItemID, currCount, job_id, march_id, unLockFlag, price, rallyAttackLockedItem.callback, () =>
                            {
                                itemSuccessCallback(callback);
                            });
                        }
                        else
                        {
                            if (callback != null)
                            {
                                callback();
                            }
                        }
                    }
                    break;
                }
                case ItemTypeConstants.MISSION_REFRESH:  // 刷新任务
                {
                    // The begin notification goes out before any request; obj is the task type as
                    // a boxed int.
                    this.SendNotification(new DefaultNotication("alliance_task_refresh_begin"));
                    int taskType = (int)obj;
                    if (buy)
                    {
                        // When buying, the purchase goes first and its success handler shows the
                        // purchase toaster through itemSuccessCallback; only then is the refresh
                        // sent, and its success runs the plain callback so no second toaster
                        // appears.
                        onBuyItem(currentItemID, currCount, () => 
                        {
                            NetProxy.Instance.OnRefreshTimeTaskList(taskType, price, () => 
                            {
                                if (callback != null)
                                {
                                    callback();
                                }
                            }, error);
                        }, error);
                    }
                    else
                    {
                        NetProxy.Instance.OnRefreshTimeTaskList(taskType, price, () => 
                        {
                            itemSuccessCallback(callback);
                        }, error);
                    }
                    break;
                }
                default:
                {
                    // Types without their own case are told apart by item id; ids not listed fall
                    // to the generic use request at the end.
                    switch (currentItemID)
                    {
                        case ID_CHANGE_AVATAR:  // 改头像
                        {
                            NetProxy.Instance.OnChangePlayerAvatar((int)obj, price, () => 
                            {
                                itemSuccessCallback(callback);
                            });
                            break;
                        }
                        case ID_ALLIANCE_CITY_TELEPORT:  // 联盟领地传送
                        {
                            // Hands placement to the territory proxy; both alliance dialogs are
                            // hidden only when PlaceBuilding returns true. No request or callback
                            // runs here.
                            if (AllianceTerritoryProxy.Instance.PlaceBuilding(AllianceTerritoryProxy.Instance.territory.city))
                            {
                                GKFrameManager.Instance.Hide("alliance_dialog");
                                GKFrameManager.Instance.Hide("alliance_territory_dialog");
                            }
                            break;
                        }
                        case ID_ADVANCED_TELEPORT_CITY:
                        case ID_BEGINNER_TELEPORT_CITY:
                        {
                            // obj is int[] of at least three values: x, y and a third value passed
                            // as the last argument of OnRelocateCity.
                            int[] tpCoordinate = (int[])obj;
                            if (MapProxy.Instance.canRelocateBack())
                            {
                                // When the map proxy allows moving back, the coordinates go to
                                // CrossBackServer with a null handler, so neither the toaster nor
                                // the callback runs on this path.
                                NetProxy.Instance.CrossBackServer(price, tpCoordinate[0], tpCoordinate[1], null);
                            }
                            else
                            {
                                tpCoordinate = (int[])obj;
                                NetProxy.Instance.OnRelocateCity(CityProxy.Instance.City.id, tpCoordinate[0], tpCoordinate[1], currentItemID, 1, price, () => 
                                {
                                    itemSuccessCallback(callback);
                                }, tpCoordinate[2]);
                            }
                            break;
                        }
                        case ID_CROSS_TELEPORT:  // 跨服传送
                        {
                            // UseCrossItem shows its own confirmation and sends the request only
                            // on confirm; the caller's callback is not used.
                            this.UseCrossItem(price);
                            break;
                        }
                        case ID_RANDOM_TELEPORT_CITY:  // 大世界随机迁城
                        {
                            NetProxy.Instance.OnRandomRelocateCity(CityProxy.Instance.City.id, currentItemID, 1, price, () =>
                            {
                                itemSuccessCallback(callback);
                            });
                            break;
                        }
                        case ID_ALLIANCE_TELEPORT:  // 联盟传送
                        {
                            // With no coordinates the city moves near the alliance leader;
                            // getUseItemConfirmationStatus returns 0 for this case, so no teleport
                            // alert came before it.
                            if (obj == null)
                            {
                                this.RelocateAllianceLeaderRegion();
                            }
                            else
                            {
                                int[] tpCoordinate = (int[])obj;
                                NetProxy.Instance.OnRelocateCity(CityProxy.Instance.City.id, tpCoordinate[0], tpCoordinate[1], currentItemID, 1, price, () =>
                                {
                                    itemSuccessCallback(callback);
                                }, tpCoordinate[2]);
                            }
                            break;
                        }
                        case ID_DURABLE_ASH:  // 恢复城防灰尘
                        {
                            NetProxy.Instance.OnFillUpDurability(CityProxy.Instance.City.id, price, () => 
                            {
                                itemSuccessCallback(callback);
                            }); 
                            break;
                        }
                        case ID_CITY_DEFENSE:  // 恢复城防值灰尘 
                        {
                            NetProxy.Instance.OnFillUpDefense(CityProxy.Instance.City.id, price, () => 
                            {
                                itemSuccessCallback(callback);
                            }, error);
                            break;
                        }
                        default: // 使用道具
                        {
                            // Generic items: a purchase uses the combined buy-and-use request,
                            // otherwise only the use request; obj is forwarded as extra data
                            // either way.
                            if (buy)
                            {
                                NetProxy.Instance.OnBuyAndUseItem(currentItemID, currCount, () =>
                                {
                                    itemSuccessCallback(callback);
                                }, error, obj);
                            }
                            else
                            {
                                NetProxy.Instance.OnUseItem(currentItemID, currCount, () =>
                                {
                                    itemSuccessCallback(callback);
                                }, error, obj);
                            }
                            break;
                        }
                    }
                    break;
                }
            }
        }
        else  // 仅购买
        {
            // Buy-only requests skip the type switch completely.
            onBuyItem(currentItemID, currCount, callback, error);
        }
    }
	
	/// <summary>
	/// Plain purchase; the toaster and callback run only after the server confirms.
	/// </summary>
	private void onBuyItem(int currentItemID, int currCount, Action callback, Action error = null)
    {
        NetProxy.Instance.OnBuyItem(currentItemID, currCount, () => 
        {
            itemSuccessCallback(callback);
        }, error);
    }
	
	// 提示操作成功后的显示
    private void itemSuccessCallback(Action callback)
    {
        lock (Locker)
        {
            ItemVO itemVO = getGdsItemVO(currentItemID);
            string ItemName = itemVO.name;
            string IconPath = itemVO.getIcoPath();
            if (isBuy)  // 如果是购买
            {
                if (isUse)  // 如果是要使用
                {
                    string success = string.Format(I18n.T("toaster.item.apply.successfully"), ItemName, currCount);
                    ToasterProxy.Instance.ShowToaster(success, IconPath, 0);
                }
                else  // 如果只是要购买
                {
                    Dictionary<string, System.Object> param = new Dictionary<string, System.Object>();
                    param["itemname"] = ItemName;
                    param["count"] = currCount;
                    string success = I18n.T("toaster.item.purchase.successfully", param);
                    ToasterProxy.Instance.ShowToaster(success, IconPath, 0);
                }
            }
            else if (isUse)  // 如果确认仅是使用
            {
                string success = string.Format(I18n.T("toaster.item.apply.successfully"), ItemName, currCount);
                ToasterProxy.Instance.ShowToaster(success, IconPath, 0);
            }
            if (callback != null)
            {
                callback();
            }
        }
    }
	//确认使用
    private void confirmUseCallback(Action callback)
    {
        lock (Locker)
        {
            setItem(currentItemID, currCount, currObj, isBuy, isUse, callback);
        }
    }
	
	/// <summary>
	/// Checks run in a fixed order: teleport ids first, then one check by item type, then the
	/// active-buff check for every item that has not returned yet. The resource-type checks show
	/// their alert right here before returning.
	/// </summary>
	private int getUseItemConfirmationStatus(int currentItemID, int count, System.Object obj = null)
    {
        int type = getItemGDSType(currentItemID);
        if (currentItemID == ID_BEGINNER_TELEPORT_CITY || currentItemID == ID_ADVANCED_TELEPORT_CITY || currentItemID == ID_RANDOM_TELEPORT_CITY)  // 传送计入。
        {
            return USE_STATE_TELEPORT_CITY_CONFIRM;
        }
        else if (currentItemID == ID_ALLIANCE_TELEPORT)  // 联盟传送道具。
        {
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return USE_STATE_TELEPORT_CITY_CONFIRM;
            }
        }
        else if (type == (int)ItemType.STAMINA)  // 精力值道具。
        {
            // Warns only when stamina is below the maximum and the item would pass it: current 80,
            // maximum 100, value 30, count 1 gives 110, so state 7. At 100 of 100 no warning is
            // returned.
            if (PlayerProxy.Instance.CurrentStamina < PlayerProxy.Instance.TotalStamina && PlayerProxy.Instance.CurrentStamina + getItemValue(currentItemID) * count > PlayerProxy.Instance.TotalStamina)  // 补充的精力值超出最大值。
            {
                return USE_STATE_OVER_STAMINA_WARNING;
            }
        }
        else if (type == (int)ItemType.ALLIANCE_BUILDING_VALUE)  // 联盟建筑防御值道具。
        {
            // obj must be the AllianceBuildingVO being filled; the test matches the stamina one,
            // using leftBuildValue against TotalDefenseValue.
            AllianceBuildingVO allianceBuildingVO = obj as AllianceBuildingVO;
            if (allianceBuildingVO.leftBuildValue < allianceBuildingVO.TotalDefenseValue && allianceBuildingVO.leftBuildValue + getItemValue(currentItemID) * count > allianceBuildingVO.TotalDefenseValue)  // 补充的联盟建筑防御值超出最大值。
            {
                return USE_STATE_OVER_ALLIANCE_BUILDING_WARNING;
            }
        }
        else if (type == (int)ItemType.DRAGON_LOVE)  // 龙喂龙道具。
        {
            // obj must be the DragonVO; no warning when love is already full, and otherwise a
            // warning only if value times count would pass maxLoveValue.
            DragonVO dragonVO = obj as DragonVO;
            if (!dragonVO.LoveFull && dragonVO.loveValue + getItemValue(currentItemID) * count > dragonVO.maxLoveValue)  // 补充的驯龙度超出最大值。
            {
                return USE_STATE_OVER_FEED_DRAGON_WARNING;
            }
        }
        else if (type == (int)ItemType.FOOD)  // 食物道具。
        {
            // Tests only that a building of this type exists in the city; no level is checked. The
            // alert is shown before the state is returned.
            if (!CityProxy.Instance.City.FindBuildingByType((int)BuildingConstants.FARM))  // 没有农场3级
            {
                GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.up.food.no.building"), SELSAVIO.I18N.I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty);
                return 3;
            }
        }
        else if (type == (int)ItemType.WOOD)  // 木材道具。
        {
            if (!CityProxy.Instance.City.FindBuildingByType((int)BuildingConstants.LOGGINGCAMP))  // 没有木场3级
            {
                GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.up.wood.no.building"), SELSAVIO.I18N.I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty);
                return 4;
            }
        }
        else if (type == (int)ItemType.STONE)  // 石头道具。
        {
            if (!CityProxy.Instance.City.FindBuildingByType((int)BuildingConstants.QUARRY))  // 没有石场3级
            {
                GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.up.stone.no.building"), SELSAVIO.I18N.I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty);
                return 5;
            }
        }
        else if (type == (int)ItemType.ORE)  // 矿石道具。
        {
            if (!CityProxy.Instance.City.FindBuildingByType((int)BuildingConstants.MINE))  // 没有矿场3级
            {
                GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.up.ore.no.building"), SELSAVIO.I18N.I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty);
                return USE_STATE_NO_MINE_WARNING;
            }
        }
		
        // Looks for buff data whose ID equals the item id; items with no such entry skip the buff
        // check.
        BuffGDS buffGDS = GDSManager.Instance.buffGDS.Find(
            delegate(BuffGDS b)
            {
                return b.ID == currentItemID;
            }
        );
        if (buffGDS != null)
        {
            BuffVO buffVO = BuffProxy.Instance.getAllPlayerBuffs().Find(delegate(BuffVO b)
            {
                return b.subType == buffGDS.SUBTYPE;
            });
            if (buffVO != null)
            {
                // A confirmation is needed only when an existing player buff of the same subtype
                // has status 1.
                if (buffVO.status == 1)
                {
                    return USE_STATE_BUFF_CONFIRM;
                }
            }
        }
        return USE_STATE_OK;
    }
	//背包是否要显示
    public bool isShowUseInPlayerItem(ItemVO itemVO)
    {
        if (!isItemUnlock(itemVO.id))
        {
            return false;
        }
        return itemVO.useable == (int)UsableState.YES;
    }
	//拿到所有用户道具
    public Dictionary<int, ItemVO> getAllPlayerItems()
    {
        return _playItems;
    }
	//获取背包展示道具
    public Dictionary<int, ItemVO> getBackPackShowItems()
    {
        return _playItems
            .Where(f => f.Value.display_attr == (int)ItemDisplayState.SHOW)
            .ToDictionary(kv => kv.Key, kv => kv.Value);
    }
	//获取用户某个道具
    public ItemVO getPlayerItemVO(int itemId)
    {
        if (_playItems.ContainsKey(itemId))
        {
            return _playItems[itemId];
        }
        return null;
    }
    //得到数量
    public int getPlayerItemCount(int itemId)
    {
        if (_playItems.ContainsKey(itemId))
        {
            return _playItems[itemId].count;
        }
        return 0;
    }
	
	public bool HaveSpeedUpBuilding(BuildingVO buildVO)
    {
        return false;
    }	
	public bool isPlayerItem(ItemVO item)
    {
        return isPlayerItem(item.id);
    }
	public bool isPlayerItem(int id)
    {
        return _playItems.ContainsKey(id);
    }
	
    /// <summary>
    /// Deletes the PlayerPrefs key along with the entry, so the next time the item is gained it
    /// counts as new.
    /// </summary>
    public void removePlayerItem(int id)
    {
        _playItems.Remove(id);
        string key = itemPrefsKey(id);
        if (key != null)
        {
            PlayerPrefs.DeleteKey(key);
        }
    }
	
    /// <summary>
    /// An item is new when no count is stored for it or the stored count is below the current one;
    /// with no PlayerProxy there is no key and the answer is false.
    /// </summary>
    public bool isNewPlayerItem(int id, int count)
    {
        string key = itemPrefsKey(id);
        if (key != null)
        {
            bool hasKey = PlayerPrefs.HasKey(key);
            return !hasKey || PlayerPrefs.GetInt(key) < count; 
        }
        return false;
    }
	
    /// <summary>
    /// Sets the flag but never clears it; only removePlayerItemNewFlag clears it.
    /// </summary>
    public void addNewPlayerItem(ItemVO item) 
    {
        if (isNewPlayerItem(item.id, item.count)) 
        {
            string key = itemPrefsKey(item.id);
            if (key != null)
            {
                PlayerPrefs.SetInt (key, item.count);
            }
            item.isNew = true;
        }
    }
	
    /// <summary>
    /// Stores the current count as seen, so only a later increase above it marks the item new
    /// again.
    /// </summary>
    public void removePlayerItemNewFlag(ItemVO item)
    {
        item.isNew = false;
        string key = itemPrefsKey (item.id);
        if (key != null)
        {
            PlayerPrefs.SetInt (key, item.count);
        }
    }
	
    public void removeItemPlayerPrefs(int id)
    {
        string key = itemPrefsKey (id);
        if (key != null)
        {
            PlayerPrefs.DeleteKey(key);
        }
    }
	
    /// <summary>
    /// Scopes the key to the player, for example player 1024 and item 40101 give "1024_40101", so
    /// accounts on one device keep separate flags. Returns null when no PlayerProxy is registered,
    /// and every caller then skips PlayerPrefs.
    /// </summary>
    public string itemPrefsKey(int id)
    {
        if (PlayerProxy.Instance == null)
        {
            return null;
        }
        int playerId = PlayerProxy.Instance.playerId;
        return string.Format("{0}_{1}", playerId, id);
    }
	
    /// <summary>
    /// Builds a fresh ItemVO with count 0 and uses its itemGDS to test that the id exists; the
    /// result is never the player's own instance.
    /// </summary>
    public ItemVO getGdsItemVO(int itemId)
    {
        ItemVO value = new ItemVO(itemId, 0);
        if (value.itemGDS == null)
        {
            return null;
        }
        return value;
    }
	
	//获取描述
    public string getItemDesc(int itemId)
    {
        int gdsType = getItemGDSType(itemId);
        if (IsMaterial(gdsType))
        {
            MaterialGDS materialGDS = GDSManager.Instance.GetMaterialGDS(itemId);
            return I18n.T("material." + materialGDS.MATERIAL_TYPE + ".desc");
        }
        else if(IsRune(gdsType))
        {
            return I18n.T("rune.desc");
        }
        else
        {
            ItemGDS itemGDS = GDSManager.Instance.GetItemGDS(itemId);
            if (itemGDS != null)
            {
                return I18n.T(itemGDS.NAME + ".desc");
            }
        }
        return "None";
    }
	
    //判断是否为材料
    public bool IsMaterial(int type)  // 是否材料类型
    {
        return type == (int)ItemType.MATERIAL;
    }
    public bool IsRune(int type)
    {
        return type == (int)ItemType.RUNE;
    }
    public bool isGem(int type)  // 是否为符石类型
    {
        return type == (int)ItemType.GEM;
    }
    public bool isCastleSkin(int type)  // 是否为皮肤
    {
        return type == (int)ItemType.CASTLE_SKIN;
    }
    public bool IsChooseBox(int type)
    {
        return type == (int)ItemType.CHOOSE_ONE;
    }
	//加载底图
    public Texture2D loadIcoBGTexture(ItemVO item)
    {
        if (item == null || (!item.IsMaterial && !item.IsGem))
        {
            return null;
        }
        return Resources.Load(DEFAULT_ICON_BG_PATH) as Texture2D;
    }
    public Texture2D loadIcoBGTexture(int itemID)
    {
        ItemGDS item = GDSManager.Instance.GetItemGDS(itemID);
        if (item == null || (!IsMaterial(item.TYPE) && !isGem(item.TYPE)))
        {
            return null;
        }
        return Resources.Load(DEFAULT_ICON_BG_PATH) as Texture2D;
    }
	
    public string getItemIconPath(string iconName)
    {
        return string.Format("{0}{1}", ITEM_ICON_DIRECTORY, iconName);
    }
	//加载道具icos图。
    public void loadItemIconTexture2D(string path, Action<Texture2D> callback, UnityEngine.Object uobj = null)
    {
        if (callback != null)
        {
            callback(Resources.Load(DEFAULT_ICON_PATH) as Texture2D);
        }
        if (string.IsNullOrEmpty (path))
        {
            return;
        }
        int index = path.LastIndexOf ('/');
        if (index < 0)
        {
            return;
        }
        string fileName = path.Substring (index + 1);
        // With no owner object given, the bundle request is tied to MainGame.Instance.chrome.
        Bundles.Instance.LoadAsset(uobj == null ? MainGame.Instance.chrome : uobj, fileName, typeof(Texture2D), (UnityEngine.Object obj) =>
        {
            if (obj == null)
            {
                // If the bundle has no asset, the full path is tried in Resources; when that fails
                // as well, the callback is not called again and the default icon stays.
                obj = Resources.Load(path) as Texture2D;
            }
            else
            {
                Debug.Log("obj.name:" + obj.name);
            }
            if (callback != null && obj != null)
            {
                callback(obj as Texture2D);
            }
        }, string.Empty, false);
    }
	
	/// <summary>
	/// Only the dictionary is cleared; the pooled transforms stay where cacheGridItem parked them,
	/// inactive under their parent.
	/// </summary>
	public void clearGridItemCache()
    {
        gridItemCache.Clear ();
    }
    /// <summary>
    /// Parks rows for reuse: each is moved under the given parent, deactivated and pushed until the
    /// type's stack holds CACHE_MAX; the rest are destroyed at once. Ten rows into an empty stack
    /// keep 8 and destroy 2.
    /// </summary>
    public void cacheGridItem(Type type, List<Transform> childList, Transform parent)
    {
        lock (gridItemCache)
        {
            Stack<Transform> stack = null;
            if (gridItemCache.ContainsKey(type))
            {
                stack = gridItemCache[type];
            }
            else
            {
                stack = new Stack<Transform>(CACHE_MAX);
                gridItemCache.Add(type, stack);
            }
            foreach (Transform trans in childList)
            {
                if (stack.Count < CACHE_MAX)
                {
                    trans.parent = parent;
                    trans.gameObject.SetActive(false);
                    stack.Push(trans);
                }
                else
                {
                    UnityEngine.Object.DestroyImmediate(trans.gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Takes a pooled or new row, then binds the data; the other set*Item methods below follow the
    /// same two steps.
    /// </summary>
    public StoreItem setStoreItem(Transform parent, GridItem item, GKClientVO clientVO)
    {
        StoreItem storeItem = getStoreItemObject(parent, item);
        storeItem.setData(parent, clientVO);
        return storeItem;
    }
    public PlayerItem setPlayerItem(Transform parent, GridItem item, GKClientVO clientVO)
    {
        PlayerItem playerItem = getPlayerItemObject(parent, item);
        playerItem.setData(parent, clientVO);
        return playerItem;
    }
    public BuffItem setBuffItem(Transform parent, GridItem item, GKClientVO clientVO)
    {
        BuffItem buffItem = getBuffItemObject(parent, item);
        buffItem.setData(parent, clientVO);
        return buffItem;
    }
    public HospitalItem setHospitalItem(Transform parent, GridItem item, GKClientVO clientVO, bool isDisable)
    {
        HospitalItem hospitalItem = getHospitalItemObject(parent, item);
        hospitalItem.setData(parent, clientVO, isDisable);
        return hospitalItem;
    }
    public StorageBoxItem setStorageBoxItem(Transform parent, GridItem item, GKClientVO clientVO)
    {
        StorageBoxItem boxItem = getStorageBoxItemObject(parent, item);
        boxItem.setData(parent, clientVO);
        return boxItem;
    }
    /// <summary>
    /// Pops at most one pooled transform, skipping null entries, and instantiates from the prefab
    /// only when none remains. initUI runs only for new instances; reused ones keep their earlier
    /// setup and get their data from setData. GetComponent gives null if the pooled object lacks a
    /// StoreItem.
    /// </summary>
    private StoreItem getStoreItemObject(Transform parent, GridItem item)
    {
        lock (gridItemCache)
        {
            Stack<Transform> stack = null;
            if (gridItemCache.ContainsKey(item.GetType()))
            {
                stack = gridItemCache[item.GetType()];
            }
            Transform trans = null;
            for (int index = stack == null ? 0 : stack.Count; trans == null && index > 0; index--)
            {
                trans = stack.Pop();
            }
            StoreItem storeItem = null;
            if (trans == null)
            {
                storeItem = UnityEngine.Object.Instantiate(item) as StoreItem;
                storeItem.initUI(parent);
            }
            else
            {
                storeItem = trans.GetComponent(typeof(StoreItem)) as StoreItem;
            }
            return storeItem;
        }
    }
    /// <summary>
    /// Same pooling as getStoreItemObject, for PlayerItem rows.
    /// </summary>
    private PlayerItem getPlayerItemObject(Transform parent, GridItem item)
    {
        lock (gridItemCache)
        {
            Stack<Transform> stack = null;
            if (gridItemCache.ContainsKey(item.GetType()))
            {
                stack = gridItemCache[item.GetType()];
            }
            Transform trans = null;
            for (int index = stack == null ? 0 : stack.Count; trans == null && index > 0; index--)
            {
                trans = stack.Pop();
            }
            PlayerItem playerItem = null;
            if (trans == null)
            {
                playerItem = UnityEngine.Object.Instantiate(item) as PlayerItem;
                playerItem.initUI(parent);
            }
            else
            {
                playerItem = trans.GetComponent(typeof(PlayerItem)) as PlayerItem;
            }
            return playerItem;
        }
    }
    /// <summary>
    /// Same pooling as getStoreItemObject, for BuffItem rows.
    /// </summary>
    private BuffItem getBuffItemObject(Transform parent, GridItem item)
    {
        lock (gridItemCache)
        {
            Stack<Transform> stack = null;
            if (gridItemCache.ContainsKey(item.GetType()))
            {
                stack = gridItemCache[item.GetType()];
            }
            Transform trans = null;
            for (int index = stack == null ? 0 : stack.Count; trans == null && index > 0; index--)
            {
                trans = stack.Pop();
            }
            BuffItem buffItem = null;
            if (trans == null)
            {
                buffItem = UnityEngine.Object.Instantiate(item) as BuffItem;
                buffItem.initUI(parent);
            }
            else
            {
                buffItem = trans.GetComponent(typeof(BuffItem)) as BuffItem;
            }
            return buffItem;
        }
    }
    /// <summary>
    /// Same pooling as getStoreItemObject, for HospitalItem rows.
    /// </summary>
    private HospitalItem getHospitalItemObject(Transform parent, GridItem item)
    {
        lock (gridItemCache)
        {
            Stack<Transform> stack = null;
            if (gridItemCache.ContainsKey(item.GetType()))
            {
                stack = gridItemCache[item.GetType()];
            }
            Transform trans = null;
            for (int index = stack == null ? 0 : stack.Count; trans == null && index > 0; index--)
            {
                trans = stack.Pop();
            }
            HospitalItem hospitalItem = null;
            if (trans == null)
            {
                hospitalItem = UnityEngine.Object.Instantiate(item) as HospitalItem;
                hospitalItem.initUI(parent);
            }
            else
            {
                hospitalItem = trans.GetComponent(typeof(HospitalItem)) as HospitalItem;
            }
            return hospitalItem;
        }
    }
    /// <summary>
    /// Same pooling as getStoreItemObject, for StorageBoxItem rows.
    /// </summary>
    private StorageBoxItem getStorageBoxItemObject(Transform parent, GridItem item)
    {
        lock (gridItemCache)
        {
            Stack<Transform> stack = null;
            if (gridItemCache.ContainsKey(item.GetType()))
            {
                stack = gridItemCache[item.GetType()];
            }
            Transform trans = null;
            for (int index = stack == null ? 0 : stack.Count; trans == null && index > 0; index--)
            {
                trans = stack.Pop();
            }
            StorageBoxItem boxItem = null;
            if (trans == null)
            {
                boxItem = UnityEngine.Object.Instantiate(item) as StorageBoxItem;
                boxItem.initUI(parent);
            }
            else
            {
                boxItem = trans.GetComponent(typeof(StorageBoxItem)) as StorageBoxItem;
            }
            return boxItem;
        }
    }
    //设置价格标签颜色
    public void setPriceTextColor(UILabel priceLabel, int price)
    {
        // Formats with thousands separators, then turns the label red when the player's gold is
        // below the price and PRICE_COLOR otherwise.
        priceLabel.text = ExtraMethods.FormatWithComma (price);
        if (PlayerProxy.Instance.Gold < price)
        {
            priceLabel.color = Color.red;
        }
        else
        {
            priceLabel.color = PRICE_COLOR;
        }
    }
    //设置消耗资源文字颜色
    public void setResourceTextColor(UILabel label, bool isEnough)
    {
        label.color = isEnough ? ColorConstants.COST_GREEN_COLOR_TINT : ColorConstants.COST_RED_COLOR_TINT;
        label.effectColor = isEnough ? ColorConstants.COST_GREEN_COLOR_OUTLINE : ColorConstants.COST_RED_COLOR_OUTLINE;
        label.effectStyle = UILabel.Effect.Outline;
    }
    //设置增加某资源道具的颜色
    public void setAddTextColor(UILabel label)
    {
        label.color = ColorConstants.COST_GREEN_COLOR_TINT;
        label.effectColor = ColorConstants.COST_GREEN_COLOR_OUTLINE;
        label.effectStyle = UILabel.Effect.Outline;
    }
    //设置减少某资源道具的颜色
    public void setSubTextColor(UILabel label)
    {
        label.color = ColorConstants.COST_RED_COLOR_TINT;
        label.effectColor = ColorConstants.COST_RED_COLOR_OUTLINE;
        label.effectStyle = UILabel.Effect.Outline;
    }
    /// <summary>
    /// Null title and button labels fall back to empty and the shared confirm and cancel texts.
    /// Confirm hides the "alert" frame before running its action; cancel is passed through
    /// unchanged.
    /// </summary>
    public void showUseItemWarning(string content, string title = null, Action confirmCallback = null, Action cancelCallback = null, string confirm = null, string cancel = null, ALERT_LEVEL alertLevel = ALERT_LEVEL.NOTICE)
    {
        GKAlert.Show(content, title == null ? string.Empty : title, alertLevel, 6, confirm == null ? I18n.T("common.confirm") : confirm, () =>
        {
            GKFrameManager.Instance.Hide("alert");
            if (confirmCallback != null)
            {
                confirmCallback();
            }
        }, cancelCallback, cancel == null ? I18n.T("common.cancel") : cancel);
    }
	
	/// <summary>
	/// Without a list, picks from the general speed-ups sorted by value from low to high. It takes
	/// the largest item whose converted time (value × 60) is below Lefttime, or the smallest item
	/// when none is. For example, with values 1, 5 and 60 and Lefttime 1800, the item worth 5 is
	/// chosen; a Lefttime of exactly 300 gives the item worth 1.
	/// </summary>
	public int getNearSpeedupItemID(int Lefttime, List<GKClientVO> datas = null)
    {
        int speedupID = 0;
        if (datas == null)  // 统一加速。
        {
            int[] speedupArray = getSpeedupItem();
            for (int i = speedupArray.Length - 1; i >= 0; i--)
            {
                if (Lefttime > getSpeedupItemConvertTime(speedupArray[i], 1))
                {
                    speedupID = speedupArray[i];
                    break;
                }
            }
            if (speedupID == 0)
            {
                speedupID = speedupArray[0];
            }
        }
        else  // 专属加速。
        {
            // List mode picks the item whose converted time is closest to Lefttime: with 1000 and
            // items worth 10 and 20 (600 and 1200), the differences are 400 and 200, so the 20
            // item wins. Every element must be an ItemVO, and an earlier item wins a tie.
            int absTime = 0;
            ItemVO itemVO = null;
            foreach (GKClientVO item in datas)
            {
                ItemVO subItemVO = (ItemVO)item;
                int convertTime = getSpeedupItemConvertTime(subItemVO.id, 1);
                if (absTime == 0 || Math.Abs(Lefttime - convertTime) < absTime)
                {
                    absTime = Math.Abs(Lefttime - convertTime);
                    itemVO = subItemVO;
                }
            }
            speedupID = itemVO.id;
        }
        return speedupID;
    }
    // 获取用户持有的和职业工人正好匹配的加速道具
    public int getPlayerSpeedupItem(WorkerType type)
    {
        int[] speedupArray = getSpeedUpItemArray(type);
        for (int i = 0; i < speedupArray.Length; i++)
        {
            if (isPlayerItem(speedupArray[i]))
            {
                return speedupArray[i];
            }
        }
        return 0;
    }
    public bool HaveCastleSkin
    {
        get
        {
            foreach (KeyValuePair<int, ItemVO> kv in _playItems)
            {
                if (isCastleSkin(kv.Value.type))
                {
                    return true;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// Item value times count times 60: value 5 and count 2 give 600.
    /// </summary>
    public int getSpeedupItemConvertTime(int currentItemID, int count)
    {
        return getItemValue(currentItemID) * count * 60;
    }
    /// <summary>
    /// 获取道具的值。
    /// </summary>
    public int getItemValue(int itemId)
    {
        string value = this.getItemGDSValue(itemId);
        if (string.IsNullOrEmpty(value))
        {
            return 1;
        }
        else
        {
            try
            {
                return int.Parse(value);
            }
            catch (Exception)
            {
                Debug.Log("parse item id: " + itemId + " value error!");
                return 0;
            }
        }
    }
    private string getItemGDSValue(int itemId)
    {
        ItemGDS itemGDS = GDSManager.Instance.GetItemGDS(itemId);
        if (itemGDS != null)
        {
            return itemGDS.VALUE;
        }
        return string.Empty;
    }
    /// <summary>
    /// Unknown ids give type 1, which setItem and the type tests then treat as an ordinary type
    /// value.
    /// </summary>
    public int getItemGDSType(int itemId)
    {
        ItemGDS itemGDS = GDSManager.Instance.GetItemGDS(itemId);
        if (itemGDS != null)
        {
            return itemGDS.TYPE;
        }
        return 1;
    }
    public int getBuildingFreeTime()
    {
        int max = BUILDING_FREE_TIME;
        return (int)PropertyProxy.Instance.GetProperty(PropertyConstants.BUILDING_FREESPEED, max);
    }
    public int[] getAddStaminaItem()
    {
        return getItemIDByType ((int)ItemType.STAMINA);
    }
    public int[] getMarchSpeedUpItem()
    {
        return getItemIDByType ((int)ItemType.MARCH_SPEEDUP);
    }
    public int[] getMarchRecallItem()
    {
        return getItemIDByType ((int)ItemType.MARCH_RECALL);
    }
    public int[] getMaxMarchItem()
    {
        return getItemIDByType ((int)ItemType.MAX_MARCH);
    }
    /// <summary>
    /// Built and sorted once; later calls return the same array instance, so changes a caller makes
    /// to it persist.
    /// </summary>
    private int[] _addAction;
    public int[] getAddActionItem()
    {
        if (_addAction == null)
        {
            _addAction = getItemIDByType ((int)ItemType.AG_ADD);
            SortItemByValue (_addAction);
        }
        return _addAction;
    }
    /// <summary>
    /// Sorted ascending by value on first use; getNearSpeedupItemID walks it from the top and
    /// relies on this order.
    /// </summary>
    private int[] _speedup;
    public int[] getSpeedupItem()
    {
        if (_speedup == null)
        {
            _speedup = getItemIDByType ((int)ItemType.SPEEDUP);
            SortItemByValue (_speedup);
        }
        return _speedup;
    }
    public int[] getSpeedupBuildingItem()
    {
        return getItemIDByType ((int)ItemType.SPEEDUP_BUILDING);
    }
    public int[] getSpeedupTechItem()
    {
        return getItemIDByType ((int)ItemType.SPEEDUP_TECH);
    }
    public int[] getSpeedupTrainItem()
    {
        return getItemIDByType ((int)ItemType.SPEEDUP_TRAIN);
    }
    public int[] getSpeedupCureItem()
    {
        return getItemIDByType ((int)ItemType.SPEEDUP_CURE);
    }
    public int[] getSpeedupForgeItem()
    {
        return getItemIDByType ((int)ItemType.SPEEDUP_FORGE);
    }
    public GetAndUseItemData getAddExplorePointItemData(Action callBack, Func<bool> customHideWindowHandler)
    {
        int[] itemIDs = getItemIDByType((int)ItemType.EP_ADD);
        Action _callBack = callBack;
        Func<bool> _customHideWindowHandler = customHideWindowHandler;
        return new GetAndUseItemData(itemIDs, null, string.Empty, _callBack, null, _customHideWindowHandler);
    }
    public int[] getSpeakerItem()
    {
        return getItemIDByType ((int)ItemType.CHAT);
    }
    public int[] getRouletteSecRewardItem()
    {
        return getItemIDByType ((int)ItemType.ROULETTE_SEC_REWARD);
    }

    public int[] getRemoveItem()
    {
        return getItemIDByType ((int)ItemType.REMOVE);
    }
    public int[] getDragonFreeFeedItem()
    {
        return getItemIDByType ((int)ItemType.DRAGON_FOOD);
    }
    public int[] getEquipBagItem()
    {
        return getItemIDByType ((int)ItemType.EQUIP_BAG);
    }
    public int[] getSkillResetItem()
    {
        return getItemIDByType ((int)ItemType.SKILL_RESET);
    }
    public GetAndUseItemData getAddAllianceTerritoryDefenseData(AllianceBuildingVO building, Action callBack, Func<bool> customHideWindowHandler)
    {
        int[] itemIDs = getItemIDByType((int)ItemType.ALLIANCE_BUILDING_VALUE);
        AllianceBuildingVO _building = building;
        Action _callBack = callBack;
        return new GetAndUseItemData(itemIDs, _building, string.Empty, _callBack, null, customHideWindowHandler);
    }
    public GetAndUseItemData getCastleSkinData(Action<int> selectItem)
    {
        int[] ids = getItemIDByType ((int)ItemType.CASTLE_SKIN);
        Action<int> _selectItem = selectItem;
        return new GetAndUseItemData(ids, null, string.Empty, null, null, null, true, _selectItem);
    }
    public GetAndUseItemData getAddDragonLoveData(DragonVO dragon, Action callBack, Func<bool> customHideWindowHandler)
    {
        int[] itemIDs = getItemIDByType((int)ItemType.DRAGON_LOVE);
        DragonVO _dragon = dragon;
        Action _callBack = callBack;
        return new GetAndUseItemData(itemIDs, _dragon, string.Empty, _callBack, null, customHideWindowHandler);
    }
    public GetAndUseItemData getAddDragonXPData(DragonVO dragon, Action callBack, Func<bool> customHideWindowHandler)
    {
        int[] itemIDs = this.GetDragonXpItemList();
        DragonVO _dragon = dragon;
        Action _callBack = callBack;
        return new GetAndUseItemData(itemIDs, _dragon, string.Empty, _callBack, null, customHideWindowHandler);
    }
    public int[] GetDragonXpItemList()
    {
        return getItemIDByType ((int)ItemType.DRAGON_EXP);
    }
    public GetAndUseItemData GetDragonSoulStoneData(DragonVO dragon)
    {
        // Offers only the single item the dragon needs for its next step, with the dragon as the
        // data object.
        return new GetAndUseItemData(new int[] { dragon.NextStepNeedItem.id }, dragon, string.Empty, null, null, null);
    }
    public GetAndUseItemData getAddVIPPointItemData()
    {
        return new GetAndUseItemData (getItemIDByType ((int)ItemType.VIP_POINT), null, string.Empty, null, null);
    }
    public GetAndUseItemData getActiveVIPItemData()
    {
        return new GetAndUseItemData (getItemIDByType ((int)ItemType.VIP_ACTIVE), null, string.Empty, null, null);
    }
    public GetAndUseItemData getSpeedupItem(Worker worker)
    {
        // The worker becomes the data object, which setItem later casts back to Worker for the
        // speed-up types.
        int[] ids = getSpeedUpItemArray (worker.type);
        return new GetAndUseItemData (ids, worker, string.Empty, null, null);
    }
    
    public GetAndUseItemData getAddSwordItemData()
    {
        return new GetAndUseItemData ( getItemIDByType ((int)ItemType.FORGE_SWORD), null, string.Empty, null, null);
    }
    public GetAndUseItemData getAddBalanceItemData()
    {
        return new GetAndUseItemData ( getItemIDByType ((int)ItemType.FORGE_BALANCE), null, string.Empty, null, null);
    }
    public GetAndUseItemData getSecondBuildingJobItemData()
    {
        return new GetAndUseItemData ( getItemIDByType ((int)ItemType.EXTRA_BUILDING), null, string.Empty, null, null);
    }
    public GetAndUseItemData getEquipOpenHoleItemData(System.Object data)
    {
        return new GetAndUseItemData (getItemIDByType((int)ItemType.CREATE_SLOT), data, string.Empty, null, null);
    }
    /// <summary>
    /// Chooses REMOVE items by gem level, in game-data order: with ids [a, b, c], levels 1 to 2
    /// offer all three, levels 3 to 4 offer [b, c], and level 5 or higher offers only [c].
    /// </summary>
    public GetAndUseItemData getUninlayItemData(System.Object data, int level)
    {
        int[] itemIDs = getItemIDByType((int)ItemType.REMOVE);
        int[] _itemIDs = null;
        if (level <= 2)
        {
            _itemIDs = itemIDs;
        }
        else if (level <= 4)
        {
            _itemIDs = new int[itemIDs.Length - 1];
            for (int i = 1; i < itemIDs.Length; i++)
            {
                _itemIDs[i - 1] = itemIDs[i];
            }
        }
        else
        {
            _itemIDs = new int[] { itemIDs[itemIDs.Length - 1] };
        }
        return new GetAndUseItemData (_itemIDs, data, string.Empty, null, null);
    }
	
    /// <summary>
    /// Returns a new array each call, in the order the game-data list holds the matching entries;
    /// an unknown type gives an empty array.
    /// </summary>
    public int[] getItemIDByType(int type)
    {
        List<ItemGDS> foundItems = GDSManager.Instance.itemGDS.FindAll(delegate(ItemGDS i)
        {
            return i.TYPE == type;
        });
        int size = foundItems.Count;
        int[] itemIDs = new int[size];
        for (int i = 0; i < size; i++)
        {
            itemIDs[i] = foundItems[i].ID;
        }
        return itemIDs;
    }
    public bool hasSecondBuildingItem()
    {
        int[] extraBuildingArray = getItemIDByType((int)ItemType.EXTRA_BUILDING);
        for (int i = extraBuildingArray.Length, j = 0; j < i; j++)
        {
            if (isPlayerItem(extraBuildingArray[j]))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Unknown ids are logged and count as locked; otherwise the castle level must be at least the
    /// item's unlockLevel.
    /// </summary>
    public bool isItemUnlock(int itemID)
    {
        ItemVO itemVO = getGdsItemVO(itemID);
        if (itemVO == null)
        {
            Debug.Log("Item: " + itemID + " can't find!");
            return false;
        }
        return CityProxy.Instance.City.getCastleBuilding().level >= getGdsItemVO(itemID).unlockLevel;
    }
    public bool isShowGetOrUseItem(int itemID)
    {
        List<StoreGDS> storeGDSList = GDSManager.Instance.storeGDS;  // 所有店铺都架。
        // Shown when the id is sold in any store or held by the player, and in both cases only
        // once unlocked.
        return (storeGDSList.Find(s => s.ID == itemID) != null || isPlayerItem(itemID)) && this.isItemUnlock(itemID);
    }
    /// <summary>
    /// Drives the badge: true when any displayed item still has its new flag.
    /// </summary>
    public bool isShowItemPoint()
    {
        foreach (KeyValuePair<int, ItemVO> kv in _playItems)
        {
            if (kv.Value.display_attr == (int)ItemDisplayState.SHOW && kv.Value.isNew)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Compares incoming absolute counts with the held ones, so it must run before the same
    /// dictionary is applied with SeedPlayerItems. Holding 3 with 5 incoming gives +2; 1 incoming
    /// gives -2 only when sub is set and nothing otherwise. Ids not held yet are listed with their
    /// full count.
    /// </summary>
    public List<ItemVO> ItemsDValue(Dictionary<string, int> items, bool sub = false)
    {
        List<ItemVO> buyItemList = new List<ItemVO>();
        foreach (KeyValuePair<string, int> kv in items)
        {
            int id = Convert.ToInt32(kv.Key);
            int count = kv.Value;
            if (_playItems.ContainsKey(id))
            {
                ItemVO gddItemVO = _playItems[id];
                int diff = count - gddItemVO.count;
                if (!sub)  // 出现更多的道具
                {
                    if (diff > 0)  // 原有道具数量小于现有道具数量
                    {
                        buyItemList.Add(new ItemVO(id, count - gddItemVO.count));
                    }
                }
                else  // 出现变化的道具
                {
                    if (diff != 0)  // 原有道具数量不等于现有道具数量
                    {
                        buyItemList.Add(new ItemVO(id, count - gddItemVO.count));
                    }
                }
            }
            else  // 全新的道具
            {
                buyItemList.Add(new ItemVO(id, count));
            }
        }
        return buyItemList;
    }

    /// <summary>
    /// Lists the incoming counts as they are, with no comparison to what is held.
    /// </summary>
    public List<ItemVO> ItemsAdd(Dictionary<string, int> items)
    {
        List<ItemVO> buyItemList = new List<ItemVO>();
        foreach (KeyValuePair<string, int> kv in items)
        {
            int id = Convert.ToInt32(kv.Key);
            buyItemList.Add(new ItemVO(id, kv.Value));
        }
        return buyItemList;
    }

    public string getItemName(int id)
    {
        ItemGDS itemGDS = GDSManager.Instance.GetItemGDS(id);
        if (itemGDS != null)
        {
            return getItemName(itemGDS);
        }
        return string.Empty;
    }
    /// <summary>
    /// Expects a non-null ItemGDS; the int overload checks for null and gives an empty string
    /// first.
    /// </summary>
    public string getItemName(ItemGDS itemGDS)
    {
        return I18n.T(itemGDS.NAME);
    }

    public string getItemIconName(int id)
    {
        ItemGDS itemGDS = GDSManager.Instance.GetItemGDS(id);
        if (itemGDS != null)
        {
            return getItemIconName(itemGDS);
        }
        return string.Empty;
    }
    public string getItemIconName(ItemGDS itemGDS)
    {
        if (itemGDS == null)
        {
            return string.Empty;
        }
        return itemGDS.ICON_NAME;
    }
	//获取所有加速道具
    private int[] getSpeedUpItemArray(WorkerType type)
    {
        int[] itemArray = getSpeedupItem();
        int[] newArray = null;
        switch (type)
        {
            case WorkerType.BUILDING:  // 建筑router
                {
                    int[] item = getSpeedupBuildingItem();
                    newArray = new int[item.Length + itemArray.Length];
                    System.Array.Copy(item, newArray, item.Length);
                    System.Array.ConstrainedCopy(itemArray, 0, newArray, item.Length, itemArray.Length);
                    break;
                }
            case WorkerType.RESEARCH:  // 科技router
                {
                    int[] item = getSpeedupTechItem();
                    newArray = new int[item.Length + itemArray.Length];
                    System.Array.Copy(item, newArray, item.Length);
                    System.Array.ConstrainedCopy(itemArray, 0, newArray, item.Length, itemArray.Length);
                    break;
                }
            case WorkerType.BARRACKS:
            case WorkerType.RANGE:
            case WorkerType.STABLES:
            case WorkerType.CHAIOT:  // 部队training
                {
                    int[] item = getSpeedupTrainItem();
                    newArray = new int[item.Length + itemArray.Length];
                    System.Array.Copy(item, newArray, item.Length);
                    System.Array.ConstrainedCopy(itemArray, 0, newArray, item.Length, itemArray.Length);
                    break;
                }
            case WorkerType.HOSPITAL:  // 医院cure
                {
                    int[] item = getSpeedupCureItem();
                    newArray = new int[item.Length + itemArray.Length];
                    System.Array.Copy(item, newArray, item.Length);
                    System.Array.ConstrainedCopy(itemArray, 0, newArray, item.Length, itemArray.Length);
                    break;
                }
            case WorkerType.EQUIPMENT:  // 锻炉forge
                {
                    int[] item = getSpeedupForgeItem();
                    newArray = new int[item.Length + itemArray.Length];
                    System.Array.Copy(item, newArray, item.Length);
                    System.Array.ConstrainedCopy(itemArray, 0, newArray, item.Length, itemArray.Length);
                    break;
                }
            default:
                {
                    newArray = itemArray;
                    break;
                }
        }
        return newArray;
    }
	//排序加速道具
    private void SortItemByValue(int[] itemArray)
    {
        for (int i = itemArray.Length, j = 0; j < i; j++)
        {
            int index = j;
            for (int k = j + 1; k < i; k++)
            {
                if (getItemValue(itemArray[k]) < getItemValue(itemArray[index]))
                {
                    index = k;
                }
            }
            if (index != j)
            {
                int temp = itemArray[index];
                itemArray[index] = itemArray[j];
                itemArray[j] = temp;
            }
        }
    }
	
	public List<ItemVO> GetMaterialsList()
    {
        List<ItemVO> result = new List<ItemVO>();
        foreach (KeyValuePair<int, ItemVO> kv in _playItems)
        {
            if (kv.Value.IsMaterial)
            {
                result.Add(kv.Value);
            }
        }
        // Materials of the same type are ordered by descending id, and materials of different
        // types by ascending id.
        result.Sort(delegate(ItemVO x, ItemVO y)
        {
            if (x.type == y.type)
            {
                return -1 * (x.id - y.id);
            }
            return x.id - y.id;
        });
        return result;
    }

    public Dictionary<int, ItemVO> GetMaterilasByType(int type)
    {
        return _playItems
            .Where(f => f.Value.IsMaterial && f.Value.materialType == type)
            .ToDictionary(kv => kv.Key, kv => kv.Value);
    }

    /// <summary>
    /// Keeps gems that have both item and gem data, logging those that have no gem data, and orders
    /// them by ascending ID.
    /// </summary>
    public List<EquipGemVO> GetPlayerGemList()
    {
        List<EquipGemVO> result = new List<EquipGemVO>();
        foreach (KeyValuePair<int, ItemVO> kv in _playItems)
        {
            ItemVO subItemVO = kv.Value;
            if (subItemVO.IsGem && subItemVO.itemGDS != null)
            {
                EquipGemVO equipGemVO = new EquipGemVO(subItemVO.id, subItemVO.count);
                if (equipGemVO.gds != null)
                {
                    result.Add(equipGemVO);
                }
                else
                {
                    Debug.Log("Gem ID: " + subItemVO.id + " is not exist!");
                }
            }
        }
        result.Sort(delegate(EquipGemVO x, EquipGemVO y) 
        {
            return x.ID - y.ID;
        });
        return result;
    }

    public List<EquipGemVO> GetPlayerGemsByType(int gemType)
    {
        List<EquipGemVO> gemList = GetPlayerGemList();
        return gemList.FindAll(g => g.gds.GemType == gemType);
    }

    public List<EquipGemVO> GetPlayerGemsByShape(int shape)
    {
        List<EquipGemVO> gemList = GetPlayerGemList();
        // A shape of 10 returns every gem unfiltered.
        if (shape == 10)
        {
            return gemList;
        }
        return gemList.FindAll(g => g.gds.SHAPE == shape);
    }

    public void RelocateAllianceLeaderRegion()
    {
        // After the server sends the leader position, the item dialog is closed and the map moves
        // to the recommended coordinates; the target cell is read and the relocation rules run
        // only inside GoToMap's completion handler.
        NetProxy.Instance.OnGetAllianceLeaderPos(() =>
        {
            GKFrameManager.Instance.Hide("itemnavigationdialog"); //用道具传送成功，关闭背包
            int localX = AllianceProxy.Instance.RecommendX;
            int localY = AllianceProxy.Instance.RecommendY;
            MapProxy.Instance.GoToMap(localX, localY, -1, false, () =>
                {
                    MapCellVO targetCell = MapProxy.Instance.MapVO.GetCell(localX, localY);
                    MapProxy.Instance.RelocateCityRules(targetCell, true, ID_ALLIANCE_TELEPORT);
                });
        });
    }

    HexLayer HexLayer
    {
        get
        {
            return ((Facade.RetrieveMediator("MapMediator") as MapMediator).ViewComponent as Map).hexLayer;
        }
    }

    /// <summary>
    /// Shows a warning-level confirmation; the cross-server request with this price is sent only if
    /// the user confirms.
    /// </summary>
    public void UseCrossItem(int price)
    {
        GKAlert.Show(SELSAVIO.I18N.I18n.T("redconfirm.warning.kvk.teleport"), SELSAVIO.I18N.I18n.T("common.warning"), ALERT_LEVEL.WARNING, 6, SELSAVIO.I18N.I18n.T("common.confirm"),
            () =>
            {
                NetProxy.Instance.CrossToServer(price, null);
            }, null, SELSAVIO.I18N.I18n.T("common.cancel"));
    }
}
