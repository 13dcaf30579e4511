/*
 * A list row that holds a grid of HospitalItem cells, indexed by troop type Id so that getItem can
 * look them up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SELSAVIO;

using GKClient;


public class HospitalListGridItem : ListGridItem
{
    public static string TypeName = "HospitalListGridItem";

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }
    private Dictionary<int, HospitalItem> items = new Dictionary<int, HospitalItem>();

    /// <summary>
    /// Each cell is created from the item template, added to the grid and registered by its Id.
    /// Dictionary.Add throws on a repeated Id, so each troop type may appear only once. The grid is
    /// repositioned once, after all cells are added.
    /// </summary>
    public void addHospitalItemIntoGrid(List<GKClientVO> list, bool isDisable)
    {
        //初始化grid
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            HospitalItem gameObj = ItemProxy.Instance.setHospitalItem(transform, item, list[i], isDisable);
            uigrid.AddChild(gameObj.transform);
            items.Add(gameObj.Id, gameObj);
        }
        uigrid.Reposition();
    }
    public override void removeGridItems()
    {
        lock (items)
        {
            // The map is cleared before the base class removes the grid's children.
            items.Clear();
            base.removeGridItems();
        }
    }
    public HospitalItem getItem(int id)
    {
        lock (items)
        {
            if (items.ContainsKey(id))
            {
                return items[id];
            }
            // An unknown id gives null.
            return null;
        }
    }
    public void OnDestroy()
    {
        removeGridItems();
    }
}
