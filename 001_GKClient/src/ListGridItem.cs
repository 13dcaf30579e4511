/*
 * One list row hosting a UIGrid of GridItem children. Awake finds the UIGrid on this object or,
 * failing that, on a child. initUI sizes the grid cells from the child item's BoxCollider and adds
 * the blank gap only along the arrangement axis. It also sets how many items fit per line.
 * removeGridItems hands the current children to ItemProxy's cache and re-lays out the grid.
 * addItemIntoGrid does nothing in this class.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class ListGridItem : ViewListItem
{
	public static string TypeName = "ListGridItem";

	public enum Arrangement
	{
        Horizontal = 0,
        Vertical,
    }

    public GridItem item;   // Cell 子物体
    public Arrangement arrangement;    // Grid 排列方式

    protected UIGrid uigrid;
    private BoxCollider cellCollider;

    /// <summary>
    /// Overwritten by initUI with the per-row count computed by the list view.
    /// </summary>
    public int count = 1;   // Grid 内最大数量
    public int blank = 8;   // Grid 间距

    public override string Type {
        get {
            return TypeName;
        }
    }

    public void Awake() {
        if (uigrid == null) {
            uigrid = GetComponent(typeof(UIGrid)) as UIGrid;
            if (uigrid == null) {
                uigrid = transform.GetComponentInChildren<UIGrid>();
            }
            if (uigrid == null) {
                Debug.LogError("-----UIGrid is not exist!!");
            }
        }
    }

    // 重载函数用于为 Grid 添加子物体
    public virtual void initUI(int count, bool isBlankHorizontal = true, bool isBlankVertical = true)
    {
        if (uigrid == null)
        {
            return;
        }

        if (item == null)
        {
            Debug.LogError("-----Child gameobject is not exist!!");
            return;
        }

        this.count = count;



        if (cellCollider == null) {
            cellCollider = (BoxCollider)item.gameObject.GetComponent(typeof(BoxCollider));
            if (cellCollider == null) {
                Debug.LogError("-----Collider of child gameobject is not exist!!");
            }
        }

        // Fallback cell size when the child item has no collider. Example: a 100×120 collider with
        // Horizontal arrangement and blank 8 gives cells 108 wide and 120 high.
        float cellWidth = 100;
        float cellHeight = 100;

        if (cellCollider != null) {
            cellWidth = cellCollider.size.x;
            cellHeight = cellCollider.size.y;
        }

        if (arrangement == Arrangement.Horizontal)
        {
            uigrid.arrangement = UIGrid.Arrangement.Horizontal;

            uigrid.cellWidth = cellWidth + (isBlankHorizontal ? blank : 0);
            uigrid.cellHeight = cellHeight;            
        }
        else
        {
            uigrid.arrangement = UIGrid.Arrangement.Vertical;

            uigrid.cellWidth = cellWidth;
            uigrid.cellHeight = cellHeight + (isBlankVertical ? blank : 0);
        }
        // The grid wraps after count items per line.
        uigrid.maxPerLine = count;
        transform.Reset();
    }

    // Grid 移除子物体并刷新
    public virtual void removeGridItems()
    {
        // Without an ItemProxy instance the children are left in place and no reposition happens.
        if (ItemProxy.Instance == null) {
            return;
        }
        
        ItemProxy.Instance.cacheGridItem(item.GetType(), uigrid.GetChildList(), transform.parent); // 缓存 GridItem
        uigrid.Reposition();
    }

    public virtual void addItemIntoGrid(List<GKClientVO> sgList)
    {

    }
}
