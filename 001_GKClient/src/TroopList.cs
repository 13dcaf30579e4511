/*
 * Drives a troop-training panel. SetData fills a grid of TroopListItem cells, finds the busy
 * training worker and picks a selected cell. OnTroopTrainClick then shows either that worker's
 * progress bar or the training controls. Every count change from the slider, text input or add/sub
 * buttons ends in SetTroopTrainNum, which recomputes costs, sufficiency flags and the
 * instant-training gold price into fields the mediator reads. Cells report clicks by message, and
 * a new selection flips the panel with a rotation tween whose forward finish refreshes the
 * controls. Train, train-now, cancel and info requests leave through events.
 */
using UnityEngine;
using System;
using GKView;
using GKClient;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[ContentIDAttribute("trooplist")]
[RegisterAttribute(typeof(TroopListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class TroopList : GKContent
{
    /// <summary>
    /// Cell prefab cloned for each new troop cell; SetData replaces it with itemAdvancePrefab when
    /// optype is not 0, so cells created afterwards use the advanced prefab.
    /// </summary>
    public TroopListItem itemPrefab;

    public TroopAdvanceListItem itemAdvancePrefab;

    public UIGrid troopGroup;

    public UILabel lblFood;

    public UILabel lblWood;

    public UILabel lblStone;

    public UILabel lblOre;

    public UILabel lblItem;

    public UILabel lblItemCost;

    public UILabel lblTrainNow;

    public UITexture txtItem;

    public UISprite goldContainer;

    public UISprite icoGold;

    public UILabel lblTrainGold;

    public UILabel lblTrain;

    public UISprite timeContainer;

    public UISprite icoTime;

    public UILabel lblTrainTime;

    public UILabel lblTip;

    /// <summary>
    /// Root whose TweenRotation flips the panel when the selection changes; the tween is only
    /// started while this object is active.
    /// </summary>
    public GameObject group;


    public GameObject tip;

    public UISlider slider;

    public UIInput txtTroopNum;

    public UIButton btnTrain;

    public UIButton btnTrainNow;


    /// <summary>
    /// Cost and train controls, hidden when the selected troop is the one in training or cannot be
    /// trained.
    /// </summary>
    public GameObject trainGroup;

    public GameObject workerContent;

    public WorkerSpeedAndCancelBar workerBarPrefab;

    /// <summary>
    /// Created on first need under workerContent and then reused for later selections.
    /// </summary>
    private WorkerSpeedAndCancelBar workerBar;

    private TroopVO currentTroopVO;

    /// <summary>
    /// Count last applied by SetTroopTrainNum, always within 1..MaxTrainNum; Train and TrainNow
    /// send this value rather than the text field.
    /// </summary>
    private int trainNum;
    /// <summary>
    /// Set by SetTroopTrainNum; the mediator reads them to decide which resource to offer when
    /// normal training is not possible.
    /// </summary>
    public bool isFoodEnough;
    public bool isWoodEnough;
    public bool isStoneEnough;
    public bool isOreEnough;
    public bool isItemEnough;

    /// <summary>
    /// Totals for trainNum troops, exposed through the total* properties; needTime is floored from
    /// the proxy's train time.
    /// </summary>
    private int needTime;
    private int needFood;
    private int needWood;
    private int needStone;
    private int needOre;
    private int needItem;


    [HideInInspector]
    public List<TroopListItem> items = new List<TroopListItem>();

    /// <summary>
    /// Kept across SetData calls and only defaulted while it is still -1.
    /// </summary>
    private int currentSelectIndex = -1;
    /// <summary>
    /// Index of the troop in training within the list argument given to SetData, or -1 when no
    /// worker is busy or none matches.
    /// </summary>
    private int isTraningIndex = -1;
    private List<TroopVO> troopList;
    /// <summary>
    /// 0 shows troops of level 8 or lower; any other value shows higher levels, and the
    /// training-index mapping below handles only 0 and 1.
    /// </summary>
    private int optype;
    /// <summary>
    /// Selection the panel last showed; compared with currentSelectIndex so clicking the shown cell
    /// does not flip the panel.
    /// </summary>
    private int preSelectIndex;
    /// <summary>
    /// True from PlayForward until the reverse half finishes, so further clicks cannot restart the
    /// tween midway.
    /// </summary>
    private bool isTweenRotationPlay = false;
    private Worker worker;
    /// <summary>
    /// While set, OnChangeValue and OnSubmit return early, so slider and input values written by
    /// code do not feed back into another recompute.
    /// </summary>
    private bool isLock = false;
    public event Action<List<TroopVO>, int> OnInfoHandler;

    public event Action<TroopVO, int> OnTrainHandler;

    public event Action<TroopVO, int> OnTrainNowHandler;

    public event Action<TroopVO> OnTrainCancelHandler;


    /// <summary>
    /// The mediator passes this back to SetTroopTrainNum when resources or items change.
    /// </summary>
    public int currentCount
    {
        get;

        set;
    }

    /// <summary>
    /// Gold price for training trainNum at once, set by SetTroopTrainNum and sent by the mediator's
    /// train-now request.
    /// </summary>
    public int instantTrainGold { get; set; }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="optype">营建类型：0，1，2，3</param>
    public void SetData(TroopTypeConstants troopType, List<TroopVO> troopList, int optype, bool isInit = false)
    {
        this.optype = optype;
        // Only the first call filters the list and lays out the grid; later calls reuse
        // this.troopList, and the troopList argument then only feeds the training lookup below.
        if (isInit)
        {
            if (this.optype == 0)
            {
                this.troopList = troopList.FindAll(t => t.Level <= 8);
                troopGroup.cellWidth = 225;
                troopGroup.cellHeight = 200;
                troopGroup.maxPerLine = 4;
                troopGroup.transform.localPosition = new Vector3(75, -15, 0);
            }
            else
            {
                this.troopList = troopList.FindAll(t => t.Level > 8);
                troopGroup.cellWidth = 450;
                troopGroup.cellHeight = 370;
                troopGroup.maxPerLine = 2;
                itemPrefab = itemAdvancePrefab;
                troopGroup.transform.localPosition = new Vector3(75, -37, 0);
            }
        }
        // Ends as the last trainable cell, e.g. four cells with 0 and 1 trainable give 1.
        int autoIndex = 0;
        for (int i = 0; i < this.troopList.Count; i++)
        {
            TroopListItem item = null;
            // Cells are reused by position and only missing ones are instantiated, so refreshes
            // keep the same objects.
            if (i < items.Count)
            {
                item = items[i];
            }
            else
            {
                item = Instantiate(itemPrefab);
                items.Add(item);
            }
            item.OnSetItemData(i, this.troopList[i]);
            troopGroup.AddChild(item.transform);
            item.transform.Reset();
            // Read after OnSetItemData because the item recomputes CanTrain from building
            // requirements.
            if (item.TroopVO.CanTrain)
            {
                autoIndex = i;
            }

            // Every cell's worker circle is cleared; only the training cell gets it back below.
            item.StopEffect();
        }
        troopGroup.Reposition();

        WorkerType workertype = CityProxy.Instance.GetWorkerTypeByTroop(troopType);
        List<Worker> workerList = CityProxy.Instance.GetWorkers(workertype);
        worker = workerList.Find(w => w.status == WorkerStatus.BUSY);
        isTraningIndex = -1;
        if (worker != null)
        {
            //找出当前训练中的兵种index
            isTraningIndex = troopList.FindIndex((t) => { return t.type_id == worker.troopWorker.t_type; });
            if (isTraningIndex >= 0)
            {
                if (this.optype == 0 && isTraningIndex < this.troopList.Count)
                {
                    autoIndex = isTraningIndex;
                    items[autoIndex].PlayEffect(worker);
                }
                else if (this.optype == 1 && isTraningIndex >= 8)
                {
                    autoIndex = isTraningIndex % 8;
                    items[autoIndex].PlayEffect(worker);
                }
            }
        }

        // An existing selection survives refreshes; the training or last trainable cell is only
        // used for the first pick.
        if (currentSelectIndex == -1)
        {
            currentSelectIndex = autoIndex;
        }
        preSelectIndex = currentSelectIndex;
        items[currentSelectIndex].GetComponent<UIToggle>().value = true;

        // Rebuilds the controls when initialising, when nothing trains, or when the selection is
        // not the training cell; otherwise the selected cell is training and the flip tween runs,
        // and its forward finish calls OnTroopTrainClick.
        if (isInit || (worker == null) || ((worker != null) && TrainIndexNotEqual()))
        {
            OnTroopTrainClick(currentSelectIndex);
        }
        else
        {
            playSameGroupTween();
        }
        Utils.ConnectLabelAndIco(timeContainer.width, icoTime, lblTrainTime);
    }

    /// <summary>
    /// True when the selected cell is not the one in training, using the same 0/modulo-8 mapping as
    /// SetData; an index outside that mapping counts as not equal.
    /// </summary>
    private bool TrainIndexNotEqual()
    {
        if (this.optype == 0)
        {
            if (isTraningIndex < troopList.Count)
                return !(isTraningIndex == currentSelectIndex);
            else
                return true;
        }
        else
        {
            if (isTraningIndex >= 8)
            {
                return !(isTraningIndex % 8 == currentSelectIndex);
            }
            else
                return true;
        }
    }

    public void OnTroopInfoClick(int index)
    {
        if (OnInfoHandler != null)
        {
            OnInfoHandler(troopList, index);
        }
    }

    public void OnTroopTrainCancel(TroopVO vo)
    {

        if (OnTrainCancelHandler != null)
        {
            OnTrainCancelHandler(vo);
        }
    }

    public void OnTroopTrainClick(int index)
    {
        currentSelectIndex = index;
        TroopVO vo = troopList[index];
        currentTroopVO = vo;

        // idleIndex is the cell of the troop in training or -1; matching it means the worker's bar
        // replaces the train controls.
        int idleIndex = -1;
        if (this.optype == 0 && isTraningIndex < troopList.Count)
        {
            idleIndex = isTraningIndex;
        }
        else if (this.optype == 1 && isTraningIndex >= 8)
        {
            idleIndex = isTraningIndex % 8;
        }


        if (index == idleIndex)
        {
            trainGroup.gameObject.SetActive(false);
            tip.SetActive(false);
            if (workerBar == null)
            {
                workerBar = Instantiate(workerBarPrefab);
                workerBar.transform.parent = workerContent.transform;
                workerBar.transform.Reset();
                workerBar.gameObject.SetActive(true);
            }
            workerContent.gameObject.SetActive(true);
            workerBar.UpdateWorker(worker, window, true);

        }
        else
        {


            trainGroup.gameObject.SetActive(true);
            if (workerBar != null)
            {
                workerContent.gameObject.SetActive(false);
            }
            tip.SetActive(false);



            // A troop whose building requirements fail shows only the tip written by
            // TroopListItem, and no counts are computed.
            if (!currentTroopVO.CanTrain)
            {
                trainGroup.gameObject.SetActive(false);
                tip.SetActive(true);
                lblTip.text = currentTroopVO.TrainTip;
                return;
            }

            // Train is only enabled while no worker of this type is training.
            if (isTraningIndex < 0)
            {
                Utils.enabledButton(btnTrain);
            }
            else
            {
                Utils.disabledButton(btnTrain);
            }

            // Default count is the most the player can afford: start at MaxTrainNum and lower it
            // for each cost type the troop uses, e.g. max 100, food allowing 40 and wood 70 gives
            // 40.
            long maxNum = MaxTrainNum;
            if (vo.cost[CostConstants.COST_FOOD] > 0)
            {
                maxNum = Math.Min(maxNum, PlayerProxy.Instance.GetTrainNum(vo, CostConstants.COST_FOOD));
            }
            if (vo.cost[CostConstants.COST_WOOD] > 0)
            {
                maxNum = Math.Min(maxNum, PlayerProxy.Instance.GetTrainNum(vo, CostConstants.COST_WOOD));
            }
            if (vo.cost[CostConstants.COST_STONE] > 0)
            {
                maxNum = Math.Min(maxNum, PlayerProxy.Instance.GetTrainNum(vo, CostConstants.COST_STONE));
            }
            if (vo.cost[CostConstants.COST_ORE] > 0)
            {
                maxNum = Math.Min(maxNum, PlayerProxy.Instance.GetTrainNum(vo, CostConstants.COST_ORE));
            }
            if (vo.cost[CostConstants.COST_ITEM] > 0)
            {
                // Integer division: 7 items at 3 each allows 2.
                maxNum = Math.Min(maxNum, getPlayerItemCount() / vo.cost[CostConstants.COST_ITEM]);
            }

            // Clamped so the default is at least 1 even when nothing is affordable.
            currentCount = Mathf.Clamp((int)maxNum, 1, MaxTrainNum);

            SetTroopTrainNum(currentCount);

            // Maps 1..MaxTrainNum onto 0..1, e.g. 50 of 100 gives 49/99 ≈ 0.495.
            slider.value = (currentCount - 1) * 1.0f / (MaxTrainNum - 1);
        }
    }

    /// <summary>
    /// Reached from a cell by SendMessageUpwards; it records the selection and starts the flip,
    /// whose forward end refreshes the controls.
    /// </summary>
    public void OnClickTroopItem(int index)
    {
        currentSelectIndex = index;
        playGroupTween();
    }

    /// <summary>
    /// Clamps the count, scales every cost by it, updates labels and colours, and prices instant
    /// training.
    /// </summary>
    public void SetTroopTrainNum(int trainNum)
    {
        trainNum = Mathf.Clamp(trainNum, 1, MaxTrainNum);

        this.trainNum = trainNum;

        // Per-troop cost times count, e.g. 50 food × 20 = 1000.
        needFood = currentTroopVO.cost[CostConstants.COST_FOOD] * trainNum;
        needWood = currentTroopVO.cost[CostConstants.COST_WOOD] * trainNum;
        needStone = currentTroopVO.cost[CostConstants.COST_STONE] * trainNum;
        needOre = currentTroopVO.cost[CostConstants.COST_ORE] * trainNum;
        needItem = currentTroopVO.cost[CostConstants.COST_ITEM] * trainNum;
        float time = CityProxy.Instance.getTroopTrainTime(currentTroopVO, trainNum);
        needTime = Mathf.FloorToInt(time);

        lblFood.text = ExtraMethods.FormatWithComma(needFood);
        lblWood.text = ExtraMethods.FormatWithComma(needWood);

        lblStone.text = ExtraMethods.FormatWithComma(needStone);


        lblOre.text = ExtraMethods.FormatWithComma(needOre);


        // The item row appears only when this troop costs item 40404; its icon is assigned in the
        // load callback.
        if (needItem > 0)
        {
            txtItem.transform.parent.gameObject.SetActive(true);
            string itemIconName = ItemProxy.Instance.getItemIconName(40404);
            string pathWithoutExtension = ItemProxy.Instance.getItemIconPath(itemIconName) + "_s";
            ItemProxy.Instance.loadItemIconTexture2D(pathWithoutExtension, (receive) =>
            {
                txtItem.mainTexture = receive;
            }, txtItem.gameObject);

            lblItem.text = ExtraMethods.FormatWithComma(getPlayerItemCount());
            lblItemCost.text = "/" + ExtraMethods.FormatWithComma(needItem);
            Vector3 itemCostPos = lblItemCost.transform.localPosition;
            // Places the "/cost" label after lblItem by adding lblItem's width and half of its own
            // width to lblItem's x.
            itemCostPos.x = lblItem.transform.localPosition.x + lblItem.width + lblItemCost.width / 2;
            lblItemCost.transform.localPosition = itemCostPos;
        }
        else
        {
            txtItem.transform.parent.gameObject.SetActive(false);
            txtItem.mainTexture = null;
        }

        isFoodEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.FOOD, needFood);
        isWoodEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.WOOD, needWood);
        isStoneEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.STONE, needStone);
        isOreEnough = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.ORE, needOre);
        isItemEnough = getPlayerItemCount() >= needItem;
        ItemProxy.Instance.setResourceTextColor(lblFood, isFoodEnough);
        ItemProxy.Instance.setResourceTextColor(lblWood, isWoodEnough);
        ItemProxy.Instance.setResourceTextColor(lblStone, isStoneEnough);
        ItemProxy.Instance.setResourceTextColor(lblOre, isOreEnough);
        ItemProxy.Instance.setResourceTextColor(lblItem, isItemEnough);

        // Writing the input here keeps the text in step with the slider and buttons.
        txtTroopNum.value = trainNum + "";

        lblTrain.text = I18n.T("common.train");
        lblTrainTime.text = Formatter.FormatTime(needTime, false);


        lblTrainNow.text = I18n.T("common.trainnow");


        // Only the shortfall is priced: needing 1000 food with 600 held converts 400 to gold, and
        // a surplus gives 0.
        float diff = Mathf.Max(needFood - PlayerProxy.Instance.Food, 0);

        float foodGold = Utils.res2Gold("Food", System.Convert.ToInt32(diff));
        diff = Mathf.Max(needWood - PlayerProxy.Instance.Wood, 0);
        float woodGold = Utils.res2Gold("Wood", System.Convert.ToInt32(diff));

        diff = Mathf.Max(needStone - PlayerProxy.Instance.Stone, 0);
        float storeGold = Utils.res2Gold("Stone", System.Convert.ToInt32(diff));
        diff = Mathf.Max(needOre - PlayerProxy.Instance.Ore, 0);
        float goldGold = Utils.res2Gold("Ore", System.Convert.ToInt32(diff));
        diff = Mathf.Max(needItem - getPlayerItemCount(), 0);
        // Missing items are priced at the store price per item.
        float itemGold = StoreProxy.Instance.getStorePrice(40404) * System.Convert.ToInt32(diff);
        // Time is always priced in full, passed through the discount.
        float timeGold = Utils.getDiscountGold(Utils.res2Gold("Time", needTime));

        instantTrainGold = Utils.floorToInt(foodGold + woodGold + storeGold + goldGold + timeGold + itemGold);

        lblTrainGold.text = ExtraMethods.FormatWithComma(instantTrainGold);
        Utils.ConnectLabelAndIco(goldContainer.width, icoGold, lblTrainGold);
        Utils.ConnectLabelAndIco(timeContainer.width, icoTime, lblTrainTime);

    }

    /// <summary>
    /// True only when all five flags from the last SetTroopTrainNum hold.
    /// </summary>
    public bool IsResourceEnough
    {
        get
        {

            return isFoodEnough && isWoodEnough && isStoneEnough && isOreEnough && isItemEnough;
        }
    }

    public int totalFood
    {
        get { return needFood; }
    }
    public int totalWood
    {
        get { return needWood; }
    }
    public int totalStone
    {
        get { return needStone; }
    }
    public int totalOre
    {
        get { return needOre; }
    }
    public int totalTime
    {
        get { return needTime; }
    }
    public int totalItem
    {
        get { return needItem; }
    }

    /// <summary>
    /// Does nothing before a troop is selected.
    /// </summary>
    public void TrainNow()
    {
        if (OnTrainNowHandler != null && currentTroopVO != null)
        {
            OnTrainNowHandler(currentTroopVO, trainNum);
        }
    }

    public void Train()
    {
        if (OnTrainHandler != null && currentTroopVO != null)
        {
            OnTrainHandler(currentTroopVO, trainNum);
        }
    }

    /// <summary>
    /// Maps slider progress back to a count by rounding up, e.g. 0.495 of 100 gives 50, matching
    /// the value set in OnTroopTrainClick; the lock stops a change callback from re-entering.
    /// </summary>
    public void OnChangeValue()
    {

        if (isLock)
        {
            return;
        }

        float progress = slider.value;
        int count = Mathf.CeilToInt(MaxTrainNum * progress);
        currentCount = Mathf.Clamp(count, 1, MaxTrainNum);
        isLock = true;

        SetTroopTrainNum(currentCount);

        isLock = false;

    }

    public void OnInputChangeValue()
    {
    }

    /// <summary>
    /// Empty or non-numeric text parses as 0 and ends as 1; "250" with a max of 100 becomes 100.
    /// </summary>
    public void OnSubmit()
    {
        if (isLock)
        {
            return;
        }

        if (string.IsNullOrEmpty(txtTroopNum.value))
        {
            txtTroopNum.value = "0";
        }

        int count = 0;
        int.TryParse(txtTroopNum.value, out count);

        int targetCount = Mathf.Clamp(count, 1, MaxTrainNum);


        currentCount = targetCount;
        txtTroopNum.value = targetCount + "";
        isLock = true;

        // Done under the lock so OnChangeValue does not recompute from the slider's rounded value.
        slider.value = MaxTrainNum != 0 ? (targetCount - 1) * 1f / (MaxTrainNum - 1) : 0f;
        isLock = false;

        isLock = true;
        SetTroopTrainNum(currentCount);
        isLock = false;
    }


    private int MaxTrainNum
    {
        get { return currentTroopVO.MaxTrainNum; }
    }

    /// <summary>
    /// Steps the count by one, kept within 1..MaxTrainNum.
    /// </summary>
    public void OnAdd()
    {
        currentCount++;
        if (currentCount > MaxTrainNum)
        {
            currentCount = MaxTrainNum;
        }
        SetTroopTrainNum(currentCount);
    }

    public void OnSub()
    {
        currentCount--;
        if (currentCount < 1)
        {
            currentCount = 1;
        }
        SetTroopTrainNum(currentCount);
    }

    /// <summary>
    /// The forward end rebuilds the controls for the new selection and reverses the tween; the
    /// reverse end clears the playing flag.
    /// </summary>
    public void OnGroupTweenFinished()
    {
        if (group.GetComponent<TweenRotation>().direction == AnimationOrTween.Direction.Forward)
        {
            OnTroopTrainClick(currentSelectIndex);
            group.GetComponent<TweenRotation>().PlayReverse();
        }
        else
        {
            isTweenRotationPlay = false;
        }


    }

    /// <summary>
    /// A selection made while a tween runs is still recorded and picked up when the forward half
    /// ends.
    /// </summary>
    private void playGroupTween()
    {
        if (preSelectIndex == currentSelectIndex)
            return;

        preSelectIndex = currentSelectIndex;

        if (group.activeSelf && (!isTweenRotationPlay))
        {
            group.GetComponent<TweenRotation>().PlayForward();
            isTweenRotationPlay = true;
        }
    }

    /// <summary>
    /// Flips for the current cell without a selection change; SetData uses it to refresh a cell
    /// that is training.
    /// </summary>
    private void playSameGroupTween()
    {
        if (preSelectIndex == currentSelectIndex)
            if (group.activeSelf && (!isTweenRotationPlay))
            {
                group.GetComponent<TweenRotation>().PlayForward();
                isTweenRotationPlay = true;
            }
    }


    /// <summary>
    /// Player's count of item 40404, the item id used for every item cost in these files.
    /// </summary>
    private int getPlayerItemCount()
    {
        int itemId = 40404;
        return ItemProxy.Instance.getPlayerItemCount(itemId);
    }
}
