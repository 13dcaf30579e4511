/*
 * Names each build-list entry BuildListItem_ plus its building type name, for example
 * BuildListItem_farm.
 */
using UnityEngine;

public class TutorialBuildingItemMarker : TutorialHighlightTargetMarker {

	public override void Refresh ()
	{
		base.Refresh ();

		var building = GetComponent<BuildListItem> ()._BuildingVO;
		var buildingName = building.type_name;
		ID = string.Format ("BuildListItem_{0}", buildingName);
	}

}
