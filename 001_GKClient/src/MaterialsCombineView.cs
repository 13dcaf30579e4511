/*
 * Drives a screen for combining materials or gems, where type 1 selects material mode and any
 * other type selects gem mode. The screen shows six grid cells, one per quality or gem level,
 * along with four input slots and the item that the combination produces. The selected cell is at
 * curIndex, and curItemVO looks up the entry whose quality or level equals curIndex + 1. In
 * material mode, combining is handed to CombineHandler. In gem mode, the active sub buttons set
 * how many slots are filled, and that count drives the success rate and the network request. After
 * a result arrives, the effect methods disable the buttons, and timed Invoke calls to ResetState
 * and RestoreState clear the slots and re-enable the buttons; InitUI must run first because it
 * sets itemList and type.
 */
using System;
using System.Linq;
using SELSAVIO;
using UnityEngine;
using System.Text;
using System.Collections.Generic;

[SELSAVIO.MVC.Register(typeof(MaterialsCombineViewMediator))]
[ContentID("equip_materials_combine_content")]
[RequireComponent(typeof(__RegisterMediator))]
public class MaterialsCombineView : GKContent {
    
    public UIButton combineButton;
    public UIButton combineAllButton;
    public UILabel lblCombineAll;
    public UILabel notEnough;
    public UILabel lblCombine;

    public UILabel lblTargetName;
    public UITexture targetIco;
    public UITexture targetQuality;
    public GameObject targetEffect;
    public GameObject pointEffect;
    public GameObject successEffect;

    /// <summary>
    /// Slot arrays: the loops below index them 0 to 3, and gridcells is indexed in step with
    /// itemList.
    /// </summary>
    public UITexture[] cellIco;
    public UITexture[] cellBg;
    public ParticleSystem[] cellEffect;
    public MaterialsCombineGridCell[] gridcells;

    public GameObject objGem;
    public GameObject objAdd;
    public GameObject objSub;
    public GameObject objDiffs;
    public Transform tranDiffTempItem;
    public UISprite spDiffBg;
    public UIGrid gridDiff;
    public UILabel lblFreeCombine;
    public UILabel lblFreeRate;
    public UILabel lblFreeRateValue;
    public UILabel lblSaftyCombine;
    public UILabel lblSaftyRate;
    public UILabel lblSaftyRateValue;

    /// <summary>
    /// Receives the material item id and whether to combine the whole stack (true) or a single
    /// batch (false).
    /// </summary>
    public Action<int,bool> CombineHandler;
    /// <summary>
    /// Receives true after a successful step effect and false after a failed gem fusion.
    /// </summary>
    public Action<bool> RefreshHandler;
    public UIHelpContent helpContent;
    public UIButton lblHelp;
    public UILabel lblMore;

    /// <summary>
    /// A value of 1 means material mode; any other value means gem mode (see isMaterial).
    /// </summary>
    private int type;
    private List<GKClientVO> itemList;

    /// <summary>
    /// Each slot has one add button and one sub button at the same index as cellIco; a slot counts
    /// as filled exactly when its sub button is active.
    /// </summary>
    private UIButton[] btnAdds;
    private UIButton[] btnSubs;
    private UIButton btnFreeCombine;
    private UIButton btnSaftyCombine;

    /// <summary>
    /// Number of gem slots to fill on a layout refresh: clickGridCell resets it to 4,
    /// RefreshMaterials caps it at the gem count, and OnClickAdd/OnClickSub keep it in step with
    /// the filled slots.
    /// </summary>
    private int currCellCount;


    
    private bool isHelpInit = false;
    /// <summary>
    /// Set by PlayCombineSucessStepEffect; [0] is the amount taken from the current cell and [1]
    /// the amount added to the next cell.
    /// </summary>
    private int[] diff_count;
    /// <summary>
    /// Index of the selected grid cell; the selected quality or level is curIndex + 1.
    /// </summary>
    private int curIndex;
    
