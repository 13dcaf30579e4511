/*
 * Shows the detail panel for one alliance territory building on the map: banner, status, defense
 * value, troop count, action buttons and a list of reinforcement slots. The mediator calls SetData
 * with a building VO and its map cell on every server refresh. SetData fills the labels, starts
 * one-second timers (updateDefendValue, UpdateTime) while a countdown remains, picks buttons by
 * alliance membership, and reloads the list. The list pulls its rows through GetItems, GetTotal
 * and GetHeight, which read the building and the isDestoryList flag, so UpdateUIWithStatus has to
 * set that flag before ReloadData. Taps on list rows come back through SendMessageUpwards to
 * clickUnlockItem, clickLockedItem and refreshAllianceWarListTransform.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(__RegisterMediator))]
[ContentID("alliance_territory_info_content")]
[SELSAVIO.MVC.RegisterAttribute(typeof(AllianceTerritoryInfoMediator))]
public class AllianceTerritoryInfo : GKContent
{
	public UILabel lblBannerDesc;
	public UILabel lblBuildingStatus;
	public UITexture imgBuilding;
	public UILabel lblBuildingDesc;
	public UILabel lblBuildingValue;
	public UILabel lblTroopDesc;
	public UILabel lblTroopValue;
    public UILabel lblStatusTime;
    public GameObject prop2;
	public GameObject btnGroup;
	public UILabel lblInfo;
    public UILabel lblInvoke;
    public UILabel lblAllianceInfo;
	public UIButton btnInfo;
    public UIButton btnInvoke;
    public UIButton btnAllianceInfo;
	public UILabel lblRightDesc;
	public GameObject empty;
	public GKListView listView;
	public UIButton btnFillDefenseValue;
	public AllianceTerritoryInfoListItem itemTemplate;
	public AllianceTerritoryInfoBuffs buffs;

    /// <summary>
    /// Replaced on each SetData call; the list callbacks and button handlers all read these, and
    /// only clickUnlockItem and clickLockedItem return early while building is null.
    /// </summary>
    GKClient.AllianceBuildingVO building;
    GKClient.MapCellVO cell;
    GKClient.AllianceBuildingStatus status;
    /// <summary>
    /// Set to true only in BE_ATTACK for viewers on the building's side; it switches the list from
    /// 50 slot rows to exactly one row per joined member.
    /// </summary>
    bool isDestoryList = false;
    /// <summary>
    /// Button positions taken from the prefab layout in Awake; SetData moves btnInfo back to
    /// leftPos for same-alliance viewers.
    /// </summary>
    Vector3 leftPos, midPos, rightPos;

    public UITexture towerSickle;
    public GameObject flags;
    /// <summary>
    /// Binds the list view's row, count and height callbacks to this component, so this must run
    /// before any ReloadData.
    /// </summary>
    public void Awake()
	{
        lblInfo.text = SELSAVIO.I18N.I18n.T("common.lookat");
		lblInvoke.text = SELSAVIO.I18N.I18n.T("common.invoke");
		lblAllianceInfo.text = SELSAVIO.I18N.I18n.T("common.look.allianceinfo");

        listView.itemForRowAtIndexPath = GetItems;
        listView.numOfRows = GetTotal;
        listView.heightForRowAtIndexPath = GetHeight;

        leftPos = btnInfo.transform.localPosition;
        midPos = btnAllianceInfo.transform.localPosition;
        rightPos = btnInvoke.transform.localPosition;
	}
    public void SetData(GKClient.AllianceBuildingVO vo, GKClient.MapCellVO cell)
    {
        building = vo;
        this.cell = cell;
        // The status is read once here; the troop label and UpdateUIWithStatus both use this
        // snapshot, so a status change only shows after the next SetData.
        status = building.CurrentStatus;
        // Any open buff panel is closed on every refresh.
        buffs.Hide();

        lblBannerDesc.text = building.bannerDesc;
        lblBuildingStatus.text = building.statusDesc;
        imgBuilding.mainTexture = Resources.Load<Texture2D>(AllianceTerritoryProxy.Instance.GetBuildingIco(vo.typeid,vo.IsDamaged));
        AllianceTerritoryProxy.Instance.SetTowerSickle(towerSickle, building);
        flags.gameObject.SetActive(building.IsCity && !building.IsDamaged);

        lblBuildingDesc.text = SELSAVIO.I18N.I18n.T("common.citydefensevalue") + ": ";
        // SetData runs again on each refresh, and a second InvokeRepeating would add another
        // one-second tick, so any running timer is cancelled first.
        if (IsInvoking("updateDefendValue"))
        {
            CancelInvoke("updateDefendValue");
        }
        // While a countdown runs, the label shows leftBuildValue through FormatValue and is
        // refreshed every second from time 0; otherwise it shows current over total with commas,
        // e.g. "1,200/5,000".
        if (building.leftTime > 0)
        {
            UpdateBuildingValue(building.FormatValue(building.leftBuildValue), building.leftBuildValue);
            //有倒数时间
            InvokeRepeating("updateDefendValue", 0f, 1f);
        }
        else
        {
            UpdateBuildingValue(building.CurrentDefenseValue.FormatWithComma() + "/" + building.TotalDefenseValue.FormatWithComma(),building.CurrentDefenseValue);
            //没有倒数时间
        }

        lblTroopDesc.text = building.troopDesc + ": ";
        // Under attack only the troops present are shown; in any other status they are shown
        // against capacity, e.g. "300/1,000".
        if (status == GKClient.AllianceBuildingStatus.BE_ATTACK)
        {
            lblTroopValue.text = building.troops_num.FormatWithComma();
        }
        else
        {
            lblTroopValue.text = building.troops_num.FormatWithComma() + "/" + building.troops_capacity.FormatWithComma();
        }

        // The time row is shown only when buildSpeedDesc is non-empty, and only then does
        // UpdateTime start ticking.
        if (string.IsNullOrEmpty(building.buildSpeedDesc))
        {
            prop2.SetActive(false);
        }
        else
        {
            prop2.SetActive(true);
            lblStatusTime.text = building.FormatStatusTime;
            if (IsInvoking("UpdateTime"))
            {
                CancelInvoke("UpdateTime");
            }
            InvokeRepeating("UpdateTime", 0, 1);
        }

		Utils.ConnectLabel(lblBuildingDesc,lblBuildingValue);
		Utils.ConnectLabel(lblTroopDesc,lblTroopValue);

        // Same-alliance viewers get the info and invoke buttons, and the invoke button is green
        // only for R4 or R5, the same ranks OnInvoke accepts; everyone else sees only the
        // alliance-info button and never the fill-defense button.
        if (building.IsSameAlliance)
        {
            btnInfo.gameObject.SetActive(true);
            btnInvoke.gameObject.SetActive(true);
			PlayerProxy pp = PlayerProxy.Instance;
			GKClient.AlliancePosition alliancePos = (GKClient.AlliancePosition)pp.alliancePos;
			if (alliancePos == GKClient.AlliancePosition.R4 || alliancePos == GKClient.AlliancePosition.R5)
				btnInvoke.normalSprite = "greenbtn";
			else
				btnInvoke.normalSprite = "graybtn";

            btnInfo.transform.localPosition = leftPos;
            btnAllianceInfo.gameObject.SetActive(false);
        }
        else
        {
            btnFillDefenseValue.gameObject.SetActive(false);
            btnInfo.gameObject.SetActive(false);
            btnInvoke.gameObject.SetActive(false);
            btnAllianceInfo.gameObject.SetActive(true);
        }
        // This may show the fill-defense button again for same-alliance viewers, depending on the
        // current defense value.
        UpdateAddDefenseBtnStatus();

        empty.SetActive(false);
        UpdateUIWithStatus();
        listView.ReloadData();
    }
    /// <summary>
    /// When the value passed in reaches TotalDefenseValue, the shared QuickWindow is hidden, which
    /// closes the item window that OnClickDefenseValue opens once defense is full.
    /// </summary>
    void UpdateBuildingValue(string valtext,int currentValue)
    {
        lblBuildingValue.text = valtext;
        if (currentValue >= building.TotalDefenseValue)//满了
        {
            QuickWindow.instance.Hide();
        }
    }

    /// <summary>
    /// The fill button is shown only for the building's own alliance and only while it is not
    /// occupied by another alliance. While cell.extraInfo has time left, its leftBuildValue is
    /// compared with the total; otherwise CurrentDefenseValue is used. For example, 4,000 of 5,000
    /// shows the button and 5,000 of 5,000 hides it.
    /// </summary>
    void UpdateAddDefenseBtnStatus()
    {
        if (building.IsSameAlliance && !building.IsOccupyByOther)//占领了关闭这个按钮
        {
            if (cell.extraInfo != null && cell.extraInfo.leftTime > 0)
            {
                btnFillDefenseValue.gameObject.SetActive(cell.extraInfo.leftBuildValue < building.TotalDefenseValue);
            }
            else
            {
                btnFillDefenseValue.gameObject.SetActive(building.CurrentDefenseValue < building.TotalDefenseValue);
            }
        }
        else
        {
            btnFillDefenseValue.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The one-second tick started by SetData. It stops itself once leftTime reaches 0, and the
    /// label stays on the countdown format until the next SetData.
    /// </summary>
    void updateDefendValue()
    {
        if (building.leftTime > 0)
        {
            UpdateBuildingValue(building.FormatValue(building.leftBuildValue), building.leftBuildValue);
        }
        else
        {
            CancelInvoke("updateDefendValue");
        }
        UpdateAddDefenseBtnStatus();
    }

    /// <summary>
    /// When the countdown ends, the timer stops and the QuickWindow is hidden.
    /// </summary>
    void UpdateTime()
    {
        if (building.leftTime > 0)
        {
            lblStatusTime.text = building.FormatStatusTime;
        }
        else
        {
            CancelInvoke("UpdateTime");
            QuickWindow.instance.Hide();
        }
    }

    /// <summary>
    /// Chooses between the member list and the empty placeholder with the spy text, based on the
    /// status snapshot and the viewer's side. For a status not in the switch, the list is left as
    /// it was and isDestoryList stays false.
    /// </summary>
    private void UpdateUIWithStatus()
    {
        isDestoryList = false;
        switch (status)
        {
            case GKClient.AllianceBuildingStatus.BUILDING:
            case GKClient.AllianceBuildingStatus.NOT_FINISH:
            case GKClient.AllianceBuildingStatus.TROOP_RESIDE:
            case GKClient.AllianceBuildingStatus.NO_TROOP_RESIDE:
            case GKClient.AllianceBuildingStatus.DAMAGED:
            case GKClient.AllianceBuildingStatus.REPAIRING:
                if (building.IsSameAlliance)
                {
                    listView.gameObject.SetActive(true);
                    empty.SetActive(false);
                    lblRightDesc.text = string.Empty;
                    isDestoryList = false;
                    listView.ReloadData();
                }
                else
                {
                    listView.gameObject.SetActive(false);
                    empty.SetActive(true);
                    lblRightDesc.text = SELSAVIO.I18N.I18n.T("common.spyalliancecity.desc");
                }
                break;
            case GKClient.AllianceBuildingStatus.BE_ATTACK:
                // During an attack, the list is also shown when the building is occupied by the
                // viewer's alliance or by the viewer, and it lists only the joined members.
                if (building.IsSameAlliance || building.IsOccupyBySameAlliance || building.IsOccupyBySelf)
                {
                    listView.gameObject.SetActive(true);
                    empty.SetActive(false);
                    lblRightDesc.text = string.Empty;
                    isDestoryList = true;
                    listView.ReloadData();
                }
                else
                {
                    listView.gameObject.SetActive(false);
                    empty.SetActive(true);
                    lblRightDesc.text = SELSAVIO.I18N.I18n.T("common.spyalliancecity.desc");
                }
                break;
        }
    }

    /// <summary>
    /// The callback is empty, so tapping the panel's mask only hides it.
    /// </summary>
    public void OnInfo()
    {
        buffs.Show();
        buffs.SetTitle(SELSAVIO.I18N.I18n.T("common.lookat"));
        buffs.SetData(building, ()=>{});
    }

    /// <summary>
    /// Only R4 and R5 may invoke. The confirm text is chosen by building kind: city, then tower,
    /// and anything else uses the flag text. On yes, the invoke request is sent and the animation
    /// notification is posted at the cell's coordinates when the server replies. Other ranks get a
    /// notice alert.
    /// </summary>
    public void OnInvoke()
    {
        PlayerProxy pp = PlayerProxy.Instance;
        GKClient.AlliancePosition alliancePos = (GKClient.AlliancePosition)pp.alliancePos;

        if (alliancePos == GKClient.AlliancePosition.R4 || alliancePos == GKClient.AlliancePosition.R5)
        {
            string notice = string.Empty;
            if (building.IsCity)
            {
                notice = "confirm.notice.alliancebuilding.invoke";
            }
            else if (building.IsTower)
            {
                notice = "confirm.notice.alliancetower.invoke";
            }
            else 
            {
                notice = "confirm.notice.allianceflag.invoke";
            }
            GKAlert.Show(SELSAVIO.I18N.I18n.T(notice), string.Empty, GKClient.ALERT_LEVEL.NOTICE, 6, SELSAVIO.I18N.I18n.T("common.yes"), () =>
            {
                AllianceTerritoryProxy.Instance.InvokeAllianceBuilding(building.typeid, building.id, () =>
                {
                    AllianceTerritoryProxy.Instance.SendNotification(new PlaceBuildingNotication("PlayInvokeBuildingAnimation", building, cell.localX, cell.localY));
                });
                // The window closes right after the request is sent and does not wait for the
                // reply.
                window.CloseWindow();
            }, () =>
            {
            }, SELSAVIO.I18N.I18n.T("common.no"));
        }
        else
        {
            //提示"4104需要联盟位置为R4或R5才有该权限"
            GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.server.21011"), string.Empty, GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty);
        }
    }

    /// <summary>
    /// Opens the alliance dialog for the building's owning alliance, with "from" set to 0.
    /// </summary>
    public void OnAllianceInfo()
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["id"] = building.alliance_id;
        args["from"] = 0;
        GKFrameManager.Instance.Show("alliance_dialog", "alliance_dialog", args, "popbigwindow");
    }

    /// <summary>
    /// Rows are reused from the pool, or created from itemTemplate when the pool is empty. In
    /// member mode, row index maps straight to joinMembers. In slot mode, rows below slotsCount
    /// hold joined members first, then reserved slots, then open slots, and all later rows are
    /// locked. Example: slotsCount 5 with 2 members and 1 reserved name gives rows 0-1 as members,
    /// row 2 as slotsSpecialList[0], rows 3-4 as open slots and rows 5-49 as locked.
    /// </summary>
    public IListItem GetItems(GKListView listView, int index)
    {
        AllianceTerritoryInfoListItem item = listView.DequeueReusableItem(AllianceTerritoryInfoListItem.TypeName) as AllianceTerritoryInfoListItem;
        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as AllianceTerritoryInfoListItem;
        }
        if (isDestoryList)
        {
            item.SetJoinedData(building.joinMembers[index], building.statusDesc);
        }
        else
        {
            if (index < building.slotsCount)
            {
                if (index < building.joinMembers.Count)
                {
                    item.SetJoinedData(building.joinMembers[index], building.statusDesc);
                }
                else if (index - building.joinMembers.Count < building.slotsSpecialList.Count)
                {
                    // Turns the row index into an offset past the joined members; for example, row
                    // 2 with 2 members reads slotsSpecialList[0].
                    index = index - building.joinMembers.Count < 0 ? 0 : index - building.joinMembers.Count;
                    item.SetUnLockedData(building.slotsSpecialList[index]);
                }
                else
                {   //	NOTE: Join slots that are unlocked to everyone are called "unlocked" (not reserved for specific player)
                    item.SetUnLockedData(string.Empty);
                }
            }
            else
            {
                item.SetLockedData();
            }
        }
        return item;
    }

    /// <summary>
    /// Slot mode lists a fixed 50 rows, covering both open and locked slots.
    /// </summary>
    public int GetTotal(GKListView listView)
    {
        if (isDestoryList)
        {
            return building.joinMembers.Count;
        }
        return 50;
    }

    /// <summary>
    /// Rows that hold a joined member add the extra height of that member's expanded troop grid to
    /// cellHeight; all other rows use cellHeight alone. This matches GetItems, where member rows
    /// come first.
    /// </summary>
    private float GetHeight(GKListView listView, int index)
    {
        float height = listView.cellHeight;
        if (index < building.joinMembers.Count)
        {
            height += AllianceTerritoryInfoListItem.GetHeight(building.joinMembers[index]);
        }
        else
        {
            return height;
        }
        return height;
    }
    /// <summary>
    /// Reached from an unlocked row through SendMessageUpwards. Joining is allowed if the player's
    /// id is a key in slotsSpecial, or if free slots remain, counted as slotsCount minus reserved
    /// minus joined. Example: 5 slots, 1 reserved and 3 joined leave 1 free, so joining is allowed;
    /// with 4 joined none are free and the "not for you" notice shows. Each key is parsed with
    /// Convert.ToInt32 and must be numeric.
    /// </summary>
    public void clickUnlockItem()
    {
        if (building == null)
        {
            return;
        }
        bool contain = false;
        if (building.slotsSpecial != null)
        {
            foreach (KeyValuePair<string, string> pair in building.slotsSpecial)
            {
                if (System.Convert.ToInt32(pair.Key) == PlayerProxy.Instance.playerId)
                {
                    contain = true;
                    break;
                }
            }
        }
        if (contain)
        {
            showJoinTroop();
        }
        else
        {
            int specialCount = building.slotsSpecial != null ? building.slotsSpecial.Count : 0;
            if ((building.slotsCount - specialCount - building.joinMembers.Count) > 0)
            {
                showJoinTroop();
            }
            else
            {
                GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.rally.slot.notforyou"), SELSAVIO.I18N.I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty);
            }
        }
    }

    /// <summary>
    /// The troop limit is capacity minus TotalTroops, clamped to 0..capacity; for example, 10,000
    /// minus 7,500 gives 2,500, and a building already full gives 0. A map cell VO that points at
    /// the building is built to open troop selection as a reinforce march.
    /// </summary>
    private void showJoinTroop()
    {
        int maximum = Mathf.Clamp(building.troops_capacity - building.TotalTroops, 0, building.troops_capacity);
        GKClient.MapCellVO vo = new GKClient.MapCellVO();
        vo.localX = building.x;
        vo.localY = building.y;
        vo.obj_type = 13;
        vo.obj_id = building.id;

        GKView.MarchVO marchVO = new GKView.MarchVO(MarchSubType.REINFORCE, vo, maximum, 0, 0, true);
        GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", marchVO, "popbigwindow");
    }

    /// <summary>
    /// Reached from a locked row. When the troops are full it only shows a notice. Otherwise it
    /// builds a rally VO aimed at the building, with the first joined member as leader (or the
    /// player if none have joined), copies each joined member into it, and opens the item window
    /// with an unlock item. The result comes back to callbackClickLockedItem.
    /// </summary>
    public void clickLockedItem()
    {
        if (building == null)
        {
            return;
        }
        if (building.TotalTroops >= building.troops_capacity)
        {
            GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.war.troop.maximum"), SELSAVIO.I18N.I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty);
            return;
        }
        RallyAttackLockedItem lockItem = new RallyAttackLockedItem();
        AllianceWarAttackItemVO info = new AllianceWarAttackItemVO();
        info.d_objtype = 13;
        info.d_obj_id = building.id;
        if (building.joinMembers.Count > 0)
        {
            info.a_player_id = building.joinMembers[0].player_id;
        }
        else
        {
            info.a_player_id = PlayerProxy.Instance.playerId;
        }
        info.rally_members = new List<GKServer.RallyMemberVO>();
        foreach (AllianceBuildingMember member in building.joinMembers)
        {
            GKServer.RallyMemberVO rallyMember = new GKServer.RallyMemberVO();
            rallyMember.march_id = member.march_id;
            rallyMember.job_id = member.job_id;
            rallyMember.player_id = member.player_id;
            rallyMember.player_name = member.player_name;
            rallyMember.player_icon = member.player_icon;
            rallyMember.march_type = member.march_type;
            rallyMember.start_time = member.start_time;
            rallyMember.end_time = member.end_time;
            rallyMember.troops = member.troops;
            rallyMember.dragon_type = member.dragon_type;
            rallyMember.dragon_level = member.dragon_level;
            info.rally_members.Add(rallyMember);
        }
        lockItem.checkbox1Label = "unlock.for.myself";
        lockItem.checkbox2Label = "unlock.for.othermembers";
        lockItem.rallyVO = info;
        lockItem.callback = callbackClickLockedItem;
        var data = new GetAndUseItemData(new int[] { 40602 }, lockItem);
        QuickWindow.instance.Show("getanduse_item_content", data);
    }

    /// <summary>
    /// Resource and item changes are applied even when the panel is hidden. The slot fields are
    /// updated only while the panel is active: the slot count only when positive, and the reserved
    /// map only when non-null.
    /// </summary>
    private void callbackClickLockedItem(GKServer.WarRallUnlockSlotResponseVO response)
    {
        if (response.player_resource != null)
        {
            PlayerProxy.Instance.SeedResource(response.player_resource);
        }
        if (response.item != null)
        {
            ItemProxy.Instance.ChangePlayerItems(response.item);
        }
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (response.slots_num > 0)
        {
            building.slotsCount = response.slots_num;
        }
        if (response.slots_special != null)
        {
            building.slotsSpecial = response.slots_special;
        }

        refreshAllianceWarListTransform();
    }

    /// <summary>
    /// Reached through SendMessageUpwards when a row expands or collapses, so GetHeight is asked
    /// again for every row.
    /// </summary>
    public void refreshAllianceWarListTransform()
    {
        listView.ReloadData();
    }

    public void refreshRallyList()
    {
    }
    /// <summary>
    /// Opens an item window with two callbacks. The first runs after an item is used: it copies
    /// job_end_time into cell.extraInfo, reruns SetData, and hides the window once buildingValue
    /// reaches the total. The second reports whether defense is already full, using the same
    /// countdown-or-current rule as UpdateAddDefenseBtnStatus.
    /// </summary>
    public void OnClickDefenseValue()
    {
        QuickWindow.instance.Show("getanduse_item_content",
            ItemProxy.Instance.getAddAllianceTerritoryDefenseData(building, () =>
                {
                    // Unity's overloaded equality makes a destroyed component compare equal to
                    // null, so the callback does nothing if this panel was destroyed while the
                    // window was open.
                    if (this != null && gameObject != null)
                    {
                        if (cell.extraInfo != null)
                        {
                            cell.extraInfo.end_time = building.job_end_time;
                        }
                        SetData(building, cell);
                        if (building.buildingValue >= building.TotalDefenseValue)
                        {
                            QuickWindow.instance.Hide();
                        }
                    }
                }, () =>
                {
                    int current = 0;
                    if (cell.extraInfo != null && cell.extraInfo.leftTime > 0)
                    {
                        current = cell.extraInfo.leftBuildValue;
                    }
                    else
                    {
                        current = building.CurrentDefenseValue;
                    }
                    return current >= building.TotalDefenseValue;
                }));
    }
}
