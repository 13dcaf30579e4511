/*
 * Shows an alliance's resource sites as a list, together with the resource tower's coordinates and
 * an alliance funds banner. The mediator passes a territory record to SetData, which stores it and
 * reloads the list. The list view then pulls rows through GetTotal and GetItems, and both read
 * that stored record, so SetData must run before any reload. Rows send PlaceSite up to this
 * component, and it passes each request on as OnPlaceSiteHandler to the mediator.
 */
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using UnityEngine;

[SELSAVIO.MVC.Register(typeof(AllianceTerritoryResourceMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentIDAttribute("alliance_territory_resource_content")]
public class AllianceTerritoryResource : GKContent {
    public AllianceTerritoryResourceListItem itemTemplate;
    public GKListView listView;
    public GameObject indicator;
    public AllianceStoreBanner banner;
    public UILabel lblTower;
    public UILabel lblCoord;
    AllianceTerritoryVO vo;
    void Awake() {
        lblTower.text = I18n.T("common.allianceresourcetower.name");
        listView.itemForRowAtIndexPath = GetItems;
        listView.numOfRows = GetTotal;
    }
    public void SetData(AllianceTerritoryVO vo) {
        this.vo = vo;
        banner.SetData(1, AllianceProxy.Instance.AllianceFunds);
        // A tower at (-1, -1) shows # placeholders instead of numbers.
        if (vo.tower.x == -1 && vo.tower.y == -1) {
            lblCoord.text = "X: #" + " Y: #";
        } else {
            lblCoord.text = "X: " + vo.tower.x + " Y: " + vo.tower.y;
        }
        listView.ReloadData();
    }
    public IListItem GetItems(GKListView listView, int index) {
        // Rows are recycled by type name. A new row is cloned from itemTemplate only when the pool
        // has none.
        AllianceTerritoryResourceListItem _item = listView.DequeueReusableItem(AllianceTerritoryResourceListItem.TypeName) as AllianceTerritoryResourceListItem;
        if (_item == null) {
            _item = listView.CreateNewItem(itemTemplate) as AllianceTerritoryResourceListItem;
        }
        _item.SetData(vo.resource_sites[index]);
        return _item;
    }
    public int GetTotal(GKListView listView) {
        return vo.resource_sites.Count;
    }
    public void OnGoto() {
        // The decision to travel rests on HavePlace, not on the -1 coordinates checked in SetData.
        if (!vo.tower.HavePlace) {
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.require.allianceresourcetower"), "common_tanhao");
            return;
        }
        MapProxy.Instance.GoToMap(vo.tower.x, vo.tower.y);
        window.CloseWindow();
    }
    public event Action<AllianceBuildingVO> OnPlaceSiteHandler;
    public void PlaceSite(AllianceBuildingVO vo) {
        if (OnPlaceSiteHandler != null) {
            OnPlaceSiteHandler(vo);
        }
    }
}
