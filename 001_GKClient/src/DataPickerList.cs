using UnityEngine;

/// <summary>
/// Three lists of choices for an alliance badge: the border (left), the decoration (middle) and
/// the icon (right). Each list's children are its choices; a tap on one picks it, ticks its toggle
/// and tells the listeners its index.
/// </summary>
public class DataPickerList : MonoBehaviour
{
    public Transform leftList;
    public Transform midList;
    public Transform rightList;

    public event System.Action<int> OnLeftSelect;
    public event System.Action<int> OnMidSelect;
    public event System.Action<int> OnRightSelect;

    private void Awake()
    {
        Listen(leftList, index => Raise(OnLeftSelect, index));
        Listen(midList, index => Raise(OnMidSelect, index));
        Listen(rightList, index => Raise(OnRightSelect, index));
    }

    /// <summary>
    /// Ticks the badge's choice in each list without telling the listeners.
    /// </summary>
    public void SetData(AllianceBadgeVO badge)
    {
        Mark(leftList, badge.border);
        Mark(midList, badge.deco);
        Mark(rightList, badge.ico);
    }

    private void Listen(Transform list, System.Action<int> select)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.childCount; i++)
        {
            int index = i;
            UIEventListener.Get(list.GetChild(i).gameObject).onClick = go =>
            {
                Mark(list, index);
                select(index);
            };
        }
    }

    private static void Raise(System.Action<int> handler, int index)
    {
        if (handler != null)
        {
            handler(index);
        }
    }

    private static void Mark(Transform list, int index)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.childCount; i++)
        {
            UIToggle toggle = list.GetChild(i).GetComponent<UIToggle>();
            if (toggle != null)
            {
                toggle.value = i == index;
            }
        }
    }
}
