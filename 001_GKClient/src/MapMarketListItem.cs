/*
 * Draws one row of a caravan's goods and drives its buying state over time. SetData resets the row
 * for the goods it receives and shows either the description or the item, a promotion badge with a
 * scrolling highlight, and any purchase limit. It then either marks the goods as bought or starts
 * a one-second countdown. When the countdown reaches zero, SetBuyInfo shows the gold or resource
 * price and enables the exchange button if the caravan is open. Clicks go out through
 * clickHandler, either directly or, for item-priced goods, after a details dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;


public class MapMarketListItem : ViewListItem
{
    /// <summary>
    /// Key under which GKListView recycles rows of this kind; MapMarketItemListView dequeues rows
    /// by it.
    /// </summary>
    public static string TypeName = "MapMarketListItem";
    public GameObject descGroup;
    public UILabel lblDesc;
    public GameObject itemGroup;
    public GameObject promo;
    public UISprite icoPromo;
    public UILabel lblPromo;
    public UITexture icoItem;
    public UILabel lblNumber;
    public UILabel lblName;
    public GameObject limit;
    public UISprite icoLimit;
    public UILabel lblLimit;
    public GameObject btnGoldGroup;
    public UISprite icoGold;
    public UILabel lblPrice;
    public UILabel lblOriPrice;
    public UISprite icoOriprice;
    public GameObject btnExchangeGroup;
    public UISprite icoRes;
    public UITexture icoExchangeItem;
    public UILabel lblResCount;
    public UILabel lblExchange;
    public UILabel lblLeftTime;
    public UIButton btnExchange;
    public UITexture effect;
    public UITexture icoQuality; 

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    private MapMerchantItemVO vo;
    /// <summary>
    /// Progress of the highlight scroll from 0 to 1, advanced by UpdateEffects.
    /// </summary>
    private float effectTime;

    public event System.Action<MapMerchantItemVO, Vector3> clickHandler;

    public void Awake()
    {
        descGroup.gameObject.SetActive(false);
        itemGroup.gameObject.SetActive(true);
        icoQuality.gameObject.SetActive(false); 
    }

    public void SetData(MapMerchantItemVO vo)
    {
        this.vo = vo;
        // IsInfoStatus is kept on the goods rather than on the row, so a recycled row shows the
        // same face the player last chose for these goods.
        descGroup.gameObject.SetActive(vo.IsInfoStatus);
        lblDesc.text = vo.desc;
        itemGroup.gameObject.SetActive(!vo.IsInfoStatus);
        SetPromoInfo();
        ItemProxy.Instance.loadItemIconTexture2D(vo.itemIco, (Texture2D receive) =>
        {
            icoItem.mainTexture = receive;
        }, gameObject);

        if (vo.item != null)
        {
            if (vo.item.IsMaterial || vo.item.IsGem)
            {
                icoQuality.gameObject.SetActive(true);
                icoQuality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(vo.item);
                icoQuality.color = Utils.getQualityColor(vo.item.quality);
            }
            else
            {
                icoQuality.gameObject.SetActive(false);
            }
        }
        else
        {
            icoQuality.gameObject.SetActive(false); 
        }
        
        lblNumber.text = vo.count.ToString();
        // In the Arabic build the row text puts the count first and passes the name through
        // GKRTL.Convert, with the label's own rtlConvert switched off. The bracketed codes are
        // NGUI colour tags.
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            lblName.rtlConvert = false;
            lblName.text = "[242217]" + vo.count.ToString()+ " [9D1E0C]x[-] " + GKRTL.Convert(vo.itemName);
        }
        else
        {
            lblName.text = "[242217]" + vo.itemName + " [9D1E0C]x[-] " + vo.count.ToString();
        }
        
        // Shows the shared limit when HasLimit is set, and otherwise the per-player limit.
        if (vo.HasLimit || vo.HasPersonLimit)
        {
            limit.gameObject.SetActive(true);
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
            {
                lblLimit.rtlConvert = false;
                lblLimit.text = "[242217]" + GKRTL.Convert(I18N.T("common.limited.left", new Dictionary<string, object>()
                {
                    { "num", vo.HasLimit ? vo.limitCount : vo.personlimitCount }
                }));
            }
            else
            {
                lblLimit.text = "[242217]" + I18N.T("common.limited.left", new Dictionary<string, object>()
                {
                    { "num", vo.HasLimit ? vo.limitCount : vo.personlimitCount }
                });
            }
        }
        else {
            limit.gameObject.SetActive(false);
        }
        // Both price groups stay hidden and the button stays disabled until the countdown ends, so
        // a recycled row never shows the previous goods' price.
        btnGoldGroup.gameObject.SetActive(false);
        btnExchangeGroup.gameObject.SetActive(false);
        lblLeftTime.gameObject.SetActive(true);
        Utils.disabledButton(btnExchange);
        // Cancelled before the branch, so a row reused for purchased goods stops the old
        // countdown.
        if (IsInvoking("UpdateTime")) CancelInvoke("UpdateTime");
        if (vo.HasPurchase)
        {
            lblLeftTime.text = I18N.T("common.havepurchase");
        }
        else
        {
            InvokeRepeating("UpdateTime", 0, 1);
            // Called at once, so goods whose time has already run out reach SetBuyInfo within this
            // same call.
            UpdateTime();
        }
    }

    void SetPromoInfo()
    {
        promo.gameObject.SetActive(true);
        // COMMON goods hide the badge. The other two kinds set the badge's colours and text and
        // start the highlight, which UpdateEffects stops by itself once the badge is hidden.
        switch (vo.buyType)
        {
            case MapMerchantBuyType.GREAT_VALUE:
                lblPromo.effectColor = NGUIText.ParseColor("432400");
                lblPromo.color = NGUIText.ParseColor("FFF843");
                lblPromo.text = I18N.T("common.merchantvalue");
                icoPromo.spriteName = "merchant_value";
                // The badge sprite is sized to the label text plus 32 pixels of padding.
                icoPromo.width = lblPromo.width + 32;
                effect.color = new Color(0.93333334f, 0.49803922f, 0.4f);
                if (!IsInvoking("UpdateEffects"))
                    InvokeRepeating("UpdateEffects", 0, 0.033f);
                break;
            case MapMerchantBuyType.COUNT_LIMIT:
                lblPromo.effectColor = NGUIText.ParseColor("18222E");
                lblPromo.color = NGUIText.ParseColor("3ABDE1");
                lblPromo.text = I18N.T("common.merchantcount");
                icoPromo.spriteName = "merchant_count";
                icoPromo.width = lblPromo.width + 32;
                effect.color = new Color(0.4509804f, 0.5058824f, 0.91764706f);
                if (!IsInvoking("UpdateEffects"))
                    InvokeRepeating("UpdateEffects", 0, 0.033f);
                break;
            case MapMerchantBuyType.COMMON:
                promo.gameObject.SetActive(false);
                break;
        }
    }

    void SetBuyInfo()
    {
        lblLeftTime.gameObject.SetActive(false);
        // && binds tighter than ||, so COUNT_LIMIT goods need both counts above zero while any
        // other kind passes. In either case the button is enabled only while the current caravan
        // is OPEN.
        if (vo.personlimitCount > 0 && vo.limitCount > 0 || vo.buyType != MapMerchantBuyType.COUNT_LIMIT)
        {
            if (MapMerchantProxy.Instance.CurrentMerchant.status == MapMerchantStatus.OPEN)
            {
                Utils.enabledButton(btnExchange);
            }
            else
            {
                Utils.disabledButton(btnExchange);
            }
        }
        else
        {
            Utils.disabledButton(btnExchange);
        }
        switch (vo.coinType)
        {
            case MapMerchantCoinType.GOLD:
                btnGoldGroup.gameObject.SetActive(true);
                btnExchangeGroup.gameObject.SetActive(false);
                lblPrice.text = vo.price.ToString();
                lblOriPrice.text = vo.oriPrice.ToString();
                break;
            case MapMerchantCoinType.RES:
            case MapMerchantCoinType.ITEM:
                btnGoldGroup.gameObject.SetActive(false);
                btnExchangeGroup.gameObject.SetActive(true);
                lblExchange.text = I18N.T("common.exchange");
                if (vo.coinType == MapMerchantCoinType.RES)
                {
                    icoRes.gameObject.SetActive(true);
                    icoExchangeItem.gameObject.SetActive(false);
                    icoRes.spriteName = vo.ResName;
                    lblResCount.text = vo.resCount.ToString();
                }
                else
                {
                    // Item-priced goods show no price group. Instead, the left-time label is
                    // reused for the exchange text, and OnClickExchange opens the details dialog.
                    btnExchangeGroup.gameObject.SetActive(false);
                    lblLeftTime.gameObject.SetActive(true);
                    lblLeftTime.text = I18N.T("common.exchange");
                }
                break;
        }
    }

    void UpdateTime()
    {
        // Counts down until LeftTime is no longer positive, then stops itself and switches the row
        // to its buy state.
        if (vo.LeftTime > 0)
        {
            lblLeftTime.text = I18N.T("dialog.watchtower.arrivein") + "\n" + Formatter.FormatTime(vo.LeftTime);
        }
        else
        {
            CancelInvoke("UpdateTime");
            SetBuyInfo();
        }
    }

    public void OnInfo()
    {
        // Each group is flipped from its current state, so repeated calls alternate between the
        // item and the description.
        itemGroup.gameObject.SetActive(!itemGroup.gameObject.activeInHierarchy);
        descGroup.gameObject.SetActive(!descGroup.gameObject.activeInHierarchy);
        vo.IsInfoStatus = descGroup.activeInHierarchy;
    }

    public void HideInfo()
    {
        itemGroup.gameObject.SetActive(true);
        descGroup.gameObject.SetActive(false);
        vo.IsInfoStatus = descGroup.activeInHierarchy;
    }

    public void OnClickExchange()
    {
        // Item-priced goods first open a details dialog listing buyItems; its confirm callback
        // raises the same clickHandler as other goods.
        if (vo.coinType == MapMerchantCoinType.ITEM)
        {
            OnClickBuyItems();
        }
        else
        {
            if (clickHandler != null)
            {
                clickHandler(vo, icoItem.transform.position);
            }
        }
    }

    public void OnClickBuyItems()
    {
        GKFrameManager.Instance.Show("map_market_details_dialog", "map_market_content_details", new GKView.ObtainViewVO(vo.buyItems, false, true,false, new GKView.ObtainHeadViewVO(vo.item, lblName.text, I18N.T("common.exchangeitem.desc")), () =>
        {
            if (clickHandler != null)
            {
                clickHandler(vo, icoItem.transform.position);
            }
        }, I18N.T("common.exchangetitle"), I18N.T("common.exchange")), "transformwindow");
    }

    public void OnDestroy()
    {
        CancelInvoke("UpdateEffects");
    }

    protected void UpdateEffects()
    {
        if (!promo.gameObject.activeSelf)
        {
            CancelInvoke("UpdateEffects");
            return;
        }
        Rect rect = effect.uvRect;
        // Each tick slides the texture's UV origin from 0 toward -1 and adds 0.015 to effectTime.
        // At about one tick per 0.033 s, effectTime reaches 1 after some 67 ticks, a little over
        // two seconds, and wraps to 0, so the highlight scrolls in a loop.
        rect.y = Mathf.Lerp(0, -1, effectTime);
        effect.uvRect = rect;
        effectTime = Mathf.Clamp01(effectTime + 15 * 0.001f);
        if (effectTime == 1f)
        {
            effectTime = 0;
        }
    }
}
