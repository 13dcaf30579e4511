using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling list that asks its data source for the number of rows, the size of each row and
/// the row items, lays out only the rows that the scroll view's clipping shows, and puts the rows
/// that scroll out into a reuse pool per item Type (DequeueReusableItem). It sits under the
/// UIScrollView (dragPanel) that scrolls it.
/// </summary>
public class GKListView : MonoBehaviour
{
    public delegate IListItem GetItem(GKListView listView, int index);
    public delegate int NumOfRows(GKListView listView);
    public delegate float ItemHeight(GKListView listView, int index);
    public delegate void OnListViewDragBegin();
    public delegate void OnListViewDragFinished();
    public delegate void OnMoveFinished();
    public delegate float TotalHeight();

    public UIScrollView dragPanel;

    /// <summary>
    /// Edge shadows of the list, if any: unless the view gives them its own positions, they follow
    /// the first and last rows.
    /// </summary>
    public GKListViewShadow shadow;

    /// <summary>
    /// Row size when no heightForRowAtIndexPath is given: cellHeight for a vertical list, cellWidth
    /// for a horizontal one.
    /// </summary>
    public float cellWidth = 100f;
    public float cellHeight = 100f;

    /// <summary>
    /// Focus point: focusOffset from the clipping's leading edge. With focusItem set, rows within
    /// focusArea of the point are scaled up to focusScale at the point itself.
    /// </summary>
    public float focusOffset = 0f;
    public float focusScale = 1f;
    public float focusArea = 100f;
    public bool focusItem = false;

    public GetItem itemForRowAtIndexPath;
    public NumOfRows numOfRows;
    public ItemHeight heightForRowAtIndexPath;
    public OnListViewDragBegin onListViewDragBegin;
    public OnListViewDragFinished onListViewDragFinished;
    public OnMoveFinished onMoveFinished;
    public TotalHeight GetTotalHeight;

    private readonly List<float> rowStarts = new List<float>();
    private readonly List<float> rowSizes = new List<float>();
    private readonly Dictionary<int, IListItem> visible = new Dictionary<int, IListItem>();
    private readonly Dictionary<string, Stack<IListItem>> reusable = new Dictionary<string, Stack<IListItem>>();
    private readonly List<IListItem> created = new List<IListItem>();
    private bool hooked;
    private bool laying;
    private bool reloadAgain;

    public UIScrollView.Movement movement
    {
        get { return dragPanel != null ? dragPanel.movement : UIScrollView.Movement.Vertical; }
        set
        {
            if (dragPanel != null)
            {
                dragPanel.movement = value;
            }
        }
    }

    private bool Horizontal
    {
        get { return movement == UIScrollView.Movement.Horizontal; }
    }

    /// <summary>
    /// The rows on show, in row order.
    /// </summary>
    public List<IListItem> VisibleItems
    {
        get
        {
            List<int> keys = new List<int>(visible.Keys);
            keys.Sort();
            List<IListItem> list = new List<IListItem>();
            foreach (int key in keys)
            {
                list.Add(visible[key]);
            }
            return list;
        }
    }

    /// <summary>
    /// The rows laid out, in row order (the same rows as VisibleItems).
    /// </summary>
    public List<IListItem> ItemList
    {
        get { return VisibleItems; }
    }

    /// <summary>
    /// Length of all rows together, or what GetTotalHeight answers when it is set: Focus scrolls no
    /// further than its end.
    /// </summary>
    private float TotalSize
    {
        get
        {
            if (GetTotalHeight != null)
            {
                return GetTotalHeight();
            }
            int n = rowSizes.Count;
            return n == 0 ? 0 : rowStarts[n - 1] + rowSizes[n - 1];
        }
    }

    private void Awake()
    {
        if (dragPanel == null)
        {
            dragPanel = GetComponentInParent<UIScrollView>();
        }
        Hook();
        if (shadow != null)
        {
            if (shadow.GetTopItemY == null && shadow.GetLeftItemX == null)
            {
                if (Horizontal)
                {
                    shadow.GetLeftItemX = () => ListOrigin().x;
                    shadow.GetRightItemX = () => ListOrigin().x + LastRowStart();
                    shadow.GetRightItemWidth = () => rowSizes.Count > 0 ? rowSizes[rowSizes.Count - 1] : 0;
                }
                else
                {
                    shadow.GetTopItemY = () => ListOrigin().y;
                    shadow.GetBottomItemY = () => ListOrigin().y - LastRowStart();
                    shadow.GetBottomItemHeight = () => rowSizes.Count > 0 ? rowSizes[rowSizes.Count - 1] : 0;
                }
            }
        }
    }

    private float LastRowStart()
    {
        return rowStarts.Count > 0 ? rowStarts[rowStarts.Count - 1] : 0;
    }

    private void OnDestroy()
    {
        if (hooked && dragPanel != null)
        {
            dragPanel.panel.onClipMove -= OnClipMove;
            dragPanel.onDragStarted -= OnDragStarted;
            dragPanel.onDragFinished -= OnDragFinished;
        }
        hooked = false;
    }

