/*
 * Ensures the scroll view has an AdvanceListContent child when it wakes. If none exists, an empty
 * "ScrollViewContent" object is created under it at zero offset and unit scale and given one. The
 * child found afterwards is kept in content.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class AdvanceList : UIScrollView
{
    public AdvanceListContent content;

    void Awake()
    {
        UIScrollView scrollView = GetComponent<UIScrollView>();
        if (scrollView == null)
            scrollView = gameObject.AddComponent<UIScrollView>();

        if (GetComponentInChildren<AdvanceListContent>() == null)
        {
            GameObject obj = new GameObject();
            obj.name = "ScrollViewContent";
            obj.transform.parent = transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.AddComponent<AdvanceListContent>();
        }
        content = GetComponentInChildren<AdvanceListContent>();
    }
}
