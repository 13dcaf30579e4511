/*
 * Declares a list row that holds two watchtower items side by side, left and right.
 */
using UnityEngine;

public class DoubleWatchtowerItem : ViewListItem {

	public static string TypeName = "DoubleWatchtowerItem";
	public override string Type
	{
		get { return TypeName; }
	}
	
	public WatchtowerItem leftItem;
	public WatchtowerItem rightItem;
}
