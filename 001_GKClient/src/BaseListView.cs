using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A window content holding one GKListView of listItem rows over datas: it answers the list's
/// data source calls (row count, row items made from the listItem template or reused), sizes the
/// rows from the template's collider, and shows emptyWarning when there is nothing to list.
/// </summary>
public class BaseListView : GKContent
{
    public GKListView listView;
    public ViewListItem listItem;

    public GameObject emptyWarning;
    public UILabel lblEmptyWarning;

    protected List<GKClientVO> datas;

    // 是否开启滚动时自动触发 item 事件
    protected bool isFocusItem;

    // Left to the subclasses, for their own one-time setup after initUI.
    protected bool isInitUI;

    private bool isInitListView = false;

    public override void Awake()
    {
        base.Awake();
        listView.numOfRows = GetTotalNum;
        listView.itemForRowAtIndexPath = GetItem;
    }

    private IListItem GetItem(GKListView listView, int index)
    {
        return ItemForRowAtIndexPath(listView, index);
    }

    // 初始化 GKListView 属性
    public virtual void initUI()
    {
        // Runs once: the row size comes from the template's collider, the focus sits half a row in.
        if (isInitListView || listItem == null)
        {
            return;
        }
        isInitListView = true;
        BoxCollider collider = listItem.GetComponent<BoxCollider>();
        if (collider == null)
        {
            Debug.LogError("-----Collider of item is not exist!!");
            return;
        }
        Vector3 itemSize = collider.size;
        if (listView.movement == UIScrollView.Movement.Horizontal)
        {
            listView.cellWidth = itemSize.x;
            listView.cellHeight = itemSize.y;
            listView.focusOffset = listView.cellWidth * 0.5f;
            listView.focusArea = listView.cellWidth;
        }
        else
        {
            listView.cellWidth = itemSize.x;
            listView.cellHeight = itemSize.y;
            listView.focusOffset = listView.cellHeight * 0.5f;
            listView.focusArea = listView.cellHeight;
        }
        listView.focusScale = 1;
        listView.focusItem = isFocusItem;
    }

    // 创建或重用一行
    public virtual ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        ViewListItem item = listView.DequeueReusableItem(listItem.Type) as ViewListItem;
        if (item == null)
        {
            item = listView.CreateNewItem(listItem);
            item.initUI();
        }
        return item;
    }

    // 总记录数
    protected virtual int GetTotalNum(GKListView listView)
    {
        if (datas == null)
        {
            return 0;
        }
        return datas.Count;
    }

    public virtual void clearData()
    {
        if (datas != null)
        {
            datas.Clear();
        }
        if (listView != null)
        {
            listView.RemoveAll();
        }
    }

    public virtual void setEmptyWarning()
    {
        if (emptyWarning == null)
        {
            return;
        }
        bool empty = datas == null || datas.Count == 0;
        emptyWarning.SetActive(empty);
        if (lblEmptyWarning != null)
        {
            lblEmptyWarning.gameObject.SetActive(empty);
        }
    }

    public void OnDestroy()
    {
        clearData();
    }
}
