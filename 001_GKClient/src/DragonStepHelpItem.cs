/*
 * Draws one row of the step help table from a string array, one label per cell. The row background
 * depends on whether the row is the current step, and otherwise on its position.
 */
using UnityEngine;
using SELSAVIO;

public class DragonStepHelpItem : ViewListItem
{

    public const string LIGHT = "common_table_light";
    public const string DARK = "common_table_dark";
    public const string SELECT = "common_table_select";

    public UISprite bg;
    public UILabel[] lblData;

    public float offset = 40;
    public float width = 1036;
    public static string TypeName = "DragonStepHelpItem";

    public override string Type
    {
        get { return TypeName; }
    }

    public int GetHeight()
    {
        return bg.height;
    }

    public void SetData(string[] data, bool isCurrent, bool isHead)
    {
        // lblData must have at least as many labels as data has cells.
        for (int i = 0; i < data.Length; i++)
        {
            UILabel lbl = lblData[i];
            lbl.text = data[i];
            // The header row keeps the prefab's label styling. Other rows get outlined highlight
            // text when current and plain dark text otherwise.
            if (!isHead)
            {
                lbl.color = isCurrent ? new Color(1f, 0.972549f, 0.2627451f) : new Color(0.14117648f, 0.13333334f, 0.09019608f);
                lbl.effectColor = isCurrent ? new Color(0.39215687f, 0.34509805f, 0.25882354f) : Color.black;
                lbl.effectStyle = isCurrent ? UILabel.Effect.Outline : UILabel.Effect.None;
            }
        }
        // The current row uses the select sprite. Other rows alternate, with even indexes light
        // and odd indexes dark.
        bg.spriteName = isCurrent ? SELECT : (itemIndex % 2 != 0 ? DARK : LIGHT);
    }
}
