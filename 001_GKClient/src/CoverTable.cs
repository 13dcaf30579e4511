using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of cards made from itemTemplate, one per data entry, with the selected card in the
/// centre and its neighbours shrunk beside it; selecting moves the row, at once or in motion, and
/// tells OnSelectHandler once the card is in the centre.
/// </summary>
public class CoverTable : MonoBehaviour
{
    public CoverItem itemTemplate;
    public float cellWidth = 400f;
    public float downScale = 0.6f;
    /// <summary>
    /// Share of the way left that the row moves each frame while in motion.
    /// </summary>
    public float speed = 0.2f;

    public System.Action<CoverItem> OnSelectHandler;

    private readonly List<CoverItem> items = new List<CoverItem>();
    private float offset;
    private float target;
    private int selected = -1;
    private bool moving;

    public void LoadData(List<object> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            CoverItem item;
            if (i < items.Count)
            {
                item = items[i];
            }
            else
            {
                item = Instantiate(itemTemplate);
                item.transform.parent = transform;
                items.Add(item);
            }
            item.index = i;
            item.gameObject.SetActive(true);
            item.UpdateData(datas[i]);
        }
        for (int i = datas.Count; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
        if (itemTemplate != null && itemTemplate.transform.parent == transform)
        {
            itemTemplate.gameObject.SetActive(false);
        }
        UpdatePositions();
    }

    public void SelectIndex(int index, bool isMotion)
    {
        if (index < 0 || index >= items.Count)
        {
            return;
        }
        selected = index;
        target = index * cellWidth;
        if (isMotion)
        {
            moving = true;
            return;
        }
        offset = target;
        Arrive();
    }

    private void Update()
    {
        if (!moving)
        {
            return;
        }
        offset = Mathf.Lerp(offset, target, speed);
        if (Mathf.Abs(offset - target) < 1f)
        {
            offset = target;
            Arrive();
        }
        else
        {
            UpdatePositions();
        }
    }

    private void Arrive()
    {
        moving = false;
        UpdatePositions();
        if (OnSelectHandler != null && selected >= 0)
        {
            OnSelectHandler(items[selected]);
        }
    }

    private void UpdatePositions()
    {
        foreach (CoverItem item in items)
        {
            if (item.gameObject.activeSelf)
            {
                item.UpdatePosition(transform, cellWidth, downScale, offset);
            }
        }
    }
}
