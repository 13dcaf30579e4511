/*
 * Shows one castle-level achievement row with a title, a progress label, an optional multiplier
 * badge, a reward grid and a claim button whose state follows the achievement status. initData
 * must run before OnClickButton, because both read the stored vo, multiple and isAudience. A claim
 * disables the button and sends the request. On success each reward icon is animated in turn, and
 * a second later the server's returned list is passed up the hierarchy; on failure the button is
 * enabled again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;


using GKClient;

public class CastleLevelAchievementItem: ViewListItem
{
    public static string TypeName = "CastleLevelAchievementItem";
    public override string Type { get { return TypeName; } }

    public UILabel lblTitle;
    public UILabel lblPercent;
    public GameObject goCanClaim;
    public UIGrid gridItemBoard;
    public UIButton button;
    public UILabel lblButton;
    public RewardListItem itemTemp;
    public UILabel lblMultiple;
    private CastleLevelAchievementVO vo;
    private bool isAudience;
    private int multiple;

    public override void initUI()
    {
        transform.Reset();
    }

    public void initData(CastleLevelAchievementVO vo, int depth, int multiple, bool isAudience)
    {
        this.vo = vo;
        this.isAudience = isAudience;
        this.multiple = multiple;

        Dictionary<string, object> paramDic = new Dictionary<string, object>();
        paramDic["lev"] = vo.Level;
        lblTitle.text = "castle.reward.titles".T(paramDic);

        // Only RECEIVABLE enables the button. The unmet status and any other value, which is
        // treated as claimed, leave it disabled with different text.
        if (vo.Status == (int)AchievementStatus.CAN_NOT_RECEIVE)
        { //未满足
            lblButton.text = "common.claim".T();// "领取";
            Utils.disabledButton(button);

        }
        else if (vo.Status == (int)AchievementStatus.RECEIVABLE)
        { //满足未领取
            lblButton.text = "common.claim".T();// "领取";
            Utils.enabledButton(button);

        }
        else
        {
            lblButton.text = "common.claimed".T();// "已领取";
            Utils.disabledButton(button);

        }

        goCanClaim.SetActive(vo.Status == (int)AchievementStatus.RECEIVABLE);
        // The current castle level gets a different color tag while it is below the required
        // level, so 7/10 and 10/10 are colored differently.
        lblPercent.text = "[9FDCB9]" + "common.progress".T()+": " + (vo.CastleLevel < vo.Level ? "[ff6815]" : "[9FDCB9]") + vo.CastleLevel + "[9FDCB9]/" + vo.Level;

        // Toggling the parent hides the whole badge when multiple is zero or negative; the text is
        // only set when the badge is shown.
        lblMultiple.transform.parent.gameObject.SetActive(multiple > 0);
        if (multiple > 0)
        {
            lblMultiple.text = multiple + "x";
        }

        int childCount = gridItemBoard.transform.childCount;
        int shownCount = 0;
        RewardListItem item;
        foreach (int[] r in vo.Rewards)
        {
            // An entry is shown only if indexes 1 to 3 are all positive, where index 1 is the item
            // id and index 2 the count. An entry that fails the check uses no grid slot.
            if (r[1] > 0 && r[2] > 0 && r[3] > 0)
            {
                // Existing grid children are reused in order, and copies of itemTemp are made
                // beyond them. With 3 children and 5 shown rewards, 3 are reused and items named 3
                // and 4 are created.
                if (shownCount < childCount)
                {
                    item = gridItemBoard.transform.GetChild(shownCount).GetComponent<RewardListItem>();
                }
                else
                {
                    item = GameObject.Instantiate<RewardListItem>(itemTemp);
                    item.name = shownCount.ToString();
                    item.transform.parent = gridItemBoard.transform;
                    item.transform.Reset();
                }
                item.gameObject.SetActive(true);
                ItemVO iv = ItemProxy.Instance.getGdsItemVO(r[1]);

                RewardVO rv = new RewardVO();
                rv.item_ico = iv.getIcoPath();
                rv.itemCount = r[2];
                rv.item = iv;
                rv.itemName = iv.name;
                rv.itemDesc = iv.desc;
                item.SetData(rv);
                shownCount++;
            }
        }

        if (shownCount < childCount)
        {
            // DestroyImmediate removes the child at once, so childCount drops on each pass and the
            // loop stops at exactly shownCount children. With 1 shown reward and 3 children, it
            // deletes the child at index 1 twice.
            while (gridItemBoard.transform.childCount > shownCount)
            {
                GameObject.DestroyImmediate(gridItemBoard.transform.GetChild(shownCount).gameObject);
            }
        }
        gridItemBoard.Reposition();
    }
    public void OnClickButton()
    {
        if (vo.Status == (int)AchievementStatus.RECEIVABLE)
        {
            // With no multiplier and isAudience set, the claim waits for a confirmation alert
            // whose confirm button calls claimCallback; otherwise it claims at once.
            if (multiple <= 0 && isAudience)
            {
                GKAlert.Show("confirm.notice.claim.growth_fund".T(), "common.notice".T(),
                    GKClient.ALERT_LEVEL.NOTICE, GKAlert.LABLESTATE.BUY_BTN, "common.confirm".T(), claimCallback, null, "common.cancel".T(), NGUIText.Alignment.Center);
            }
            else
            {
                claimCallback();
            }
        }
    }

    private void claimCallback()
    {
        // The button is disabled before the request so repeated taps cannot send it twice; only
        // the failure callback enables it again.
        Utils.disabledButton(button);

        NetProxy.Instance.ClaimCastleAchievement(vo.Id, (receive) =>
        {
            // Unity's overloaded null check is true once this component is destroyed, so a reply
            // that arrives after the row is gone is ignored.
            if (this == null)
            {
                return;
            }
            collectItems();
            StartCoroutine(delayUpdateCastleAchievementList(receive));
        }, () =>
        {
            if (this == null)
            {
                return;
            }
            Utils.enabledButton(button);
        });
    }

    private bool isClaimed()
    {
        return false;
    }

    private void collectItems()
    {
        int len = gridItemBoard.transform.childCount;
        for (int i = 0; i < len; i++)
        {
            RewardListItem child = gridItemBoard.transform.GetChild(i).GetComponent<RewardListItem>();
            StartCoroutine(collectionItems(child, i));
        }
    }

    private IEnumerator collectionItems(RewardListItem child, int i)
    {
        // The fly-out is staggered by index, so the fourth icon (i = 3) starts after 0.3 seconds.
        yield return new WaitForSeconds(i * 0.1f);

        var localPosition = child.transform.localPosition;
        var pos = localPosition;

        // The icon is moved 56 units right and down only long enough to read its world position
        // for the collect effect, then put back.
        pos.x += 56f;
        pos.y -= 56f;
        child.transform.localPosition = pos;
        Utils.collectionItems(child.transform.position, child.ico_item.mainTexture, child.vo.itemCount);
        child.transform.localPosition = localPosition;
    }

    private IEnumerator delayUpdateCastleAchievementList(List<GKServer.CastleAchievementVO> receive)
    {
        yield return new WaitForSeconds(1.0f);
        if (this != null)
        {
            // After the one-second pause, the server's list goes to any ancestor that has a
            // RefreshCastleAchievementList method.
            SendMessageUpwards("RefreshCastleAchievementList", receive);
        }
    }

}
