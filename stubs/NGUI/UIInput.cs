// Stand-in for the NGUI UI kit's UIInput: a text field. It keeps the typed value (cut to
// characterLimit) and shows it in its label, or defaultText while it is empty; each change of
// value runs the onChange list; the typing's end (the Return key, Submit) runs the onSubmit list.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum OnReturnKey
    {
        Default,
        Submit,
        NewLine,
    }

    public UILabel label;
    public OnReturnKey onReturnKey = OnReturnKey.Default;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    [SerializeField] private string mValue = string.Empty;
    [SerializeField] private string mDefaultText = string.Empty;
    [SerializeField] private int mCharacterLimit;
    [SerializeField] private Color mActiveTextColor = Color.white;

    /// <summary>The label's colour while it shows a typed value.</summary>
    public Color activeTextColor
    {
        get { return mActiveTextColor; }
        set { mActiveTextColor = value; UpdateLabel(); }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            string old = mValue;
            mValue = value ?? string.Empty;
            if (mCharacterLimit > 0 && mValue.Length > mCharacterLimit) mValue = mValue.Substring(0, mCharacterLimit);
            UpdateLabel();
            if (mValue != old) EventDelegate.Execute(onChange);
        }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set { mDefaultText = value ?? string.Empty; UpdateLabel(); }
    }

    /// <summary>The most characters kept; 0 for no limit.</summary>
    public int characterLimit
    {
        get { return mCharacterLimit; }
        set { mCharacterLimit = value; this.value = mValue; }
    }

    /// <summary>The typed value submitted (the Return key): runs the onSubmit list.</summary>
    public void Submit()
    {
        if (gameObject.activeInHierarchy) EventDelegate.Execute(onSubmit);
    }

    private void UpdateLabel()
    {
        if (label == null) return;
        if (string.IsNullOrEmpty(mValue))
        {
            label.text = mDefaultText;
        }
        else
        {
            label.text = mValue;
            label.color = mActiveTextColor;
        }
    }
}
