/*
 * Pairs two AllianceInvitesItem halves into one list row, which the list view reuses by TypeName.
 */
using UnityEngine;

public class AllianceInvitesDoubleItem : ViewListItem
{
    public static string TypeName = "AllianceInvitesDoubleItem";

    public override string Type
    {
        get { return TypeName; }
    }

    public AllianceInvitesItem left;

    public AllianceInvitesItem right;
}
