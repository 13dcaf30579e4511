/*
 * Shows a flat list of GKClientVO in a GKListView by packing it into rows of itemCount entries,
 * each row drawn by a ListGridItem cell. initListView measures the list view's and the cell item's
 * box colliders once to derive itemCount and the cell size. initData therefore calls it before
 * formatDatas, which splits the list using itemCount. The row-count callback returns the number of
 * packed rows. Cells are recycled through the list view's reuse queue and emptied before reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class GridItemListView : GKContent
{
    public GKListView listView;
    public ListGridItem listGridItem;   // GridItem

    public StoreConstants storeType;
    public int tab;

    public GameObject emptyWarning;
    public UILabel lblEmptyWarning;

    protected List<List<GKClientVO>> datas;

    protected bool isFocusItem;   // 是否开启滚动时自动触发 item 事件

    public bool isBlankHorizontal = true;   // 子物体之间的横向是否有空隙
    public bool isBlankVertical = true;     // 子物体之间的纵向是否有空隙

    private int itemCount;  // List 内每排 Item 的数量

    protected long currItem;  // 当前点击的 Item

    public override void Awake()
    {
        // The row arrangement is opposite to the scroll direction. A horizontally scrolling list
        // stacks each cell's items vertically, and a vertical list lays them out side by side.
        listView.dragPanel.disableDragIfFits = false;
        listView.dragPanel.GetComponent<UIPanel>().clipSoftness = Vector2.zero;
        if (listView.movement == UIScrollView.Movement.Horizontal)
        {
            listGridItem.arrangement = ListGridItem.Arrangement.Vertical;
        }
        else
        {
            listGridItem.arrangement = ListGridItem.Arrangement.Horizontal;
        }

        listView.numOfRows = GetTotalNum;
    }

    public void initData(List<GKClientVO> voList)
    {
        initListView();
        formatDatas(voList);
        // currItem is reset to -1 before the reload.
        currItem = -1;
        setEmptyWarning();
        listView.ReloadData();
    }

    public void clearData()
    {
        if (datas != null) {
            datas.Clear();
        }

        if (listView != null) {
            listView.RemoveAll();
        }
    }

    /// <summary>
    /// Packs voList into rows of itemCount. Example: itemCount 4 and 10 VOs give rows of 4, 4 and
    /// 2. An empty list gives no rows. If itemCount is still 0, index never equals it, so every VO
    /// lands in one row.
    /// </summary>
    public virtual void formatDatas(List<GKClientVO> voList)
    {
        datas = new List<List<GKClientVO>>();
        List<GKClientVO> row = new List<GKClientVO>(itemCount);
        int index = 0;
        foreach (GKClientVO vo in voList)
        {
            row.Add(vo);
            index++;
            if (index == itemCount)
            {
                datas.Add(row);
                row = new List<GKClientVO>(itemCount);
                index = 0;
            }
        }
        if (index != 0)
        {
            datas.Add(row);
        }
    }

    private Boolean isInitListView = false;
    // 初始化 GKListView 属性
    public virtual void initListView()
    {
        // The flag is set before the collider checks, so a missing collider is logged once and not
        // retried.
        if (!isInitListView && listGridItem.item != null)
        {      
            isInitListView = true;      
            BoxCollider collider = (BoxCollider)listGridItem.item.GetComponent(typeof(BoxCollider));
            if (collider == null)
            {
                Debug.LogError("-----Collider of item is not exist!!");
                return;
            }

            BoxCollider viewCollider = (BoxCollider)listView.GetComponent(typeof(BoxCollider));
            if (viewCollider == null)
            {
                Debug.LogError("-----Collider of ListView is not exist!!");
                return;
            }
            Vector3 viewSize = viewCollider.size;
            Vector3 itemSize = collider.size;
            if (listView.movement == UIScrollView.Movement.Horizontal)
            {
                // Convert.ToInt32 rounds to the nearest integer instead of truncating. Example: a
                // vertical list 560 wide with items 100 wide and blank 8 gives 560/108 ≈ 5.19, so
                // 5 items per row. Each cell is one item plus the gap along the scroll axis, and
                // focus uses half a cell as offset and one cell as its area.
                itemCount = Convert.ToInt32(viewSize.y / (itemSize.y + (isBlankVertical ? listGridItem.blank : 0)));
                listView.cellWidth = itemSize.x + (isBlankHorizontal ? listGridItem.blank : 0);
                listView.cellHeight = viewSize.y;
                listView.focusOffset = listView.cellWidth * 0.5f;
                listView.focusScale = 1;
                listView.focusArea = listView.cellWidth;
                listView.focusItem = isFocusItem;
            }
            else
            {
                itemCount = Convert.ToInt32(viewSize.x / (itemSize.x + (isBlankHorizontal ? listGridItem.blank : 0)));
                listView.cellWidth = viewSize.x;
                listView.cellHeight = itemSize.y + (isBlankVertical ? listGridItem.blank : 0);
                listView.focusOffset = listView.cellHeight * 0.5f;
                listView.focusScale = 1;
                listView.focusArea = listView.cellHeight;
                listView.focusItem = isFocusItem;
            }

            // The view collider is only needed for measuring and is disabled afterwards.
            viewCollider.enabled = false;
        }
    }

    // 创建新的 ListGridItem
    public ListGridItem initListViewCell(GKListView listView, int index)
    {
        // A new cell gets initUI with the measured itemCount. A dequeued cell instead returns its
        // old grid children to the cache through removeGridItems.
        ListGridItem grid_item = listView.DequeueReusableItem(listGridItem.Type) as ListGridItem;
        if (grid_item == null)
        {
            grid_item = listView.CreateNewItem(listGridItem) as ListGridItem;
            grid_item.initUI(itemCount, isBlankHorizontal, isBlankVertical);   // 在 ItemForRowAtIndexPath 中调用初始化 UI
        }
        else {
            grid_item.removeGridItems();
        }
        return grid_item;
    }

    // 总记录数
    protected int GetTotalNum(GKListView listView)
    {
        if (datas == null)
        {
            return 0;
        }

        return datas.Count;
    }

    /// <summary>
    /// The id string is parsed as a long. Convert.ToInt64 returns 0 for null and throws on
    /// non-numeric text.
    /// </summary>
    public void clickItem(string id) {
        currItem = Convert.ToInt64(id);
    }

    public void clickItemDesc(string id) {
        currItem = Convert.ToInt64(id);
    }

    public void OnDestroy() {
        clearData();
    }

    /// <summary>
    /// Reads datas, so it must run after formatDatas. The warning is shown exactly when there are
    /// zero rows.
    /// </summary>
    public void setEmptyWarning() {
        if (emptyWarning == null) {
            return;
        }
        if (datas.Count > 0) {
            emptyWarning.SetActive(false);
            if (lblEmptyWarning != null) {
                lblEmptyWarning.gameObject.SetActive(false);
            }
        } else {
            emptyWarning.SetActive(true);
            if (lblEmptyWarning != null) {
                lblEmptyWarning.gameObject.SetActive(true);
            }

        }
    }
}
