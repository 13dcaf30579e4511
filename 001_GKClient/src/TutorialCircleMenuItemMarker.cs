/*
 * Names each circle-menu item CircleMenu_ plus its grandparent's name, for example
 * CircleMenu_slot1.
 */
using UnityEngine;

public class TutorialCircleMenuItemMarker : TutorialHighlightTargetMarker
{
	public override void Refresh ()
	{
		base.Refresh ();

		ID = "CircleMenu_" + transform.parent.parent.name;
	}
}
