/*
 * One row of a rune effect list, showing a name and a value in two labels.
 */
using UnityEngine;

public class RuneBuffLabel : MonoBehaviour {
    public UILabel lblName;
    public UILabel lblValue;

    public void SetData(string name, string value)
    {
        lblName.text = name;
        lblValue.text = value;
    }
}
