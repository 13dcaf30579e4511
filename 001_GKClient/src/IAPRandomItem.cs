/*
 * Shows a single random pack. initData acts only for the RANDOM type and fills the special panel
 * from the first pack. setIAPAdvanceItem stores that pack in a field and reloads gkList. The list
 * callbacks wired in Awake then page that pack's gifts into rows of three IAPRandomGridItem. Its
 * countdown text comes from the static IAPRandomView.refreshIapTime, which the parent view's timer
 * updates before calling refreshToNextHourTime. The buy, more and refresh clicks all resolve to
 * the first pack and are forwarded upward.
 */
using SELSAVIO.AssetBundles;
using GKClient;
using System;
using System.Collections.Generic;
using UnityEngine;


public class IAPRandomItem : ViewListItem {
    public static string TypeName = "IAPRandomItem";
    public GameObject specialGO;
    public GameObject indicator;
    public UILabel RefreshLabel;

    public IAPSpecialItem specialItem;
    public IAPGold[] iapGolds;

    public GKListView gkList;
    public IAPRandomGridItem itemTemplate;

    /// <summary>
    /// Set only in setIAPAdvanceItem. GetItems and getTotal read its gifts, so the list must not be
    /// reloaded until initData has assigned it.
    /// </summary>
    IapVO iapVO;

    public override String Type
    {
        get
        {
            return IAPRandomItem.TypeName;
        }
    }

    public IAPItemData itemData
    {
        get;
        set;
    }

    public void Awake()
    {
        RefreshLabel.text = SELSAVIO.I18N.I18n.T("common.refresh_now");
        // The callbacks are wired in Awake so they exist before setRewardItems first calls
        // ReloadData.
        gkList.itemForRowAtIndexPath = GetItems;
        gkList.numOfRows = getTotal;

    }

