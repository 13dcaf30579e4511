/*
 * Shows one IAP offer in a dialog: price labels, gold amount, a list of reward rows, and either a
 * buy button with a countdown or a purchase-completed panel. initData flattens the offer's choice
 * rewards and then its gifts into rewardDatas. The list pulls rows from that data through
 * ItemForRowAtIndexPath and GetTotalNum. initData only appends, so clearData has to run before
 * each initData call, as IAPRewardViewMediator does.
 */
using System.Collections.Generic;
using UnityEngine;
using GKClient;
using Spine.Unity;
using SELSAVIO.MVC;
using SELSAVIO;
using System.Security.Cryptography;

[RequireComponent(typeof(__RegisterMediator))]
[ContentID("iaprewardview_content")]
[Register(typeof(IAPRewardViewMediator))]
public class IAPRewardView : BaseListView
{
    public UILabel titleLabel;
    public UILabel buyLabel;
    public UILabel goldLabel;
    public UILabel timeLabel;
    public UILabel priceLabel;
    public UILabel extraRewardLabel;
    public UILabel youReceivedLabel;
    public UILabel confirmLabel;
    public GameObject receivedGroup;
    GKClient.IapVO iapVO;
    /// <summary>
    /// Reward arrays in display order, choice rewards first and then gifts. Each array is passed
    /// unchanged to IAPRewardItem.setItem.
    /// </summary>
    private List<int[]> rewardDatas;
    /// <summary>
    /// Count of leading rewardDatas entries that came from RewardChoose; rows below this index are
    /// drawn as options.
    /// </summary>
    private int optionCount;


    public IAPRewardView()
    {
    }

    public void Awake()
    {
        base.Awake();
        rewardDatas = new List<int[]>();
    }


    public void initData(GKClient.IapVO iapVO)
    {
        this.iapVO = iapVO;
        initUI();

        // The fixed captions are localized only on the first initData call for this view.
        if (!isInitUI)
        {
            isInitUI = true;
            youReceivedLabel.text = SELSAVIO.I18N.I18n.T("common.purchase_completed_receive");
            confirmLabel.text = SELSAVIO.I18N.I18n.T("common.confirm");
        }

        extraRewardLabel.text = SELSAVIO.I18N.I18n.T("common.iap.itembonus", new Dictionary<string, object>() { {"percent", "+" + iapVO.IapGDS.iap_value + "%"} });

        string prefabID = PaymentProxy.Instance.getPrefabProductID(iapVO);
        buyLabel.rtlConvert = false;
        // The struck-out original price is built from the product price and iap_value as a
        // fraction, so an iap_value of 50 is passed as 0.5. The black_line sprite is sized to the
        // label width plus 8.
        buyLabel.text = PaymentProxy.Instance.originalPriceString(prefabID, ((float)iapVO.IapGDS.iap_value) / 100f);
        var buyLabelBlackLine = buyLabel.transform.parent.Find("black_line").GetComponent<UISprite>();
        buyLabelBlackLine.width = buyLabel.width + 8;

        priceLabel.rtlConvert = false;
        priceLabel.text = PaymentProxy.Instance.localizedPriceString(prefabID);

        goldLabel.text = iapVO.Gold.FormatWithComma();

        int count = 0;
        var option = iapVO.RewardChoose();
        if (option != null)
        {
            count = option.Length;
            for (int i = 0; i < count; i++)
            {
                rewardDatas.Add(option[i]);
            }
        }
        optionCount = count;

        var reward = iapVO.gifts;
        count = reward.Length;
        for (int i = 0; i < count; i++)
        {
            rewardDatas.Add(reward[i]);
        }

        listView.ReloadData();

        // A completed purchase hides the buy button and the countdown, stops the timer and shows
        // the received group.
        if (iapVO.isShowComplete)
        {
            titleLabel.text = SELSAVIO.I18N.I18n.T("common.congratulation");
            timeLabel.transform.parent.gameObject.SetActive(false);
            if (IsInvoking("refreshToNextHourTime"))
            {
                CancelInvoke("refreshToNextHourTime");
            }
            buyLabel.transform.parent.gameObject.SetActive(false);
            receivedGroup.SetActive(true);
        }
        else
        {
            titleLabel.text = iapVO.Name;
            buyLabel.transform.parent.gameObject.SetActive(true);
            receivedGroup.SetActive(false);
            // Offer type 8 has no countdown, and once bought its button is disabled. Other types
            // refresh the countdown every second, starting at once. The IsInvoking check stops
            // repeated initData calls from stacking timers.
            if (iapVO.IapGDS.iap_type == 8)
            {
                timeLabel.transform.parent.gameObject.SetActive(false);

                if (iapVO.BoughtCount > 0)
                {
                    // 永久只能买1次
                    Utils.disabledButton(buyLabel.transform.parent.GetComponent<UIButton>());
                }
            }
            else
            {
                timeLabel.transform.parent.gameObject.SetActive(true);
                if (!IsInvoking("refreshToNextHourTime"))
                {
                    InvokeRepeating("refreshToNextHourTime", 0f, 1f);
                }
            }
        }
    }

    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        var item = (IAPRewardItem)base.ItemForRowAtIndexPath(listView, index);
        // With 2 choices and 3 gifts, rows 0 and 1 fall below optionCount and get the option
        // highlight.
        setItem(item, index, index < optionCount);
        return item;
    }

    public override void clearData()
    {
        base.clearData();
        if (rewardDatas != null)
        {
            rewardDatas.Clear();
        }
    }

    protected override int GetTotalNum(GKListView listView)
    {
        if (rewardDatas == null)
        {
            return 0;
        }
        return rewardDatas.Count;
    }

    public void OnClickPaymentBuy()
    {
        // The dialog is hidden before the purchase request starts.
        GKFrameManager.Instance.Hide(this.window.id);

        PaymentProxy.Instance.BuyProductID(PaymentProxy.Instance.getPrefabProductID(iapVO), iapVO.IapId, iapVO);
    }

    public void OnClickConfirmButton()
    {
        GKFrameManager.Instance.Hide(this.window.id);
    }

    public void refreshToNextHourTime()
    {
        // toNextTime reads the remaining time from the offer's config, and Formatter.FormatTime
        // formats it. Nothing updates while the label is inactive.
        if (timeLabel.gameObject.activeSelf)
        {
            int time = PaymentProxy.Instance.toNextTime(this.iapVO.IapGDS);
            timeLabel.text = Formatter.FormatTime(time, false);
        }
    }

    public void OnDestroy()
    {
        base.OnDestroy();

        CancelInvoke();
    }

    public void setItem(IAPRewardItem reward, int index, bool isOption)
    {
        reward.setItem(rewardDatas[index], index, isOption);
    }
}
