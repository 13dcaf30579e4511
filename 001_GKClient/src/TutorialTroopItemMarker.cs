/*
 * Names each troop-list entry TroopItem_ plus its troop type id.
 */
using UnityEngine;

public class TutorialTroopItemMarker : TutorialHighlightTargetMarker {
	
	public override void Refresh ()
	{
		base.Refresh ();
		
		var troopType = GetComponent<TroopListItem> ().TroopVO.type_id;
		ID = string.Format ("TroopItem_{0}", troopType);
	}
	
}
