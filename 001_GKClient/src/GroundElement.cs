/*
 * Textures a ground slot from the shared city clip sheet. The slot id chooses one of two regions
 * and renderer sizes: ids of 100 and above use the first, and all others use the second.
 */
using UnityEngine;
using SELSAVIO.MVC;
using GKClient;

public class GroundElement : BaseBuilding
{
	private int slotId = -1;

	/// <summary>
	/// Level and state are ignored. Only the slot id affects the result.
	/// </summary>
	public override void UpdateStatus (int level, BuildingState state)
	{
		string path = "Textures/City/city_clips";
		this.Material.mainTexture = Resources.Load<Texture2D>(path);
		if (SlotId >= 100) {
			Material.mainTextureOffset = new Vector2 (0.42188f, 0.607422f);
			Material.mainTextureScale = new Vector2 (0.23145f, 0.11816f);
			renderSlot.transform.localScale = new Vector3 (237, 0, 121);
			renderSlot.transform.localPosition = new Vector3 (0.01f, 0, -0.05f);
		} else {
			Material.mainTextureOffset = new Vector2 (0.46289f, 0.725586f);
			Material.mainTextureScale = new Vector2 (0.25f, 0.138672f);
			renderSlot.transform.localScale = new Vector3 (256, 0, 142);
			renderSlot.transform.localPosition = new Vector3 (0.03f, 0, 0);
		}
	}

	private int SlotId {
		get {
			// -1 marks "not yet read". The parent Slot's id is fetched once and then cached.
			if (slotId == -1) {
				slotId = GetComponentInParent<Slot>().Id;
			}

			return slotId;
		}
	}
}
