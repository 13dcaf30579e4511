using UnityEngine;

/// <summary>
/// Base of the items that a list lays out by hand (TroopList): the list gives each its index and
/// data, and tells it when the list stops moving.
/// </summary>
public class BaseListItem : MonoBehaviour
{
    protected int itemIndex;
    protected object itemData;

    public virtual void OnSetItemData(int index, object data)
    {
        itemIndex = index;
        itemData = data;
    }

    public virtual void OnStopedList()
    {
    }
}
