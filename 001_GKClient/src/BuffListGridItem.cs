/*
 * Grid row for the buff list. It creates one BuffItem per buff through ItemProxy.setBuffItem, adds
 * each to uigrid and stores it in a dictionary keyed by BuffItem.Id, which is the mix type, so
 * getBuffItem can find the cell the list view needs for progress updates. Every access to the
 * dictionary takes a lock on it. Removal clears the dictionary before the base removes the grid
 * children, and OnDestroy runs that same removal.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;

public class BuffListGridItem : ListGridItem {
    public static string TypeName = "BuffListGridItem";
    public override string Type { get { return TypeName; } }

    private Dictionary<int, BuffItem> buffItems = new Dictionary<int, BuffItem>();

    public override void addItemIntoGrid(List<GKClientVO> list)
    {
        lock (buffItems) {
            int dataCount = list.Count;
            for (int i = 0; i < dataCount; i++) {
                BuffItem item = ItemProxy.Instance.setBuffItem(transform, this.item, list[i]);
                // Dictionary.Add throws when two buffs in one row share a mix type.
                buffItems.Add(item.Id, item);
                uigrid.AddChild(item.transform);
            }
            // Repositions once, after all children are added.
            uigrid.Reposition();
        }
    }

    public override void removeGridItems()
    {
        lock (buffItems) {
            buffItems.Clear();
            base.removeGridItems();
        }
    }

    public BuffItem getBuffItem(int mixType) {
        lock (buffItems) {
            if (buffItems.ContainsKey(mixType)) {
                return buffItems[mixType];
            }
            return null;
        }
    }

    public void OnDestroy()
    {
        removeGridItems();
    }
}
