/*
 * One row of the resource-site list shows the site's icon and name, its loyalty cost, and its
 * placed/maximum count. Both numbers are coloured by whether the alliance can afford the site and
 * whether more can be placed. The row also gates the placement window behind several checks. The
 * info toggle swaps the city group for the description group and writes the result back into
 * vo.IsInfoStatus, so a recycled row shows the right group when SetData runs again for that
 * record. After the window confirms, the chosen count is stored in the record and PlaceSite is
 * sent up the hierarchy.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;
using GKClient;
using UnityEngine;

public class AllianceTerritoryResourceListItem : ViewListItem {
    public GameObject cityGroup;
    public GameObject descGroup;
    public UILabel lblDesc;
    private AllianceBuildingVO vo;
    public static string TypeName = "AllianceTerritoryResourceListItem";
    public UILabel lblTitle;
    public UITexture icon;
    public UILabel lblCount;
    public UILabel lblLoyalty;
    public UIButton btnPlace;
    public override string Type {
        get { return TypeName; }
    }
    public void Awake() {
        lblDesc.text = I18n.T("common.allianceresource.desc");
    }
    public void SetData(AllianceBuildingVO vo) {
        this.vo = vo;
        // The visible group comes from the record, not from the row, because rows are reused for
        // other records.
        descGroup.gameObject.SetActive(vo.IsInfoStatus);
        cityGroup.gameObject.SetActive(!vo.IsInfoStatus);
        MapProxy.Instance.SetMapAllianceResMaterial(icon, vo.typeid);
        lblTitle.text = AllianceTerritoryProxy.Instance.GetResourceSiteName(vo.typeid);
        // Funds below need_loyalty give the cost one colour tag; funds equal or above give
        // another.
        if (AllianceProxy.Instance.AllianceFunds < vo.need_loyalty) {
            // In the Arabic build the label's own rtlConvert is switched off, and only the number
            // goes through GKRTL.Convert, before the colour tag is prepended.
            if (AppVersion.IS_ARABIC_VERSION) {
                lblLoyalty.rtlConvert = false;
                lblLoyalty.text = "[9D1E00]" + GKRTL.Convert(vo.need_loyalty.FormatWithComma());
            } else {
                lblLoyalty.text = "[9D1E00]" + vo.need_loyalty.FormatWithComma();
            }
        } else {
            if (AppVersion.IS_ARABIC_VERSION) {
                lblLoyalty.rtlConvert = false;
                lblLoyalty.text = "[D38D12]" + GKRTL.Convert(vo.need_loyalty.FormatWithComma());
            } else {
                lblLoyalty.text = "[D38D12]" + vo.need_loyalty.FormatWithComma();
            }
        }
        
        // Below the limit the row shows the real count, such as 2/5. At or over the limit it shows
        // the limit twice, so a count of 6 with a limit of 5 reads 5/5 in the other colour.
        if (vo.resource_site_count < vo.site_upper) {
            if (AppVersion.IS_ARABIC_VERSION) {
                lblCount.rtlConvert = false;
                lblCount.text = "[242217]" + GKRTL.Convert(string.Format("{0}/{1}", vo.resource_site_count, vo.site_upper));
            } else {
                lblCount.text = "[242217]" + string.Format("{0}/{1}", vo.resource_site_count, vo.site_upper);
            }
        } else {
            if (AppVersion.IS_ARABIC_VERSION) {
                lblCount.rtlConvert = false;
                lblCount.text = "[9D1E00]" + GKRTL.Convert(string.Format("{0}/{1}", vo.site_upper, vo.site_upper));
            } else {
                lblCount.text = "[9D1E00]" + string.Format("{0}/{1}", vo.site_upper, vo.site_upper);
            }
        }
        // The sprite only reflects whether the tower is built; OnClickButton checks this again
        // when pressed.
        if (AllianceTerritoryProxy.Instance.territory.HaveBuildTower()) {
            btnPlace.normalSprite = "greenbtn";
        } else {
            btnPlace.normalSprite = "graybtn";
        }
    }
    /// <summary>
    /// Flips both groups from their current active state, then records which one is showing.
    /// </summary>
    public void OnInfo() {
        cityGroup.gameObject.SetActive(!cityGroup.gameObject.activeInHierarchy);
        descGroup.gameObject.SetActive(!descGroup.gameObject.activeInHierarchy);
        UpdateStatus();
    }
    public void HideInfo() {
        cityGroup.gameObject.SetActive(true);
        descGroup.gameObject.SetActive(false);
        UpdateStatus();
    }
    /// <summary>
    /// Checks run in order: CanPlace (alert), tower built (toaster), count below limit (toaster).
    /// Only when all pass does the site window open with this record and HandleSite as its
    /// callback.
    /// </summary>
    public void OnClickButton() {
        if (!AllianceTerritoryProxy.Instance.territory.CanPlace) {
            GKAlert.Show(I18n.T("alert.notice.server.21011"));
            return;
        }
        if (AllianceTerritoryProxy.Instance.territory.HaveBuildTower() == false) {
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.require.allianceresourcetower"), "common_tanhao");
            return;
        }
        if (vo.resource_site_count >= vo.site_upper) {
            ToasterProxy.Instance.ShowToaster(I18n.T("common.reachmaxcount"), "common_tanhao");
            return;
        }
        QuickWindow.instance.Show("alliance_territory_resource_site_window_content", new AllianceTerritoryResourceSiteVO() { buildingvo = vo , callback = HandleSite });
    }
    /// <summary>
    /// Receives the count picked in the site window. DontRequireReceiver means nothing fails if no
    /// ancestor has a PlaceSite method.
    /// </summary>
    void HandleSite(int count) {
        vo.apply_resource_site_count = count;
        SendMessageUpwards("PlaceSite", vo,SendMessageOptions.DontRequireReceiver);
    }

    void UpdateStatus() {
        vo.IsInfoStatus = descGroup.gameObject.activeInHierarchy;
    }
}
