/*
 * Builds two item lists and their mediators. The first is a gem showcase that keeps only level-6
 * gems and groups them one row per gem class, with a detail panel that lists the buffs of the
 * selected gem. The second is a player equipment grid whose cells show icon, quality, equipped
 * state and inlay. Each mediator clears its view and then initializes it when it is created, and
 * the equipment mediator also reloads its list on "player_equip_change". Cells report clicks
 * through SendMessageUpwards("clickItem", vo) to the list view, which tracks the selected gem in
 * currItem and highlights only cells in visible rows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One gem cell: holds its EquipGemVO and shows or hides the selection highlight.
/// </summary>
public class GemHelpItem : GridItem
{
    public GameObject normal;
    public GameObject select;
    public UITexture quality;

    public GKClient.EquipGemVO vo
    {
        get;
        set;
    }
    public UITexture Ico
    {
        get
        {
            return this._ico;
        }
    }
    /// <summary>
    /// Parents the cell under the given transform and resets its transform, so the grid can lay it
    /// out from a known starting state.
    /// </summary>
    public override void initUI(Transform parent)
    {
        base.initUI(parent);
        base.transform.parent = parent;
        base.transform.Reset();
    }
    /// <summary>
    /// A null VO is stored but returns early, which matters because setData dereferences vo; the
    /// GameObject is named by gem ID.
    /// </summary>
    public void initData(GKClient.EquipGemVO vo)
    {
        this.vo = vo;
        if (vo == null)
        {
            return;
        }
        base.gameObject.name = vo.ID.ToString();
        this.setData();
        this.setSelect(false);
    }
    public void setData()
    {
        // The icon arrives through a callback, so the texture may be applied after setData has
        // already returned.
        EquipProxy.Instance.loadGemIconTexture2D(this.vo.itemGDS, delegate(Texture2D receive)
        {
            this._ico.mainTexture = receive;
        }, base.gameObject);
        this.quality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(this.vo.ID);
        // The quality background is tinted by the gem's level, not by its ID.
        this.quality.color = Utils.getQualityColor(vo.GemLevel);
    }

    public void setSelect(bool isSelect)
    {
        this.select.SetActive(isSelect);
    }

    /// <summary>
    /// SendMessageUpwards calls clickItem on components of this object and its ancestors, which is
    /// how GemHelpListView.clickItem receives this gem.
    /// </summary>
    public void onItemClick()
    {
        base.SendMessageUpwards("clickItem", this.vo);
    }
}

[ContentID("gem_list_content"), SELSAVIO.MVC.RegisterAttribute(typeof(GemHelpListViewMediator)), RequireComponent(typeof(__RegisterMediator))]
public class GemHelpListView : GridItemListView
{
    public UILabel lblTitle;
    public UILabel label_name;
    public UIScrollView buffScroll;
    public UIGrid grid;
    public Transform gridItemTemp;

    public void Awake()
    {
        base.Awake();
        // The list view asks this method for each row as it builds rows, so datas must be filled
        // before ReloadData.
        this.listView.itemForRowAtIndexPath = new GKListView.GetItem(this.ItemForRowAtIndexPath);
    }
    public void initData()
    {
        this.lblTitle.text = SELSAVIO.I18N.I18n.T("common.showcase", null);
        this.updateGemList(false);
        this.setEmptyWarning();
    }
    /// <summary>
    /// autoSelect runs last because it searches the visible rows that ReloadData has just built.
    /// </summary>
    public void updateGemList(bool isEquip = false)
    {
        this.initData(null);
        this.listView.ResetPosition();
        this.listView.ReloadData();
        this.autoSelect();
    }
    /// <summary>
    /// Ignores voList and builds rows from the gem table, keeping only GEM_LEVEL 6 entries. A new
    /// row starts when GEM_CLASS changes, so classes must be contiguous. Example: level-6 gems with
    /// classes 1,1,2 give rows [[a,b],[c]]. An empty table throws at index 0.
    /// </summary>
    public override void formatDatas(List<GKClientVO> voList)
    {
        this.datas = new List<List<GKClientVO>>();
        List<EquipGemGDS> equipGemGDS = GDSManager.Instance.equipGemGDS;
        int rowClass = equipGemGDS[0].GEM_CLASS;
        List<GKClientVO> row = new List<GKClientVO>();
        for (int i = 0; i < equipGemGDS.Count; i++)
        {
            EquipGemGDS gem = equipGemGDS[i];
            if (gem.GEM_LEVEL == 6)
            {
                if (gem.GEM_CLASS == rowClass)
                {
                    row.Add(new GKClient.EquipGemVO(gem.GEM_ID, 0));
                }
                else
                {
                    rowClass = gem.GEM_CLASS;
                    this.datas.Add(row);
                    row = new List<GKClientVO>();
                    row.Add(new GKClient.EquipGemVO(gem.GEM_ID, 0));
                }
            }
        }
        // Only a class change flushes a row inside the loop, so the final row is added here.
        this.datas.Add(row);
    }
    protected void ListResetPosition()
    {
        this.listView.ResetPosition();
    }
    /// <summary>
    /// Reselects the gem in currItem if a visible row holds it; otherwise it falls back to the
    /// first gem of the first row and shows its details.
    /// </summary>
    public void autoSelect()
    {
        if (this == null || this.datas.Count <= 0)
        {
            return;
        }
        GKClient.EquipGemVO equipGemVO = null;
        List<IListItem> visibleItems = this.listView.VisibleItems;
        using (List<IListItem>.Enumerator enumerator = visibleItems.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                // Every visible row is cast to GemHelpGridItem, and the cast throws if a row is of
                // any other type.
                GemHelpGridItem gemHelpGridItem = (GemHelpGridItem)enumerator.Current;
                GemHelpItem item = gemHelpGridItem.getItem((int)this.currItem);
                if (item != null)
                {
                    equipGemVO = item.vo;
                    break;
                }
            }
        }
        if (equipGemVO == null)
        {
            equipGemVO = (GKClient.EquipGemVO)this.datas[0][0];
        }
        this.setItemDesc(equipGemVO);
        this.setSelcet(equipGemVO.ID, true);
    }
    /// <summary>
    /// Sets currItem and the name, then fills the buff grid. Index 0 of the builders supplies the
    /// buff text and index 1 supplies the diff text. Existing rows are reused, extra rows are
    /// destroyed, and the collider and clip area are resized to fit.
    /// </summary>
    private void setItemDesc(GKClient.EquipGemVO gemVO)
    {
        if (gemVO == null)
        {
            return;
        }
        this.currItem = (long)gemVO.ID;
        this.label_name.text = gemVO.name;
        StringBuilder[] buffTexts = gemVO.getGemBuffsString();
        string[] buffLines = buffTexts[0].ToString().Split(new char[]
        {
                    '\n'
        });
        string[] diffLines = buffTexts[1].ToString().Split(new char[]
        {
                    '\n'
        });
        // Both buff texts end with a newline, so the split yields one trailing empty entry, which
        // is why one is subtracted: "a\nb\n" gives 2 rows. diffLines is indexed with the same count
        // and must have at least as many lines.
        int rowCount = (buffLines != null) ? (buffLines.Length - 1) : 0;

        // Captured before the loop: setBuffItem reuses children below this index and creates new
        // ones at or above it.
        int childCount = this.grid.transform.childCount;
        for (int i = 0; i < rowCount; i++)
        {
            this.setBuffItem(buffLines[i], diffLines[i], childCount, i);
        }
        // Trims surplus rows from the end and re-reads the count after each removal. Example: 5
        // children and 3 buff rows remove the children at index 4, then 3.
        while (childCount > rowCount)
        {
            Transform child = this.grid.GetChild(childCount - 1);
            if (child == null)
            {
                break;
            }
            this.grid.RemoveChild(child);
            UnityEngine.Object.DestroyImmediate(child.gameObject);
            childCount = this.grid.GetChildList().Count;
        }
        // Asks the grid to lay the rows out again, since rows may have been added or removed.
        this.grid.repositionNow = true;
        BoxCollider gridCollider = this.grid.transform.parent.GetComponent<BoxCollider>();
        Vector2 size = gridCollider.size;
        // The collider height matches the row count and is centered below the top edge. Example: 4
        // rows at cellHeight 40 give height 160 and center.y -80.
        size.y = (float)rowCount * this.grid.cellHeight;
        gridCollider.size = size;
        Vector2 center = gridCollider.center;
        center.y = -size.y / 2f;
        gridCollider.center = center;
        UIPanel clipPanel = this.buffScroll.GetComponent<UIPanel>();
        Vector4 baseClipRegion = clipPanel.baseClipRegion;
        // The visible clip height is capped at 392, and taller content scrolls. Example: 480 gives
        // w 392 and y -196.
        float w = (size.y <= 392f) ? size.y : 392;
        baseClipRegion.w = w;
        baseClipRegion.y = -w / 2f;
        clipPanel.baseClipRegion = baseClipRegion;
        this.buffScroll.ResetPosition();
    }

    /// <summary>
    /// index is a row index into datas, so each cell shows all level-6 gems of one class.
    /// </summary>
    public IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        ListGridItem listGridItem = this.initListViewCell(listView, index);
        listGridItem.addItemIntoGrid(this.datas[index]);
        return listGridItem;
    }

    /// <summary>
    /// The old highlight is cleared while currItem still holds the previous ID. setItemDesc then
    /// overwrites currItem, so the highlight goes to the clicked gem.
    /// </summary>
    public void clickItem(GKClient.EquipGemVO gemVO)
    {
        if (this.currItem != -1L)
        {
            this.setSelcet(this.currItem, false);
        }
        this.clickItem(gemVO.ID.ToString());
        this.setItemDesc(gemVO);
        this.setSelcet(this.currItem, true);
    }
    /// <summary>
    /// Searches visible rows only and stops at the first match. Returns false when the gem's row is
    /// not visible, for example when it has been scrolled away.
    /// </summary>
    public bool setSelcet(long id, bool isSelcet)
    {
        bool result = false;
        List<IListItem> visibleItems = this.listView.VisibleItems;
        using (List<IListItem>.Enumerator enumerator = visibleItems.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                GemHelpGridItem gemHelpGridItem = (GemHelpGridItem)enumerator.Current;
                GemHelpItem item = gemHelpGridItem.getItem((int)id);
                if (item != null)
                {
                    item.setSelect(isSelcet);
                    result = true;
                    break;
                }
            }
        }
        return result;
    }
    public void OnDestroy()
    {
        this.clearData();
    }
    /// <summary>
    /// Linear search over every row, comparing against id cast to int; returns null when no gem
    /// matches.
    /// </summary>
    public GKClient.EquipGemVO getItem(long id)
    {
        for (int i = 0; i < this.datas.Count; i++)
        {
            for (int j = 0; j < this.datas[i].Count; j++)
            {
                GKClient.EquipGemVO equipGemVO = (GKClient.EquipGemVO)this.datas[i][j];
                if (equipGemVO.ID == (int)id)
                {
                    return equipGemVO;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Row i is reused if it exists; otherwise the template is cloned, named by its index and added
    /// to the grid. Backgrounds alternate dark on even rows and light on odd rows.
    /// </summary>
    private void setBuffItem(string buff, string diff, int count, int i)
    {
        Transform row = null;
        if (i < count)
        {
            row = this.grid.GetChild(i);
        }
        else
        {
            row = UnityEngine.Object.Instantiate<Transform>(this.gridItemTemp);
            row.gameObject.name = i.ToString();
            this.grid.AddChild(row);
            row.Reset();
        }
        if (row != null)
        {
            row.gameObject.SetActive(true);
            row.Find("buff_bg").GetComponent<UISprite>().spriteName = ((i % 2 == 0) ? "common_table_dark" : "common_table_light");
            UILabel buffLabel = row.Find("buff_text").GetComponent<UILabel>();
            // For Arabic, the text is converted by GKRTL.Convert and the label's own rtlConvert is
            // switched off, so only that one conversion applies.
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
            {
                buffLabel.rtlConvert = false;
                buffLabel.text = "[242217]" + GKRTL.Convert(buff);
            }
            else
            {
                buffLabel.text = "[242217]" + buff;
            }
            UILabel diffLabel = row.Find("diff_text").GetComponent<UILabel>();
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
            {
                diffLabel.rtlConvert = false;
                diffLabel.text = "[242217]" + GKRTL.Convert(diff);
            }
            else
            {
                diffLabel.text = "[242217]" + diff;
            }
            diffLabel.effectStyle = UILabel.Effect.None;
        }
    }
}

/// <summary>
/// Mediator for the gem showcase; it listens for no notifications.
/// </summary>
public class GemHelpListViewMediator : GKContentMediator
{
    public new const string NAME = "GemHelpListViewMediator";
    public GemHelpListViewMediator(object viewComponent) : base("GemHelpListViewMediator", viewComponent)
    {
    }
    public override void OnRegister()
    {
        base.OnRegister();
    }
    public override void OnRemove()
    {
        base.OnRemove();
    }
    protected override void OnCreate(object data)
    {
        // The mediator title is left empty because the view sets its own lblTitle in initData.
        this.SetTitle(string.Empty);
        this.View.clearData();
        this.View.initData();
    }
    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>>();
    }
    public GemHelpListView View
    {
        get
        {
            return base.ViewComponent as GemHelpListView;
        }
    }
}

/// <summary>
/// One row of equipment cells, indexed by PlayerEquipID so callers can find a cell by ID.
/// </summary>
public class PlayerEquipGridItem : ListGridItem
{
    public Dictionary<long, PlayerEquipItem> items = new Dictionary<long, PlayerEquipItem>();
    public static string TypeName = "PlayerEquipGridItem";

    public override string Type
    {
        get
        {
            return PlayerEquipGridItem.TypeName;
        }
    }
    public override void addItemIntoGrid(List<GKClientVO> list)
    {
        // i holds the count and j is the index.
        for (int i = list.Count, j = 0; j < i; j++)
        {
            PlayerEquipItem playerEquipItem = (PlayerEquipItem)UnityEngine.Object.Instantiate<GridItem>(this.item);
            playerEquipItem.initUI(base.transform);
            playerEquipItem.initData((GKClient.EquipVO)list[j]);
            this.uigrid.AddChild(playerEquipItem.transform);
            // Dictionary.Add throws if two entries in this row share a PlayerEquipID, or if the ID
            // is already present because removeGridItems was not called first.
            this.items.Add(playerEquipItem.equipVO.PlayerEquipID, playerEquipItem);
        }
        // Laid out once, after all cells have been added.
        this.uigrid.Reposition();
    }
    public override void removeGridItems()
    {
        // The lookup map is cleared under the same lock as getItem, before the base removes the
        // cells.
        lock (this.items)
        {
            this.items.Clear();
            base.removeGridItems();
        }
    }
    /// <summary>
    /// Returns null when the ID is not in this row.
    /// </summary>
    public PlayerEquipItem getItem(long id)
    {
        lock (this.items)
        {
            if (this.items.ContainsKey(id))
            {
                return this.items[id];
            }
        }
        return null;
    }
    public void OnDestroy()
    {
        this.removeGridItems();
    }
}

/// <summary>
/// Holds only inspector references for one buff line and has no behaviour.
/// </summary>
public class PlayerEquipBuffItem : UnityEngine.MonoBehaviour
{
    public UISprite bg;
    public UILabel name;
    public UILabel value;
    public GameObject line;
    public bool isTitle;
}

/// <summary>
/// One equipment cell. ID 0 means an empty slot and shows the empty panel instead of an icon.
/// </summary>
public class PlayerEquipItem : GridItem
{
    public UITexture quality;
    public GameObject equipStatus;
    public GameObject normal;
    public GameObject empty;
    public GameObject select;
    public UILabel lblEmptyContent;
    public SpecialEquipTimer specialTimer;
    private int craftStatus;
    private EquipMainTypeConstants type;

    public GKClient.EquipVO equipVO
    {
        get;
        set;
    }

    public UITexture Ico
    {
        get
        {
            return this._ico;
        }
    }

    public override void initUI(Transform parent)
    {
        base.initUI(parent);
        base.transform.parent = parent;
        base.transform.Reset();
    }
    /// <summary>
    /// type is always PLAYER here. A nonzero ID without buff data logs and returns before naming or
    /// drawing the cell, so the cell keeps whatever it showed before.
    /// </summary>
    public void initData(GKClient.EquipVO equipVO)
    {
        this.equipVO = equipVO;
        this.type = EquipMainTypeConstants.PLAYER;
        if (equipVO.ID != 0 && equipVO.equipmentBuffGDS == null)
        {
            UnityEngine.Debug.Log("-----Equip id:" + equipVO.ID + " is not exist!");
            return;
        }
        base.gameObject.name = equipVO.ID.ToString();
        this.equipStatus.SetActive(true);
        this.setData();
        this.setEquipStatus();
        this.setSelect(false);
        if (this.specialTimer != null)
        {
            this.specialTimer.setSpecialEquipTime(this.equipVO);
        }
    }
    /// <summary>
    /// An empty slot shows localized placeholder text and hides the inlay under the icon's parent.
    /// Any other item loads its icon, tints its quality background by EQUIP_QUALITY and sets up its
    /// inlay.
    /// </summary>
    public void setData()
    {
        if (this.type == EquipMainTypeConstants.PLAYER && equipVO.ID == 0)
        {
            this.normal.SetActive(false);
            this.empty.SetActive(true);
            this.lblEmptyContent.text = SELSAVIO.I18N.I18n.T("equipment.player_equipment_empty", null);
        }
        else
        {
            this.normal.SetActive(true);
            this.empty.SetActive(false);
        }
        if (this.normal.activeSelf)
        {
            EquipProxy.Instance.loadEquipIconTexture2D(this.equipVO, delegate(Texture2D receive)
            {
                this._ico.mainTexture = receive;
            }, base.gameObject);
            if (this.type == EquipMainTypeConstants.PLAYER)
            {
                this.quality.mainTexture = EquipProxy.Instance.loadIcoBGTexture();
                this.quality.color = Utils.getQualityColor(this.equipVO.equipmentBuffGDS.EQUIP_QUALITY);
            }
        }
        if (this.type == EquipMainTypeConstants.PLAYER && equipVO.ID == 0)
        {
            EquipInlay inlay = this._ico.transform.parent.GetComponentInChildren<EquipInlay>();
            if (inlay != null)
            {
                inlay.gameObject.SetActive(false);
            }
        }
        else
        {
            EquipProxy.Instance.setEquipInlay(this.type, this.equipVO, this._ico, null);
        }
    }

    public void setEquipStatus()
    {
        // An equipped item shows its status marker and a red background; an unequipped one shows a
        // white background.
        this.equipStatus.gameObject.SetActive(this.equipVO.isEquiped);
        this.setBGColor(this.equipVO.isEquiped ? Color.red : Color.white);
    }

    public void setSelect(bool isSelect)
    {
        this.select.SetActive(isSelect);
    }

    public void onItemClick()
    {
        base.SendMessageUpwards("clickItem", this.equipVO);
    }

    private void setBGColor(Color color)
    {
        base.transform.Find("bg").GetComponent<UISprite>().color = color;
    }

    /// <summary>
    /// Forwards the end of the tween to ancestors as PlayEquipmentAniFinished.
    /// </summary>
    public void OnEquipmentTweenFinished()
    {
        base.SendMessageUpwards("PlayEquipmentAniFinished");
    }

    /// <summary>
    /// Resetting to the beginning makes repeated calls replay the color tween from the start.
    /// </summary>
    public void playEquipmentAni(bool isPlayEquipmentAni)
    {
        if (isPlayEquipmentAni)
        {
            TweenColor bgTween = base.transform.Find("bg").GetComponent<TweenColor>();
            bgTween.ResetToBeginning();
            bgTween.Play();
        }
    }
}

public class PlayerEquipListMediator : GKContentMediator
{
    public new const string NAME = "PlayerEquipListMediator";

    public PlayerEquipListMediator(object viewComponent) : base("PlayerEquipListMediator", viewComponent)
    {
    }
    public override void OnRegister()
    {
        base.OnRegister();
    }
    public override void OnRemove()
    {
        base.OnRemove();
    }
    /// <summary>
    /// data must be an EquipTypeListData, or the cast throws.
    /// </summary>
    protected override void OnCreate(object data)
    {
        EquipTypeListData equipTypeListData = (EquipTypeListData)data;
        // Types below 7 use "common." plus the lowercased enum name as the title key; every other
        // type uses the event equipment title.
        if ((int)equipTypeListData.equipType < 7)
        {
            this.SetTitle(SELSAVIO.I18N.I18n.T("common."+ equipTypeListData.equipType.ToString().ToLower(),null));
        }
        else
        {
            this.SetTitle(SELSAVIO.I18N.I18n.T("common.event.equipment", null));
        }
        this.View.clearData();
        this.View.initData(equipTypeListData.equipType, equipTypeListData.viewType, equipTypeListData.playerEquipmentID, equipTypeListData.equips);
    }
    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        // Subscribes only to player_equip_change.
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>>
        {

            {
                "player_equip_change",new Action<SELSAVIO.MVC.INotification>(this.PlayerEquipChange)}
        };
    }
    /// <summary>
    /// Reloads when the notification carries no equipment, or when the equipment's EQUIP_TYPE
    /// matches the view's type; other types are ignored.
    /// </summary>
    private void PlayerEquipChange(SELSAVIO.MVC.INotification obj)
    {
        if (this.View == null)
        {
            return;
        }
        EquipNotication equipNotication = (EquipNotication)obj;
        if (equipNotication.equip != null)
        {
            if (equipNotication.equip.equipmentGDS.EQUIP_TYPE == (int)this.View.type)
            {
                this.View.updatePlayerEquipList(true);
            }
        }
        else
        {
            this.View.updatePlayerEquipList(true);
        }
    }
    /// <summary>
    /// The as-cast yields null when the component is not a PlayerEquipListView, which
    /// PlayerEquipChange checks.
    /// </summary>
    public PlayerEquipListView View
    {
        get
        {
            return base.ViewComponent as PlayerEquipListView;
        }
    }
}
