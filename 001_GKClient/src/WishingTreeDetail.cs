/*
 * Shows a table of wishing tree levels with their per-level values and highlights the row for the
 * player's current wish level. The mediator turns the wishing tree GDS rows into lists of
 * comma-formatted strings and passes them to the view through initData. The view feeds a
 * GKListView through two delegates. One reports the row count and the other builds or reuses one
 * WishingTreeDetailItem per row, which fills its labels and picks a background.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using UnityEngine;

public class WishingTreeDetailViewMediator : GKContentMediator
{
    public new const string NAME = "WishingTreeDetailViewMediator";

    /// <summary>
    /// Filled only when empty, so later OnCreate calls on this mediator reuse the same rows.
    /// </summary>
    private List<List<string>> strList = new List<List<string>>();

    public WishingTreeDetailViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    public WishingTreeDetailView WishingTreeDetailView
    {
        get
        {
            return ViewComponent as WishingTreeDetailView;
        }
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
        if (strList.Count == 0)
        {
            foreach (WishingTreeGDS gds in GDSManager.Instance.wishingGDS)
            {
                // The column order is level, wood, food, stone, ore, silver and free, the same
                // order as the header labels set in Awake.
                strList.Add(new List<string> { gds.LEVEL.FormatWithComma()
                , gds.WISH_WOOD.FormatWithComma(), gds.WISH_FOOD.FormatWithComma()
                , gds.WISH_STONE.FormatWithComma(), gds.WISH_ORE.FormatWithComma()
                , gds.WISH_SILVER.FormatWithComma(), gds.FREE.FormatWithComma()});
            }
        }
        this.WishingTreeDetailView.initData(strList);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>();
    }
}

[ContentID("wishing_tree_detail_content")]
[Register(typeof(WishingTreeDetailViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class WishingTreeDetailView : GKContent
{
    public GKListView listView;
    public WishingTreeDetailItem detailItemPrefab;
    public List<List<string>> rows;

    public UILabel lblDetailTips;
    public UILabel lblLevel;
    public UILabel lblWood;
    public UILabel lblFood;
    public UILabel lblStone;
    public UILabel lblOre;
    public UILabel lblSliver;
    public UILabel Free;

    void Awake()
    {
        // The list view pulls its data through these delegates, so initData must set rows before a
        // reload.
        listView.itemForRowAtIndexPath = GetItem;
        listView.numOfRows = GetTotal;

        lblDetailTips.text = I18n.T("wishingtree.ui.detail.tips");
        lblLevel.text = I18n.T("common.level");
        lblWood.text = I18n.T("common.wood.name");
        lblFood.text = I18n.T("common.food.name");
        lblStone.text = I18n.T("common.stone.name");
        lblOre.text = I18n.T("common.ore.name");
        lblSliver.text = I18n.T("common.sliver.name");
        Free.text = I18n.T("common.free");
    }

    IListItem GetItem(GKListView listView, int index)
    { 
        // Reuses a queued item of this type if one is available, otherwise instantiates the
        // prefab.
        var item = listView.DequeueReusableItem(WishingTreeDetailItem.TypeName) as WishingTreeDetailItem;
        if (item == null)
        {
            item = listView.CreateNewItem(detailItemPrefab) as WishingTreeDetailItem;
        }

        // Set before setData because the background choice reads the index.
        item.ItemIndex = index;
        item.setData(this.rows[index], WishingTreeProxy.Instance.wishVO.wish_level);
        return item;
    }


    int GetTotal(GKListView listView)
    {
        return rows.Count;
    }

    /// <summary>
    /// ReloadData makes the list view call GetTotal and GetItem for the new rows.
    /// </summary>
    public void initData(List<List<string>> data)
    {
        window.head.closeButton.gameObject.SetActive(true);
        rows = data;
        listView.ReloadData();
    }
}

public class WishingTreeDetailItem : ViewListItem
{
    public const string LIGHT = "common_table_light";
    public const string DARK = "common_table_dark";
    public const string SELECT = "common_table_select";

    public static string TypeName = "WishingTreeDetailItem";

    public UISprite bg;
    public UILabel[] lblArray;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }


    /// <summary>
    /// lblArray needs at least as many labels as the row has columns. Rows built by the mediator
    /// have seven.
    /// </summary>
    public void setData(List<string> strList,int wishingTreeLevel)
    {
        for (int i = 0; i < strList.Count; i++)
            lblArray[i].text = strList[i];

        if (this.bg != null)
        {
            // The row whose level text equals the current wish level gets SELECT. Other rows
            // alternate by index, so index 3 gets DARK and index 4 gets LIGHT.
            this.bg.spriteName = strList[0] == wishingTreeLevel.ToString() ? SELECT : (this.itemIndex % 2 != 0) ? DARK : LIGHT;
        }
    }
}
