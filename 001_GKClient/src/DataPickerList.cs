using UnityEngine;

/// <summary>
/// Three picker wheels for an alliance badge: the border (left), the decoration (middle) and the
/// icon (right). Each wheel is a scroll view whose children are the choices; the one centred is
/// the choice, told by its index.
/// </summary>
public class DataPickerList : MonoBehaviour
{
    public UICenterOnChild leftPicker;
    public UICenterOnChild midPicker;
    public UICenterOnChild rightPicker;

    public event System.Action<int> OnLeftSelect;
    public event System.Action<int> OnMidSelect;
    public event System.Action<int> OnRightSelect;

    private bool setting;

    private void Awake()
    {
        leftPicker.onCenter = go => Raise(OnLeftSelect, go);
        midPicker.onCenter = go => Raise(OnMidSelect, go);
        rightPicker.onCenter = go => Raise(OnRightSelect, go);
    }

    /// <summary>
    /// Centres each wheel on the badge's choice without telling the listeners.
    /// </summary>
    public void SetData(AllianceBadgeVO badge)
    {
        setting = true;
        try
        {
            CenterOn(leftPicker, badge.border);
            CenterOn(midPicker, badge.deco);
            CenterOn(rightPicker, badge.ico);
        }
        finally
        {
            setting = false;
        }
    }

    private void Raise(System.Action<int> handler, GameObject centered)
    {
        if (!setting && handler != null && centered != null)
        {
            handler(centered.transform.GetSiblingIndex());
        }
    }

    private static void CenterOn(UICenterOnChild picker, int index)
    {
        Transform wheel = picker.transform;
        if (index >= 0 && index < wheel.childCount)
        {
            picker.CenterOn(wheel.GetChild(index));
        }
    }
}
