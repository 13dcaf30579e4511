using UnityEngine;

public class BaseListItem : MonoBehaviour
{
    public virtual void OnSetItemData(int index, object data)
    {
    }

    public virtual void OnStopedList()
    {
    }
}
