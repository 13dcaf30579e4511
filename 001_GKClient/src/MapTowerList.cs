/*
 * Shows map view points as MapTowerItem rows, plus an empty state whose text depends on mainType
 * and tab; the navigation sets both before data arrives. SetData keeps the given list by
 * reference, so ClearData also empties the caller's list. The class also answers its rows'
 * SendMessageUpwards calls by hiding the window or opening the GPS list content.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;
[ContentID("map_tower_list")]
[Register(typeof(MapTowerListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MapTowerList : GKContent {

	public GKListView list;
	public MapTowerItem itemTemplate;
	protected List<MapViewPoint> points;
	public GameObject empty;
	public UILabel lblEmptyWarning;
	public MapTowerType tab{ get; set; }
	public int mainType{ get; set; }
	public void Awake() {
		list.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		list.numOfRows = GetTotalNum;
	}
	public void SetData(List<MapViewPoint> points) {
		this.points = points;
		// If a spring scroll is running, the list is reset and the spring's target is set to the
		// origin, so new data starts at the top.
		SpringPanel sp = list.dragPanel.transform.GetComponent<SpringPanel>();
		if (sp != null) 
		{
			list.ResetPosition();
			sp.target = Vector3.zero;
		}

		list.ReloadData();
		// The mediator's null placeholder counts as a row, so an empty own-tower list shows the
		// hint row instead of this empty group.
		empty.gameObject.SetActive(this.points.Count == 0);
		if(lblEmptyWarning != null) {
			if(mainType == 3) {
				this.lblEmptyWarning.text = I18N.T("dialog.empty.allianceoutposts");
			} else if(mainType == 2) {
				this.lblEmptyWarning.text = I18N.T("dialog.empty.monster");
			} else if (mainType == 1) {
				this.lblEmptyWarning.text = I18N.T("dialog.empty.resource");
			}else if(mainType == 5){
				this.lblEmptyWarning.text = I18N.T("dialog.empty.barbariancamp");			
			}
			// For mainType 3 the warning appears only on the ALLIES tab, and for mainType 4 it
			// never appears.
			lblEmptyWarning.gameObject.SetActive((mainType == 3 && tab == MapTowerType.ALLIES
				|| mainType == 1 || mainType == 2
				|| mainType == 5) && this.points.Count == 0);
		}

	}

	private IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
		IListItem item = listView.DequeueReusableItem(MapTowerItem.TypeName);
		if (item == null) {
			item = listView.CreateNewItem(itemTemplate) as MapTowerItem;
		}
		(item as MapTowerItem).SetData(points[index], index, mainType);
		return item;
    }

    private int GetTotalNum(GKListView listView)
    {
		return points.Count;
    }

    public void SendMessageUpwardsHideParentWindow()
    {
        GKFrameManager.Instance.Hide(window.id);
    }

    public void openCastleGpsList(Dictionary<string, object> args)
    {
        window.ShowContent("find_gps_list_content", args);
    }

    public void ClearData()
    {
        if (points != null)
        {
            points.Clear();
            list.ReloadData();
        }
    }
}
