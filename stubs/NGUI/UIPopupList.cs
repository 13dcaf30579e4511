// Stand-in for the NGUI UI kit's UIPopupList: a drop-down list of items, each with optional
// data; value is the chosen item and data its data.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    private List<string> items = new List<string>();
    private List<object> itemData = new List<object>();
    [SerializeField] private string mValue;

    public string value
    {
        get { return mValue; }
        set { mValue = value; }
    }

    /// <summary>The data of the chosen item, or null.</summary>
    public object data
    {
        get
        {
            int index = items.IndexOf(mValue);
            return index >= 0 && index < itemData.Count ? itemData[index] : null;
        }
    }

    public void Clear()
    {
        items.Clear();
        itemData.Clear();
    }

    public void AddItem(string text)
    {
        AddItem(text, null);
    }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }
}