    private void Hook()
    {
        if (hooked || dragPanel == null || dragPanel.panel == null)
        {
            return;
        }
        dragPanel.panel.onClipMove += OnClipMove;
        dragPanel.onDragStarted += OnDragStarted;
        dragPanel.onDragFinished += OnDragFinished;
        hooked = true;
    }

    private void OnClipMove(UIPanel panel)
    {
        Layout();
    }

    private void OnDragStarted()
    {
        if (onListViewDragBegin != null)
        {
            onListViewDragBegin();
        }
    }

    private void OnDragFinished()
    {
        if (onListViewDragFinished != null)
        {
            onListViewDragFinished();
        }
    }

    private void MoveFinished()
    {
        Layout();
        if (onMoveFinished != null)
        {
            onMoveFinished();
        }
    }

    /// <summary>
    /// Asks the data source again for the rows and their sizes, puts every row on show back into
    /// the reuse pool and lays out the rows that the clipping shows.
    /// </summary>
    public void ReloadData()
    {
        Hook();
        if (laying)
        {
            // A row asked for during layout (whose size changed) reloads once that layout is done.
            reloadAgain = true;
            return;
        }
        foreach (KeyValuePair<int, IListItem> kvp in visible)
        {
            Enqueue(kvp.Value);
        }
        visible.Clear();

        rowStarts.Clear();
        rowSizes.Clear();
        int rows = numOfRows != null ? numOfRows(this) : 0;
        float start = 0;
        for (int i = 0; i < rows; i++)
        {
            float size = heightForRowAtIndexPath != null ? heightForRowAtIndexPath(this, i) : (Horizontal ? cellWidth : cellHeight);
            rowStarts.Add(start);
            rowSizes.Add(size);
            start += size;
        }
        if (dragPanel != null)
        {
            // The scroll view's content is every row, not only the rows laid out.
            float total = TotalSize;
            dragPanel.bounds = new Bounds(ListOrigin() + (Horizontal ? new Vector3(total * 0.5f, 0, 0) : new Vector3(0, -total * 0.5f, 0)),
                Horizontal ? new Vector3(total, 0, 0) : new Vector3(0, total, 0));
        }
        Layout();
    }

    /// <summary>
    /// A row of the given Type that scrolled out or was reloaded, or null when there is none; the
    /// caller creates one with CreateNewItem then.
    /// </summary>
    public IListItem DequeueReusableItem(string type)
    {
        Stack<IListItem> pool;
        if (type != null && reusable.TryGetValue(type, out pool) && pool.Count > 0)
        {
            IListItem item = pool.Pop();
            item.Visible = true;
            return item;
        }
        return null;
    }

    /// <summary>
    /// A new row made from the template, under this list.
    /// </summary>
    public ViewListItem CreateNewItem(ViewListItem template)
    {
        GameObject go = Instantiate(template.gameObject) as GameObject;
        go.transform.parent = transform;
        ExtraMethods.Reset(go.transform);
        go.SetActive(true);
        ViewListItem item = go.GetComponent<ViewListItem>();
        item.ListView = this;
        created.Add(item);
        return item;
    }

    /// <summary>
    /// Destroys every row, on show or pooled.
    /// </summary>
    public void RemoveAll()
    {
        foreach (IListItem item in created)
        {
            Component c = item as Component;
            if (c != null)
            {
                Destroy(c.gameObject);
            }
        }
        created.Clear();
        visible.Clear();
        reusable.Clear();
        rowStarts.Clear();
        rowSizes.Clear();
    }

    /// <summary>
    /// Scrolls back to the first row.
    /// </summary>
    public void ResetPosition()
    {
        if (dragPanel != null)
        {
            dragPanel.ResetPosition();
        }
        Layout();
    }

    /// <summary>
    /// Scrolls so that row index sits at the focus point, over duration seconds (at once when
    /// instant or duration is 0); onMoveFinished is called when it is there.
    /// </summary>
    public void Focus(int index, float duration, bool instant = false)
    {
        if (dragPanel == null || index < 0 || index >= rowSizes.Count)
        {
            return;
        }
        Vector3 delta = PanelDeltaToFocus(index);
        if (instant || duration <= 0)
        {
            SpringPanel running = dragPanel.GetComponent<SpringPanel>();
            if (running != null)
            {
                running.enabled = false;
            }
            dragPanel.MoveRelative(delta);
            MoveFinished();
            return;
        }
        Vector3 target = dragPanel.transform.localPosition + delta;
        // A spring of this strength covers nearly all the way in duration seconds.
        SpringPanel spring = SpringPanel.Begin(dragPanel.gameObject, target, 8f / duration);
        spring.onFinished = () =>
        {
            spring.onFinished = null;
            MoveFinished();
        };
    }

