/*
 * Names the marker ResearchItem_ plus the game object name of the nearest ResearchNode on itself
 * or a parent.
 */
using UnityEngine;

public class TutorialResearchItemMarker : TutorialHighlightTargetMarker {
	
	public override void Refresh ()
	{
		base.Refresh ();
		
		var item = GetComponentInParent<ResearchNode>();
		var itemName = item.gameObject.name;
		ID = string.Format ("ResearchItem_{0}", itemName);
	}
	
}
