/*
 * Builds a slot ID from area and building type. A slot named 101 gives CitySlot_field_ followed by
 * the type id, one named 6 gives CitySlot_town_; int.Parse throws on a non-numeric name.
 */
using UnityEngine;

public class TutorialCitySlotTargetMarker : TutorialSlotTargetMarker {

	public override void Refresh ()
	{
		base.Refresh ();

		var building = GetComponent<Slot> ().Building;
		var buildingTypeID = building.type_id;
		var areaType = int.Parse (name) >= 100 ? "field" : "town";
		ID = string.Format ("CitySlot_{0}_{1}", areaType, buildingTypeID);
	}

}