    /// <summary>
    /// The row nearest the focus point; the first, 0, while there are no rows (the views read it
    /// as a page index).
    /// </summary>
    public int FocusedItemIndex
    {
        get
        {
            int best = 0;
            float bestDistance = float.MaxValue;
            float point = FocusPoint();
            for (int i = 0; i < rowSizes.Count; i++)
            {
                float distance = Mathf.Abs(RowCenter(i) - point);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = i;
                }
            }
            return best;
        }
    }

    // Row i runs from rowStarts[i] along the list: downwards (-y) for a vertical list, rightwards
    // for a horizontal one, from this transform's origin.
    private float RowCenter(int index)
    {
        return rowStarts[index] + rowSizes[index] * 0.5f;
    }

    // This list's origin in the scroll view panel's space, where its clipping is given.
    private Vector3 ListOrigin()
    {
        Vector3 local = transform.localPosition;
        if (dragPanel == null || dragPanel.panel == null)
        {
            return local;
        }
        Transform panelTransform = dragPanel.panel.transform;
        Transform parent = transform.parent;
        if (parent != null && parent != panelTransform)
        {
            local = panelTransform.InverseTransformPoint(parent.TransformPoint(local));
        }
        return local;
    }

    // Scroll offset of the clipping's leading edge, in the list's own row coordinates.
    private float LeadingEdge()
    {
        if (dragPanel == null || dragPanel.panel == null)
        {
            return 0;
        }
        Vector4 clip = dragPanel.panel.finalClipRegion;
        Vector3 local = ListOrigin();
        if (Horizontal)
        {
            return (clip.x - clip.z * 0.5f) - local.x;
        }
        return local.y - (clip.y + clip.w * 0.5f);
    }

    private float ViewLength()
    {
        if (dragPanel == null || dragPanel.panel == null)
        {
            return float.MaxValue;
        }
        Vector4 clip = dragPanel.panel.finalClipRegion;
        return Horizontal ? clip.z : clip.w;
    }

    private float FocusPoint()
    {
        return LeadingEdge() + focusOffset;
    }

    private Vector3 PanelDeltaToFocus(int index)
    {
        float move = RowCenter(index) - FocusPoint();
        // The leading edge stays between the first row and the end of the list.
        float edge = LeadingEdge();
        float target = Mathf.Clamp(edge + move, 0, Mathf.Max(0, TotalSize - ViewLength()));
        move = target - edge;
        // Moving the scroll view by -move along the list brings the row's centre to the point.
        return Horizontal ? new Vector3(-move, 0, 0) : new Vector3(0, move, 0);
    }

    private void Enqueue(IListItem item)
    {
        item.Visible = false;
        string type = item.Type ?? string.Empty;
        Stack<IListItem> pool;
        if (!reusable.TryGetValue(type, out pool))
        {
            pool = new Stack<IListItem>();
            reusable[type] = pool;
        }
        if (!pool.Contains(item))
        {
            pool.Push(item);
        }
    }

    /// <summary>
    /// Shows the rows inside the clipping, asking the data source for the ones not yet on show, and
    /// pools the rows that left it.
    /// </summary>
    private void Layout()
    {
        if (laying)
        {
            return;
        }
        laying = true;
        try
        {
            float first = LeadingEdge();
            float last = first + ViewLength();
            List<int> gone = new List<int>();
            foreach (KeyValuePair<int, IListItem> kvp in visible)
            {
                int i = kvp.Key;
                if (i >= rowSizes.Count || rowStarts[i] + rowSizes[i] <= first || rowStarts[i] >= last)
                {
                    gone.Add(i);
                }
            }
            foreach (int i in gone)
            {
                Enqueue(visible[i]);
                visible.Remove(i);
            }

            for (int i = 0; i < rowSizes.Count; i++)
            {
                if (rowStarts[i] + rowSizes[i] <= first)
                {
                    continue;
                }
                if (rowStarts[i] >= last)
                {
                    break;
                }
                IListItem item;
                if (!visible.TryGetValue(i, out item))
                {
                    item = itemForRowAtIndexPath != null ? itemForRowAtIndexPath(this, i) : null;
                    if (item == null)
                    {
                        continue;
                    }
                    item.ItemIndex = i;
                    item.Visible = true;
                    visible[i] = item;
                }
                Place(item, i);
            }
        }
        finally
        {
            laying = false;
        }
        if (reloadAgain)
        {
            reloadAgain = false;
            ReloadData();
            return;
        }
        if (shadow != null)
        {
            shadow.UpdateShadow();
        }
    }

    private void Place(IListItem item, int index)
    {
        Component c = item as Component;
        if (c == null)
        {
            return;
        }
        Transform t = c.transform;
        if (t.parent != transform)
        {
            t.parent = transform;
        }
        t.localPosition = Horizontal ? new Vector3(rowStarts[index], 0, 0) : new Vector3(0, -rowStarts[index], 0);
        if (focusItem && focusArea > 0)
        {
            float distance = Mathf.Abs(RowCenter(index) - FocusPoint());
            float scale = 1f + (focusScale - 1f) * Mathf.Clamp01(1f - distance / focusArea);
            t.localScale = new Vector3(scale, scale, 1f);
        }
    }
}