    private void Awake() {
        lblCombine.text = SELSAVIO.I18N.I18n.T("common.equipment.combine");
        lblCombineAll.text = SELSAVIO.I18N.I18n.T("common.equipment.combine.all");
        lblMore.text = SELSAVIO.I18N.I18n.T("common.more");

        // Buttons are cached in child order, so that order must match the order of the cellIco
        // slots, because all of these arrays share the same index.
        btnAdds = objAdd.GetComponentsInChildren<UIButton>();
        btnSubs = objSub.GetComponentsInChildren<UIButton>();
        // The combine buttons are taken from the parents of their labels, so each label has to sit
        // directly under its button object.
        btnFreeCombine = lblFreeCombine.transform.parent.GetComponent<UIButton>();
        btnSaftyCombine = lblSaftyCombine.transform.parent.GetComponent<UIButton>();
    }

    public void InitHelpContent() {
        // On the first call the prefab reference is replaced by a live instance parented to this
        // view; later calls only reset the title, text and close callback.
        if (!isHelpInit) {
            helpContent = GameObject.Instantiate(helpContent) as UIHelpContent;
            helpContent.transform.parent = transform;
            helpContent.transform.Reset();
            helpContent.transform.localPosition = new Vector3(300, -190, 0);
            helpContent.Hide();

            isHelpInit = true;
        }

        helpContent.SetAttr(SELSAVIO.I18N.I18n.T(isMaterial?"dialogs.materialcombine.title":"common.fuse"), SELSAVIO.I18N.I18n.T(isMaterial ? "storage.combine.help.helpcontent" : "storage.gemcombine.help.content"), 
        ()=>{
            lblHelp.gameObject.SetActive(true);
            helpContent.Hide();
        },false);
    }

    /// <summary>
    /// index counts cells from 1, so clickGridCell receives index - 1; that call then selects the
    /// cell and draws its slots.
    /// </summary>
    public void InitUI(List<GKClientVO> itemList,int type,int index = 0) {
        this.itemList = itemList;
        this.type = type;
        if (isMaterial) {
            combineButton.gameObject.SetActive(true);
            combineAllButton.gameObject.SetActive(true);

            objGem.SetActive(false);
        } else {
            combineButton.gameObject.SetActive(false);
            combineAllButton.gameObject.SetActive(false);
            
            objGem.SetActive(true);
            lblFreeCombine.text = SELSAVIO.I18N.I18n.T("gem.combine.free");
            lblFreeRate.text = SELSAVIO.I18N.I18n.T("gem.combine.success.rate");
            lblSaftyCombine.text = SELSAVIO.I18N.I18n.T("gem.combine.safe");
            lblSaftyRate.text = SELSAVIO.I18N.I18n.T("gem.combine.success.rate");

            // Gem mode starts with all four slots wanted; RefreshMaterials lowers this when the
            // player owns fewer gems.
            currCellCount = 4;// default 4 
        }

        InitHelpContent();

        RefreshGridCells();
        clickGridCell(index - 1);
    }

    /// <summary>
    /// Passes true so that the handler combines every possible batch of the selected material.
    /// </summary>
    public void OnCombineAll(){
        if (CombineHandler != null && curItemVO != null){
            CombineHandler(((GKClient.ItemVO)curItemVO).id, true);
        }
    }


    public void OnCombine() {
        if (isMaterial) {
            if (CombineHandler != null && curItemVO != null) {
                CombineHandler(((GKClient.ItemVO)curItemVO).id, false);
            }
        }
        else {
            // Gems are combined directly over the network, sending the gem ID and the number of
            // slots currently filled, for example 3 when three sub buttons are active.
            if (curItemVO != null) {
                var vo = (GKClient.EquipGemVO)curItemVO;
                int ID = vo.ID;
                int C_COUNT = getFillCellCount();
                NetProxy.Instance.OnGemCombine(ID, C_COUNT, 0, 0, new NetIndicatorVO() { trigger = gameObject, POS = INDICATOR_POS.DIALOG, mutexArray = new[] { btnFreeCombine.gameObject } });

            }
        }

    }


