/*
 * A list cell for quick resource use. It loads the item's icon asynchronously, shows how many the
 * player owns when the player has it, and toggles a selection marker. On click, it sends its id as
 * a string up the hierarchy through the clickItem message.
 */
using System;
using SELSAVIO;
using UnityEngine;

public class ResQuickGetItem : ViewListItem
{
    #region 继承ViewListItem
    /// <summary>
    /// The list presumably finds cells of this kind by this name, returned through Type.
    /// </summary>
    public static String TypeName = "ResQuickGetItem";
    public override String Type
    {
        get
        {
            return TypeName;
        }
    }

    public override void initUI()
    {
        ExtraMethods.Reset(this.transform);
    }
    #endregion

    public UITexture _ico;
    public GameObject select;
    public UILabel number;
    private int id;
    public void initData(GKClient.ItemVO itemVO)
    {
        this.id = itemVO.id;
        setUse(itemVO);
        // The texture arrives through the callback, possibly later; the game object is passed
        // along with the request.
        ItemProxy.Instance.loadItemIconTexture2D(itemVO.getIcoPath(), delegate(Texture2D receive)
        {
            _ico.mainTexture = receive;
        }, this.gameObject);
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            // In the Arabic build the icon is mirrored horizontally and the count label moves to x
            // = 20.
            _ico.transform.localScale = new Vector3(-1, 1, 1);
            number.transform.localPosition = new Vector3(20, number.transform.localPosition.y, number.transform.localPosition.z);
        }
        setSelect(false);
    }
    public void setSelect(bool isSelect)
    {
        select.SetActive(isSelect);
    }
    public void setUse(GKClient.ItemVO itemVO)
    {
        // The count label shows only for items the player owns. If the player's copy cannot be
        // found, the label keeps its old text.
        bool visible = ItemProxy.Instance.isPlayerItem(itemVO);
        number.gameObject.SetActive(visible);
        if (visible)
        {
            GKClient.ItemVO pItemVO = ItemProxy.Instance.getPlayerItemVO(itemVO.id);
            if (pItemVO != null)
            {
                number.text = ExtraMethods.FormatWithComma(pItemVO.count);
            }
        }
    }
    public int Id
    {
        get
        {
            return id;
        }
    }
    public void onItemClick()
    {
        SendMessageUpwards("clickItem", id.ToString());
    }
}
