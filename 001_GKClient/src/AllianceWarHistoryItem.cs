/*
 * One war-history row: an icon by war type, attacker and defender names, the formatted time, and a
 * background that alternates by row index.
 */
using SELSAVIO;
using GKClient;
using UnityEngine;

public class AllianceWarHistoryItem : ViewListItem
{
    public static string TypeName = "AllianceWarHistoryItem";
    public const string LIGHT = "common_table_light";
    public const string DARK = "common_table_dark";
    public UISprite bg;
    public UISprite icoType;
    public UILabel lblTitle1;
    public UILabel lblTitle2;
    public UILabel lblTitle3;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public void SetData(AlianceWarHistoryItemVO vo)
    {
        // war_type 1 gets the attack icon; any other value gets the battles icon.
        icoType.spriteName = vo.war_type == 1 ? "ico_attack" : "common_battles";
        lblTitle1.text = vo.attacker;
        lblTitle2.text = vo.defender;
        lblTitle3.text = Utils.FormatTime(vo.time);
        if (bg != null)
        {
            // Odd indices get the dark background and even ones the light. The background is
            // skipped when no sprite is assigned.
            bg.spriteName = itemIndex % 2 != 0 ? DARK : LIGHT;
        }
    }
}
