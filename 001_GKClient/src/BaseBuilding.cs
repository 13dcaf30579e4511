using UnityEngine;

public class BaseBuilding : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    public virtual void UpdateStatus(int level, BuildingState state)
    {
    }

    public virtual void ShowUpgrade(bool show)
    {
    }

    public virtual void UpdateColor(Color color)
    {
    }

    public virtual GameObject renderSlot
    {
        get { return null; }
    }
}
