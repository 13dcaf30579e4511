// Stand-in for the NGUI UI kit's UIButton: a clickable widget. A click (the "OnClick" message to
// its GameObject) runs the onClick list, unless the button is disabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] private string mNormalSprite;

    /// <summary>Whether the button takes clicks: it and its collider, where it has one, enabled.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            state = value ? State.Normal : State.Disabled;
        }
    }

    /// <summary>The image that the button's sprite shows while it is not disabled.</summary>
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null && state != State.Disabled) sprite.spriteName = value;
        }
    }

    protected virtual void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
