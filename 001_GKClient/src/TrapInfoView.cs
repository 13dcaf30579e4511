/*
 * Shows one trap's stats and lets the player pick how many to build, or shows the worker bar when
 * that trap is already being built. SetData loads the avatar, fills the stat labels and stars, and
 * finds the busy trap worker. It then applies the state at once or plays a highlight tween whose
 * finish callback applies it. The count is shared by the slider, the text input and the plus and
 * minus buttons. Each change goes through SetTrapTrainNum, which recomputes costs, time, cost
 * colors and the instant gold price.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using SELSAVIO.AssetBundles;

[ContentID("trap_info_content")]
[RegisterAttribute(typeof(TrapInfoViewMediator))]
public class TrapInfoView : GKContent
{
    public GameObject indictor;
    public UILabel lblAttack;
    public UILabel lblAttackName;
    public UILabel lblPower;
    public UILabel lblPowerName;

    public UILabel lblHpName;
    public UILabel lblHp;

    public UILabel lblSpeedName;
    public UILabel lblSpeed;

    public UILabel lblDefenseName;
    public UILabel lblDefense;

    public UILabel lblLoadName;
    public UILabel lblLoad;

    public UILabel lblUpKeepName;
    public UILabel lblUpKeep;
    public UILabel lblOwnerName;

    public UILabel lblOwner;
    public UISprite[] AttackStars;
    public UISprite[] DefenseStars;
    public UISprite[] HPStars;

    public UILabel lblTrapDesc;
    public UILabel lblWaringInfo;
    public UITexture icon;
    public GameObject warningGroup;
    
    public UILabel lblFood;
    public UILabel lblWood;
    public UILabel lblStone;
    public UILabel lblOre;

    public UISprite goldContainer;
    public UISprite icoGold;
    public UILabel lblTrainGold;

    public UISprite timeContainer;
    public UISprite icoTime;
    public UILabel lblTrainTime;

    public UILabel lblTrain;
    public UILabel lblTrainNow;

    public UISlider slider;
    public UIInput txtTroopNum;
    public UIButton researchBtn;
    public UILabel lblResearch;

    public GameObject trainGroup;
    public GameObject workerGroup;
    public WorkerSpeedAndCancelBar workerBarPrefab;

    public UIButton btnTrain;
    
    public GameObject group;

    private WorkerSpeedAndCancelBar workerBar;

    /// <summary>
    /// Build count picked through the slider, input or buttons; SetTrapTrainNum turns it into
    /// costs.
    /// </summary>
    private int currentCount;

    /// <summary>
    /// Clamped copy of the count, sent by both train events.
    /// </summary>
    private int trainNum;

    public bool isFoodEnough;
    public bool isWoodEnough;
    public bool isStoneEnough;
    public bool isOreEnough;
    
    /// <summary>
    /// Totals for trainNum traps, refreshed by SetTrapTrainNum and read through the total
    /// properties.
    /// </summary>
    private int needTime;

    private int needFood;

    private int needWood;

    private int needStone;

    private int needOre;

    private GKClient.TroopVO _troopVO;

    /// <summary>
    /// Trap count taken when SetData runs; MaxTrainNum measures free capacity against this value.
    /// </summary>
    private int _currentTrapsTotalCount;

    public event Action<GKClient.TroopVO,int> OnTrainHandler;
    public event Action<GKClient.TroopVO,int> OnTrainNowHandler;
    
    private GKClient.Worker worker;
    /// <summary>
    /// True when the busy trap worker is building this exact trap type.
    /// </summary>
    private bool isTrain;

    /// <summary>
    /// Gold needed to build the current count at once, set by SetTrapTrainNum.
    /// </summary>
    public int instantTrainGold { get; set; }

    public void SetData(object data, bool isInit = false)
    {
 
        // data is read as a TroopVO; the title, stats and costs below all come from it.
        _troopVO = data as GKClient.TroopVO;

        this.window.head.lblTitle.text = _troopVO.name + Utils.asciiToString("32") + I18n.T("common.lv") + _troopVO.Level;

        // The icon stays hidden behind a loading indicator until the avatar asset arrives.
        NetIndicatorManager.Instance.ShowIndicator("troop_img", new NetIndicatorVO() { trigger = indictor, POS = INDICATOR_POS.CUSTOM, Mask = false });
        icon.gameObject.SetActive(false);
        string troopName = "troop_avatar_" + _troopVO.type_id;
        Bundles.Instance.LoadAsset(this, troopName, typeof(Texture2D), (obj) =>
        {
            // If SetData has since switched to another trap, the late texture is dropped so it
            // cannot replace the newer icon.
            if (troopName != ("troop_avatar_" + _troopVO.type_id))
                return;

            icon.gameObject.SetActive(true);
            icon.mainTexture = obj as Texture2D;
            NetIndicatorManager.Instance.HideIndicator("troop_img");
        });

        lblAttack.text = _troopVO.Attack.ToString();
        lblPower.text = _troopVO.Power.FormatWithComma();
        lblOwner.text = _troopVO.count.FormatWithComma();

        lblHp.text = _troopVO.HP.FormatWithComma();
        lblSpeed.text = _troopVO.Speed.ToString();
        lblUpKeep.text = _troopVO.Upkeep.ToString();
        lblDefense.text = _troopVO.Defsense.ToString();
        lblLoad.text = _troopVO.Load.ToString();


        // size is the number of star slots per stat, so each star array needs at least five
        // sprites.
        var size = 5;

        var atkStars = _troopVO.getAttackStars();
        // Star values count halves: 5 gives (5 + 1) / 2 = 3 shown stars and, being odd, makes the
        // third a half star; 4 gives two full stars.
        var atkFullStars = (atkStars + 1) / 2;//攻击星星全的个数
        var atkHasHalf = atkStars % 2 == 1;//是否有半个星

        var defStars = _troopVO.getDefenseStars();
        var defFullStars = (defStars + 1) / 2;//防御星星全的个数
        var defHasHalf = defStars % 2 == 1;//是否有半个星

        var hpStars = _troopVO.getHPStars();
        var hpFullStars = (hpStars + 1) / 2;//生命星星全的个数
        var hpHasHalf = hpStars % 2 == 1;//是否有半个星

        //先还原属性
        for (int i = 0; i < size; i++)
        {
            // Each pass resets every slot: only the first full-star count stay visible and are set
            // back to Simple, undoing a half star left by the previous trap.
            AttackStars[i].gameObject.SetActive(i < atkFullStars);
            if (i < atkFullStars)
            {
                AttackStars[i].type = UIBasicSprite.Type.Simple;//全
            }
            DefenseStars[i].gameObject.SetActive(i < defFullStars);
            if (i < defFullStars)
            {
                DefenseStars[i].type = UIBasicSprite.Type.Simple;//全
            }
            HPStars[i].gameObject.SetActive(i < hpFullStars);
            if (i < hpFullStars)
            {
                HPStars[i].type = UIBasicSprite.Type.Simple;//全
            }
        }

        if (atkHasHalf)
        {
            // The half star is the last visible slot, drawn flipped and filled to half.
            AttackStars[atkFullStars - 1].type = UIBasicSprite.Type.Filled;
            AttackStars[atkFullStars - 1].flip = UIBasicSprite.Flip.Horizontally;
            AttackStars[atkFullStars - 1].fillAmount = 0.5f;
        }

        if (defHasHalf)
        {
            DefenseStars[defFullStars - 1].type = UIBasicSprite.Type.Filled;
            DefenseStars[defFullStars - 1].flip = UIBasicSprite.Flip.Horizontally;
            DefenseStars[defFullStars - 1].fillAmount = 0.5f;
        }

        if (hpHasHalf)
        {
            HPStars[hpFullStars - 1].type = UIBasicSprite.Type.Filled;
            HPStars[hpFullStars - 1].flip = UIBasicSprite.Flip.Horizontally;
            HPStars[hpFullStars - 1].fillAmount = 0.5f;
        }

        lblAttackName.text = I18n.T("common.attack");
        lblPowerName.text = I18n.T("common.power");
        lblOwnerName.text = I18n.T("common.owner");

        lblHpName.text = I18n.T("common.hp");
        lblDefenseName.text = I18n.T("common.defense");
        lblLoadName.text = I18n.T("common.load");

        lblSpeedName.text = I18n.T("common.speed");
        lblUpKeepName.text = I18n.T("common.upkeep");

        lblResearch.text = I18n.T("common.research");
        lblTrapDesc.text = _troopVO.desc;




        _currentTrapsTotalCount = CityProxy.Instance.getTotalCityTrap();

        var workers = CityProxy.Instance.GetWorkers(WorkerType.TRAP);

        // Find returns the first busy trap worker, or null when none is busy.
        worker = workers.Find((w) =>
        {
            return w.status == WorkerStatus.BUSY;
        });

        if (worker != null && worker.troopWorker.t_type == _troopVO.type_id)
        {
            isTrain = true;
        }
        else
        {
            isTrain = false;
        }

        // && binds tighter than ||, so the state is applied at once on first show or when a worker
        // is busy on a different trap; otherwise the tween runs first.
        if (isInit || worker != null && !isTrain)
        {
            //从其他类型进入，直接设成特定状态，不使用tween
            checkTrapTrain();
        }
        else
        {
            //高亮动画
            playSameGroupTween();
        }

        // 处理连线
        Utils.ConnectLabelAndIco( goldContainer.width, icoGold, lblTrainGold, 5); //处理图标跟label的连线
        Utils.ConnectLabelAndIco( timeContainer.width, icoTime, lblTrainTime, 5); //处理图标跟label的连线

        
    }

    /// <summary>
    /// Chooses which of the worker bar, build controls, capacity warning or research prompt is
    /// visible.
    /// </summary>
    private void checkTrapTrain()
    {
        if (isTrain)
        {
            //正在训练这种兵种
            researchBtn.gameObject.SetActive(false);
            trainGroup.gameObject.SetActive(false);
            warningGroup.gameObject.SetActive(false);
            // The worker bar is created once from its prefab and reused on later calls.
            if (workerBar == null)
            {
                workerBar = GameObject.Instantiate(workerBarPrefab) as WorkerSpeedAndCancelBar;
                workerBar.transform.parent = workerGroup.transform;
                workerBar.transform.Reset();
                workerBar.gameObject.SetActive(true);
            }
            workerGroup.gameObject.SetActive(true);
            workerBar.UpdateWorker(worker, window, true);
        }
        else
        {
            //未训练这种兵种
            if (workerBar != null)
            {
                workerGroup.gameObject.SetActive(false);
            }
            if (_troopVO.CanTrain)
            {
                // A MaxTrainNum of zero or less means no capacity is left, so the capacity warning
                // replaces the build controls.
                if (MaxTrainNum > 0)
                {
                    updateCostData();
                    trainGroup.SetActive(true);
                    warningGroup.SetActive(false);
                    researchBtn.gameObject.SetActive(false);
                }
                else
                {
                    trainGroup.SetActive(false);
                    warningGroup.SetActive(true);
                    researchBtn.gameObject.SetActive(false);
                    lblWaringInfo.text = I18n.T("train.trap.max");
                }
            }
            else
            {
                trainGroup.SetActive(false);
                warningGroup.SetActive(true);
                researchBtn.gameObject.SetActive(true);
            
                Dictionary<string,object> dict = new Dictionary<string, object>();
                dict["name"] = _troopVO.name;
                lblWaringInfo.text = I18n.T("train.trap.unlock",dict);
            }
            // Build stays disabled while any trap worker is busy, even on another trap.
            if (worker == null) {
                Utils.enabledButton(btnTrain);
            } else {
                Utils.disabledButton(btnTrain);
            }
        }
    }

    public void updateCostData()
    {
        // Starts at the capacity limit and lowers it to the smallest count each costed resource
        // allows, skipping resources this trap does not use; with a limit of 150, food allowing 80
        // and ore allowing 40, count ends at 40.
        long count = MaxTrainNum;
        if (_troopVO.cost[CostConstants.COST_FOOD] > 0)
        {
            count = Math.Min(count, PlayerProxy.Instance.GetTrainNum(_troopVO, CostConstants.COST_FOOD));
        }
        if (_troopVO.cost[CostConstants.COST_WOOD] > 0)
        {
            count = Math.Min(count, PlayerProxy.Instance.GetTrainNum(_troopVO, CostConstants.COST_WOOD));
        }
        
        if (_troopVO.cost[CostConstants.COST_STONE] > 0)
        {
            count = Math.Min(count, PlayerProxy.Instance.GetTrainNum(_troopVO, CostConstants.COST_STONE));
        }
        
        if (_troopVO.cost[CostConstants.COST_ORE] > 0)
        {
            count = Math.Min(count, PlayerProxy.Instance.GetTrainNum(_troopVO, CostConstants.COST_ORE));
        }

        // 训练数量在UI随着资源改变而改变
        currentCount = Mathf.Clamp((int)count, 1, MaxTrainNum);
        // The clamp keeps at least one selected even when nothing is affordable, so the cost
        // labels then show the shortage.
        SetTrapTrainNum(currentCount);
        // The slider maps 1..MaxTrainNum onto 0..1: with a maximum of 150 and a count of 40 it
        // becomes 39 / 149, about 0.262.
        slider.value = (currentCount - 1) * 1.0F / (MaxTrainNum - 1);
    }
    private void SetTrapTrainNum(int trainNum)
    {
        // The parameter is clamped into the field, and the costs below use that clamped value.
        this.trainNum = Mathf.Clamp(trainNum,1, MaxTrainNum);

        needFood = _troopVO.cost[CostConstants.COST_FOOD] * this.trainNum;
        needWood = _troopVO.cost[CostConstants.COST_WOOD] * this.trainNum;
        needStone = _troopVO.cost[CostConstants.COST_STONE] * this.trainNum;
        needOre = _troopVO.cost[CostConstants.COST_ORE] * this.trainNum;
        // Base time per trap times the count passes through the TRAP_BUILD_SPEED property, and the
        // result is floored to an int.
        var leftTime = PropertyProxy.Instance.GetProperty(PropertyConstants.TRAP_BUILD_SPEED,_troopVO.cost[CostConstants.COST_TIME] * this.trainNum);
        needTime = Mathf.FloorToInt(leftTime);

        lblFood.text = needFood.FormatWithComma();
        lblWood.text = needWood.FormatWithComma();
        lblStone.text = needStone.FormatWithComma();
        lblOre.text = needOre.FormatWithComma();

        // These flags feed IsCanTrain and the cost label colors.
        isFoodEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.FOOD, needFood);
        isWoodEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.WOOD, needWood);
        isStoneEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.STONE, needStone);
        isOreEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.ORE, needOre);

        ItemProxy.Instance.setResourceTextColor(lblFood, isFoodEnough);
        ItemProxy.Instance.setResourceTextColor(lblWood, isWoodEnough);
        ItemProxy.Instance.setResourceTextColor(lblStone, isStoneEnough);
        ItemProxy.Instance.setResourceTextColor(lblOre, isOreEnough);

        txtTroopNum.value=trainNum.ToString();
        lblTrain.text = I18n.T("common.build");
        lblTrainTime.text = Formatter.FormatTime(needTime, false);
        lblTrainNow.text = I18n.T("common.buildnow");
        // Instant build pays gold only for the shortfall: needing 5,000 food with 3,000 in stock
        // converts 2,000, and a covered resource adds nothing.
        float foodDiff = Mathf.Max((float)(needFood - PlayerProxy.Instance.Food), 0);
        float foodCost = Utils.res2Gold("Food", Convert.ToInt32(foodDiff));

        float woodDiff = Mathf.Max((float)(needWood - PlayerProxy.Instance.Wood), 0);
        float woodCost = Utils.res2Gold("Wood", Convert.ToInt32(woodDiff));

        float oreDiff = Mathf.Max((float)(needOre - PlayerProxy.Instance.Ore), 0);
        float oreCost = Utils.res2Gold("Ore", Convert.ToInt32(oreDiff));

        float stoneDiff = Mathf.Max((float)(needStone - PlayerProxy.Instance.Stone), 0);
        float stoneCost = Utils.res2Gold("Stone", Convert.ToInt32(stoneDiff));

        // Time is converted to gold and discounted, and then all parts are summed and floored into
        // instantTrainGold.
        float timeCost = Utils.getDiscountGold(Utils.res2Gold("Time", needTime));
        instantTrainGold = Utils.floorToInt(foodCost + woodCost + stoneCost + oreCost + timeCost);
        lblTrainGold.text = instantTrainGold.FormatWithComma();
    }

    /// <summary>
    /// Free capacity capped by the per-batch limit: capacity 1,000 with 800 traps and a limit of
    /// 150 gives min(200, 150) = 150.
    /// </summary>
    private int MaxTrainNum
    {
        get
        {
            var cap = CityProxy.Instance.getTotalTrapCapacity();
            var left = (int)cap - _currentTrapsTotalCount;
            var limit = (int) CityProxy.Instance.getBuildTrapNumber();
            return Mathf.Min(left, limit);
        }
    }

    public bool IsCanTrain
    {
        get
        {
            // Reflects the count last passed to SetTrapTrainNum.
            return isFoodEnough && isWoodEnough && isStoneEnough && isOreEnough;
        }
    }

    public int totalFood
    {
        get
        {
            return needFood;
        }
    }
    public int totalWood
    {
        get
        {
            return needWood;
        }
    }
    public int totalStone
    {
        get
        {
            return needStone;
        }
    }
    public int totalOre
    {
        get
        {
            return needOre;
        }
    }
    public int totalTime
    {
        get
        {
            return needTime;
        }
    }

    public GKClient.TroopVO trap
    {
        get
        {
            return _troopVO;
        }
    }

    public void onTrainTrap()
    {
        // Both events send the trap and the clamped trainNum.
        if (OnTrainHandler != null && _troopVO != null)
        {
            OnTrainHandler(_troopVO,trainNum);
        }
    }

    public void onTrainTrapNow()
    {
        if (OnTrainNowHandler != null && _troopVO != null)
        {
            OnTrainNowHandler(_troopVO, trainNum);
        }
    }

    private bool isLock = false;
    public void OnSliderChangeValue()
    {
        // isLock is set while the other handler writes the slider or input, so a change event
        // raised by that write returns here instead of overriding the count.
        if (isLock)
        {
            return;
        }
        // The ceiling maps the slider back to a count: 0.262 × 150 = 39.3 rounds up to 40,
        // matching the 39 / 149 position set by updateCostData.
        int count = Mathf.CeilToInt(MaxTrainNum * slider.value);

        currentCount = Mathf.Clamp(count, 1, MaxTrainNum);
        isLock = true;
        SetTrapTrainNum(currentCount);
        isLock = false;
    }

    public void onInputChangeValue()
    {
        
    }

    public void OnSubmit()
    {
        if (isLock)
        {
            return;
        }
        // Empty input is read as zero, which the clamp below raises to one.
        if (string.IsNullOrEmpty(txtTroopNum.value))
        {
            txtTroopNum.value = "0";
        }

        int needCount = 0;
        // Text that fails to parse leaves needCount at 0, which the clamp also raises to one.
        int.TryParse(txtTroopNum.value, out needCount);

        var needNum = Mathf.Clamp(needCount, 1, MaxTrainNum);
        currentCount = needNum;
        txtTroopNum.value = needNum.ToString();

        isLock = true;
        // With a MaxTrainNum of zero the slider is parked at 0 instead of dividing by -1.
        slider.value = MaxTrainNum == 0 ? 0 : (needNum - 1) * 1.0F / (MaxTrainNum - 1);
        isLock = false;
        isLock = true;
        SetTrapTrainNum(needNum);
        isLock = false;
    }

    public void onAddValue()
    {
        // Plus stops at MaxTrainNum and minus stops at one before the costs refresh.
        currentCount = currentCount + 1;
        if (currentCount > MaxTrainNum)
        {
            currentCount = MaxTrainNum;
        }
        SetTrapTrainNum(currentCount);
    }

    public void onSubValue()
    {
        currentCount = currentCount - 1;
        if (currentCount < 1)
        {
            currentCount = 1;
        }
        SetTrapTrainNum(currentCount);
    }

    public void onResearch()
    {
        // Opens the city defense research content in the same window.
        window.ShowContent("researchcitydefview_content", null);
    }

    #region 训练按钮tween动画

    private bool isTweenRotationPlay = false;
    private void playSameGroupTween()
    {
        // The forward tween starts only while the group is visible and no cycle is running;
        // OnGroupTweenFinished then applies the state and reverses it.
        if (group.activeSelf && !isTweenRotationPlay)
        {
            var Tweenin = group.GetComponent<TweenRotation>();
            Tweenin.PlayForward();
            isTweenRotationPlay = true;
        }
        else if (!group.activeSelf || group.GetComponent<TweenRotation>().direction != AnimationOrTween.Direction.Forward)
        {
            // A hidden group or a reverse already under way gets the new state at once, while a
            // running forward tween picks it up when it finishes.
            checkTrapTrain();
        }
    }

    //动画结束后的回调
    public void OnGroupTweenFinished()
    {
        var Tweenin = group.GetComponent<TweenRotation>();
        // At the forward end the state is applied and the tween plays back; at the reverse end the
        // flag clears so the next SetData can tween again.
        if (Tweenin.direction == AnimationOrTween.Direction.Forward)
        {
            checkTrapTrain();
            Tweenin.PlayReverse();
        }
        else
        {
            isTweenRotationPlay = false;
        }
    }

    #endregion
}