    /// <summary>
    /// Redraws both the grid and the slots for the same selected cell after the inventory changes.
    /// </summary>
    public void UpdateData(List<GKClientVO> itemList) {
        this.itemList = itemList;
        RefreshGridCells();
        RefreshMaterials();
    }


    private void RefreshMaterials(){
        var item = curItemVO;
        // A material combination always uses four identical items; with fewer than four, only the
        // owned count is shown and the combine buttons are replaced by the not-enough notice and
        // the "more" link.
        if (isMaterial) {
            
            var mitem = (GKClient.ItemVO)item;
            int originalCount = 4;
            int curCount = 0;
            // For example, a count of 2 fills slots 0 and 1, and the second loop clears slots 2
            // and 3.
            if (mitem.count < originalCount) {
                curCount = mitem.count;
                combineButton.gameObject.SetActive(false);
                combineAllButton.gameObject.SetActive(false);
                notEnough.transform.parent.gameObject.SetActive(true);
                notEnough.text = SELSAVIO.I18N.I18n.T("equipment.material_not_enough");
                SwitchAnimation(false);
                lblMore.transform.parent.gameObject.SetActive(true);
            }
            else {
                combineButton.gameObject.SetActive(true);
                combineAllButton.gameObject.SetActive(true);

                notEnough.transform.parent.gameObject.SetActive(false);
                curCount = originalCount;
                SwitchAnimation(true);
            }
            int nextID = mitem.ComposeID;
            var iconID = ItemProxy.Instance.getItemIconName(nextID);
            
            if (!string.IsNullOrEmpty(iconID)) {
                ItemProxy.Instance.loadItemIconTexture2D(
                ItemProxy.Instance.getItemIconPath(iconID),
                (receive) => {
                    if (targetIco != null) {
                        targetIco.mainTexture = receive;
                    }
                });
            }

            targetQuality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(mitem.ComposeID);
            targetQuality.color = Utils.getQualityColor(mitem.GetComposeItemQuality);
            lblTargetName.text = mitem.MaterialTypeName;
            // Material mode places the target name below the icon at y = -110, while gem mode
            // places it at y = 100.
            var newPosition = lblTargetName.transform.localPosition;
            newPosition.y = -110;
            lblTargetName.transform.localPosition = newPosition;
            targetIco.transform.parent.Find("level").GetComponent<UILabel>().text = string.Empty;


            string icoPath = mitem.getIcoPath();
            int i = 0;
            for (; i < curCount; i++) {
                // The slot is copied into a local variable so that each asynchronous callback
                // writes to its own slot.
                var icon = cellIco[i];
                ItemProxy.Instance.loadItemIconTexture2D(
                    icoPath,
                    (receive) => {
                        if (icon != null) {
                            icon.mainTexture = receive;
                        }
                    });
                cellBg[i].gameObject.SetActive(true);
                cellBg[i].mainTexture = ItemProxy.Instance.loadIcoBGTexture(mitem);
                cellBg[i].color = Utils.getQualityColor(mitem.quality);
                cellBg[i].transform.parent.GetComponentInChildren<UILabel>().text = string.Empty;
            }
            for (; i < originalCount; i++) {
                cellIco[i].mainTexture = null;

                cellBg[i].gameObject.SetActive(false);
                cellBg[i].mainTexture = null;
                cellBg[i].transform.parent.GetComponentInChildren<UILabel>().text = string.Empty;
            }
        }
        //gem
        else {
            
            var ggem = (GKClient.EquipGemVO)item;
            // A gem fusion needs at least two gems; the filled count is the lower of the owned
            // count and currCellCount, so owning 3 gems with currCellCount at 4 gives 3 slots.
            int originalCount = 2;
            int curCount = 0;
            if (ggem.count < originalCount) {
                curCount = ggem.count;
                btnFreeCombine.gameObject.SetActive(false);
                btnSaftyCombine.gameObject.SetActive(false);
                notEnough.transform.parent.gameObject.SetActive(true);
                notEnough.text = SELSAVIO.I18N.I18n.T("equipment.gem_not_enough");
                SwitchAnimation(false);
                lblMore.transform.parent.gameObject.SetActive(true);
            }
            else {
                btnFreeCombine.gameObject.SetActive(true);
                btnSaftyCombine.gameObject.SetActive(true);

                notEnough.transform.parent.gameObject.SetActive(false);
                curCount = Math.Min(ggem.count, currCellCount);
                SwitchAnimation(true);
            }
            // Storing the result lets setGemCell fill exactly this many slots when it redraws.
            currCellCount = curCount;

            // 当前类别宝石可合成的下一级宝石
            int nextID = ggem.gds.COMPOSE_TO_ID;
            
            // Builds a zero-count entry for the next-level gem only to read its icon, name and
            // level for display.
            var compositeVO = new GKClient.EquipGemVO(nextID, 0);
            EquipProxy.Instance.loadGemIconTexture2D(
               compositeVO.itemGDS,
                (receive) => {
                    if (targetIco != null) {
                        targetIco.mainTexture = receive;
                    }
                }, targetIco.gameObject);

            targetQuality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(compositeVO.ID);
            targetQuality.color = Utils.getQualityColor(compositeVO.GemLevel);
            lblTargetName.text = compositeVO.name;
            var newPosition = lblTargetName.transform.localPosition;
            newPosition.y = 100;
            lblTargetName.transform.localPosition = newPosition;
            targetIco.transform.parent.Find("level").GetComponent<UILabel>().text = "+" + compositeVO.GemLevel;

            setGemCell(ggem);

            float[][] buffs1;
            float[][] buffs2;
            // Reads the buff tables of the current and next level so the diff rows can show the
            // values before and after fusion.
            ggem.gds.ParseGemBuff(out buffs1);
            compositeVO.gds.ParseGemBuff(out buffs2);

            // The three builders hold names, current values and next values as newline-separated
            // lines that line up by index.
            StringBuilder[] showStr = EquipProxy.Instance.diffGemBuffsString(buffs1, buffs2);

            // Removes the previous rows before rebuilding them; the null check stops the loop if
            // the list still reports children but GetChild returns none.
            while (gridDiff.GetChildList().Count > 0) {
                var child = gridDiff.GetChild(0);
                if (child == null) break;
                gridDiff.RemoveChild(child);
                DestroyImmediate(child.gameObject);
            }

            string[] name = showStr[0].ToString().Split('\n');
            string[] from = showStr[1].ToString().Split('\n');
            string[] to = showStr[2].ToString().Split('\n');
            // Rows whose current value is empty are skipped, and the name and to arrays are read
            // at the same index as from.
            for (int i = 0; i < from.Length; i++) {
                if (string.IsNullOrEmpty(from[i])) continue;
                var child = Instantiate(tranDiffTempItem);
                child.gameObject.name = i.ToString();
                child.gameObject.SetActive(true);
                child.Find("name").GetComponent<UILabel>().text = name[i];
                child.Find("from").GetComponent<UILabel>().text = from[i];
                child.Find("to").GetComponent<UILabel>().text = to[i];
                gridDiff.AddChild(child);
                child.Reset();
            }

            gridDiff.repositionNow = true;
            // Each row is 28 units high, so three rows give a background height of 84.
            spDiffBg.height = gridDiff.GetChildList().Count * 28;

            setSucessRate();
        }


 
    }

