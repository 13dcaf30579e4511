/*
 * Shows a merchant station's reward table and its live status. setData finds the station's reward
 * config by the merchant's coc_id, fills the fixed and random reward slots from the parsed reward
 * arrays and hides unused slots. It then starts refreshTime once per second, with a guard so
 * repeated calls do not stack. refreshTime updates the progress bar and countdown by merchant
 * status, hides the window once the station is closed, and reports whether any reside march ends
 * within the station's buy radius. OnDestroy stops the repeating call.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using UnityEngine;

[Register(typeof(MerchantStationIncomeViewMediator))]
[ContentID("map_merchant_station_income_content")]
[RequireComponent(typeof(__RegisterMediator))]
public class MerchantStationIncomeView : GKContent
{
    public UILabel tip;

    public UILabel simgleTime;

    public UILabel nextTime;

    public UILabel remainTime;

    public UIGrid incomesParent;

    public UIGrid randomsParent;

    public RewardListItem[] incomes;

    public RewardListItem[] randoms;

    public UILabel incomesTitle;

    public UILabel randomsTitle;

    public UISlider remainPercent;

    /// <summary>
    /// This cell is kept so the repeating refreshTime can read the merchant's current status and
    /// position.
    /// </summary>
    private MapCellVO vo;

    public void Awake() 
    {
        tip.text = I18n.T("dialogs.tips.businessman.station");
        incomesTitle.text = I18n.T("common.merchant.station.income.fix");
        randomsTitle.text = I18n.T("common.merchant.station.income.random");
    }

    public void setData(MapCellVO vo) 
    {
        this.vo = vo;
        // The reward row is matched when its ID equals the merchant's coc_id. If no row matches,
        // the slots and time label keep their previous content, but the refresh loop still starts.
        var info = GDSManager.Instance.merchantStationRewardGDS.Find(m => m.ID == vo.merchant.coc_id);
        if (info != null) 
        {
            simgleTime.text = I18n.T("common.merchant.station.income.once.time") + ": " + Formatter.FormatTime1(info.REWARD_TIME);
            int[][] fix;
            // In each parsed reward array, [1] is the item id and [2] is the count. [0] is not
            // read here.
            info.ParseFixReward(out fix);
            int[][] random;
            info.ParseRandomReward(out random);
            int index = 0;
            // The slot count is fixed. For example, with 3 slots and 2 fixed rewards, the first
            // two are filled and the third is hidden. Rewards beyond the last slot are not shown.
            foreach (var rewardListItem in incomes)
            {
                if (index < fix.Length)
                {
                    var pair = fix[index];
                    var pairItem = ItemProxy.Instance.getGdsItemVO(pair[1]);
                    RewardVO reward = new RewardVO();
                    reward.item_ico = pairItem.getIcoPath();
                    reward.itemCount = pair[2];
                    reward.item = pairItem;
                    reward.itemName = pairItem.name;
                    reward.itemDesc = pairItem.desc;
                    rewardListItem.SetData(reward);
                    rewardListItem.gameObject.SetActive(true);
                }
                else
                {
                    rewardListItem.gameObject.SetActive(false);
                }
                index++;
            }
            // The grid is repositioned after slots are shown or hidden, so it re-lays its
            // children.
            incomesParent.Reposition();
            index = 0;
            foreach (var rewardListItem in randoms)
            {
                if (index < random.Length)
                {
                    var pair = random[index];
                    var pairItem = ItemProxy.Instance.getGdsItemVO(pair[1]);
                    RewardVO reward = new RewardVO();
                    reward.item_ico = pairItem.getIcoPath();
                    reward.itemCount = pair[2];
                    reward.item = pairItem;
                    reward.itemName = pairItem.name;
                    reward.itemDesc = pairItem.desc;
                    rewardListItem.SetData(reward);
                    rewardListItem.gameObject.SetActive(true);
                }
                else
                {
                    rewardListItem.gameObject.SetActive(false);
                }
                index++;
            }
            randomsParent.Reposition();
        }
        // setData can run again for the same view, and this guard keeps a second repeating call
        // from starting. With a delay of 0, the first refresh runs at once and then every second.
        if (!IsInvoking("refreshTime"))
        {
            InvokeRepeating("refreshTime", 0, 1);
        }
    }

    private void refreshTime() 
    {
        // The countdown and progress are shown only while time remains and the station is not
        // closed.
        if (vo.merchant.LeftTime >= 0 && vo.merchant.status != MapMerchantStatus.CLOSE)
        {
            var progress = vo.merchant.progress;
            remainPercent.value = progress;
            var VO = new Dictionary<string, object>();
            VO["time"] = Formatter.FormatTime(vo.merchant.LeftTime);
            if (vo.merchant.status == MapMerchantStatus.OPEN)
            {
                remainTime.text = I18n.T("common.merchant.open", VO);
            }
            else if (vo.merchant.status == MapMerchantStatus.RECEIPTING)
            {
                remainTime.text = I18n.T("common.merchant.close", VO);
            }
            else if (vo.merchant.status == MapMerchantStatus.CLOSE)
            {
                remainTime.text = I18n.T("common.merchant.move", VO);
            }
        }
        else 
        {
            // Once the station is closed, the window is hidden and the rest of this tick is
            // skipped.
            if (vo.merchant.status == MapMerchantStatus.CLOSE)
            {
                GKFrameManager.Instance.Hide(window.id);
                return;
            }
        }

        // Occupation is checked only while the station is open.
        if (vo.merchant != null && vo.merchant.status == MapMerchantStatus.OPEN)
        {
            var robbing = false;
            var workerBarDic = MainGame.Instance.chrome.workerbarDic;
            foreach (var kv in workerBarDic)
            {
                var wb = kv.Value;
                if (wb != null)
                {
                    var worker = wb.worker;
                    // A worker counts when it has a reside march whose end point lies within the
                    // merchant's buyRadius of this cell's local coordinates. The first match ends
                    // the search.
                    if (worker.marchWorker != null && worker.marchWorker.march_type == (int)MarchSubType.RESIDE && Utils.IsInViewPoint(vo.localX, vo.localY, worker.marchWorker.end_x, worker.marchWorker.end_y, vo.merchant.buyRadius))
                    {
                        robbing = true;
                        break;
                    }
                }
            }
            nextTime.text = robbing ? I18n.T("common.camping") : I18n.T("common.merchant.none.station");
        }
        else 
        {
            // When the station is not open, this text replaces the occupation status.
            nextTime.text = I18n.T("common.merchant.none.station.time");
        }
    }

    void OnDestroy()
    {
        // Cancels every pending invoke on this behaviour, which stops the refreshTime loop.
        CancelInvoke();
    }
}
