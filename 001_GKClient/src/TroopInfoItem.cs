/*
 * List item whose Type returns TypeName, the key TroopInfo uses to dequeue reusable items.
 */
using System;
using UnityEngine;

/// <summary>
/// Troop info item.
/// </summary>
public class TroopInfoItem : ViewListItem
{
	public static string TypeName = "TroopInfoItem";

	public TroopInfoItem()
	{
	}
	public override string Type
	{
		get
		{
			return TypeName;            
		}
	}
}
