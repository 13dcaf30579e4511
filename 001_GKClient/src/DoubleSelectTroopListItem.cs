/*
 * Declares a list row that pairs two troop selection items, one left and one right.
 */
using UnityEngine;

public class DoubleSelectTroopListItem : ViewListItem {

	public static string TypeName = "DoubleSelectTroopListItem";
	public override string Type
	{
		get { return TypeName; }
	}	

	public SelectTroopListItem leftItem;
	public SelectTroopListItem rightItem;
}
