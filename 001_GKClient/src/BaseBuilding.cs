using UnityEngine;

/// <summary>
/// Base of a building shown on a city slot: its type, level and state, the tint the city's light
/// gives it, its night lights, flags and name, and (for the hospital) the heal lights, lit while
/// wounded troops wait. renderSlot is the object a tap highlights: the child named "Slot", or the
/// building itself.
/// </summary>
public class BaseBuilding : MonoBehaviour
{
	public int type_id;
	public GameObject[] lights;
	public GameObject[] flags;
	public GameObject[] healLights;
	public GameObject nameObj;
	/// <summary>
	/// Sprite names of the level badge for each texture stage (1 to 4), used by RelaceLevelPic.
	/// </summary>
	public string[] levelSprites;

	protected int level;
	protected BuildingState state;
	private Renderer[] renderers;

	protected virtual void Awake()
	{
		renderers = GetComponentsInChildren<Renderer>(true);
	}

	public virtual GameObject renderSlot
	{
		get
		{
			Transform slot = transform.Find("Slot");
			return slot != null ? slot.gameObject : gameObject;
		}
	}

	/// <summary>
	/// The material of renderSlot.
	/// </summary>
	public Material Material
	{
		get { return renderSlot.GetComponent<Renderer>().material; }
	}

	public virtual void UpdateColor(Color color)
	{
		if (renderers == null)
			return;
		foreach (Renderer r in renderers)
			r.material.color = color;
	}

	public virtual void UpdateStatus(int level, BuildingState state)
	{
		this.level = level;
		this.state = state;
	}

	public virtual void ShowUpgrade(bool show)
	{
	}

	public void showLights() { SetActive(lights, true); }

	public void hideLights() { SetActive(lights, false); }

	public void showFlags() { SetActive(flags, true); }

	public void ShowName()
	{
		if (nameObj != null)
			nameObj.SetActive(true);
	}

	public void HideName()
	{
		if (nameObj != null)
			nameObj.SetActive(false);
	}

	public void updateHospitalLights()
	{
		SetActive(healLights, CityProxy.Instance.isHospitalTroops());
	}

	public void setHospitalHealLightColors(Color color) { Tint(healLights, color); }

	public void setFlagColors(Color color) { Tint(flags, color); }

	/// <summary>
	/// Puts the level badge under levelBg in the picture of the level's texture stage.
	/// </summary>
	protected void RelaceLevelPic(Transform levelBg)
	{
		UISprite badge = levelBg.GetComponent<UISprite>();
		int stage = ResourceManager.Instance.GetCityBuildingTextureIndexByLevel(level);
		if (badge != null && levelSprites != null && stage >= 1 && stage <= levelSprites.Length)
			badge.spriteName = levelSprites[stage - 1];
	}

	private static void SetActive(GameObject[] objects, bool active)
	{
		if (objects == null)
			return;
		foreach (GameObject obj in objects)
			obj.SetActive(active);
	}

	private static void Tint(GameObject[] objects, Color color)
	{
		if (objects == null)
			return;
		foreach (GameObject obj in objects)
			foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
				r.material.color = color;
	}
}
