/*
 * Shows a purchase dialog for one item and lets the player pick a quantity. initData fills it from
 * a BuyItemVO and sets the count to 1. The slider, the text input and the add and subtract buttons
 * each change currCount, clamp it to 1..totalCount, and then resync the other controls and the
 * price label, which shows unit price times count. Buying passes the item id and count to the VO's
 * handler and hides the QuickWindow.
 */
using System;
using UnityEngine;

using SELSAVIO.I18N;
using SELSAVIO.MVC;

using GKClient;
using GKServer;

[RequireComponent(typeof(__RegisterMediator))]
[ContentIDAttribute("buyitem_window_content")]
[RegisterAttribute(typeof(BuyItemWindowMediator))]
public class BuyItemWindow : GKContent {

    public UITexture icoTexture;
    public UISprite icoCoin;

    public UILabel descText;
    public UILabel lblWarning;

    public UILabel askText;
    public UILabel priceText;

    public UISlider countSlider;
    public UIInput countInput;

    public UIButton btnBuy;

    /// <summary>
    /// Settings for the open dialog; every handler reads price, total or the buy callback from it,
    /// so initData must run before any of them.
    /// </summary>
    private BuyItemVO vo;

    private int currCount;
    private int totalCount;

    private int id;
    private bool isUse;

    public void initData(BuyItemVO vo) {

        this.vo = vo;
        GKClient.ItemVO itemVO = ItemProxy.Instance.getGdsItemVO(vo.itemId);
        id = vo.itemId;
        currCount = 1;
        // A total of zero or less is treated as 1, which keeps the slider divisions below from
        // dividing by zero.
        totalCount = vo.total <= 0 ? 1 : vo.total;

        this.setPrice(priceText, vo.totalCoin, vo.price * currCount);

        // The slider position is count over total; with a total of 5 and a count of 1 it starts at
        // 0.2.
        countSlider.value = (currCount * 1f) / (totalCount);
        countInput.value = currCount.FormatWithComma();
        descText.text = ItemProxy.Instance.getItemDesc(id);

        ItemProxy.Instance.loadItemIconTexture2D(itemVO.getIcoPath(), receive => {
            icoTexture.mainTexture = receive;
        }, icoTexture.gameObject);

        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
            // A negative X scale mirrors the icon horizontally in the Arabic build.
            icoTexture.transform.localScale = new Vector3(-1, 1, 1);
        }

        //提醒一定要在UILabel初始化以后设定，不然width获取不正确
        priceText.text = (currCount * vo.price).FormatWithComma();
        isUse = vo.use == 1;
        // Buy-and-use mode hides both count controls, so the purchase goes ahead with the count of
        // 1 set above.
        if (isUse) {
            countSlider.gameObject.SetActive(false);
            countInput.gameObject.SetActive(false);
            askText.text = I18n.T("store.buyanduseitem.ask");
        } else {
            countSlider.gameObject.SetActive(true);
            countInput.gameObject.SetActive(true);
            askText.text = I18n.T("store.buyitem.ask");
        }

        lblWarning.text = string.IsNullOrEmpty(vo.warning) ? string.Empty : vo.warning;

        icoCoin.spriteName = vo.icoSign;
    }

    private void setPrice(UILabel priceLabel, int totalCoin, int price) {
        priceLabel.text = price.FormatWithComma();
    }

    //绑定slider的on drag 事件
    public void onSliderChange() {
        // Convert.ToInt32 rounds to the nearest integer: with a total of 10, a slider value of
        // 0.34 gives 3 and 0.36 gives 4. The slider never exceeds 1, so only the lower bound needs
        // a check.
        currCount = Convert.ToInt32(countSlider.value * totalCount);
        if (currCount < 1) {
            currCount = 1;
            // Snaps the slider back to the position for a count of 1.
            countSlider.value = (float)currCount / (float)totalCount;
        }
        countInput.value = currCount.FormatWithComma();
        this.setPrice(priceText, vo.totalCoin, vo.price * currCount);
    }

    //绑定input On Submit事件
    public void onInputReturn() {
        if (countInput.value == null || countInput.value.Length == 0)
            return;
        // Comma separators are ignored; throws on any other non-numeric text. Values are clamped to
        // 1..totalCount.
        currCount = Convert.ToInt32(countInput.value.Replace(",", ""));
        if (currCount > totalCount) {
            currCount = totalCount;
            countInput.value = currCount.FormatWithComma();
        } else if (currCount < 1) {
            currCount = 1;
            countInput.value = currCount.FormatWithComma();
        }
        countSlider.value = (float)currCount / (float)totalCount;
        this.setPrice(priceText, vo.totalCoin, vo.price * currCount);
    }

    /// <summary>
    /// Hands the chosen item id and count to the caller's callback, if one is set, before closing
    /// the dialog.
    /// </summary>
    public void onClickItemBuy() {
        if (currCount > 0) {
            if (vo.BuyItemHandler != null) {
                vo.BuyItemHandler(vo.itemId, currCount);
            }
            QuickWindow.instance.Hide();
        } else {
            GKAlert.Show(I18n.T("item.buy.warning"));
        }
    }

    /// <summary>
    /// Subtract and add step the count by one, clamped to 1 and totalCount respectively, then
    /// resync the input, the slider and the price.
    /// </summary>
    public void onClickSub() {
        currCount--;
        if (currCount < 1) {
            currCount = 1;
        }
        countInput.value = currCount.FormatWithComma();
        countSlider.value = (float)currCount / (float)totalCount;
        this.setPrice(priceText, vo.totalCoin, vo.price * currCount);
    }

    public void onClickAdd() {
        currCount++;
        if (currCount > totalCount) {
            currCount = totalCount;
        }
        countInput.value = currCount.FormatWithComma();
        countSlider.value = (float)currCount / (float)totalCount;
        this.setPrice(priceText, vo.totalCoin, vo.price * currCount);
    }
}

public class BuyItemVO {
    public int itemId;
    public int use;
    public int price;
    public int total;
    public int totalCoin;
    public string icoSign;
    public string warning;
    public Action<int, int> BuyItemHandler;
}
