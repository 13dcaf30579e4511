using System;
using UnityEngine;

/// <summary>
/// A place for a building in the city, known by Id. It holds the building shown there (an empty
/// site holds the ground), and a tap on it highlights what was hit (until RemoveHightLight) and
/// then either runs the tapper's own callback or tells the city, which opens the slot's menu
/// (isCenter centres the camera on it first).
/// </summary>
public class Slot : MonoBehaviour
{
	public int Id;

	private BaseBuilding building;
	private FadeInAndOut hitEffect;
	private bool isHitted;

	public BaseBuilding Building
	{
		get { return building; }
	}

	/// <summary>
	/// True for an empty building site.
	/// </summary>
	public bool isGround
	{
		get { return building == null || building is GroundElement; }
	}

	public bool Visible
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	/// <summary>
	/// The object last highlighted by a tap.
	/// </summary>
	public GameObject hitObj { get; private set; }

	/// <summary>
	/// Puts building on this slot; reset places it at the slot's own position.
	/// </summary>
	public void AddBuilding(BaseBuilding building, bool reset = false)
	{
		this.building = building;
		building.transform.parent = transform;
		if (reset)
			building.transform.Reset();
	}

	public void RemoveBuilding()
	{
		if (building != null)
		{
			Destroy(building.gameObject);
			building = null;
		}
	}

	public void AddHitEffect(GameObject hitObj, bool isCenter = false, Action callback = null)
	{
		if (hitEffect == null)
			hitEffect = new FadeInAndOut();
		this.hitObj = hitObj;
		isHitted = true;
		hitEffect.AddHightLight(hitObj);
		if (callback != null)
		{
			callback();
			return;
		}
		City city = GetComponentInParent<City>();
		if (city == null)
			city = MainGame.Instance.city;
		if (isCenter)
			city.ClickSlotCenter(Id);
		else
			city.ClickSlot(Id);
	}

	public void RemoveHightLight(GameObject hitObj)
	{
		if (hitEffect == null)
			hitEffect = new FadeInAndOut();
		hitEffect.RemoveHightLight(hitObj);
		isHitted = false;
		this.hitObj = null;
	}

	void LateUpdate()
	{
		if (hitEffect != null && isHitted)
		{
			hitEffect.Update();
			if (hitEffect.finished())
				isHitted = false;
		}
	}
}
