using UnityEngine;

/// <summary>
/// Base of the buildings of the city: the mesh that draws it (renderSlot, its material), its
/// state and level, the tint of the time of day, the night lights, the flags and, for the
/// hospital, the heal lights shown while wounded troops lie in it.
/// </summary>
public class BaseBuilding : MonoBehaviour
{
    public int type_id;

    public GameObject[] lights;
    /// <summary>
    /// The name plate, shown while the city is dragged.
    /// </summary>
    public GameObject nameplate;
    public SpriteRenderer[] flags;
    public GameObject[] healLights;

    protected Material material;
    private bool isShowLights;

    protected virtual void Awake()
    {
        MeshRenderer meshRenderer = GetComponentInChildren<MeshRenderer>(true);
        if (meshRenderer != null)
        {
            material = meshRenderer.material;
        }
    }

    public Material Material
    {
        get { return material; }
    }

    /// <summary>
    /// The object that draws the building, the one the tap highlight lights up.
    /// </summary>
    public virtual GameObject renderSlot
    {
        get
        {
            MeshRenderer meshRenderer = GetComponentInChildren<MeshRenderer>(true);
            return meshRenderer != null ? meshRenderer.gameObject : gameObject;
        }
    }

    public virtual void UpdateStatus(int level, BuildingState state)
    {
    }

    public virtual void ShowUpgrade(bool show)
    {
    }

    public virtual void UpdateColor(Color color)
    {
        if (material != null)
        {
            material.color = color;
        }
    }

    /// <summary>
    /// Turns the level badge to face the city camera as its label does.
    /// </summary>
    protected void RelaceLevelPic(Transform levelPic)
    {
        if (levelPic != null)
        {
            levelPic.localRotation = Quaternion.Euler(new Vector3(36, -55, -41));
        }
    }

    public void ShowName()
    {
        if (nameplate != null)
        {
            nameplate.SetActive(true);
        }
    }

    public void HideName()
    {
        if (nameplate != null)
        {
            nameplate.SetActive(false);
        }
    }

    public void showLights()
    {
        isShowLights = true;
        SetActive(lights, true);
        updateHospitalLights();
    }

    public void hideLights()
    {
        isShowLights = false;
        SetActive(lights, false);
        SetActive(healLights, false);
    }

    public void showFlags()
    {
        if (flags == null)
        {
            return;
        }
        foreach (SpriteRenderer flag in flags)
        {
            if (flag != null)
            {
                flag.gameObject.SetActive(true);
            }
        }
    }

    public void setFlagColors(Color color)
    {
        if (flags == null)
        {
            return;
        }
        foreach (SpriteRenderer flag in flags)
        {
            if (flag != null)
            {
                flag.material.color = color;
            }
        }
    }

    /// <summary>
    /// The heal lights burn at night while the hospital holds wounded troops.
    /// </summary>
    public void updateHospitalLights()
    {
        bool show = isShowLights && CityProxy.Instance != null && CityProxy.Instance.isHospitalTroops();
        SetActive(healLights, show);
    }

    public void setHospitalHealLightColors(Color color)
    {
        if (healLights == null)
        {
            return;
        }
        foreach (GameObject light in healLights)
        {
            if (light == null)
            {
                continue;
            }
            SpriteRenderer sprite = light.GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                sprite.material.color = color;
            }
        }
    }

    private static void SetActive(GameObject[] objects, bool active)
    {
        if (objects == null)
        {
            return;
        }
        foreach (GameObject go in objects)
        {
            if (go != null)
            {
                go.SetActive(active);
            }
        }
    }
}
