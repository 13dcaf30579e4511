/*
 * Shows the monster guarding a resource tile and the item rewards for that tile's level. SetData
 * fills the description, loads the item list from the level table that matches the cell, sizes the
 * list, and then reloads it. The list view pulls its rows back through GetItems and GetTotal,
 * which both read the shared items list. The panel's first clip region and position are stored
 * once, so later calls can restore the full width.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;

/// <summary>
////新手引导魔物提示内容
/// </summary>
[ContentID("fte_monster_res_alert")]
[RegisterAttribute(typeof(FTEMonsterResAlertMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class FTEMonsterResAlert : GKContent
{
    public UILabel lblDesc;
    public GKListView listView;
    public AttackMonsterItem itemTemplate;

    /// <summary>
    /// Row data for the list view, rebuilt on each SetData call and read by GetItems and GetTotal.
    /// </summary>
    private List<AttackMonsterItemVo> items = new List<AttackMonsterItemVo>();
    /// <summary>
    /// The panel's clip region on the first SetData call. Vector4.zero means it has not been
    /// captured yet.
    /// </summary>
    private Vector4 clipRegion = Vector4.zero;
    private Vector4 clipPosition = Vector4.zero;

    /// <summary>
    /// Fills the list with one reward row per item id of the matching level entry, then lays it out.
    /// </summary>
    public void SetData(MapCellVO mapCell)
    {

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("monstername", MonsterProxy.Instance.GetMonsterNameByResourceLevel(mapCell.obj_type, (int)(mapCell.kind), mapCell.level));
        lblDesc.text = I18n.T("mapres.event.monster.detail", param);

        // The callbacks are wired before ReloadData, so the list asks this object for its row
        // count and rows.
        listView.itemForRowAtIndexPath = new GKListView.GetItem(GetItems);
        listView.numOfRows = new GKListView.NumOfRows(GetTotal);

        // The level entry must match on ID (the cell's obj_type minus 3), the resource kind and
        // the level.
        ResourcesLevelGDS gds = GDSManager.Instance.resourceLevelGDS.Find(r => r.ID == (mapCell.obj_type - 3) && r.RESOURCE_TYPE == (int)(mapCell.kind) && r.LEVEL == mapCell.level);
        // Cleared first so that rows from an earlier cell are not kept.
        items.Clear();
        foreach (int itemID in gds.itemIds)
        {
            ItemVO itemVO = ItemProxy.Instance.getGdsItemVO(itemID);
            AttackMonsterItemVo vo = new AttackMonsterItemVo();
            vo.item = itemVO;
            vo.ico = itemVO.getIcoPath();
            vo.count = 1;
            vo.type = RewardTypeConstants.ITEM;
            items.Add(vo);
        }

        // Stores the untouched layout only once, so each later resize can fall back to the
        // original full width.
        if (clipRegion == Vector4.zero)
        {
            clipRegion = listView.dragPanel.panel.baseClipRegion;
            clipPosition = listView.transform.localPosition;
        }

        int len = items.Count;
        // Lists with more than five rows are left at their current clip and position.
        if (len <= 5)
        {
            Vector4 p_clipRegion = listView.dragPanel.panel.baseClipRegion;
            float totalWidth = len * listView.cellWidth;
            // Rows that fill the original width get the original position, clip and collider back.
            if (totalWidth >= clipRegion.z)
            {
                listView.transform.localPosition = clipPosition;
                listView.dragPanel.panel.baseClipRegion = clipRegion;
                BoxCollider boxCollider = listView.GetComponent<BoxCollider>();
                boxCollider.center = new Vector3(clipRegion.z * 0.5f, clipRegion.y, 0);
                boxCollider.size = new Vector3(clipRegion.z, clipRegion.w, 1);
            }
            else
            {
                // Centres a narrow list. With cellWidth 100, 3 rows and a current clip width of
                // 600, totalWidth is 300. The list moves right by 150, and the clip and collider
                // become 300 wide, centred at x 150.
                float x = totalWidth * 0.5f;
                Vector3 pos = listView.transform.localPosition;
                pos.x += (p_clipRegion.z - totalWidth) * 0.5f;
                listView.transform.localPosition = pos;
                listView.dragPanel.panel.baseClipRegion = new Vector4(x, p_clipRegion.y, totalWidth, p_clipRegion.w);
                BoxCollider boxCollider = listView.GetComponent<BoxCollider>();
                boxCollider.center = new Vector3(x, p_clipRegion.y, 0);
                boxCollider.size = new Vector3(totalWidth, p_clipRegion.w, 1);
            }
        }


        listView.ReloadData();
    }

    /// <summary>
    /// Reuses a pooled AttackMonsterItem when one is free, else creates one from itemTemplate, then
    /// binds the VO at that index.
    /// </summary>
    private IListItem GetItems(GKListView listView, int index)
    {
        AttackMonsterItem item = listView.DequeueReusableItem(AttackMonsterItem.TypeName) as AttackMonsterItem;
        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as AttackMonsterItem;
        }

        item.initData(items[index], true, false);
        return item;
    }

    private int GetTotal(GKListView listView)
    {
        return items.Count;
    }

}
