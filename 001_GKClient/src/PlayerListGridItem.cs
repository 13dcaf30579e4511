/*
 * Represents a grid row. It creates a PlayerItem cell through ItemProxy for each item in its list
 * and indexes the cells by item id, so PlayerItemListView can find a cell to highlight with
 * getItem. removeGridItems drops the index together with the base grid content.
 */
using System.Collections.Generic;
using Object = UnityEngine.Object;
using GKClient;

public class PlayerListGridItem : ListGridItem
{
    public static string TypeName = "PlayerListGridItem";
    private Dictionary<int, PlayerItem> items = new Dictionary<int, PlayerItem>();

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public override void addItemIntoGrid(List<GKClientVO> list)
    {
        for (int i = 0, length = list.Count; i < length; i++)
        {
            PlayerItem lgi = ItemProxy.Instance.setPlayerItem(transform, item, list[i]);
            uigrid.AddChild(lgi.transform);
            // Dictionary.Add throws on a duplicate key, so each id can appear only once per row
            // until removeGridItems clears the index.
            items.Add(lgi.Id, lgi);
        }
        // Lays out the cells once all of them have been added.
        uigrid.Reposition();
    }

    public override void removeGridItems()
    {
        lock (items)
        {
            items.Clear();
            base.removeGridItems();
        }
    }

    public PlayerItem getItem(int id)
    {
        lock (items)
        {
            if (items.ContainsKey(id))
            {
                return items[id];
            }
            return null;
        }
    }

    public void OnDestroy()
    {
        removeGridItems();
    }
}
