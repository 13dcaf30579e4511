/*
 * One row of the barbarian camp troop list, showing up to two [type id, count] troop entries side
 * by side.
 */
using SELSAVIO;
using UnityEngine;

public class MapBarbarianCampViewItem : ViewListItem
{

    public static string TypeName = "MapBarbarianCampViewItem";
    public override string Type
    {
        get
        {
            return TypeName;
        }
    }
    public EmbassyVIewLittleItem left;
    public EmbassyVIewLittleItem right;

    /// <summary>
    /// The left entry is always set. A null right entry, from the last row of an odd count, hides
    /// the right half.
    /// </summary>
    public void SetData(int[] leftdata, int[] rightdata) {
        left.setData(leftdata[0].ToString(), leftdata[1], true);
        if (rightdata == null)
        {
            right.gameObject.SetActive(false);
        }
        else
        {
            right.gameObject.SetActive(true);
            right.setData(rightdata[0].ToString(), rightdata[1], false);
        }
    }

}
