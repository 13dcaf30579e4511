/*
 * Popup describing a throne title holder: title icon, player name, remaining time and up to
 * lblBuffTitles.Length buff lines. SetData reads the from value stored by the last Show call. The
 * player-info button appears only when from is 1, playerId is positive and GKGameVO.kid equals
 * CurrentKid. Hide deactivates the popup and runs the callback given to SetData.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using System.Collections.Generic;
using GKClient;

public class ThroneKingBuff : MonoBehaviour
{
    public UILabel lblTitle;
    public ThroneTitleIco title;
    public UILabel lblPlayerName;
    public UILabel lblLeftTime;

    public UILabel[] lblBuffTitles;
    public UILabel[] lblBuffTitleValues;

    public UILabel lblPlayerLabel;
    public UIButton btnPlayerinfo;

    ThroneTitleVO vo;

    /// <summary>
    /// Set by Show and read by SetData; the default of 0 keeps the player-info button hidden.
    /// </summary>
    int from = 0;
    System.Action callBack;

    public void SetData(ThroneTitleVO vo,System.Action callBack = null)
    {
        this.vo = vo;
        this.callBack = callBack;

        lblTitle.text = I18n.T("common.thronetitledetail");
        title.SetThroneTitle(vo.titleType);
        lblPlayerName.text = vo.playerName;
        lblPlayerLabel.text = I18n.T("common.userinfo");
        if (vo.playerId > 0 && from == 1 && GKGameVO.kid == GKGameVO.CurrentKid)
        {
            this.btnPlayerinfo.gameObject.SetActive(true);
            Utils.enabledButton(this.btnPlayerinfo);
        }
        else
        {
            this.btnPlayerinfo.gameObject.SetActive(false);
        }
        UpdateTime();
        // Cancelling first stops repeated SetData calls from stacking timers.
        if (IsInvoking("UpdateTime"))
        {
            CancelInvoke("UpdateTime");
        }
        InvokeRepeating("UpdateTime", 0, 1f);

        AddBuff();
    }

    private void UpdateTime()
    {
        // Shows the ending time only while a player holds the title and LeftTime is positive;
        // otherwise it clears the label and stops the timer.
        if (vo.playerId > 0 && vo.LeftTime > 0)
        {
            lblLeftTime.text = I18n.T("common.ending") + ": " + Formatter.FormatTime(vo.LeftTime, false);
        }
        else
        {
            lblLeftTime.text = string.Empty;
            CancelInvoke("UpdateTime");
        }
    }

    public void OnClickPlayerInfo()
    {
        if (vo.playerId > 0)
        {
            // Closes any player info dialog and this popup before requesting the other player's
            // info.
            GKFrameManager.Instance.Hide("playerinfoview_dialog");
            Hide();
            NetProxy.Instance.OnGetOtherPlayerInfo(vo.playerId);
        }
    }

    private void AddBuff()
    {
        // Clears every slot first so lines from an earlier title do not remain. lblBuffTitleValues
        // must be at least as long as lblBuffTitles.
        for (int i = 0; i < lblBuffTitles.Length; i++)
        {
            lblBuffTitles[i].text = string.Empty;
            lblBuffTitleValues[i].text = string.Empty;
        }

        if (vo.buff != null)
        {
            int index = 0;
            // TITLE_BONUS is skipped before index advances, so it takes no slot, and entries past
            // the slot count are dropped. Example: {TITLE_BONUS, A:10, B:-5} fills slot 0 with "A
            // +10%" and slot 1 with "B -5%".
            foreach (KeyValuePair<int, int> _temp in vo.buff)
            {
                if (index < lblBuffTitles.Length)
                {
                    PropertyConstants peid = PropertyProxy.Instance.GetProperyEnum(_temp.Key);
                    if (peid == PropertyConstants.TITLE_BONUS)
                    {
                        continue;
                    }
                    string title = Utils.getPropertyName(peid);
                    // Non-negative values get a plus sign: 10 becomes "+10%", 0 becomes "+0%", and
                    // -5 stays "-5%".
                    string value = (_temp.Value >= 0) ? "+" + _temp.Value + "%" : _temp.Value + "%";
                    lblBuffTitles[index].text = title;

                    if (peid == PropertyConstants.FULL_MAP_VIEW)
                    {
                        // Full map view shows "100%" whatever the stored value is.
                        lblBuffTitleValues[index].text = "100%";
                    }
                    else
                    {
                        lblBuffTitleValues[index].text = value;
                    }
                }

                index++;
            }
        }
    }

    public void Show(int from)
    {
        this.from = from;
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);

        // The callback runs on every Hide, including mask clicks and opening player info.
        if (callBack != null)
        {
            callBack();
        }
    }

    public void OnClickMask()
    {
        Hide();
    }
}
