/*
 * A march troop-selection panel: SetData takes the player's troops, a capacity, the target map
 * cell and the march description, then fills a two-column list where each row shows up to two
 * troop entries. Each entry reports count changes through UpdateSelectTotal, which clamps the
 * count, stores it in selectTroop and calls UpdateTroopInfo to refresh the total, load, march time
 * and march button. The selection is keyed by troop type id and starts from each troop's
 * recommended count in normal mode, or from its saved setting count in the other modes. Mode
 * toggles, edit mode, quick select and dragon choice change local state and raise events for
 * listeners.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using GKView;

namespace SELSAVIO
{
    /// <summary>
    /// The content id and mediator registration attach this panel to SelectTroopListMediator; the
    /// public events declared below are how the player's choices leave the panel.
    /// </summary>
    [ContentID("selecttrooplist")]
    [Register(typeof(SelectTroopListMediator))]
    [RequireComponent(typeof(__RegisterMediator))]
    public class SelectTroopList : GKContent
    {
        /// <summary>
        /// Stays int.MaxValue until SetData runs; SetData turns a negative capacity into 0, and
        /// with capacity 0 the march button can never be enabled, because UpdateTroopInfo needs a
        /// total above zero and at most the capacity.
        /// </summary>
        public int maxCapacity = int.MaxValue;

        public UILabel lblTroop;
        public UILabel lblTroopNum;
        public GameObject lblRallyObj;
        public UILabel lblRallyTitle;
        public UILabel lblRallyTime;
        public UILabel lblPower;
        public UILabel lblPowerNum;
        public UISprite ico_res;
        public GKListView list;
        public DoubleSelectTroopListItem itemPrefab;
        public GameObject emptyWarning;
        public UILabel lblEmptyWarning;
        public UIButton btnQuickSelect;
        public UILabel lblQuickSelect;
        public UIButton btnMarch;
        public UILabel lblMarch;
        public UISprite timeContainer;
        public UILabel lblTime;
        public UISprite icoTime;
        public UIToggle mode1;
        public UIToggle mode2;
        public UIToggle mode3;
        public UIButton btnLock1;
        public UIButton btnLock2;
        public UIButton btnLock3;
        public UISprite imgEditStar;
        //龙的部分
        public UIButton btnDragon;
        public UITexture txDragonIcon;
        public UILabel lblDragonSelect;
        public GameObject goDragonAdd;
        public GameObject goUndeploy;

        /// <summary>
        /// List order decides layout: row i of the list shows troops[2i] on the left and
        /// troops[2i+1] on the right.
        /// </summary>
        private List<TroopVO> troops;
        private int length;
        private MapCellVO mapCell;
        private MarchVO marchVO;
        private MarchMode currentMode ;
        /// <summary>
        /// Maps troop type_id to the chosen count. GetMarchLoad, GetMarchTime and
        /// ItemForRowAtIndexPath look up every troop's type_id here, so ResetSelectTroop must have
        /// run for the current troops list before any of them. Two troops sharing a type_id would
        /// share one entry.
        /// </summary>
        private Dictionary<int, int> selectTroop = new Dictionary<int, int>();

        /// <summary>
        /// Backing value for selectTotal; UpdateTroopInfo rewrites it from GetSelectTotal on every
        /// change.
        /// </summary>
        private int _selectTotal = 0;
        private int selectTotal
        {
            get
            {
                // Reads clamp at zero, so a negative stored sum, for example -5, reads as 0.
                return _selectTotal < 0 ? 0 : _selectTotal;
            }

            set
            {
                _selectTotal = value;
            }
        }

        /// <summary>
        /// Only changes in MODE1 to MODE3 through EnterEditMode and ExitEditMode; SetData puts it
        /// back to OFF.
        /// </summary>
        private EditMode currentEditMode = EditMode.OFF;

        /// <summary>
        /// 确定出兵的事件
        /// </summary>
        public event Action<Dictionary<int, int>, long, int,int> onMarchHandler;
        /// <summary>
        /// The bool is true when the player leaves edit mode with the cancel button and false when
        /// switching to another mode.
        /// </summary>
        public event Action<MarchMode,bool> OnSwitchMarchModeHandler;
        /// <summary>
        /// Raised from onMarch only while edit mode is on, with the current mode and the selection
        /// to save.
        /// </summary>
        public event Action<MarchMode,Dictionary<int, int>> OnSaveTroopSettingHandler;
        /// <summary>
        /// Receives the chosen dragon type, or -1 after the dragon is removed.
        /// </summary>
        public event Action<int> OnDeployDragonHandler;

        /// <summary>
        /// Passed with dragon_type and dragon_level to onMarchHandler; OnClickSubDragon resets it
        /// to 0.
        /// </summary>
        public long dragon_id { get; set; } 
        /// <summary>
        /// -1 means no dragon is deployed; InitDragonUI and the march event both read this marker.
        /// </summary>
        private int dragon_type = -1;
        private int dragon_level = 0;
        /// <summary>
        /// Quick-select toggle for normal mode: true means the next press clears every count to
        /// zero, false means it restores the recommended counts.
        /// </summary>
        private bool isClear = true;

        /// <summary>
        /// Wires the list's data source before any data exists; GetTotalNum returns 0 rows while
        /// troops is null.
        /// </summary>
        public void Awake()
        {
            list.itemForRowAtIndexPath = this.ItemForRowAtIndexPath;
            list.numOfRows = this.GetTotalNum;
        }

        /// <summary>
        /// Order matters: the fields must be set before InitUI, which reads troops, marchVO and
        /// mapCell; ResetSelectTroop seeds selectTroop and runs UpdateTroopInfo; UpdateButtonState
        /// then sets labels for the current mode, and the dragon view is drawn last. currentMode
        /// and the dragon fields are not reset here, so the previous mode and dragon carry over.
        /// </summary>
        public void SetData(List<TroopVO> troops, int length, int maxCapacity, MapCellVO mapCell, MarchVO marchVO, bool isEnough = true)
        {
            this.troops = troops;
            this.length = length;
            // For example a capacity of -3 is stored as 0.
            this.maxCapacity = maxCapacity < 0 ? 0 : maxCapacity;
            this.mapCell = mapCell;
            this.marchVO = marchVO;
            this.currentEditMode = EditMode.OFF;
            isClear = true;
            imgEditStar.gameObject.SetActive(false);
            InitUI();
            ResetSelectTroop(false);
            UpdateButtonState();
            int total = 0;
            // Sums the same per-troop counts that ResetSelectTroop(false) puts into selectTroop
            // for the current mode.
            if(currentMode == MarchMode.NORMAL)
            {
                total = troops.Sum(t => t.recommendMarchCount);
            }else{
                total = troops.Sum(t => t.settingCount);
            }
           
            // This runs after UpdateTroopInfo, which applies the same over-capacity check whenever
            // the selection changes; the not-enough disable holds for the selection as loaded.
            if (!isEnough || total > maxCapacity)
            {
                Utils.disabledButton(btnMarch);
            }
            InitDragonUI();
        }

        /// <summary>
        /// Fills static labels, the rally row, the load icon, the empty-list state and the
        /// castle-level gating of the three mode toggles.
        /// </summary>
        private void InitUI()
        {
            lblTroop.text = I18n.T("common.troops") + ": ";

            switch (marchVO.marchType)
            {
                case MarchSubType.RALLY_STARTUP:
                case MarchSubType.RALLY_JOIN:
                    SetRallyInfo(true, marchVO.rallyTime);
                    break;
                default:
                    SetRallyInfo(false, 0);
                    break;
            }

            lblPower.text = I18n.T("common.load") + ": ";

            // The load number sits at x 941 when the resource icon is shown and at x 900 when it
            // is hidden.
            var resSpriteName = mapCell.objTypeSpriteName;
            if (!string.IsNullOrEmpty(resSpriteName))
            {
                lblPowerNum.transform.localPosition = new Vector3(941, -57, 0);
                ico_res.gameObject.SetActive(true);
                ico_res.spriteName = mapCell.objTypeSpriteName;
            }
            else
            {
                lblPowerNum.transform.localPosition = new Vector3(900, -57, 0);
                ico_res.gameObject.SetActive(false);
            }

            lblEmptyWarning.text = I18n.T("dialog.empty.march");
            // With no troops the list is hidden and both quick select and march are disabled; the
            // later UpdateTroopInfo also disables march, since the total is 0.
            if (troops.Count > 0)
            {
                emptyWarning.SetActive(false);
                if (lblEmptyWarning != null)
                {
                    lblEmptyWarning.gameObject.SetActive(false);
                }
                list.gameObject.SetActive(true);
                Utils.enabledButton(btnQuickSelect);
            }
            else
            {
                emptyWarning.SetActive(true);
                if (lblEmptyWarning != null)
                {
                    lblEmptyWarning.gameObject.SetActive(true);
                }
                list.gameObject.SetActive(false);
                Utils.disabledButton(btnQuickSelect);
                Utils.disabledButton(btnMarch);
            }

            CityProxy cityProxy = Facade.Instance.RetrieveProxy("CityProxy") as CityProxy;
            // First throws if the city holds no building whose type_name is "castle", so this
            // panel requires one.
            BuildingVO castle = cityProxy.City.Buildings.First(arg => arg.type_name == "castle");
            int level = castle.level;
            // Each mode toggle is replaced by its lock button below its castle level: under 10 all
            // three are locked, 10 to 14 opens MODE1, 15 to 19 adds MODE2, 20 and up opens all
            // three. For example, level 17 shows mode1 and mode2 and the third lock button.
            if(level < 10){
                btnLock1.gameObject.SetActive(true);
                mode1.gameObject.SetActive(false);
                btnLock2.gameObject.SetActive(true);
                mode2.gameObject.SetActive(false);
                btnLock3.gameObject.SetActive(true);
                mode3.gameObject.SetActive(false);
            }else if(level < 15){
                btnLock1.gameObject.SetActive(false);
                mode1.gameObject.SetActive(true);
                btnLock2.gameObject.SetActive(true);
                mode2.gameObject.SetActive(false);
                btnLock3.gameObject.SetActive(true);
                mode3.gameObject.SetActive(false);
            }else if(level < 20){
                btnLock1.gameObject.SetActive(false);
                mode1.gameObject.SetActive(true);
                btnLock2.gameObject.SetActive(false);
                mode2.gameObject.SetActive(true);
                btnLock3.gameObject.SetActive(true);
                mode3.gameObject.SetActive(false);
            }else{
                btnLock1.gameObject.SetActive(false);
                mode1.gameObject.SetActive(true);
                btnLock2.gameObject.SetActive(false);
                mode2.gameObject.SetActive(true);
                btnLock3.gameObject.SetActive(false);
                mode3.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// isSetDragon is true when no dragon is chosen; the icon then loads for type 0 and is
        /// grayed, with the add marker shown and the undeploy control hidden.
        /// </summary>
        private void InitDragonUI()
        {
            bool isSetDragon = dragon_type == -1;
            DragonProxy dragonProxy = DragonProxy.Instance;
            dragonProxy.loadDragonIconTexture2D(isSetDragon ? 0 : dragon_type, (Texture2D obj) =>
            {
                txDragonIcon.mainTexture = obj;
            }, txDragonIcon.gameObject);

            goDragonAdd.SetActive(isSetDragon);
            if (isSetDragon)
            {
                lblDragonSelect.text = I18n.T("common.deploy.dragon.empty");
                goUndeploy.SetActive(false);
                ImageEffect.TurnGray(txDragonIcon);
            }
            else
            {
                // The name comes from the DragonVO for dragon_type; the result is used directly.
                DragonVO dragonVO = dragonProxy.getDragonVOByType(dragon_type);
                lblDragonSelect.text = I18n.T("common.deploy.dragon", new Dictionary<string,object>(){
                    {"dragon_name" , dragonVO.name}
                });
                goUndeploy.SetActive(true);
                ImageEffect.TurnNormal(txDragonIcon);
            }
        }

        /// <summary>
        /// The rally row shows only for a rally march whose minutes value is a key in
        /// rallyTimeMaping; other march types pass 0, so the row hides.
        /// </summary>
        private void SetRallyInfo(bool isRally, int minutes)
        {
            bool isValid = AllianceVO.rallyTimeMaping.ContainsKey(minutes);
            lblRallyObj.SetActive(isRally && isValid);
            if (isRally && isValid)
            {
                lblRallyTitle.text = I18n.T("common.rallytime.title") + ": ";
                lblRallyTime.text = AllianceVO.rallyTimeMaping[minutes];
                Utils.ConnectLabel(lblRallyTitle,lblRallyTime, 0, false, 0);
            }
        }

        /// <summary>
        /// Clears first so counts of troop types no longer in troops do not linger. resetToZero is
        /// used by the quick-select clear; otherwise counts come from the current mode's source.
        /// </summary>
        private void ResetSelectTroop(bool resetToZero)
        {
            selectTroop.Clear();
            foreach (TroopVO troop in troops)
            {
                if (resetToZero)
                {
                    selectTroop[troop.type_id] = 0;
                }
                else
                {
                    selectTroop[troop.type_id] = currentMode == MarchMode.NORMAL ? troop.recommendMarchCount : troop.settingCount;
                }
            }
            UpdateTroopInfo();
        }

        /// <summary>
        /// Recomputes everything that depends on the selection and reloads the list so each entry
        /// shows its clamped count.
        /// </summary>
        private void UpdateTroopInfo()
        {
            selectTotal = GetSelectTotal();
            string prefix = string.Empty;

            // The total turns red when it exceeds capacity; the march button is enabled only
            // when the total is above zero and within capacity.
            if (selectTotal > maxCapacity)
            {
                // NGUI color tag; the following "[-]" closes the color and is written even when
                // the prefix is empty.
                prefix = "[9D1E00]";
            }
            // With the march capacity buff active, the capacity number is colored green.
            if (CityProxy.Instance.City.HaveMarchCapacityBuff)
            {
                lblTroopNum.text = prefix + selectTotal.FormatWithComma() + "[-]" + "/" + "[66ff71]" + maxCapacity.FormatWithComma();
            }
            else
            { 
                lblTroopNum.text = prefix + selectTotal.FormatWithComma() + "[-]" + "/" + maxCapacity.FormatWithComma();
            }
            lblPowerNum.text = GetMarchLoad();
            lblTime.text = Formatter.FormatTime(GetMarchTime(), false);
            Utils.ConnectLabelAndIco(timeContainer.width,icoTime,lblTime, 5);
            if (selectTotal > 0 && selectTotal <= maxCapacity)
            {
                Utils.enabledButton(btnMarch);
            }
            else
            {
                Utils.disabledButton(btnMarch);
            }
            list.ReloadData();
        }

        /// <summary>
        /// Sums all values in selectTroop, including types whose count is zero.
        /// </summary>
        private int GetSelectTotal()
        {
            int count = 0;
            foreach (KeyValuePair<int, int> pair in selectTroop)
            {
                count += pair.Value;
            }
            return count;
        }

        /// <summary>
        /// For a resource cell each troop's load times its count is divided by the weight of that
        /// resource type; otherwise the raw load is summed. For example load 10, count 50 and
        /// weight 5 give 100. The sum is floored and formatted with commas.
        /// </summary>
        private string GetMarchLoad()
        {
            float load = 0;
            if (mapCell.isResource)
            {
                int resWeight = PlayerProxy.Instance.GetResWeightByType(mapCell.obj_type);
                foreach (TroopVO troop in troops)
                {
                    load += troop.getTroopLoad() * selectTroop[troop.type_id] / resWeight;
                }
            }
            else
            {
                foreach (TroopVO troop in troops)
                {
                    load += troop.getTroopLoad() * selectTroop[troop.type_id];
                }
            }

            return Mathf.FloorToInt(load).FormatWithComma();
        }

        /// <summary>
        /// Only troop types with a count above zero go into the time calculation, together with the
        /// target cell and the march type as an int.
        /// </summary>
        private int GetMarchTime()
        {
            if (troops == null)
            {
                return 0;
            }

            List<TroopVO> sendTroops = new List<TroopVO>();
            foreach (TroopVO troop in troops)
            {
                if (selectTroop[troop.type_id] > 0)
                {
                    sendTroops.Add(troop);
                }
            }

            return MarchProxy.Instance.GetTroopMarchTime(mapCell, sendTroops, (int)marchVO.marchType);
        }

        /// <summary>
        /// Normal mode shows march or reinforce with quick select. In the other modes quick select
        /// becomes return, or in edit mode cancel, while march becomes save and the time row is
        /// hidden and the label moved to y 14. The three toggles then mirror currentMode.
        /// </summary>
        private void UpdateButtonState()
        {
            MarchSubType subType = marchVO.marchType;
            switch (subType)
            {
                case MarchSubType.REINFORCE:
                    lblMarch.text = I18n.T("common.reinforce");
                    break;
              default:
                    lblMarch.text = I18n.T("common.march"); 
                    break;
            }

            lblMarch.transform.localPosition = new Vector3(0, 30, 0);
            icoTime.gameObject.SetActive(true);
            lblTime.gameObject.SetActive(true);
            if(currentMode == MarchMode.NORMAL )
            {
                lblQuickSelect.text = I18n.T("common.quickselect");
            }else{
                Utils.enabledButton(btnQuickSelect);
                if(currentEditMode == EditMode.ON)
                {
                    lblQuickSelect.text = I18n.T("common.cancel");
                    lblMarch.text = I18n.T("common.save");
                    lblMarch.transform.localPosition = new Vector3(0, 14, 0);
                    icoTime.gameObject.SetActive(false); 
                    lblTime.gameObject.SetActive(false);
                }else{
                    lblQuickSelect.text = I18n.T("common.return");
                } 
            }

            mode1.value = currentMode == MarchMode.MODE1;
            mode2.value = currentMode == MarchMode.MODE2;
            mode3.value = currentMode == MarchMode.MODE3;
        }

        /// <summary>
        /// Reused items keep the handlers wired when they were first created, so handlers are set
        /// only for new items. For example 5 troops give 3 rows, and row 2 shows troops[4] on the
        /// left with the right entry hidden. An index past the last row returns the item without
        /// new data.
        /// </summary>
        private IListItem ItemForRowAtIndexPath(GKListView listView, int index)
        {
            DoubleSelectTroopListItem item = listView.DequeueReusableItem(DoubleSelectTroopListItem.TypeName) as DoubleSelectTroopListItem;
            if (item == null)
            {
                item = listView.CreateNewItem(itemPrefab) as DoubleSelectTroopListItem;
                item.leftItem.UpdateSelectTotal = UpdateSelectTotal;
                item.leftItem.enterEditModeHandler = EnterEditMode;
                item.leftItem.exitEditModeHandler = ExitEditMode;
                item.rightItem.UpdateSelectTotal = UpdateSelectTotal;
                item.rightItem.enterEditModeHandler = EnterEditMode;
                item.rightItem.exitEditModeHandler = ExitEditMode;
            }
            item.Visible = true;

            var total = Mathf.CeilToInt(troops.Count / 2.0f);
            if (index < total)
            {
                var left_index = index * 2;
                item.leftItem.SetData(troops[left_index], selectTroop[troops[left_index].type_id], currentMode);

                var right_index = index * 2 + 1;
                var visible = right_index < troops.Count;
                if(visible){
                    item.rightItem.SetData(troops[right_index], selectTroop[troops[right_index].type_id], currentMode);
                }
                item.rightItem.gameObject.SetActive(visible);
            }
            return item;
        }

        /// <summary>
        /// Two troops per row, rounded up: 5 troops give 3 rows.
        /// </summary>
        private int GetTotalNum(GKListView listView)
        {
            return troops == null ? 0 : Mathf.CeilToInt(troops.Count / 2.0f);
        }

        /// <summary>
        /// Opens the get-and-use window for the item returned by getMaxMarchItem.
        /// </summary>
        public void onAdd()
        {
            GetAndUseItemData getAndUseItemData = new GetAndUseItemData(ItemProxy.Instance.getMaxMarchItem());
            QuickWindow.instance.Show("getanduse_item_content", getAndUseItemData);
        }

        #region BUTTON CLICK HANDLER

        /// <summary>
        /// SetData sets isClear to true, so the first press in normal mode zeroes every count and
        /// the next restores the recommended counts. In the other modes the button either cancels
        /// edit mode or returns to NORMAL, updating currentMode before raising the event.
        /// </summary>
        public void OnQuickSelect()
        {
            if(currentMode == MarchMode.NORMAL)
            {
                if (isClear)
                {
                    ResetSelectTroop(true);
                    isClear = false;
                }
                else
                {
                    ResetSelectTroop(false);
                    isClear = true;
                }
            }else{
                if(currentEditMode == EditMode.ON)
                { 
                    ExitEditMode();
                    OnSwitchMarchModeHandler(currentMode,true);
                }else{
                    currentMode = MarchMode.NORMAL; 
                    OnSwitchMarchModeHandler(currentMode,false);
                }
            }
        }

        /// <summary>
        /// In edit mode the button saves the setting instead of marching. Both events receive the
        /// selectTroop dictionary itself, so later changes to the selection are visible through
        /// that reference.
        /// </summary>
        public void onMarch()
        {
            if(currentMode == MarchMode.NORMAL )
            {
                if (onMarchHandler != null)
                {
                    onMarchHandler(selectTroop, dragon_id, dragon_type, dragon_level);
                }
            }else{
                if(currentEditMode == EditMode.ON)
                {
                    if (OnSaveTroopSettingHandler != null)
                    {
                        OnSaveTroopSettingHandler(currentMode, selectTroop);
                    }
                }else{
                    if (onMarchHandler != null)
                    {
                        onMarchHandler(selectTroop, dragon_id, dragon_type, dragon_level);
                    }
                }
            }
        }

        /// <summary>
        /// The toggle is forced on, and the event is raised only when the mode actually changes, so
        /// repeated clicks do nothing more. This method does not reseed selectTroop itself.
        /// </summary>
        public void Mode1()
        {
            mode1.value = true;
            if(currentMode != MarchMode.MODE1){
                currentMode = MarchMode.MODE1;
                OnSwitchMarchModeHandler(currentMode,false);
            }
        }

        public void Mode2()
        {
            mode2.value = true;
            if(currentMode != MarchMode.MODE2){
                currentMode = MarchMode.MODE2; 
                OnSwitchMarchModeHandler(currentMode,false);
            }
        }

        public void Mode3()
        {
            mode3.value = true;
            if(currentMode != MarchMode.MODE3){
                currentMode = MarchMode.MODE3; 
                OnSwitchMarchModeHandler(currentMode,false);
            }
        }

        /// <summary>
        /// Explains the castle level MODE1 needs; 10 matches the first threshold in InitUI.
        /// </summary>
        public void OnAlertMode1()
        {
             //10级
             Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["level"] = 10;
            GKAlert.Show(I18n.T("warning.troopsetting.castlelevel",dict), string.Empty, GKClient.ALERT_LEVEL.NOTICE, 2,string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
        }
        public void OnAlertMode2()
        {
            //15级
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict["level"] = 15;
            GKAlert.Show(I18n.T("warning.troopsetting.castlelevel", dict), string.Empty, GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
        }
        /// <summary>
        /// 20 matches the level at which InitUI opens MODE3.
        /// </summary>
        public void OnAlertMode3()
        {
            //20级
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict["level"] = 20;
            GKAlert.Show(I18n.T("warning.troopsetting.castlelevel", dict), string.Empty, GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
        }

        /// <summary>
        /// Joining a rally never takes a dragon, and reinforcing takes one only to an alliance
        /// building. Otherwise at least one dragon for which isShowEgg is false must exist before
        /// the dragon selection window opens.
        /// </summary>
        public void OnClickDragon()
        {
            if (marchVO.marchType == MarchSubType.RALLY_JOIN)
            {
                GKAlert.Show(I18n.T("alert.notice.dragon.joinrally"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, 2, I18n.T("common.ok"), null, null, string.Empty, NGUIText.Alignment.Center);
            }
            else if (marchVO.marchType == MarchSubType.REINFORCE && !mapCell.isAllianceBuilding)
            {
                GKAlert.Show(I18n.T("alert.notice.dragon.reinforce"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, 2, I18n.T("common.ok"), null, null, string.Empty, NGUIText.Alignment.Center);
            }
            else
            {
                var dragonEgg = DragonProxy.Instance.dragonList.Find(d =>
                    {
                        return !DragonProxy.Instance.isShowEgg(d);
                    });

                if (dragonEgg != null)
                {
                    // Runs with the type picked in the selection window; level and id are copied
                    // only when a DragonVO is found for that type, and the dragon view is redrawn
                    // only by a later InitDragonUI.
                    Action<int> callback = delegate (int result)
                    {
                        dragon_type = result;
                        var dragonvo = DragonProxy.Instance.getDragonVOByType(dragon_type);
                        if (dragonvo != null)
                        {
                            this.dragon_level = dragonvo.level;
                            dragon_id = dragonvo.id;
                        }
                        
                        if (OnDeployDragonHandler != null)
                        {
                            OnDeployDragonHandler(dragon_type);
                        }
                    };

                    QuickWindow.instance.Show("dragon_march_select", callback);
                }
                else
                {
                    ToasterProxy.Instance.ShowToaster(I18n.T("toaster.dragon.none"), "common_tanhao", 0);
                }

            }
        }

        /// <summary>
        /// Restores the no-dragon state in all three fields and tells listeners with type -1.
        /// </summary>
        public void OnClickSubDragon()
        {
            dragon_type = -1;
            dragon_id = 0;
            dragon_level = 0;

            if (OnDeployDragonHandler != null)
            {
                OnDeployDragonHandler(dragon_type);
            }
        }

        /// <summary>
        /// Only MODE1 to MODE3 have an edit mode, and the switch happens only once per entry. The
        /// star is centered after the title: for a title 200 wide and a star 40 wide, x is 550 +
        /// 120 = 670.
        /// </summary>
        private void EnterEditMode(SelectTroopListItem item)
        {
            if(currentMode != MarchMode.NORMAL)
            {
                if(currentEditMode != EditMode.ON)
                {
                    currentEditMode = EditMode.ON;
                    UpdateButtonState();
                    imgEditStar.gameObject.SetActive(true);
                    Vector3 pos = imgEditStar.transform.localPosition;
                    pos.x = 550 + (window.head.lblTitle.width + imgEditStar.width) * 0.5f;
                    pos.y = 40;
                    pos.z = 0;
                    imgEditStar.transform.localPosition = pos;
                }
            } 
        }

        /// <summary>
        /// The item argument is optional so OnQuickSelect can leave edit mode without an item.
        /// </summary>
        private void ExitEditMode(SelectTroopListItem item = null)
        {
            if(currentMode != MarchMode.NORMAL )
            {
                if(currentEditMode != EditMode.OFF)
                {
                    currentEditMode = EditMode.OFF;
                    UpdateButtonState();
                    imgEditStar.gameObject.SetActive(false);
                }
            }
        }
        #endregion

        #region Conmunication
        /// <summary>
        /// Clamps in order: first to the remaining capacity, then to the owned totalCount, then to
        /// zero. For example with capacity 1000, a total of 900 of which this type holds 100, a
        /// request of 300 becomes 200, and 150 if only 150 are owned. If the other types already
        /// exceed capacity the cap goes negative and ends as 0. The stored value is returned to the
        /// entry.
        /// </summary>
        private int UpdateSelectTotal(int type_id, int currentCount, int totalCount)
        {
            int tmpSelectTotal = this.selectTotal - selectTroop[type_id];
            if (tmpSelectTotal + currentCount > maxCapacity)
            {
                currentCount = maxCapacity - tmpSelectTotal;
            }

            if (currentCount > totalCount)
            {
                currentCount = totalCount;
            }

            if (currentCount < 0)
            {
                currentCount = 0;
            }

            selectTroop[type_id] = currentCount;
            UpdateTroopInfo();
            return currentCount;
        }
        #endregion

        /// <summary>
        /// ON is reachable only in MODE1 to MODE3.
        /// </summary>
        public enum EditMode
        {
            ON,
            OFF
        }
        /// <summary>
        /// NORMAL seeds counts from recommendMarchCount and MODE1 to MODE3 from settingCount.
        /// </summary>
        public enum MarchMode{
            NORMAL,
            MODE1,
            MODE2,
            MODE3,
            // Not a march mode of this list: SelectTroopListItem shows no owned count for it.
            SETTINGS
        }
    }
}