    public override void initUI()
    {
        ExtraMethods.Reset(transform);
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    public void initData(IAPItemData itemData)
    {
        this.itemData = itemData;
        // This local shadows the field; the field is assigned inside setIAPAdvanceItem.
        IapVO iapVO = null;
        Indicator dotIndicator = gameObject.GetComponentInChildren<Indicator>();
        if (null != dotIndicator)
        {
            dotIndicator.gameObject.SetActive(false);
        }
        if (itemData.type == (int)IAPTypeConstants.RANDOM)
        {
            specialGO.SetActive(true);

            iapVO = itemData.voList[0];

            specialItem.gameObject.SetActive(true);
            setIAPAdvanceItem(iapVO, specialItem);

            // Random packs always show the one-time badge with the once-only text. The text is set
            // only when the onlyone label itself is active; its background is the label width plus
            // 60.
            specialItem.onlyoneObj.SetActive(true);
            if (specialItem.onlyone.gameObject.activeSelf)
            {
                string onlyoneText = SELSAVIO.I18N.I18n.T("common.onlyonce").Replace(" ", "\n ");
                specialItem.onlyone.text = onlyoneText;
                specialItem.onlyoneBg.width = specialItem.onlyone.width + 60;
            }
        }
    }

    private IListItem GetItems(GKListView listView, int index)
    {
        IAPRandomGridItem iapRandomGridItem = listView.DequeueReusableItem(IAPRandomGridItem.TypeName) as IAPRandomGridItem;
        if (iapRandomGridItem == null)
        {
            iapRandomGridItem = listView.CreateNewItem(itemTemplate) as IAPRandomGridItem;
        }
        List<int[]> itemList = new List<int[]>();
        // Row index selects three consecutive gifts. For example, row 1 asks for gifts 3 to 5;
        // with 5 gifts only 3 and 4 are added, and SetData hides the third slot.
        for(int i = index * 3; i <= index * 3+2; i++)
        {
            if(i < iapVO.gifts.Length){
                itemList.Add(iapVO.gifts[i]);
            }
        }
        iapRandomGridItem.SetData(itemList);
        return iapRandomGridItem;
    }

    private int getTotal(GKListView listView)
    {
        // Rounds up so a partial row still counts, e.g. 7 gifts give 3 rows.
        return Mathf.CeilToInt(iapVO.gifts.Length / 3f);
    }

    public void refreshToNextHourTime()
    {
        if (specialGO.gameObject.activeSelf)
        {
            // The time comes from the shared static value, not from this pack, so it only changes
            // when IAPRandomView's timer recomputes it.
            specialItem.timeLabel.text = Formatter.FormatTime(IAPRandomView.refreshIapTime, false);
            specialItem.setRefreshTime();
        }
    }

    /// <summary>
    /// 点击购买按钮
    /// </summary>
    /// <param name="gameObject"></param>
    public void OnClickItemPaymentBuy(GameObject gameObject)
    {
        SendMessageUpwards("OnClickPaymentBuy", getIapVO(gameObject.name));
    }
    /// <summary>
    /// 点击更多按钮
    /// </summary>
    /// <param name="gameObject"></param>
    public void OnClickItemPaymentMore(GameObject gameObject)
    {
        SendMessageUpwards("OnClickPaymentMore", getIapVO(gameObject.name));
    }

    public void OnClickItemPaymentRefresh(GameObject gameObject)
    {
        if (gameObject != null)
        {
            SendMessageUpwards("OnClickPaymentRefresh", getIapVO(gameObject.name));
        }
    }


    /// <summary>
    /// 设置高级礼包面板下的信息
    /// </summary>
    /// <param name="iapVO"></param>
    /// <param name="advanceItem"></param>
    private void setIAPAdvanceItem(IapVO iapVO, IAPAdvanceItem advanceItem)
    {
        this.iapVO = iapVO;
        advanceItem.titleLabel.text = iapVO.Name;
        if (advanceItem.titleSprite != null)
        {
            advanceItem.titleSprite.width = advanceItem.titleLabel.width + 216;
        }

        string prefID = PaymentProxy.Instance.getPrefabProductID(iapVO);
        advanceItem.buyLabel.rtlConvert = false;
        // The original price is built from iap_value divided by 100, as in IAPItem, but the strike
        // line is only resized here, never hidden.
        advanceItem.buyLabel.text = PaymentProxy.Instance.originalPriceString(prefID, iapVO.IapGDS.iap_value / 100f);
        var lineSprite = advanceItem.buyLabel.transform.parent.Find("black_line").GetComponent<UISprite>();
        lineSprite.width = advanceItem.buyLabel.width + 8;

        advanceItem.moreLabel.text = SELSAVIO.I18N.I18n.T("common.more");

        advanceItem.priceLabel.rtlConvert = false;
        advanceItem.priceLabel.text = PaymentProxy.Instance.localizedPriceString(prefID);
        advanceItem.goldLabel.text = iapVO.Gold.FormatWithComma();
        advanceItem.extraRewardLabel.text = SELSAVIO.I18N.I18n.T("common.iap.itembonus", new Dictionary<string, object> {
            {"percent", "+" + iapVO.IapGDS.iap_value + "%"}
        });

        setRewardItems(iapVO, advanceItem);
    }

    private void setIAPNormalItem(IapVO iapVO, IAPNormalItem advanceItem, IAPGold iapGold)
    {
        setGoldIcoSpriteName(iapGold, iapVO.Gold);
        advanceItem.name.text = iapVO.Gold.FormatWithComma();

        advanceItem.price.rtlConvert = false;
        advanceItem.price.text = PaymentProxy.Instance.localizedPriceString(PaymentProxy.Instance.getPrefabProductID(iapVO));
    }

    private string getProductID(string name)
    {
        return PaymentProxy.Instance.getPrefabProductID(getIapVO(name));
    }

    private IapVO getIapVO(string name)
    {
        // The name is ignored because this item only ever shows one pack.
        return itemData.voList[0];
    }

    private void setRewardItems(IapVO iapVO, IAPAdvanceItem advanceItem)
    {
        // Rewards are shown through gkList rows built by GetItems, not through IAPRewardItem
        // slots.
        gkList.ReloadData();
       
    }
    private void setRewardItem(int i, int count, int[][] rewards, IAPRewardItem reward)
    {
        if (i < count)
        {
            reward.gameObject.SetActive(true);
            reward.setItem(rewards[i], i, false);
        }
        else
        {
            reward.gameObject.SetActive(false);
        }
    }

    private void setGoldIcoSpriteName(IAPGold iapGold, int gold)
    {
        int level = 0;
        // Bounds are exclusive, so exactly 500 gold gives level 1 and 700 gold also gives level 1;
        // levels stop at 4.
        if (gold < 500)
        {
            level = 0;
        }
        else if (gold < 1000)
        {
            level = 1;
        }
        else if (gold < 2000)
        {
            level = 2;
        }
        else if (gold < 5000)
        {
            level = 3;
        }
        else if (gold < 10000)
        {
            level = 4;
        }
        else {
            level = 4;
        }
        iapGold.SetGold(level);
    }
}
