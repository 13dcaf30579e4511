// Stand-in for the NGUI UI kit's UIGrid: lays its active children out in cells, in their order,
// row by row (Horizontal) or column by column (Vertical), maxPerLine to a line (0: one line).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    /// <summary>Set to lay the children out at the next frame.</summary>
    public bool repositionNow;

    /// <summary>The active children, in their order.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) list.Add(t);
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    /// <summary>Puts t under the grid and lays the children out.</summary>
    public void AddChild(Transform t)
    {
        if (t == null) return;
        t.parent = transform;
        Reposition();
    }

    /// <summary>Takes t out of the grid and lays the others out; false where it was not in it.</summary>
    public bool RemoveChild(Transform t)
    {
        if (t == null || t.parent != transform) return false;
        t.parent = null;
        Reposition();
        return true;
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        int perLine = maxPerLine > 0 ? maxPerLine : int.MaxValue;
        int lines = list.Count == 0 ? 0 : (list.Count - 1) / perLine + 1;
        int alongLine = Mathf.Min(list.Count, perLine);
        int columns = arrangement == Arrangement.Horizontal ? alongLine : lines;
        int rows = arrangement == Arrangement.Horizontal ? lines : alongLine;

        // The pivot's place in the laid-out block: (0,1) keeps the first cell at the origin.
        int p = (int)pivot;
        float px = (p % 3) * 0.5f, py = 1f - (p / 3) * 0.5f;
        float dx = -px * Mathf.Max(columns - 1, 0) * cellWidth;
        float dy = (1f - py) * Mathf.Max(rows - 1, 0) * cellHeight;

        for (int i = 0; i < list.Count; ++i)
        {
            int along = i % perLine, line = i / perLine;
            int col = arrangement == Arrangement.Horizontal ? along : line;
            int row = arrangement == Arrangement.Horizontal ? line : along;
            Vector3 pos = list[i].localPosition;
            pos.x = col * cellWidth + dx;
            pos.y = -row * cellHeight + dy;
            list[i].localPosition = pos;
        }
    }

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (repositionNow) Reposition();
    }
}
