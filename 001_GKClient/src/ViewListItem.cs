using UnityEngine;

/// <summary>
/// Base of the rows that a GKListView lays out and reuses: rows of the same Type share one reuse
/// pool, Data holds what the row shows, ItemIndex is the row it stands at.
/// </summary>
public class ViewListItem : MonoBehaviour, IListItem
{
    public class ItemEventArgs : System.EventArgs
    {
        public ViewListItem item;

        public ItemEventArgs(ViewListItem item)
        {
            this.item = item;
        }
    }

    protected object data;
    protected int itemIndex;

    /// <summary>
    /// The list view that created this row, if any.
    /// </summary>
    public GKListView ListView
    {
        get;
        set;
    }

    public virtual string Type
    {
        get { return GetType().Name; }
    }

    public virtual object Data
    {
        get { return data; }
        set { data = value; }
    }

    public int ItemIndex
    {
        get { return itemIndex; }
        set { itemIndex = value; }
    }

    public bool Visible
    {
        get { return gameObject.activeSelf; }
        set
        {
            if (gameObject.activeSelf != value)
            {
                gameObject.SetActive(value);
            }
        }
    }

    public virtual void initUI()
    {
    }

    public virtual bool UseSwipeMenu
    {
        get { return false; }
    }

    public virtual void DragSwipMenu(Vector2 delta)
    {
    }
}
