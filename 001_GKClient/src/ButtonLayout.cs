using UnityEngine;

/// <summary>
/// A column of chrome buttons: Layout stacks the active children from the top, each spacing
/// below the one before, so hidden buttons leave no gap.
/// </summary>
public class ButtonLayout : MonoBehaviour
{
    public float spacing = 100f;

    public void Layout()
    {
        float y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            Vector3 position = child.localPosition;
            position.y = y;
            child.localPosition = position;
            y -= spacing;
        }
    }
}
