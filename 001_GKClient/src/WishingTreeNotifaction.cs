/*
 * Carries wishing-tree events under a caller-chosen name, optionally with a target Vector3
 * position. The name-only constructor leaves targetPos at Vector3.zero.
 */
using UnityEngine;
using SELSAVIO.MVC;


public class WishingTreeNotifaction : Notification {
	public const string UPDATE_WISHING_TREE = "update_wishing_tree";

	public Vector3 targetPos;

	public WishingTreeNotifaction (string noti) : base(noti)
	{

	}

	public WishingTreeNotifaction (string noti, Vector3 pos) : base(noti)
	{
		this.targetPos = pos;
	}

	public const string SHOW_CITY_CIRCLE_WISH = "show_city_circle_wish";
	public const string CLOSE_WISH_VIEW = "close_wish_view";
	public const string MOVE_TO_WISHTREE = "move_to_wishtree";
}
