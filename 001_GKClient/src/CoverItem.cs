using UnityEngine;

/// <summary>
/// One card of a CoverTable: it shows its data and places itself along the row by its distance
/// from the table's centre, shrinking towards downScale one cell away.
/// </summary>
public class CoverItem : MonoBehaviour
{
    public int index;

    public virtual void UpdateData(object data)
    {
    }

    /// <summary>
    /// Places the card for the row scrolled to offset and returns its distance from the centre.
    /// </summary>
    public virtual float UpdatePosition(Transform mParent, float cellWidth, float downScale, float offset)
    {
        if (transform.parent != mParent)
        {
            transform.parent = mParent;
        }
        float x = index * cellWidth - offset;
        float distance = Mathf.Abs(x);
        float scale = Mathf.Max(0f, 1f - distance * (1f - downScale) / cellWidth);
        transform.localPosition = new Vector3(x, 0, 0);
        transform.localScale = new Vector3(scale, scale, 1f);
        return distance;
    }
}
