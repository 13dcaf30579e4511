/*
 * One selectable cell in the buff sub list. initData turns a BuffGDS entry into an item through
 * BuffProxy, names the object after the item id and stores that id, shows the owned count, loads
 * the icon asynchronously and clears the selection mark. A click sends clickItem with the id up
 * the hierarchy. Both use buttons send that click first, so the list view's current item is this
 * cell before onItemUse or onItemGetUse runs.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;

public class BuffSubItem : ViewListItem {
    public static string TypeName = "BuffSubItem";
    public override string Type { get { return TypeName; } }

    public UITexture ico;
    public UILabel number;
    public GameObject body;
    public Transform select;
    public int id { get; set; }
    private bool isUse;

    public BuffSubItem() {}

    override public void initUI() {
        transform.Reset();
    }
    
    public void initData(BuffGDS buffGDS, bool isDrag) {
        GKClient.ItemVO itemVO = BuffProxy.Instance.getItem(buffGDS.ID);
        gameObject.name = itemVO.id.ToString();
        id = itemVO.id;
        setUse(itemVO);
        ItemProxy.Instance.loadItemIconTexture2D(itemVO.getIcoPath(), delegate(Texture2D receive) {
            ico.mainTexture = receive;
        }, this.gameObject);
        // In the Arabic version the icon is mirrored on x, and the count label moves to x 50.
        if (AppVersion.IS_ARABIC_VERSION) {
            ico.transform.localScale = new Vector3(-1,1,1);
            number.transform.localPosition = new Vector3(50, number.transform.localPosition.y, number.transform.localPosition.z);
        }
        setSelect(false);
        // Drag scrolling follows the list's flag, which is set only when there are more than three
        // entries.
        GetComponent<UIDragScrollView>().enabled = isDrag;
    }

    public void setSelect(bool isSelect) {
        select.gameObject.SetActive(isSelect);
    }
    
    public void setUse(GKClient.ItemVO itemVO) {
        // The count label appears only for items the player owns; it shows the owned count with
        // comma grouping.
        isUse = ItemProxy.Instance.isPlayerItem(itemVO);
        number.gameObject.SetActive(isUse);
        
        if (isUse) {
            GKClient.ItemVO playerItemVO = ItemProxy.Instance.getPlayerItemVO(itemVO.id);
            if (playerItemVO != null) {
                number.text = playerItemVO.count.FormatWithComma();
            }
        }
    }
    
    public void onItemClick() {
        SendMessageUpwards("clickItem", id.ToString());
    }
    
    public void onItemUse() {
        // Sends the click first so currentItemID in the list view points at this cell before the
        // use request reads it.
        onItemClick();
        transform.parent.SendMessageUpwards("onItemUse");
    }
    
    public void onItemGetUse() {
        onItemClick();
        transform.parent.SendMessageUpwards("onItemGetUse");
    }
}