    /// <summary>
    /// gridcells must have at least itemList.Count entries, since each item is drawn into the cell
    /// at its own index.
    /// </summary>
    private void RefreshGridCells(){
        for (int i = 0; i < itemList.Count; i++)
        {
            gridcells[i].SetData(itemList[i], type);
        }

    }

    public void clickGridCell(int index){
        // Deselects the previous cell before selecting the new one, so only one cell stays
        // highlighted.
        gridcells[curIndex].SetSelect(false);

        gridcells[index].SetSelect(true);
        curIndex = index;

        // Resets the wanted slot count so a newly chosen gem starts with as many slots as it can
        // fill, up to four.
        currCellCount = 4;
        RefreshMaterials();

    }

    /// <summary>
    /// Returns six entries, one per quality, with ids of type * 10 + quality; for type 3 these are
    /// ids 31 to 36, and any id the player lacks becomes a zero-count item.
    /// </summary>
    public List<GKClientVO> GetMaterials(int type){
        List<GKClientVO> itemlist = new List<GKClientVO>(6);
        Dictionary<int, GKClient.ItemVO> dic = ItemProxy.Instance.GetMaterilasByType(type);
        for (int q = 1; q <= 6; q++) {
            var itemid = type * 10 + q;
            bool hashad = false;
            if (dic != null) {
                // Looks through the dictionary values to match on the item id rather than the
                // dictionary key.
                foreach (KeyValuePair<int, GKClient.ItemVO> pair in dic) {
                    if (pair.Value.id == itemid) {
                        hashad = true;
                        itemlist.Add(pair.Value);
                        break;
                    }
                }
            }
            if (!hashad) {
                itemlist.Add(new GKClient.ItemVO(itemid, 0));
            }
        }
        return itemlist;
    }

