// Stand-in for the NGUI UI kit's UIToggle: an on/off widget. A click flips it; toggles sharing a
// group number (not 0) keep one of them on. Each change of value runs the onChange list.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    private static readonly List<UIToggle> list = new List<UIToggle>();

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public int group;

    [SerializeField] private bool mValue;

    public bool value
    {
        get { return mValue; }
        set { Set(value); }
    }

    protected virtual void Awake()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    protected virtual void OnDestroy()
    {
        list.Remove(this);
    }

    protected virtual void OnClick()
    {
        if (!enabled) return;
        // In a group, clicking the toggle that is on leaves it on.
        if (group != 0 && mValue) return;
        Set(!mValue);
    }

    private void Set(bool state)
    {
        if (mValue == state) return;
        if (!list.Contains(this)) list.Add(this);
        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other != this && other.group == group && other.mValue) other.Set(false);
            }
        }
        mValue = state;
        EventDelegate.Execute(onChange);
    }
}
