using UnityEngine;

public class CoverItem : MonoBehaviour
{
    public virtual void UpdateData(object data)
    {
    }

    public virtual float UpdatePosition(Transform center, float a, float b, float c)
    {
        return 0;
    }
}
