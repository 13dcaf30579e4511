/*
 * Fills one gathering-report row of a list view from a GKClient.GatheringContent: title,
 * coordinate link, time, new flag, a centred gathered-resource line and a grid of found items.
 * SetData stores the content first, and then SetResource and SetItems read that stored field. Item
 * widgets are pooled in itemList and reused on later SetData calls on the same row. Surplus
 * widgets are hidden. A drag on any item is forwarded to the parent list's drag panel, so dragging
 * inside the item grid still scrolls the outer list.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;
using System.Collections.Generic;

public class GatheringListItem : ViewListItem {
    public UILabel lblResType;
    public LinkButton linkCoord;
    public UILabel lblTime;
    public UILabel newFlag;
    public GameObject newFlagObj;
    public UILabel lblResTitle;
    public UILabel lblItemTitle;
    public UISprite resIco;
    public UILabel lblResDesc;
    public UILabel lblResNumber;
    public GameObject itemGroup;
    public GatheringItem itemTemplate;
    public UILabel lblNoItems;
    public UIScrollView scroll;
    public UIGrid grid;

    public static string TypeName = "GatheringListItem";

    private GKClient.GatheringContent content;
    private List<GatheringItem> itemList = new List<GatheringItem>();
    /// <summary>
    /// Local position of the inner scroll view as laid out, recorded once in Awake.
    /// </summary>
    private Vector3 oldScollPos;

    public override string Type {
        get {
            return TypeName;
        }
    }

    public void Awake() {
        oldScollPos = scroll.transform.localPosition;
    }

    public void SetData (GKClient.GatheringContent content) {
        this.content = content;
        lblResType.text = content.title;
        linkCoord.SetLinkText(content.x, content.y);
        // The handler is removed before it is added so that a reused row calling SetData again
        // keeps a single subscription. Removing a delegate that is not subscribed does nothing in
        // C#.
        linkCoord.OnLinkHandler -= OnLinkHandler;
        linkCoord.OnLinkHandler += OnLinkHandler;
        lblTime.text = content.formatTime();
        newFlag.text = I18n.T("common.new");
        newFlagObj.SetActive(content.isNew);
        lblResTitle.text = I18n.T("common.resourcegathered");
        lblItemTitle.text = I18n.T("common.itemsfound");
        SetResource();
        SetItems();
        // With more than one visible row, this row's scroll panel takes the depth of the first
        // visible GatheringListItem found. The loop stops at that first match, which can be this
        // row itself.
        if (ListView != null && ListView.VisibleItems.Count > 1) {
            foreach (IListItem item in ListView.VisibleItems) {
                if (item is GatheringListItem) {
                    scroll.panel.depth = (item as GatheringListItem).scroll.panel.depth;
                    break;
                }
            }
        }
    }

    void OnLinkHandler (int x, int y, int kingdomID) {
        MapProxy.Instance.SafeGoToMap(x, y);        
    }

    private void SetResource() {
        resIco.spriteName = content.resIco;
        lblResDesc.text = content.resDesc;
        lblResNumber.text = " +" + ExtraMethods.FormatWithComma(content.gathered_amount);
        // The icon and description are centred as a pair within 520 units. Example: icon width 40
        // and description width 200 give labelWidth 240 and distance (520-240)/2 + 20 = 160. The
        // description then goes to x = 160 + 20 + 10 = 190.
        int labelWidth = resIco.width + lblResDesc.width;

        float distance =  (520 - labelWidth)/2f + resIco.width/2f;
		Vector3 vec = resIco.transform.localPosition;
		vec.x = distance;
		resIco.transform.localPosition = vec;
	
		vec = lblResDesc.transform.localPosition;
        // In the Arabic build the description is also shifted by half its own width. With the
        // numbers above, x becomes 190 + 100 = 290.
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
            vec.x = distance + resIco.width/2f + 10 + lblResDesc.width/2;
        } else {
		    vec.x = distance + resIco.width/2f + 10;
        }
		lblResDesc.transform.localPosition = vec;

        // Runs after the description has been moved, so the number label is connected to the
        // description's final position.
        Utils.ConnectLabel(lblResDesc, lblResNumber);
    }

    private void SetItems() {
        // Everything is hidden first, both pooled items and every child of itemGroup's grid, so
        // nothing from a previous content stays visible.
        foreach (var item in itemList) {
            item.gameObject.SetActive(false);
        }
        List<Transform> childList = itemGroup.GetComponent<UIGrid>().GetChildList();
        foreach(var child in childList) {
            child.transform.gameObject.SetActive(false);
        }

        // A null or empty list shows only the "no items" label, and the grid and scroll view are
        // left as they were.
        if (content.items == null || content.items.Count == 0) {
            lblNoItems.gameObject.SetActive(true);
            lblNoItems.text = I18n.T("common.noitems");
        } else {
            lblNoItems.gameObject.SetActive(false);
            for(int i = 0; i < content.items.Count; i++) {
                GatheringItem item = null;
                // Slot i reuses pooled item i when it exists. Otherwise a clone of itemTemplate is
                // parented to itemGroup, pooled, and subscribed to DragHandler once, at creation.
                if (i < itemList.Count) {
                    item = itemList[i];
                } else {
                    item = GameObject.Instantiate(itemTemplate) as GatheringItem;
                    item.transform.parent = itemGroup.transform;
                    item.transform.Reset();
                    itemList.Add(item);
                    item.DragHandler += DragHandler;
                }
                item.gameObject.SetActive(true);
                item.SetData(content.items[i]);
            }
            // Five or more items turn on scrolling and lay the grid out from the left at x -190.
            // Four or fewer items turn scrolling off and centre the grid. For example, 5 items
            // scroll and 4 do not.
            if (content.items.Count > 4) {
                scroll.enabled = true;
                grid.transform.localPosition = new Vector3(-190, 0, 0);
                grid.pivot = UIWidget.Pivot.Left;
            } else {
                scroll.enabled = false;
                grid.transform.localPosition = Vector3.zero;
                grid.pivot = UIWidget.Pivot.Center;
            }

            // Layout and the scroll reset happen only after every item is active and filled.
            grid.Reposition();
            scroll.ResetPosition();
        }
    }

    /// <summary>
    /// Moves the outer list's drag panel vertically by four times the drag delta. For example,
    /// delta.y 5 targets 20 units further. SpringPanel animates the move, and its strength is then
    /// set to 8.
    /// </summary>
    void DragHandler (Vector2 delta) {
        Vector3 targetPos = ListView.dragPanel.transform.localPosition + new Vector3(0, delta.y * 4, 0);
        SpringPanel.Begin(ListView.dragPanel.gameObject, targetPos, 13).strength = 8;
    }

}
