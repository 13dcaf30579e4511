/*
 * A report row for a map tower message, showing subtitle, new flag, coordinate link and time.
 * SetResource chooses between two layouts by msgType. A destroyed tower shows text only. Otherwise
 * up to items.Length resource lines are filled from content.resource_types.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;

public class MapTowerListItem : ViewListItem {
    public static string TypeName = "MapTowerListItem";
    public UILabel lblSubTitle;
    public UILabel lblNewFlag;
    public GameObject newFlag;
    public LinkButton linkCoord; 
    public UILabel lblTime;
    
    public GameObject resGroup;
    public GameObject[] items;
    public UISprite[] resIco;
    public UILabel[] lblResDesc;
    public UILabel[] lblResNumber;

    public UILabel lblLeftDesc;
    public UILabel lblRightDesc;

    public override string Type {
        get {
            return TypeName;
        }
    }

    private GKClient.MapTowerContent content;

    public void SetData(GKClient.MapTowerContent content) {
        this.content = content;
        lblSubTitle.text = content.subTitle;
        lblNewFlag.text = I18n.T("common.new");
        newFlag.gameObject.SetActive(content.isNew);
        linkCoord.SetLinkText(content.x, content.y);
        // Removed before added, so a reused row keeps a single subscription.
        linkCoord.OnLinkHandler -= OnLinkHandler;
        linkCoord.OnLinkHandler += OnLinkHandler;
        lblTime.text = content.formatTime();
        SetResource();
    }

    void OnLinkHandler (int x, int y, int kingdomID) {
        MapProxy.Instance.SafeGoToMap(x, y);        
    }

    private void SetResource() {
        // Destroyed towers hide the whole resource group and show resDesc in the left label.
        if (content.msgType == MessageTypeConstants.MAP_TOWER_DESTORYED) {
            resGroup.SetActive(false);
            lblLeftDesc.gameObject.SetActive(true);
            lblLeftDesc.text = content.resDesc;
            lblRightDesc.text = content.desc;
        } else {
            resGroup.SetActive(true);
            lblLeftDesc.gameObject.SetActive(false);
            // Slots beyond the number of resource types are hidden, and types beyond the number of
            // slots are not shown. Example: 3 slots and 2 types fill slots 0 and 1 and hide slot
            // 2. The resIco, lblResDesc and lblResNumber arrays are indexed alongside items.
            for(int i = 0; i < items.Length; i++) {
                if (i < content.resource_types.Count) {
                    items[i].gameObject.SetActive(true);
                    resIco[i].spriteName = content.getResIcoByType(content.resource_types[i]);
                    lblResDesc[i].text = content.getResDescByType(content.resource_types[i]);
                    lblResNumber[i].text = " +" + ExtraMethods.FormatWithComma(content.getGathered_amountByType(content.resource_types[i]));

                    Utils.ConnectLabel(lblResDesc[i], lblResNumber[i]);
                } else {
                    items[i].gameObject.SetActive(false);
                }
            }
            lblRightDesc.text = content.desc;
        }
    }
}
