/*
 * List view for content id player_buff_list, registered with BuffItemListMediator. initData keeps
 * only the buffs that BuffProxy marks as shown, attaching their workers, and hands them to the
 * GridItemListView base, whose datas hold one list of buffs per row. Each row is filled by
 * ItemForRowAtIndexPath. Progress updates search for a BuffItem by mix type among the visible rows
 * only, so a row scrolled out of view gets no update. Clicking a buff opens player_buff_sub with
 * its mix type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;

[ContentID("player_buff_list")]
[Register(typeof(BuffItemListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class BuffItemListView : GridItemListView {
    /// <summary>
    /// Makes the cell size shrink happen once, even if initListView runs again.
    /// </summary>
    private bool isInitUI = false;

    public BuffItemListView() {}

    public void Awake() {
        base.Awake();
        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
    }

    public void initData(List<GKClient.BuffVO> buffList) {
        List<GKClientVO> list = new List<GKClientVO>(buffList.Count);
        foreach (GKClient.BuffVO buffVO in buffList) {
            if (BuffProxy.Instance.isSHowBuff(buffVO.subType)) {
                // Workers are attached before the buff is listed, so progress data is ready when
                // the mediator's ticks arrive.
                BuffProxy.Instance.setBuffWorkers(buffVO);
                list.Add(buffVO);
            }
        }
        base.initData(list);
    }

    public override void initListView() {
        base.initListView();
        if (!isInitUI) {
            isInitUI = true;
            // The cell size along the scroll direction shrinks by half the blank, using integer
            // halving; for example, a blank of 20 or 21 removes 10.
            if (UIScrollView.Movement.Horizontal == listView.movement) {
                listView.cellWidth -= (listGridItem.blank >> 1);
            } else {
                listView.cellHeight -= (listGridItem.blank >> 1);
            }
        }
    }

    public IListItem ItemForRowAtIndexPath(GKListView listView, int index) {
        ListGridItem listItem = initListViewCell(listView, index);
        listItem.addItemIntoGrid(datas[index]);
        return listItem;
    }

    /// <summary>
    /// Reached through SendMessageUpwards from BuffItem. The id is the mix type, and
    /// BuffSubItemListMediator converts it back with Convert.ToInt32.
    /// </summary>
    public void clickItem(string id) {
        base.clickItem(id);
        QuickWindow.instance.Show ("player_buff_sub", id);
    }

    /// <summary>
    /// Matches on sub type, replaces the stored ApiBuffVO and re-attaches workers. Only the data
    /// changes; no cell is redrawn here.
    /// </summary>
    public void setChangeItem(GKServer.ApiBuffVO apiBuffVO) {
        foreach(List<GKClientVO> itemList in datas) {
            foreach (GKClientVO clientVO in itemList) {
                GKClient.BuffVO buffVO = (GKClient.BuffVO) clientVO;
                if (buffVO.subType == apiBuffVO.sub_type) {
                    buffVO.ApiBuffVO = apiBuffVO;
                    BuffProxy.Instance.setBuffWorkers(buffVO);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Stops at the first visible row that holds a cell for the mix type; when no row has one,
    /// nothing changes.
    /// </summary>
    public void setPercent(int mixType, float percent, int lefttime) {
        List<IListItem> items = listView.VisibleItems;
        foreach (IListItem item in items) {
            BuffListGridItem buffListItem = (BuffListGridItem) item;
            BuffItem tbItem = buffListItem.getBuffItem(mixType);
            if (tbItem != null) {
                tbItem.showPercent();
                tbItem.setPercent(percent, lefttime);
                break;
            }
        }
    }

    public void hidePercent(int mixType) {
        List<IListItem> items = listView.VisibleItems;
        foreach (IListItem item in items) {
            BuffListGridItem tribeTechListItem = (BuffListGridItem) item;
            BuffItem tbItem = tribeTechListItem.getBuffItem(mixType);
            if (tbItem != null) {
                tbItem.hidePercent();
                break;
            }
        }
    }
}
