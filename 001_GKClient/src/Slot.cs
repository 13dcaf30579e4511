using System;
using UnityEngine;

/// <summary>
/// A place for a building in the city, numbered by Id (its GameObject's name unless set). It holds
/// at most one building, lights up what is tapped on it and tells the city that it was tapped
/// (City.ClickSlot, or ClickSlotCenter to centre the camera on it).
/// </summary>
public class Slot : MonoBehaviour
{
    [SerializeField]
    private int id = -1;

    private static FadeInAndOut hitEffect;
    private bool isHitted;

    public int Id
    {
        get
        {
            int parsed;
            if (id < 0 && int.TryParse(name, out parsed))
            {
                id = parsed;
            }
            return id;
        }
        set { id = value; }
    }

    public BaseBuilding Building
    {
        get;
        private set;
    }

    /// <summary>
    /// The object last lit up by a tap, until RemoveHightLight.
    /// </summary>
    public GameObject hitObj
    {
        get;
        private set;
    }

    public bool Visible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    /// <summary>
    /// True while the slot holds only the empty ground, where a building can be built.
    /// </summary>
    public bool isGround
    {
        get { return Building is GroundElement; }
    }

    /// <summary>
    /// Puts the building on the slot; a new building (isNew) is placed at the slot's origin.
    /// </summary>
    public void AddBuilding(BaseBuilding building, bool isNew = false)
    {
        Building = building;
        if (building == null)
        {
            return;
        }
        building.transform.parent = transform;
        if (isNew)
        {
            ExtraMethods.Reset(building.transform);
        }
        building.gameObject.SetActive(true);
    }

    public void RemoveBuilding()
    {
        if (Building != null)
        {
            if (hitObj != null)
            {
                RemoveHightLight(hitObj);
            }
            Destroy(Building.gameObject);
            Building = null;
        }
    }

    /// <summary>
    /// Lights up the tapped object, then runs callback, or without one tells the city that the slot
    /// was tapped.
    /// </summary>
    public void AddHitEffect(GameObject hitObj, bool isCenter = false, Action callback = null)
    {
        if (hitEffect == null)
        {
            hitEffect = new FadeInAndOut();
        }
        this.hitObj = hitObj;
        isHitted = true;
        hitEffect.AddHightLight(hitObj, true);

        if (callback != null)
        {
            callback();
            return;
        }
        City city = GetComponentInParent<City>();
        if (city == null)
        {
            return;
        }
        if (isCenter)
        {
            city.ClickSlotCenter(Id);
        }
        else
        {
            city.ClickSlot(Id);
        }
    }

    public void RemoveHightLight(GameObject hitObj)
    {
        if (hitEffect == null)
        {
            hitEffect = new FadeInAndOut();
        }
        hitEffect.RemoveHightLight(hitObj);
        isHitted = false;
        if (this.hitObj == hitObj)
        {
            this.hitObj = null;
        }
    }

    private void LateUpdate()
    {
        if (hitEffect != null && isHitted)
        {
            hitEffect.Update();
            if (hitEffect.finished())
            {
                isHitted = false;
            }
        }
    }
}
