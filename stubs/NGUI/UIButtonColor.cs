// Stand-in for the NGUI UI kit's UIButtonColor: a button's state and the colours that its widget
// takes in each (nothing is drawn: the widget keeps the colour).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Disabled,
    }

    /// <summary>The colour while the pointer is over the button.</summary>
    public Color hover = Color.white;

    [SerializeField] private Color mDefaultColor = Color.white;
    private State mState = State.Normal;

    public Color defaultColor
    {
        get { return mDefaultColor; }
        set
        {
            mDefaultColor = value;
            if (mState == State.Normal) ApplyColor(value);
        }
    }

    public State state
    {
        get { return mState; }
        set
        {
            mState = value;
            if (value == State.Normal) ApplyColor(mDefaultColor);
        }
    }

    private void ApplyColor(Color c)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color = c;
    }
}
