/*
 * Drives the hospital window, which lists wounded troop types, picks how many of each to heal,
 * shows the resource, item, time and gold cost, and sends heal or instant-heal requests.
 * `initData` first checks for a busy hospital worker. If there is one, it lists the troops in that
 * heal job and locks selection. If not, `SelectAllTroops` rebuilds the rows, either up to capacity
 * or up to what the player can afford. `UpdateUiForCurrentTroop` then recomputes the totals
 * through `TroopToBeCureResourceNeeded` and refreshes the labels. Rows are pooled objects from
 * `HospitalProxy` and are handed back in `clearData` before each rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SELSAVIO;
using GKClient;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKView;

[ContentID("hospitallistview_content")]
[SELSAVIO.MVC.Register(typeof(HospitalListViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class HospitalListView : GridItemListView
{
    public UILabel lbWoundedText;                 //描述 伤兵
    public UILabel lbWoundedValue;                //伤兵/未治伤总数
    public UILabel lbSelect;                      //按钮 选择
    public GameObject hospitalTroopOpGroup;       //治疗按钮组容器
    public UIGrid costGrid;
    public UILabel lbFood;                        //花费 粮食
    public UILabel lbWood;                        //花费 木材
    public UILabel lbOre;                         //花费 金矿
    public UILabel lbStone;                       //花费 石头
    public UILabel lbItem;                        //花费 道具
    public UILabel lbItemCost;
    public UITexture txtItem;                     //花费 道具
    public UILabel lbInstandHeal;                 //按钮 立即治疗
    public UILabel lbHeal;                        //按钮 治疗
    public UISprite goldContainer;                //价格标签背景 
    public UILabel valueInstandHeal;              //金币/立即治疗价格
    public UISprite icoGold;
    public UISprite timeContainer;                //时间标签背景
    public UILabel valueHeal;                     //时间/治疗总时长
    public UISprite icoTime;
    public UIButton btnInstantHeal;               //按钮 立即治疗
    public UIButton btnHeal;                      //按钮 治疗
    public GameObject workerGroup;                //工作状态容器
    public WorkerSpeedAndCancelBar workerBar;     //工作状态条
    public UILabel troopHealingDesc;              // #伤兵治疗中#

    /// <summary>
    /// Flipped at the start of every `SelectAllTroops` call: true fills rows up to `wounded`
    /// capacity, false fills them up to what the player's resources cover. It starts true, so the
    /// first fill from `initData` uses the resource mode.
    /// </summary>
    private bool isCheckRes = true;

    /// <summary>
    /// Pooled rows from `getCacheHospitalTroopVO`; the same objects go into `dataList` and are sent
    /// with heal requests.
    /// </summary>
    private List<HospitalTroopVO> troopsToBeCure;
    private List<GKClientVO> dataList;
    /// <summary>
    /// Totals recomputed by `TroopToBeCureResourceNeeded` from each row's cure_count; `Heal`,
    /// `InstantHeal` and the cost labels read them.
    /// </summary>
    private long costFood;
    private long costWood;
    private long costStone;
    private long costOre;
    private int costGold;
    private int costTime;
    private int costItem;
    private int cure;       //治疗伤兵数量
    private int wounded;    //卫生所可治疗伤兵总数量
    private int holds;      //未治疗伤兵数量
    private bool isInitUI = false;
    /// <summary>
    /// The busy hospital worker found in `initData`, or null; when set, the view is in read-only
    /// healing mode.
    /// </summary>
    private Worker worker;
    private UIButton selectButton; //全选Button

    public new void Awake()
    {
        // The base Awake must run before `listView` and `lblEmptyWarning` are used below.
        base.Awake();

        this.listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;

        this.troopsToBeCure = new List<HospitalTroopVO>();
        this.dataList = new List<GKClientVO>();

        // The select-all button is the parent of its label, so it is reached through the label's
        // transform.
        this.selectButton = lbSelect.transform.parent.GetComponent<UIButton>();

        this.lblEmptyWarning.text = I18n.T("dialog.empty.hospital");
    }

    //#Implementaion of GKView
    public void clearData()
    {
        // Remove from use list
        HospitalProxy.Instance.GCHospitalTroopVO(this.troopsToBeCure);
        this.dataList.Clear();
        base.clearData();
    }

    public void initData()
    {
        // Static texts are set only once per instance; the list and state below are rebuilt on
        // every call.
        if (!this.isInitUI)
        {
            this.isInitUI = true;
            this.lbSelect.text = I18n.T("select.all");
            this.lbInstandHeal.text = I18n.T("common.heal.now");
            this.lbHeal.text = I18n.T("common.heal");
            this.lbWoundedText.text = I18n.T("common.wounded") + ":";
            this.troopHealingDesc.text = I18n.T("common.troops_currently_healing");
        }

        this.initListView();

        BoxCollider collider = (BoxCollider)this.listView.GetComponent(typeof(BoxCollider));
        if (collider != null)
            collider.enabled = true;

        this.holds = HospitalProxy.Instance.getWoundedTroops();

        List<Worker> workers = CityProxy.Instance.GetWorkers(WorkerType.HOSPITAL);
        // Only a busy worker counts; an idle hospital worker leaves the view in selection mode.
        this.worker = workers.Find(w => w.isBusy);

        if (this.worker != null)
        {
            this.workerGroup.SetActive(true);
            workerBar.UpdateWorker(worker, window, false);

            this.hospitalTroopOpGroup.SetActive(false);
            this.initHealingTroops();
            // Needs `this.worker` set above, or it returns at once.
            this.setHealingTroop();
        }
        else
        {
            this.workerGroup.SetActive(false);
            this.hospitalTroopOpGroup.SetActive(true);
            // Rebuilds the rows first so that `UpdateUiForCurrentTroop` sums the new cure counts.
            this.SelectAllTroops();
            this.UpdateUiForCurrentTroop();
        }
    }

    //#Implementaion of Action
    public void Heal()
    {
        // `cure` is the summed cure_count from the last `TroopToBeCureResourceNeeded` call, so
        // zero means no troops selected.
        if (this.cure <= 0)
        {
            GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.not.select.troop"), SELSAVIO.I18N.I18n.T("common.notice"), ALERT_LEVEL.NOTICE, AlertVO.CONFIRM_BIT, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
            return;
        }

        long gFood = 0;
        long gWood = 0;
        long gStone = 0;
        long gOre = 0;
        long gItem = 0;
        // Each g* value is the shortfall against current stock, or 0. Example: costFood 5000 with
        // 3000 food gives gFood 2000.
        int item_have_count = getPlayerItemCount();
        if (costFood > PlayerProxy.Instance.Food) {
            gFood = costFood - PlayerProxy.Instance.Food;
        }
        if (costWood > PlayerProxy.Instance.Wood) {
            gWood = costWood - PlayerProxy.Instance.Wood;
        }
        if (costStone > PlayerProxy.Instance.Stone) {
            gStone = costStone - PlayerProxy.Instance.Stone;
        }
        if (costOre > PlayerProxy.Instance.Ore) {
            gOre = costOre - PlayerProxy.Instance.Ore;
        }
		if (costItem > item_have_count) {
			gItem = costItem - item_have_count;
		}

		// Resource shortfalls are checked in the order wood, food, stone, ore, and only the first
		// one found picks the code sent to the quick-get notification.
		int type = 0;
        if (gWood > 0) {
            type = 100;
        }
        else if (gFood > 0) {
            type = 101;
        }
        else if (gStone > 0) {
            type = 102;
        }
        else if (gOre > 0) {
            type = 103;
        }
        // Any resource shortfall stops here, so past this point only item 40404 can be short.
        if (type > 0) {
			ToasterProxy.Instance.ShowToaster (I18n.T("toaster.notenough.resource"), "common_tanhao", 0f);
			((INotifier)Facade.Instance).SendNotification(new ResQuickGetNotication ((ItemTypeConstants)type));
            return;
        }

	    if (gFood > 0 || gWood > 0 || gStone > 0 || gOre > 0 || gItem > 0) {
	        // The quick shop buys the missing amounts. The callback sends the heal with those
	        // differences and the gold spent, but only if the player still has that much gold.
	        QuickShopVO vo = new QuickShopVO(null, costFood, costWood, costStone, costOre, delegate(QuickShopVO v, int gold) {
	            if (PlayerProxy.Instance.HasEnoughGold(gold)) {
                    Dictionary<string, long> args = new Dictionary<string, long>();
		            args.Add("food", v.DiffFood);
                    args.Add("wood", v.DiffWood);
                    args.Add("stone", v.DiffStore);
                    args.Add("ore", v.DiffOre);
		            args.Add("gold", gold);
                    args.Add("item_id", 40404);
                    args.Add("item_count", (long)v.DiffItemCount);
                    NetProxy.Instance.OnHeal(this.troopsToBeCure, args);
	                HospitalProxy.Instance.hideHospitalUI();
	            }
	        }, 40404, this.costItem);
	        QuickWindow.instance.Show("quick_shop", vo);
	    } else {
	        // With everything in stock, the heal goes out with no purchase arguments.
	        NetProxy.Instance.OnHeal(this.troopsToBeCure, null);
	        HospitalProxy.Instance.hideHospitalUI();
	    }
	}

    public void InstantHeal()
    {
        // With too little gold the call does nothing, with no alert. The selection check runs only
        // after the gold check passes.
        if (PlayerProxy.Instance.HasEnoughGold(this.costGold))
        {
            if (this.cure <= 0)
            {
                GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.not.select.troop"), SELSAVIO.I18N.I18n.T("common.notice"), ALERT_LEVEL.NOTICE, AlertVO.CONFIRM_BIT, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
                return;
            }

            NetProxy.Instance.OnInstantHeal(this.troopsToBeCure, this.costGold);
            HospitalProxy.Instance.hideHospitalUI();
        }
    }

    public void SelectAllTroops()
    {
        // Each call toggles the fill mode, so pressing select-all alternates between
        // capacity-limited and resource-limited selection.
        isCheckRes = !isCheckRes;
        
        // Returns the previous pooled rows before new ones are taken in `formatDatas`.
        this.clearData();
        this.formatDatas();
        this.setEmptyWarning();
        this.listView.ReloadData();
    }

    private void formatDatas()
    {
        List<HospitalTroopVO> ht = HospitalProxy.Instance.hospitalTroops;

        //假设玩家带来了相应的资源
        long food = PlayerProxy.Instance.Food;
        long wood = PlayerProxy.Instance.Wood;
        long stone = PlayerProxy.Instance.Stone;
        long ore = PlayerProxy.Instance.Ore;
        int item = this.getPlayerItemCount();

        if(ht != null)
        {
            int allTroopCount = 0;
            foreach (HospitalTroopVO vo in ht)
            {
                HospitalTroopVO retVo = HospitalProxy.Instance.getCacheHospitalTroopVO();
                retVo.troopVO = vo.troopVO;
                // Only troops not already marked cure_count in the proxy data are offered; the
                // marked ones still count toward capacity through allTroopCount.
                retVo.hold_count = vo.hold_count - vo.cure_count;
                allTroopCount += vo.cure_count;

                if (isCheckRes) {
                    int troop_count = retVo.hold_count;
                    // Capacity mode. Troops go in list order until the running total reaches
                    // this.wounded. Later types get only what is left, and a type that gets
                    // nothing is still listed with none selected.
                    if (allTroopCount + troop_count > this.wounded) {
                        troop_count = this.wounded - allTroopCount;
                    }
                    if (troop_count > 0) {
                        allTroopCount += troop_count;
                        //大概需要消耗的数量
                        retVo.cure_count = troop_count;
                        food -= troop_count * vo.cost_food_heal;
                        wood -= troop_count * vo.cost_wood_heal;
                        stone -= troop_count * vo.cost_stone_heal;
                        ore -= troop_count * vo.cost_ore_heal;
                        item -= troop_count * vo.cost_training_stone_heal;
                    } else {
                        retVo.cure_count = 0;
                    }

                } else {                    
                    //最大数量
                    long canTrainCount = HospitalProxy.Instance.canHealTroopCount(food, wood, stone, ore, item, vo);
                    if (canTrainCount > 0)
                    {
                        if (canTrainCount > retVo.hold_count) {
                            canTrainCount = retVo.hold_count;
                        }
                        retVo.cure_count = (int)canTrainCount;
                        food -= canTrainCount * vo.cost_food_heal;
                        wood -= canTrainCount * vo.cost_wood_heal;
                        stone -= canTrainCount * vo.cost_stone_heal;
                        ore -= canTrainCount * vo.cost_ore_heal;
                        item -= (int)canTrainCount * vo.cost_training_stone_heal;
                    }
                    else {
                        retVo.cure_count = 0;
                    }
                }

                // Every type gets a row, even with cure_count 0.
                this.troopsToBeCure.Add(retVo);
                dataList.Add(retVo);
            }

            base.formatDatas(this.dataList);
        }        
    }

    /// <summary>
    /// Called when a row's count changes, so totals and labels follow the edit.
    /// </summary>
    public void cureTroopCountChange()
    {
        this.UpdateUiForCurrentTroop();
    }

#region GKListView.DataSource

    public IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        ListGridItem item = initListViewCell(listView, index);
        ((HospitalListGridItem)item).addHospitalItemIntoGrid(datas[index], this.worker != null);
        return item;
    }

#endregion

	public void UpdateUiForCurrentTroop()
	{
        // While healing, costs are not shown; `setHealingTroop` handles the labels instead.
        if (this.worker != null)
            return;

        //刷新显示治疗采集状态
        this.TroopToBeCureResourceNeeded();

        //刷新显示底部 治疗按钮组
        if (!this.hospitalTroopOpGroup.gameObject.activeSelf) {
            this.hospitalTroopOpGroup.gameObject.SetActive(true);
        }

        //刷新显示底部 治疗消费显示
        this.lbFood.text = ExtraMethods.FormatWithComma(this.costFood);
        this.lbWood.text = ExtraMethods.FormatWithComma(this.costWood);
        this.lbOre.text = ExtraMethods.FormatWithComma(this.costOre);
        this.lbStone.text = ExtraMethods.FormatWithComma(this.costStone);

        if (costItem > 0) {
            this.txtItem.gameObject.SetActive(true);
            
            string iconName = ItemProxy.Instance.getItemIconName(40404);
            // The small icon variant is loaded by appending "_s" to the item's icon path.
            string path = ItemProxy.Instance.getItemIconPath(iconName) + "_s";
            ItemProxy.Instance.loadItemIconTexture2D(path, (Texture2D receive) => {
                this.txtItem.mainTexture = receive;
            }, this.txtItem.gameObject);
            this.lbItem.text = ExtraMethods.FormatWithComma(getPlayerItemCount());
            this.lbItemCost.text = "/" + ExtraMethods.FormatWithComma(this.costItem);
            Vector3 itemCostLPos = this.lbItemCost.transform.localPosition;
            // Puts the cost label just right of the owned-count label. Example: lbItem at x 10
            // with width 40, and lbItemCost width 30, gives x = 10 + 40 + 15 = 65.
            itemCostLPos.x = this.lbItem.transform.localPosition.x + this.lbItem.width + this.lbItemCost.width / 2;
            this.lbItemCost.transform.localPosition = itemCostLPos;

            // With the item cost shown, five entries are laid out three per line in narrower
            // cells. Without it, four are laid out two per line.
            this.costGrid.maxPerLine = 3;
            this.costGrid.cellWidth = 153;
        }
        else {
            this.txtItem.gameObject.SetActive(false);
            this.txtItem.mainTexture = null;
            this.costGrid.maxPerLine = 2;
            this.costGrid.cellWidth = 230;
        }
        // Each label is coloured by whether current stock covers its cost.
        ItemProxy.Instance.setResourceTextColor(lbFood, this.costFood <= PlayerProxy.Instance.Food);
        ItemProxy.Instance.setResourceTextColor(lbWood, this.costWood <= PlayerProxy.Instance.Wood);
        ItemProxy.Instance.setResourceTextColor(lbStone, this.costStone <= PlayerProxy.Instance.Stone);
        ItemProxy.Instance.setResourceTextColor(lbOre, this.costOre <= PlayerProxy.Instance.Ore);
        ItemProxy.Instance.setResourceTextColor(lbItem, this.costItem <= getPlayerItemCount());
        // Asks the grid to re-lay out its cells after the cell sizes and visibility changes above.
        this.costGrid.repositionNow = true;

        //刷新显示治疗时间，立即治疗价格
        this.valueInstandHeal.text = ExtraMethods.FormatWithComma(this.costGold);
        this.valueHeal.text = Formatter.FormatTime(this.costTime, false);

        Utils.ConnectLabelAndIco(this.goldContainer.width, this.icoGold, this.valueInstandHeal, 5);
		Utils.ConnectLabelAndIco(this.timeContainer.width, this.icoTime, this.valueHeal, 5);

        // Re-enables the select button, which `setHealingTroop` disables during a heal.
        Utils.enabledButton(this.selectButton);
        this.setWoundedLabels();
        this.setEmptyWarning();

    }

#region Healing

    public void initHealingTroops()
    {
        clearData();
        formatHealingDatas();
        setEmptyWarning();
        this.listView.ReloadData();
    }

    public void setHealingTroop()
    {
        if (this.worker == null) return;

        // Refreshes capacity here because `TroopToBeCureResourceNeeded` is skipped in healing
        // mode.
        this.wounded = CityProxy.Instance.City.woundedCapacity();

        Utils.disabledButton(this.selectButton);

        this.setWoundedLabels();
        this.setEmptyWarning();
    }

    /// <summary>
    /// Builds rows for healing mode. Rows for the types in the worker's troop_list come first.
    /// Their total is the waiting count plus the count being healed, and cure_count is the count
    /// being healed. Every other hospital type then gets a row with cure_count 0. These rows go
    /// only into `dataList`, not `troopsToBeCure`.
    /// </summary>
    private void formatHealingDatas()
    {
        List<HospitalTroopVO> ht = HospitalProxy.Instance.hospitalTroops;

        if(this.worker.healTroops != null && this.worker.healTroops.troop_list != null)
        {
            List<int> addTroop = new List<int>();

            foreach(KeyValuePair<string, int> w in this.worker.healTroops.troop_list)
            {
                // troop_list keys are type ids stored as strings.
                int typeID = Convert.ToInt32(w.Key);
                HospitalTroopVO vo = ht.Find(h => h.type_id == typeID);

                HospitalTroopVO retVo = HospitalProxy.Instance.getCacheHospitalTroopVO();
                // A new `TroopVO` carrying only type_id is built, instead of reusing the proxy's
                // `troopVO`.
                retVo.troopVO = new TroopVO();
                retVo.troopVO.type_id = typeID;
                if (vo != null)
                {
                    retVo.hold_count = vo.hold_count + w.Value;
                }
                else
                {
                    retVo.hold_count = w.Value;
                }
                retVo.cure_count = w.Value;                
                dataList.Add(retVo);
                addTroop.Add(retVo.type_id);
            }

            //添加空闲兵种
            foreach(HospitalTroopVO h in ht)
            {
                if(!addTroop.Contains(h.type_id))
                {
                    HospitalTroopVO retVo = HospitalProxy.Instance.getCacheHospitalTroopVO();
                    retVo.troopVO = h.troopVO;
                    retVo.hold_count = h.hold_count;
                    retVo.cure_count = 0;
                    dataList.Add(retVo);
                }
            }
        }

        base.formatDatas(this.dataList);
    }

    void setWoundedLabels()
    {
        // Displayed as waiting wounded / capacity, e.g. "1,200/5,000".
        this.lbWoundedValue.text = ExtraMethods.FormatWithComma(this.holds) + "/" + ExtraMethods.FormatWithComma(this.wounded);
    }

#endregion

   /// <summary>
   /// Sums each row's unit cost × cure_count. Healing time is passed through the healing-speed
   /// property before it is floored. The gold price is the gold value of every resource and item
   /// shortfall, plus the discounted gold value of the time. It also refreshes `cure` and
   /// `wounded`.
   /// </summary>
   protected void TroopToBeCureResourceNeeded()
	{
		this.costFood  = this.troopsToBeCure.Sum(t => t.cost_food_heal * t.cure_count);
		this.costWood  = this.troopsToBeCure.Sum(t => t.cost_wood_heal * t.cure_count );
		this.costOre   = this.troopsToBeCure.Sum(t => t.cost_ore_heal * t.cure_count );
		this.costStone = this.troopsToBeCure.Sum(t => t.cost_stone_heal * t.cure_count );
        this.costItem = this.troopsToBeCure.Sum(t => t.cost_training_stone_heal * t.cure_count);
        var healTime = PropertyProxy.Instance.GetProperty(PropertyConstants.HEALING_SPEED,this.troopsToBeCure.Sum(t => t.cost_time_heal * t.cure_count));
        this.costTime = Mathf.FloorToInt(healTime);

        // Only the part above current stock is priced. Example: cost 5000 with 3000 in stock
        // prices 2000 food, and cost 2000 with 3000 in stock prices 0.
        float food = Mathf.Max(costFood - PlayerProxy.Instance.Food, 0);
        float gFood = Utils.res2Gold("Food", Convert.ToInt64(food));
        float wood = Mathf.Max(costWood - PlayerProxy.Instance.Wood, 0);
        float gWood = Utils.res2Gold("Wood", Convert.ToInt64(wood));
        float stone = Mathf.Max(costStone - PlayerProxy.Instance.Stone, 0);
        float gStone = Utils.res2Gold("Stone", Convert.ToInt64(stone));
        float ore = Mathf.Max(costOre - PlayerProxy.Instance.Ore, 0);
        float gOre = Utils.res2Gold("Ore", Convert.ToInt32(ore));
        float item = Mathf.Max(this.costItem - this.getPlayerItemCount(), 0);
        // Missing items are priced at the store price per unit.
        float gItem = StoreProxy.Instance.getStorePrice(40404) * Convert.ToInt32(item);
        float gHealTime = Utils.getDiscountGold(Utils.res2Gold("Time", Convert.ToInt32(healTime)));
        this.costGold = Utils.floorToInt(gFood + gWood + gStone + gOre + gItem + gHealTime);

        this.cure  = this.troopsToBeCure.Sum(t => t.cure_count);

        wounded = CityProxy.Instance.City.woundedCapacity();
	}

    private bool isOutofResource()
    {
        long food  = PlayerProxy.Instance.Food;
        long wood  = PlayerProxy.Instance.Wood;
        long stone = PlayerProxy.Instance.Stone;
        long ore   = PlayerProxy.Instance.Ore;
        int item = this.getPlayerItemCount();
        return this.costFood > food || this.costWood > wood || this.costStone > stone || this.costOre > ore || this.costItem > item;
    }

    private int getPlayerItemCount()
    {
        // All item costs and counts in this view refer to item 40404.
        int itemId = 40404;
        return ItemProxy.Instance.getPlayerItemCount(itemId);
    }

}
