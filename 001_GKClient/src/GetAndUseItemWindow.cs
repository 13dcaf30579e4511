/*
 * Shows a list of items that can be used directly or bought and used, lets the player pick one row
 * and a count, and then sends a use or buy-and-use request. initData filters the requested ids
 * into datas, selects the first row and reloads the list; updateUI then rebuilds the title, price,
 * button visibility, checkboxes and layout for currentItemID. The chosen amount lives in currCount
 * and is kept between 1 and totalCount by the slider, input and +/- handlers, and each of these
 * also recolours the price label for currCount times storePrice. ChangePlayerItem is driven by the
 * mediator and adds, removes or refreshes rows as the inventory changes. updateUI and the click
 * handlers read itemData, so initData must run first.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.APP_VERSION;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

/// <summary>
/// List view whose rows are GetAndUseItem entries built from datas; the mediator registered here
/// feeds it data and inventory changes.
/// </summary>
[ContentIDAttribute("getanduse_item_content")]
[RegisterAttribute(typeof(GetAndUseItemWindowMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class GetAndUseItemWindow:BaseListView {
    public UILabel titleText;
    public UIButton use;
    public UILabel useText;
    public UIButton getUse;
    public UILabel getUseText;
    public UIButton _get;
    public UILabel _getText;
    public GameObject gold;
    public UILabel goldNumber;
    public UISlider countSlider;
    public UIInput countInput;
    public GameObject checkboxObject;
    public UIToggle checkbox1;
    public UILabel checkbox1Text;
    public UIToggle checkbox2;
    public UILabel checkbox2Text;
    public UIButton other;
    public UILabel otherText;
    /// <summary>
    /// Set after the first updateUI so the fixed button captions are localised only once.
    /// </summary>
    protected bool thisInitUI;
    /// <summary>
    /// Amount to use or buy; every handler clamps it to the range 1..totalCount.
    /// </summary>
    protected int currCount;
    /// <summary>
    /// Upper bound for currCount: the owned count on the use path, or 100 on the buy path.
    /// </summary>
    protected int totalCount;
    /// <summary>
    /// Starts at -1 in Awake, so the first setItemID stores -1 in preItemID, and selected() skips
    /// clearing it.
    /// </summary>
    protected int currentItemID;
    /// <summary>
    /// Previous selection, kept so selected() can remove the old row's highlight.
    /// </summary>
    protected int preItemID;
    /// <summary>
    /// True when there are more than three rows; passed to each row and used to narrow the title.
    /// </summary>
    protected bool isDrag = false;
    /// <summary>
    /// Unit price of the current item, multiplied by currCount for the price label.
    /// </summary>
    protected int storePrice;

    /// <summary>
    /// Item type that enables the extra "other" button; 0 means the button is hidden.
    /// </summary>
    private int otherType = 0;
    /// <summary>
    /// Each row is an {x, y} local position, indexed by POSITION_INDEX: slider, input, title, use
    /// button, buy-and-use button. This table is used when there are three or more rows.
    /// </summary>
    private readonly int[][] THREE_MORE_ITEMS_POS = new int[][] { 
        new int[]{615, -130}, new int[]{888, -130}, new int[]{409, -24}, new int[]{839, -59}, new int[]{839, -59} 
    };

    /// <summary>
    /// Positions used when the list has exactly two rows, with the same row order as the table
    /// above.
    /// </summary>
    private readonly int[][] TWO_ITEMS_POS = new int[][] { 
        new int[]{498, -130}, new int[]{787, -130}, new int[]{279, -38}, new int[]{839, -59}, new int[]{839, -59} 
    };

    /// <summary>
    /// Positions used for zero or one row. The y values in this table are also used by the two-row
    /// and three-row layouts when the slider is inactive.
    /// </summary>
    private readonly int[][] ONE_ITEMS_POS = new int[][] { 
        new int[]{372, -130}, new int[]{666, -130}, new int[]{153, -38}, new int[]{839, -97}, new int[]{839, -97} 
    };

    /// <summary>
    /// Title label widths for each layout. With more than three rows, 24 is taken off the width,
    /// and the same 24 is added to the title x.
    /// </summary>
    private int THREE_MORE_TITLE_WIDTH = 321;
    private int TWO_ITEMS_TITLE_WIDTH = 450;
    private int ONE_ITEMS_TITLE_WIDTH = 558;

    /// <summary>
    /// Entries are background width, foreground width, add button x, and sub button x for the count
    /// slider in each layout.
    /// </summary>
    private readonly int[] ONE_ITEM_SLIDER = new int[] {274, 249, 194, -194};
    private readonly int[] TWO_ITEM_SLIDER = new int[] {274, 249, 194, -194};
    private readonly int[] THREE_ITEM_SLIDER = new int[] {254, 229, 180, -180};

    public object obj {
        get;
        set;
    }

    /// <summary>
    /// base.Awake runs first, then datas starts empty so that initData can append to it.
    /// </summary>
    public new void Awake() {
        base.Awake();
        this.datas = new List<GKClientVO>();
        this.currentItemID = -1;
    }

    /// <summary>
    /// Row indexes into the *_POS tables; cast to int when reading from them.
    /// </summary>
    private enum POSITION_INDEX {
        SLIDER = 0,
        INPUT,
        TITLE,
        USE,
        GET_USE
    }

    public GetAndUseItemData itemData {
        get;
        set;
    }

    /// <summary>
    /// Stores the payload, resets otherType, then adds only the ids that ItemProxy allows. Rows are
    /// appended to datas, so the list shows the filtered ids in request order.
    /// </summary>
    public virtual void initData(GetAndUseItemData itemData) {
        this.itemData = itemData;
        this.obj = itemData.obj;
        initUI ();

        // Reset before the scan, so setOtherType records the first matching id from this payload.
        this.otherType = 0;
        foreach (int id in itemData.ids) {
            if (ItemProxy.Instance.isShowGetOrUseItem(id)) {
                datas.Add(ItemProxy.Instance.getGdsItemVO(id));
                setOtherType(id);
            }
        }

        // When no id passes the filter, no row is selected and currentItemID keeps its old value.
        if (datas.Count > 0) {
            GKClient.ItemVO item = (GKClient.ItemVO)datas[0];
            setItemID(item.id);
            isDrag = datas.Count > 3;
        }
        // The list is reloaded before updateUI, because selected() highlights rows through
        // listView.VisibleItems.
        listView.ReloadData();
        updateUI();
    }

    /// <summary>
    /// Highlights the current row, resolves the item from the inventory or, if it is absent there,
    /// from static data, and then refreshes the title, price, buttons, checkboxes and layout. It
    /// returns early, with nothing refreshed, if neither source knows the id.
    /// </summary>
    public virtual void updateUI() {
        selected();
        GKClient.ItemVO itemVO = ItemProxy.Instance.getPlayerItemVO(this.currentItemID);
        if (itemVO == null) {
            itemVO = ItemProxy.Instance.getGdsItemVO(currentItemID);
            if (itemVO == null) {
                return;
            }
        }

        // Same widths that setPosition applies again later; with 4 rows the width is 321 - 24 =
        // 297.
        if (datas.Count <= 1) {
            this.titleText.width = ONE_ITEMS_TITLE_WIDTH;
        } else if (datas.Count == 2) {
            this.titleText.width = TWO_ITEMS_TITLE_WIDTH;
        } else {
            this.titleText.width = THREE_MORE_TITLE_WIDTH;
            if (datas.Count > 3) {
                this.titleText.width -= 24;
            }
        }

        // A title in the payload overrides the item description.
        if (string.IsNullOrEmpty (itemData.title)) {
            this.titleText.text = ItemProxy.Instance.getItemDesc(currentItemID);
        } else {
            this.titleText.text = itemData.title;
        }
        
        this.storePrice = StoreProxy.Instance.getStorePrice(this.currentItemID);
        // Every refresh, including a row click, resets the amount to 1 before setGetAndUse writes
        // it into the count controls.
        this.currCount = 1;
        setGetAndUse(itemVO);
        ItemProxy.Instance.setPriceTextColor(this.goldNumber, this.currCount * this.storePrice);

        //initLabel
        if (thisInitUI == false) {
            thisInitUI = true;
            this.useText.text = I18n.T("common.use");
            this.getUseText.text = I18n.T("common.buyanduse");
        }

        if (checkboxObject != null)
        {
            // Checkboxes appear only for a RallyAttackLockedItem payload. They are hidden when the
            // rally targets an alliance building and the current item is
            // ID_RALLY_ALLIANCE_DOMINION.
            if (obj is RallyAttackLockedItem)
            {
                RallyAttackLockedItem item = obj as RallyAttackLockedItem;
                if (item.rallyVO.d_objtype == (int)MapTypeConstants.ALLIANCE_BUILDING && currentItemID == ItemProxy.ID_RALLY_ALLIANCE_DOMINION)
                {
                    checkboxObject.SetActive(false);
                }
                else
                {
                    RallyAttackLockedItem rallyAttackLockedItem = (RallyAttackLockedItem)obj;
                    checkboxObject.SetActive(true);

                    checkbox1.value = true;
                    checkbox1Text.text = I18n.T(rallyAttackLockedItem.checkbox1Label);
                    checkbox2.value = false;
                    checkbox2Text.text = I18n.T(rallyAttackLockedItem.checkbox2Label);

                    // The toggles are handed back to the payload object so that code holding it
                    // can read the player's choice later.
                    rallyAttackLockedItem.checkbox1 = checkbox1;
                    rallyAttackLockedItem.checkbox2 = checkbox2;
                }
            }
            else
            {
                checkboxObject.SetActive(false);
            }
        }

        // Runs last because setPosition reads whether the slider is active, which setGetAndUse
        // decides.
        setPosition ();
    }

    /// <summary>
    /// The base class supplies the row, which is cast to GetAndUseItem and filled from datas at the
    /// same index.
    /// </summary>
    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index) {
        GetAndUseItem item = (GetAndUseItem)base.ItemForRowAtIndexPath (listView, index);
        item.initData(this.datas[index], isDrag);

        // Gives the row a tutorial target ID of "SpeedupItem_" plus the row's item ID.
        if (item.GetComponent<TutorialHighlightTargetMarker> () != null) {
            item.GetComponent<TutorialHighlightTargetMarker> ().ID = "SpeedupItem_" + item.ID;
        }

        return item;
    }

    /// <summary>
    /// Converts the slider fraction to an amount and rounds it. For example, a value of 0.004 with
    /// totalCount 100 gives 0, which is raised to 1, and the slider snaps back to 0.01.
    /// </summary>
    public virtual void onSliderChange() {
        this.currCount = Convert.ToInt32(this.countSlider.value * this.totalCount);

        if (this.currCount < 1) {
            this.currCount = 1;
            this.countSlider.value = (float)currCount / (float)totalCount;
        }

        this.countInput.value = ExtraMethods.FormatWithComma(this.currCount);
        ItemProxy.Instance.setPriceTextColor(this.goldNumber, this.currCount * this.storePrice);
    }

    /// <summary>
    /// Parses the typed amount and clamps it. For example, "1,250" with totalCount 100 becomes
    /// 1250, is cut to 100, the field is rewritten as "100", and the slider moves to 1.0. Empty
    /// input leaves everything unchanged.
    /// </summary>
    public virtual void onInputReturn() {
        if (this.countInput.value == null || this.countInput.value.Length == 0) {
            return;
        }
        // Comma separators are ignored; Convert.ToInt32 throws on any other text it cannot parse.
        this.currCount = Convert.ToInt32(this.countInput.value.Replace(",", ""));

        if (this.currCount > this.totalCount) {
            this.currCount = this.totalCount;
            this.countInput.value = ExtraMethods.FormatWithComma(this.currCount);
        } else if (this.currCount < 1) {
            this.currCount = 1;
            this.countInput.value = ExtraMethods.FormatWithComma(this.currCount);
        }

        this.countSlider.value = (float)currCount / (float)totalCount;
        ItemProxy.Instance.setPriceTextColor(this.goldNumber, this.currCount * this.storePrice);
    }

    /// <summary>
    /// The request is sent, and then the window may close at once. The callbacks that re-enable the
    /// button can fire after that.
    /// </summary>
    public virtual void onClickUse() {
        useCallback();
        setWindowHide();
    }

    public virtual void onClickGetUse() {
        getanduseCallback();
        setWindowHide();
    }

    public virtual void OnClickGet() {
        getanduseCallback();
        setWindowHide();
    }

    /// <summary>
    /// Only an otherType of 4401 does anything. A confirm alert is shown, and on confirm obj is
    /// read as long[]: element 0 is the equipment uid and element 1 is the hole index passed to
    /// OnGemUnInlay.
    /// </summary>
    public virtual void onClickOther() {
        if (otherType == 4401) {//销毁宝石
            GKAlert.Show(I18n.T("alert.warning.destroy.gem"), 
                         I18n.T("common.notice"), 
                         GKClient.ALERT_LEVEL.NOTICE, GKClient.AlertVO.CONFIRM_BIT | GKClient.AlertVO.CANCEL_BIT,
                         I18n.T("common.confirm"), () => {
                long[] arr = (long[]) obj;
                long equip_uid = arr[0];
                int holeIndex = (int) arr[1];
                NetProxy.Instance.OnGemUnInlay(equip_uid, holeIndex, 0, 0, null);
                setWindowHide();
            }, null, I18n.T("common.cancel"), 
                         NGUIText.Alignment.Center);
        }
    }

    /// <summary>
    /// Disables the use button while the request is pending. Both the success and error callbacks
    /// run the payload's handler first and then re-enable the button. The this != null test uses
    /// Unity's destroyed-object equality, so a window destroyed meanwhile is not touched.
    /// </summary>
    private void useCallback() {
        Utils.disabledButton(use);
        ItemProxy.Instance.useItem(currentItemID, currCount, obj, itemData.showWarning,
            () => {
                if (itemData.callback != null) {
                    itemData.callback();
                }
                if (this != null && use.gameObject != null) {
                    Utils.enabledButton(use);
                }
            },
            () => {
                if (itemData.error != null) {
                    itemData.error();
                }
                if (this != null && use.gameObject != null) {
                    Utils.enabledButton(use);
                }
            }
        );
    }

    /// <summary>
    /// Same flow as useCallback, but it sends getAndUseItem and locks the buy-and-use button
    /// instead.
    /// </summary>
    private void getanduseCallback() {
        Utils.disabledButton(getUse);
        ItemProxy.Instance.getAndUseItem(currentItemID, currCount, obj, itemData.showWarning,
            () => {
                if (itemData.callback != null) {
                    itemData.callback();
                }
                if (this != null && getUse != null) {
                    Utils.enabledButton(getUse);
                }
            },
            () => {
                if (itemData.error != null) {
                    itemData.error();
                }
                if (this != null && getUse != null) {
                    Utils.enabledButton(getUse);
                }
            }
        );
    }

    /// <summary>
    /// The window stays open when the payload has its own hide handler, or when the current item's
    /// type is in the list below. Otherwise the shared QuickWindow is hidden.
    /// </summary>
    private void setWindowHide() {
        if (itemData.customHideWindowHandler != null) {
            return;
        }

        int type = ItemProxy.Instance.getItemGDSType(currentItemID);
        if (type == 201
            || type == 203
            || type == 407
            || type == 408
            || type == 4112
            || type == 4114
            || type == 4116
            || type == 413
            || type == 206) {
            return;
        }
        QuickWindow.instance.Hide();
    }

    /// <summary>
    /// Only the first id of type 4401 sets otherType; once it is set, later ids return at once.
    /// </summary>
    private void setOtherType(int id) {
        if (otherType > 0) {
            return;
        }
        int type = ItemProxy.Instance.getItemGDSType(id);
        if (type == 4401) {
            otherType = type;
        }
    }

    /// <summary>
    /// Row click handler: the id arrives as text, and Convert.ToInt32 throws if it is not numeric.
    /// </summary>
    public void clickItem(string id) {
        int itemID = Convert.ToInt32(id);
        setItemID(itemID);
        updateUI();
    }

    /// <summary>
    /// Lowers the amount by one, with a floor of 1, and then syncs the input, the slider and the
    /// price.
    /// </summary>
    public void onClickSub() {
        this.currCount--;
        if (this.currCount < 1) {
            this.currCount = 1;
        }

        this.countInput.value = ExtraMethods.FormatWithComma(this.currCount);
        this.countSlider.value = (float)currCount / (float)totalCount;
        ItemProxy.Instance.setPriceTextColor(this.goldNumber, this.currCount * this.storePrice);
    }

    /// <summary>
    /// Raises the amount by one, capped at totalCount, and then syncs the controls like onClickSub.
    /// </summary>
    public void onClickAdd() {
        this.currCount++;
        if (this.currCount > this.totalCount) {
            this.currCount = this.totalCount;
        }
        this.countInput.value = ExtraMethods.FormatWithComma(this.currCount);
        this.countSlider.value = (float)currCount / (float)totalCount;
        ItemProxy.Instance.setPriceTextColor(this.goldNumber, this.currCount * this.storePrice);
    }

    /// <summary>
    /// Searches only the rows currently on screen. It returns false, and changes nothing, when the
    /// row for itemID is scrolled out of view.
    /// </summary>
    public bool setSelcet(int itemID, bool isSelcet) {
        bool found = false;

        List<IListItem> items = listView.VisibleItems;
        foreach (IListItem i in items) {
            GetAndUseItem item = (GetAndUseItem)i;
            if (item.ID == itemID) {
                item.setSelect(isSelcet);
                found = true;
                break;
            }
        }
        return found;
    }

    /// <summary>
    /// Picks one of three layouts by row count: 0–1, 2, or 3 and more. It moves the slider, input,
    /// title and the two action buttons to the table positions. In the two-row and larger layouts,
    /// an inactive slider makes the buttons take the one-row y values.
    /// </summary>
    protected virtual void setPosition() {
        int itemCount = datas.Count;
        Vector3 v3 = Vector3.zero;
        if (itemCount <= 1) {
            if (this.countSlider != null) {
                v3 = this.countSlider.transform.localPosition;
                v3.x = ONE_ITEMS_POS[(int)POSITION_INDEX.SLIDER][0];
                v3.y = ONE_ITEMS_POS[(int)POSITION_INDEX.SLIDER][1];
                this.countSlider.transform.localPosition = v3;

                this.countSlider.backgroundWidget.width = ONE_ITEM_SLIDER[0];
                this.countSlider.foregroundWidget.width = ONE_ITEM_SLIDER[1];
                Transform add_btn = this.countSlider.transform.Find("add_btn");
                Vector3 buttonPos = add_btn.localPosition;
                buttonPos.x = ONE_ITEM_SLIDER[2];
                add_btn.localPosition = buttonPos;

                Transform sub_btn = this.countSlider.transform.Find("sub_btn");
                buttonPos = sub_btn.localPosition;
                buttonPos.x = ONE_ITEM_SLIDER[3];
                sub_btn.localPosition = buttonPos;
            }
            if (this.countInput != null) {
                v3 = this.countInput.transform.localPosition;
                v3.x = ONE_ITEMS_POS[(int)POSITION_INDEX.INPUT][0];
                v3.y = ONE_ITEMS_POS[(int)POSITION_INDEX.INPUT][1];
                this.countInput.transform.localPosition = v3;
            }
            v3 = this.titleText.transform.localPosition;
            v3.x = ONE_ITEMS_POS[(int)POSITION_INDEX.TITLE][0];
            v3.y = ONE_ITEMS_POS[(int)POSITION_INDEX.TITLE][1];
            // For the Arabic build the title is moved right by half its width, using integer
            // division; in the one-row layout x becomes 153 + 558 / 2 = 432.
            if (AppVersion.IS_ARABIC_VERSION) {
                this.titleText.transform.localPosition = new Vector3((v3.x + ONE_ITEMS_TITLE_WIDTH / 2), v3.y, v3.z);
            }
            else {
                this.titleText.transform.localPosition = v3;
            }
            this.titleText.width = ONE_ITEMS_TITLE_WIDTH;

            v3 = this.use.transform.localPosition;
            v3.x = ONE_ITEMS_POS[(int)POSITION_INDEX.USE][0];
            v3.y = ONE_ITEMS_POS[(int)POSITION_INDEX.USE][1];
            this.use.transform.localPosition = v3;

            v3 = this.getUse.transform.localPosition;
            v3.x = ONE_ITEMS_POS[(int)POSITION_INDEX.GET_USE][0];
            v3.y = ONE_ITEMS_POS[(int)POSITION_INDEX.GET_USE][1];
            this.getUse.transform.localPosition = v3;
        }else if (itemCount == 2) {
            if (this.countSlider != null) {
                v3 = this.countSlider.transform.localPosition;
                v3.x = TWO_ITEMS_POS[(int)POSITION_INDEX.SLIDER][0];
                v3.y = TWO_ITEMS_POS[(int)POSITION_INDEX.SLIDER][1];
                this.countSlider.transform.localPosition = v3;

                this.countSlider.backgroundWidget.width = TWO_ITEM_SLIDER[0];
                this.countSlider.foregroundWidget.width = TWO_ITEM_SLIDER[1];
                Transform add_btn = this.countSlider.transform.Find("add_btn");
                Vector3 buttonPos = add_btn.localPosition;
                buttonPos.x = TWO_ITEM_SLIDER[2];
                add_btn.localPosition = buttonPos;

                Transform sub_btn = this.countSlider.transform.Find("sub_btn");
                buttonPos = sub_btn.localPosition;
                buttonPos.x = TWO_ITEM_SLIDER[3];
                sub_btn.localPosition = buttonPos;
            }
            if (this.countInput != null) {
                v3 = this.countInput.transform.localPosition;
                v3.x = TWO_ITEMS_POS[(int)POSITION_INDEX.INPUT][0];
                v3.y = TWO_ITEMS_POS[(int)POSITION_INDEX.INPUT][1];
                this.countInput.transform.localPosition = v3;
            }
            v3 = this.titleText.transform.localPosition;
            v3.x = TWO_ITEMS_POS[(int)POSITION_INDEX.TITLE][0];
            v3.y = TWO_ITEMS_POS[(int)POSITION_INDEX.TITLE][1];
            if (AppVersion.IS_ARABIC_VERSION) {
                this.titleText.transform.localPosition = new Vector3((v3.x + TWO_ITEMS_TITLE_WIDTH / 2), v3.y, v3.z);
            }
            else {
                this.titleText.transform.localPosition = v3;
            }
            this.titleText.width = TWO_ITEMS_TITLE_WIDTH;

            v3 = this.use.transform.localPosition;
            v3.x = TWO_ITEMS_POS[(int)POSITION_INDEX.USE][0];
            if (this.countSlider != null && this.countSlider.gameObject.activeSelf) {
                v3.y = TWO_ITEMS_POS[(int)POSITION_INDEX.USE][1];
            } else {
                v3.y = ONE_ITEMS_POS[(int)POSITION_INDEX.USE][1];
            }
            this.use.transform.localPosition = v3;

            v3 = this.getUse.transform.localPosition;
            v3.x = TWO_ITEMS_POS[(int)POSITION_INDEX.GET_USE][0];
            if (this.countSlider != null && this.countSlider.gameObject.activeSelf) {
                v3.y = TWO_ITEMS_POS[(int)POSITION_INDEX.GET_USE][1];
            } else {
                v3.y = ONE_ITEMS_POS[(int)POSITION_INDEX.GET_USE][1];
            }
            this.getUse.transform.localPosition = v3;
        }else {//>=3
            if (this.countSlider != null) {
                v3 = this.countSlider.transform.localPosition;
                v3.x = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.SLIDER][0];
                v3.y = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.SLIDER][1];
                this.countSlider.transform.localPosition = v3;

                this.countSlider.backgroundWidget.width = THREE_ITEM_SLIDER[0];
                this.countSlider.foregroundWidget.width = THREE_ITEM_SLIDER[1];
                Transform add_btn = this.countSlider.transform.Find("add_btn");
                Vector3 buttonPos = add_btn.localPosition;
                buttonPos.x = THREE_ITEM_SLIDER[2];
                add_btn.localPosition = buttonPos;

                Transform sub_btn = this.countSlider.transform.Find("sub_btn");
                buttonPos = sub_btn.localPosition;
                buttonPos.x = THREE_ITEM_SLIDER[3];
                sub_btn.localPosition = buttonPos;
            }
            if (this.countInput != null) {
                v3 = this.countInput.transform.localPosition;
                v3.x = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.INPUT][0];
                v3.y = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.INPUT][1];
                this.countInput.transform.localPosition = v3;
            }
            v3 = this.titleText.transform.localPosition;
            v3.x = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.TITLE][0];
            // With more than three rows the title moves right by 24 and is narrowed by 24, so its
            // right edge stays in place.
            if (itemCount > 3) {
                v3.x += 24;
            }
            if (this.countSlider != null && this.countSlider.gameObject.activeSelf) {
                v3.y = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.TITLE][1];
            } else {
                v3.y = ONE_ITEMS_POS[(int)POSITION_INDEX.TITLE][1];
            }
            if (AppVersion.IS_ARABIC_VERSION) {
                this.titleText.transform.localPosition = new Vector3((v3.x + THREE_MORE_TITLE_WIDTH / 2), v3.y, v3.z);
            }
            else {
                this.titleText.transform.localPosition = v3;
            }
            this.titleText.width = THREE_MORE_TITLE_WIDTH;
            if (itemCount > 3) {
                this.titleText.width -= 24;
            }

            v3 = this.use.transform.localPosition;
            v3.x = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.USE][0];
            if (this.countSlider != null && this.countSlider.gameObject.activeSelf) {
                v3.y = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.USE][1];
            } else {
                v3.y = ONE_ITEMS_POS[(int)POSITION_INDEX.USE][1];
            }
            this.use.transform.localPosition = v3;

            v3 = this.getUse.transform.localPosition;
            v3.x = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.GET_USE][0];
            if (this.countSlider != null && this.countSlider.gameObject.activeSelf) {
                v3.y = THREE_MORE_ITEMS_POS[(int)POSITION_INDEX.GET_USE][1];
            } else {
                v3.y = ONE_ITEMS_POS[(int)POSITION_INDEX.GET_USE][1];
            }
            this.getUse.transform.localPosition = v3;
        }

        //Misc
        if (other != null) {
            if (otherType > 0) {
                if (otherType == 4401) {
                    otherText.text = I18n.T("common.destory");
                    other.normalSprite = "common_red_btn";
                }

                other.gameObject.SetActive(true);
                Vector3 p = this.use.transform.localPosition;
                p.y = -144;
                this.use.transform.localPosition = p;

                p = this.getUse.transform.localPosition;
                p.y = -144;
                this.getUse.transform.localPosition = p;
            } else {
                other.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Keeps the old id for selected(), switches to the new one, and tells the payload's selectItem
    /// callback, if any. It does not refresh the view; callers follow with updateUI.
    /// </summary>
    protected void setItemID(int id) {
        this.preItemID = currentItemID;
        currentItemID = id;
        if (itemData.selectItem != null) 
           itemData.selectItem(id);
        
    }

    /// <summary>
    /// A single row is never highlighted. Otherwise the previous row is cleared and the current one
    /// is highlighted, as long as each row is visible.
    /// </summary>
    protected virtual void selected() {
        if (datas.Count == 1) {
            return;
        }

        if (preItemID >= 0) {
            setSelcet(preItemID, false);
        }
        setSelcet(currentItemID, true);
    }

    /// <summary>
    /// An owned item (count &gt; 0) takes the use path; otherwise the window offers buy-and-use.
    /// </summary>
    protected void setGetAndUse(GKClient.ItemVO itemVO) {
        if (itemVO.count > 0) {
            setGetAndUsehaveItem(itemVO);
        } else {
            setGetAndUseNoItem(itemVO);
        }
    }

    /// <summary>
    /// Hides the price and the buy button, and shows the use button. If count controls are shown,
    /// totalCount is the owned count.
    /// </summary>
    protected virtual void setGetAndUsehaveItem(GKClient.ItemVO itemVO) {
        gold.SetActive(false);
        this.getUse.gameObject.SetActive(false);
        this.use.gameObject.SetActive(true);

        GKClient.ItemVO playerItemVO = ItemProxy.Instance.getPlayerItemVO(this.currentItemID);
        if (playerItemVO != null) {//use
            if (isShowCountSlider(playerItemVO)) {
                this.totalCount = playerItemVO.count;
                if (this.countSlider != null) {
                    this.countSlider.gameObject.SetActive(true);
                    this.countSlider.value = (float)currCount / (float)totalCount;
                }
                if (this.countInput != null) {
                    this.countInput.gameObject.SetActive(true);
                    this.countInput.value = ExtraMethods.FormatWithComma(this.currCount);
                }
            } else {
                if (this.countSlider != null) {
                    this.countSlider.gameObject.SetActive(false);
                }
                if (this.countInput != null) {
                    this.countInput.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Shows the price and the buy-and-use button, and hides use. If count controls are shown,
    /// buying is capped at 100 and starts at 1.
    /// </summary>
    protected virtual void setGetAndUseNoItem(GKClient.ItemVO itemVO) {
        if (itemVO.count <= 0) {//getAnduse
            gold.SetActive(true);
            this.getUse.gameObject.SetActive(true);
            this.use.gameObject.SetActive(false);
            if (isShowCountSlider(itemVO)) {
                this.currCount = 1;
                this.totalCount = 100;
                if (this.countSlider != null) {
                    this.countSlider.gameObject.SetActive(true);
                    this.countSlider.value = (float)currCount / (float)totalCount;
                }
                if (this.countInput != null) {
                    this.countInput.gameObject.SetActive(true);
                    this.countInput.value = ExtraMethods.FormatWithComma(this.currCount);
                }
            } else {
                if (this.countSlider != null) {
                    this.countSlider.gameObject.SetActive(false);
                }
                if (this.countInput != null) {
                    this.countInput.gameObject.SetActive(false);
                }
            }
        }
    }

    protected bool isShowCountSlider(GKClient.ItemVO itemVO) {
        return false;
    }

    /// <summary>
    /// Linear search of the listed rows by item id; it returns null when the id is not listed.
    /// </summary>
    public GKClient.ItemVO getItem(int id) {
        foreach(GKClientVO vo in datas) {
            GKClient.ItemVO item = (GKClient.ItemVO)vo;
            if (item.id == id) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Selects the first row again after the list changes. The caller must still call updateUI to
    /// redraw.
    /// </summary>
    public void resetSelection() {
        if (datas.Count > 0) {
            GKClient.ItemVO item = (GKClient.ItemVO)datas[0];
            setItemID(item.id);
            isDrag = datas.Count > 3;
        }
    }

    /// <summary>
    /// Reacts to an inventory change for one id and ignores ids that the payload never asked for.
    /// If the id is no longer allowed, its row is removed, and the window closes when no rows
    /// remain. A new allowed id is appended as a row. An existing row is redrawn, and if it is the
    /// selected one, its buttons are rebuilt.
    /// </summary>
    public void ChangePlayerItem(int id, int count) {
        bool hasID = false;
        foreach (int i in itemData.ids) {
            if (i == id) {
                hasID = true;
                break;
            }
        }
        if (!hasID) {
            return;
        }

        if (!ItemProxy.Instance.isShowGetOrUseItem(id)) {
            foreach(GKClientVO vo in datas) {
                GKClient.ItemVO item = (GKClient.ItemVO)vo;
                if (item.id == id) {
                    // The loop breaks right after Remove, so the enumerator never advances over
                    // the changed list.
                    datas.Remove(vo);
                    if (datas.Count > 0) {
                        listView.ReloadData();
                        listView.ResetPosition();
                        resetSelection();
                        updateUI();
                    } else {
                        QuickWindow.instance.Hide();
                    }
                    break;
                }
            }
        } else {
            //看有没有item这一行
            GKClient.ItemVO item = getItem(id);
            if (item == null) {
                //新增一行
                if (ItemProxy.Instance.isShowGetOrUseItem(id)) {
                    datas.Add(ItemProxy.Instance.getGdsItemVO(id));
                    listView.ReloadData();
                    listView.ResetPosition();
                    resetSelection();
                    updateUI();
                }
            } else {
                // Only a visible row is refreshed. This path calls setGetAndUse but not updateUI,
                // so the title, price label and layout keep their previous values.
                List<IListItem> items = listView.VisibleItems;
                foreach (IListItem i in items) {
                    GetAndUseItem _item = (GetAndUseItem)i;
                    if (_item.ID == id) {
                        _item.initData(item, isDrag);
                        if (currentItemID == id) {
                            GKClient.ItemVO itemVO = ItemProxy.Instance.getPlayerItemVO(this.currentItemID);
                            if (itemVO == null) {
                                itemVO = ItemProxy.Instance.getGdsItemVO(currentItemID);
                                if (itemVO == null) {
                                    break;
                                }
                            }
                            selected();
                            setGetAndUse(itemVO);
                        }
                        break;
                    }
                }
            }
        }
    }
}
