/*
 * Lists throne tower groups in a recycling GKListView, one row per tower type, each row filling
 * fixed slots for its towers. Awake hands the list view its row and count callbacks, and SetData
 * swaps in the tower types and reloads. Clicking a tower's link moves the map to that tower's
 * coordinates.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThroneTowerContent : MonoBehaviour {
    
    public ThroneTowerItem towerItem;
    public GKListView listView;

    private List<ThroneTowerType> list;

    public void Awake ()
    {
        listView.itemForRowAtIndexPath = GetItem;
        listView.numOfRows = GetTotal;
    }

    public void SetData (ThroneVO throneVO) {
        list = throneVO.towerTypes;
        listView.ReloadData();
    }

    IListItem GetItem (GKListView listView, int index) {
        IListItem item = listView.DequeueReusableItem(ThroneTowerItem.TypeName);
        if (item == null){
            // A new row is built from the towerItem template only when no recycled row is
            // available.
            item = listView.CreateNewItem(towerItem);
        }
        (item as ThroneTowerItem).SetData(list[index]);
        return item;
    }

    int GetTotal(GKListView listView)
    {
        return list.Count;
    }
}

public class ThroneTowerItem : ViewListItem {

    public static string TypeName = "ThroneTowerItem";

    public UILabel lblTitle;
    public UILabel lblDesc;
    public UITexture[] ico;
    public UILabel[] lblStatus;
    public LinkButton[] linkCoord;
    public AllianceBadge[] badges;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public void SetData(ThroneTowerType towerType) {

        lblTitle.text = towerType.title;
        lblDesc.text = towerType.desc;

        // Slots are filled by tower index, so ico, lblStatus, linkCoord and badges need at least
        // as many entries as the type has towers.
        for (int i = 0; i < towerType.towers.Count; i++)
        {
            var tower = towerType.towers[i];

            ico[i].mainTexture = Resources.Load<Texture2D>(tower.icoPath);
            lblStatus[i].text = tower.Status;

            linkCoord[i].OnLinkHandler += OnLinkHandler;

            // A positive alliance id marks a held tower: its badge is shown and the status text
            // becomes the bracketed alliance tag and name.
            if (tower.alliance_id > 0)
            {
                badges[i].gameObject.SetActive(true);
                badges[i].SetBadge(new GKClient.AllianceBadgeVO(tower.alliance_icon));
                lblStatus[i].text = Utils.AddBrackets(tower.alliance_tag, tower.alliance_name);
            }
            else
            {
                badges[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// kingdomID is ignored; the map move uses only x and y.
    /// </summary>
    private void OnLinkHandler(int x, int y, int kingdomID) {
        MapProxy.Instance.GoToMap (x, y);
    }
}
