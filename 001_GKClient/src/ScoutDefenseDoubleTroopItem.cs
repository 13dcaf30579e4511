/*
 * A list row that holds two troop cells side by side; its Type returns the shared TypeName string.
 */
using UnityEngine;
using GKClient;

public class ScoutDefenseDoubleTroopItem : ViewListItem
{
    public ScoutDefenseTroopItem left;
    public ScoutDefenseTroopItem right;
    public static string TypeName = "ScoutDefenseDoubleTroopItem";
    public override string Type
    {
        get
        {
            return TypeName;
        }
    }
}