    private void SwitchAnimation(bool isOpen){
        if (isOpen){
            targetEffect.gameObject.SetActive(true);
            pointEffect.gameObject.SetActive(true);
        }else {
            targetEffect.gameObject.SetActive(false);
            pointEffect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Needs diff_count from PlayCombineSucessStepEffect, and it needs a cell at curIndex + 1 that
    /// receives the combined result.
    /// </summary>
    public void PlayAddNumEffect() {
        gridcells[curIndex + 1].PlayAddEffect(diff_count[1]);
        gridcells[curIndex].PlaySubEffect(diff_count[0]);
    }

    public void PlayCombineSucessStepEffect(int[] _diff_count) {
        diff_count = _diff_count;
        // Disables combining and leaving the screen while the animation runs; RestoreState
        // re-enables these buttons.
        Utils.disabledButton(combineButton);
        Utils.disabledButton(combineAllButton);
        Utils.disabledButton(window.head.backButton);

        // Clears the slot icons after 0.72 seconds, once the tweens below have had time to play.
        Invoke("ResetState", 0.72f);

        foreach (UITexture t in cellIco) {
            var pTween = t.GetComponent<TweenPosition>();
            var sTween = t.GetComponent<TweenScale>();
            pTween.ResetToBeginning();
            pTween.PlayForward();
            sTween.ResetToBeginning();
            sTween.PlayForward();
        }
    }

    /// <summary>
    /// inventory maps gem ID strings to new counts; the difference from the old count drives each
    /// cell's effect, so a drop from 4 to 1 plays a sub effect with -3.
    /// </summary>
    public void PlayGemCombineEffect(Dictionary<string, int> inventory) {
        if (inventory == null) {
            return;
        }
        int changeCout = 0;
        foreach (KeyValuePair<string, int> pair in inventory) {
            for (int i = 0; i < itemList.Count; i++) {
                var vo = (GKClient.EquipGemVO)itemList[i];
                if (pair.Key == vo.ID.ToString()) {
                    var changeNum = pair.Value - vo.count;
                    if (changeNum > 0) {
                        gridcells[i].PlayAddEffect(changeNum);
                    } else if (changeNum < 0) {
                        gridcells[i].PlaySubEffect(changeNum);
                    }

                    // Every matched gem is counted, even one whose count did not change.
                    changeCout++;
                    break;
                }
            }
        }
        // Exactly two matched gems, the consumed level and the produced level, counts as a
        // successful fusion.
        bool sucess = changeCout == 2;
        Utils.disabledButton(btnFreeCombine);
        Utils.disabledButton(btnSaftyCombine);
        Utils.disabledButton(window.head.backButton);

        if (sucess) {
            Invoke("ResetState", 0.72f);

            foreach (UITexture t in cellIco) {
                var pTween = t.GetComponent<TweenPosition>();
                var sTween = t.GetComponent<TweenScale>();
                pTween.ResetToBeginning();
                pTween.PlayForward();
                sTween.ResetToBeginning();
                sTween.PlayForward();
            }
            ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.fuse.success"), "common_tanhao");
        } else {
            // On failure, particles play only on slots that still show an icon, which are the
            // slots that held gems.
            for (int j = 0; j < cellEffect.Length; j++) {
                var pl = cellEffect[j];
                if (cellIco[j].mainTexture != null) {
                    pl.gameObject.SetActive(true);
                }
            }
            ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.fuse.miss"), "common_tanhao");

            // Clears the icons at once instead of waiting for a delay, then finishes the failure
            // flow after 0.5 seconds.
            ResetState();
            Invoke("StepFailedEffectFinish", 0.5f);
        }
    }

    /// <summary>
    /// Cancels any pending timed call, so a direct call does not run a second time later.
    /// </summary>
    private void ResetState() {
        if (IsInvoking("ResetState")) {
            CancelInvoke("ResetState");
        }

        foreach (UITexture t in cellIco) {
            t.mainTexture = null;
        }
    }

    /// <summary>
    /// Reports success to the handler and then re-enables the controls half a second later.
    /// </summary>
    public void StepEffectFinish(){
        if (RefreshHandler != null) {
            RefreshHandler(true);
        }
        
        Invoke("RestoreState", 0.5f);
    }

    public void StepFailedEffectFinish(){
        if (RefreshHandler != null){
            RefreshHandler(false);
        }
        Invoke("RestoreState", 0.5f);
    }

    /// <summary>
    /// Re-enables the buttons of the current mode, hides any gem particles left on from a failure,
    /// and returns the back button and success effect to their idle state.
    /// </summary>
    private void RestoreState() {
        if (IsInvoking("RestoreState")) {
            CancelInvoke("RestoreState");
        }

        if (isMaterial) {
            Utils.enabledButton(combineButton);
            Utils.enabledButton(combineAllButton);
        } else {
            Utils.enabledButton(btnFreeCombine);
            Utils.enabledButton(btnSaftyCombine);
            for (int i = 0; i < cellEffect.Length; i++) {
                var pl = cellEffect[i];
                if (pl.gameObject.activeSelf) {
                    pl.gameObject.SetActive(false);
                }
            }
        }

        Utils.enabledButton(window.head.backButton);
        successEffect.gameObject.SetActive(false);
    }

    private int curQuality{
        get { return curIndex + 1; }
    }

    /// <summary>
    /// Returns the first item whose quality (for materials) or gem level (for gems) equals curIndex
    /// + 1, or null when none matches; the items must be of the type matching the current mode.
    /// </summary>
    public GKClientVO curItemVO
    {
        get{
            foreach (GKClientVO item in itemList){
                if (isMaterial){
                    if (((GKClient.ItemVO)item).quality == curQuality){
                        return item;
                    }
                }else{
                    if (((GKClient.EquipGemVO)item).GemLevel == curQuality){
                        return item;
                    }
                }

            }
            return null;
        }
    }

    public void OnClickMaterialCell(GameObject btn){

    }

    /// <summary>
    /// Hides the help button while the panel is open; the close callback from InitHelpContent shows
    /// it again.
    /// </summary>
    public void OnClickHelp() {
        lblHelp.gameObject.SetActive(false);
        helpContent.Show();
    }

    /// <summary>
    /// Opens the screen for getting more materials or gems, depending on the current mode.
    /// </summary>
    public void OnClickMore() {

        if (isMaterial) {
            GKFrameManager.Instance.Show("equipmaterialgetview_dialog", "equipmaterialgetview_content", window.id, "bigtransformwindow");
        } else {
            GKFrameManager.Instance.Show("itemnavigationdialog", "item_navigation", StoreTabConstants.OTHER, "popbigtabwindow");
        }
    }

    public bool isMaterial {
        get { return type == 1; }
    }

    /// <summary>
    /// The slot index is parsed from the button's name, so the name must be a number from 0 to 3.
    /// </summary>
    public void OnClickAdd(GameObject btn) {
        //  点击增加宝石
        GKClient.EquipGemVO vo = (GKClient.EquipGemVO)curItemVO;
        int curFillCellCount = getFillCellCount();
        // A slot can only be added while more gems are owned than slots are filled; for example, 3
        // gems with 3 filled slots shows the toast.
        if (vo.count <= curFillCellCount) {
            ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.gem.notenough"), "common_tanhao");
            return;
        }
        // Keeps currCellCount equal to the new filled count so that a later refresh keeps this
        // layout.
        currCellCount = ++curFillCellCount;
        setGemCell(vo, 1, Convert.ToInt32(btn.name));
        setSucessRate();

    }

    public void OnClickSub(GameObject btn) {
        // 点击移除宝石
        GKClient.EquipGemVO vo = (GKClient.EquipGemVO)curItemVO;
        int curFillCellCount = getFillCellCount();
        // Two filled slots is the minimum, so removing a slot at that count is refused.
        if (curFillCellCount <= 2) {
            ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.fuse.notenough"), "common_tanhao");
            return;
        }
        currCellCount = --curFillCellCount;
        setGemCell(vo, 2, Convert.ToInt32(btn.name));
        setSucessRate();
    }

    public void OnSaftyCombine() {
        GKClientVO item = curItemVO;
        GKClient.EquipGemVO eqvo = ((GKClient.EquipGemVO)item);
        // 当前类别宝石可合成的下一级宝石的等级
        int nextLv = eqvo.GemLevel + 1;
        GetAndUseItemData gd = null;
        if (nextLv < 4) {
            gd = new GetAndUseItemData(new int[] { ItemProxy.ID_PRIMARY_LUCKY }, null, string.Empty);
        } else if (nextLv < 6) {
            gd = new GetAndUseItemData(new int[] { ItemProxy.ID_MIDDLE_LUCKY }, null, string.Empty);
        } else {
            gd = new GetAndUseItemData(new int[] { ItemProxy.ID_HIGH_LUCKY }, null, string.Empty);
        }
        int curFillCellCount = getFillCellCount();
        // Passes the gem ID and the filled slot count along with the item data to the quick
        // window.
        gd.obj = new int[] { eqvo.ID, curFillCellCount };
        QuickWindow.instance.Show("getanduse_item_content", gd);
    }

    private void setSucessRate() {
        string csvStr = GameConfigGDS.gem_composite_probability;
        if (string.IsNullOrEmpty(csvStr)) {
            // Falls back to pairs of (filled slots, percent) when the config is empty.
            csvStr = "[{2,25},{3,50},{4,75}]";
        }
        int[][] arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(csvStr));
        int curCount = getFillCellCount();
        // With fewer than two filled slots, the labels keep their previous text.
        if (curCount >= 2) {
            int probabilitySucess = 0;
            // For example, 3 filled slots matches the pair {3,50} and gives a base of 50; a count
            // with no matching pair gives 0.
            foreach (int[] i in arr) {
                if (curCount == i[0]) {
                    probabilitySucess = i[1];
                    break;
                }
            }
            // The free rate is the base value passed through the GEM_FUSE_SUCCESS property and
            // capped at 100; the safe rate adds 25 to the base first, so a base of 50 becomes 75
            // before the property and the cap apply.
            int _probabilitySucess = Math.Min((int)PropertyProxy.Instance.GetProperty(PropertyConstants.GEM_FUSE_SUCCESS, probabilitySucess), 100);
            lblFreeRateValue.text = _probabilitySucess + "%";
            _probabilitySucess = Math.Min((int)PropertyProxy.Instance.GetProperty(PropertyConstants.GEM_FUSE_SUCCESS, probabilitySucess + 25), 100);
            lblSaftyRateValue.text = _probabilitySucess + "%";
        }


    }

    /// <summary>
    /// The active sub buttons are the only record of filled slots, so this count always reflects
    /// what is on screen.
    /// </summary>
    private int getFillCellCount() {
        int count = 0;
        foreach (var btn in btnSubs) {
            if (btn.gameObject.activeSelf) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// type 0 redraws all slots, type 1 fills slot i, and type 2 empties slot i.
    /// </summary>
    private void setGemCell(GKClient.EquipGemVO evo, int type = 0,int i = 0) {
        // 0为刷新 1为增加 2为减少
        if (type == 0) {
            int _c = 0;
            // In a redraw, i starts at 0, so this counts the filled slots among all four.
            for (; i < 4; i++) {
                if (btnSubs[i].gameObject.activeSelf) {
                    _c++;
                }
            }

            // If the current layout already has currCellCount filled slots, it keeps their
            // positions; for example, slots 0, 2 and 3 filled with a count of 3 stay where they
            // are.
            if (currCellCount == _c) {//如果按钮组的数量为currCellCount则为正常顺序刷新
                i = 0;
                for (; i < 4; i++) {
                    if (btnSubs[i].gameObject.activeSelf) {
                        addCellGem(i, evo);
                    } else {
                        subCellGem(i);
                    }
                }
            } else {  //否则恢复空。
                // Otherwise it fills the first currCellCount slots and empties the rest; for
                // example, a count of 2 fills slots 0 and 1 and clears slots 2 and 3.
                i = 0;
                for (; i < currCellCount; i++) {
                    addCellGem(i, evo);//加
                }
                for (; i < 4; i++) {
                    subCellGem(i);
                }
            }



        } else if (type == 1) {
            addCellGem(i, evo);
        } else {
            subCellGem(i);
        }
     
    }


    /// <summary>
    /// Draws the gem in the slot and swaps the slot's add button for its sub button, which marks
    /// the slot as filled for getFillCellCount.
    /// </summary>
    private void addCellGem(int index, GKClient.EquipGemVO evo) {
        var cellIcon = cellIco[index];
        EquipProxy.Instance.loadGemIconTexture2D(
                            evo.itemGDS,
                            (receive) => {
                                if (cellIcon!=null) {
                                    cellIcon.mainTexture = receive;
                                }
                            }, cellIcon);
        cellBg[index].gameObject.SetActive(true);
        cellBg[index].mainTexture = ItemProxy.Instance.loadIcoBGTexture(evo.ID);
        int quality = evo.GemLevel;
        cellBg[index].color = Utils.getQualityColor(quality);
        cellBg[index].transform.parent.GetComponentInChildren<UILabel>().text = "+" + evo.GemLevel;

        btnAdds[index].gameObject.SetActive(false);
        btnSubs[index].gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the slot and shows its add button again, which marks the slot as empty.
    /// </summary>
    private void subCellGem(int index) {
        cellIco[index].mainTexture = null;
        cellBg[index].gameObject.SetActive(false);
        cellBg[index].mainTexture = null;
        cellBg[index].transform.parent.GetComponentInChildren<UILabel>().text = string.Empty;

        btnAdds[index].gameObject.SetActive(true);
        btnSubs[index].gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns six entries, one per gem level from 1 to 6, using the player's own gem when they
    /// have one and otherwise a zero-count gem.
    /// </summary>
    public List<GKClientVO> GetGems(int gemType) {
        List<GKClientVO> itemlist = new List<GKClientVO>(6);
        List<GKClient.EquipGemVO> elist = ItemProxy.Instance.GetPlayerGemsByType(gemType);
        for (int i = 1; i <= 6; i++) {
            GKClient.EquipGemVO gemvo = elist != null ? elist.Find(g => g.GemLevel == i) : null;
            if (gemvo == null) {
                // Uses the GEM_ID of the matching table entry directly, so the table must contain
                // every level from 1 to 6 for this gem type.
                var itemID = GDSManager.Instance.equipGemGDS.Find(g => (g.GemType == gemType && g.GEM_LEVEL == i)).GEM_ID;
                itemlist.Add(new GKClient.EquipGemVO(itemID, 0));
            } else {
                itemlist.Add(gemvo);
            }

        }
        return itemlist;

    }
}
