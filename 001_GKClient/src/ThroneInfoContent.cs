/*
 * Shows the throne's state from a ThroneVO. In peace it shows a preparation or closed title and
 * counts down to the next battle. When contested it shows the open title and counts down the
 * occupation while a king holds it. Both countdowns run through InvokeRepeating once a second,
 * re-read the VO and stop themselves at zero. The bottom panel with the king's avatar, badge and
 * alliance appears only when vo.king is not null.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

public class ThroneInfoContent : MonoBehaviour
{
    public GameObject top;
    public GameObject bottom;

    public UILabel lblnoking;
    public UILabel lblTitle;
    public UITexture icoPlayer;
    public UILabel lblPlayerName;
    public AllianceBadge badge;
    public UILabel lblAllianceName;
    public UILabel lblTime;

    ThroneVO vo;

    public void Awake()
    {
        // Starts with the bottom panel hidden until a king is known.
        top.gameObject.SetActive(true);
        bottom.gameObject.SetActive(false);
    }

    public void SetData(ThroneVO throneVO)
    {
        this.vo = throneVO;
        UpdateUI();
    }

    private void UpdateUI()
    {
        if (vo.IsPeace)
        {
            if (vo.IsPrepare)
            {
                lblTitle.text = I18n.T("common.thronepreparestate");
            }
            else
            {
                lblTitle.text = I18n.T("common.throneclosestate");
            }

            // Any running repeat is cancelled before restarting, so repeated SetData calls do not
            // stack timers.
            UpdateNextBattleTime();
            if (IsInvoking("UpdateNextBattleTime"))
            {
                CancelInvoke("UpdateNextBattleTime");
            }
            InvokeRepeating("UpdateNextBattleTime", 0, 1f);

            if (vo.king == null)
            {
                lblnoking.text = I18n.T("common.nolastking");
                bottom.gameObject.SetActive(false);
            }
            else
            {
                lblnoking.text = string.Empty;
                SetKingIco();
                bottom.gameObject.SetActive(true);
            }
        }
        else
        {
            // Cancels an occupy timer left from an earlier SetData before possibly starting a new
            // one.
            if (IsInvoking("UpdateOccupyTime"))
            {
                CancelInvoke("UpdateOccupyTime");
            }

            if (vo.king == null)
            {
                lblnoking.text = I18n.T("common.nokingoccupy");
                bottom.gameObject.SetActive(false);
                lblTitle.text = I18n.T("common.throneopenstate");
                lblTime.text = string.Empty;
            }
            else
            {
                lblnoking.text = string.Empty;
                bottom.gameObject.SetActive(true);
                lblTitle.text = I18n.T("common.throneopenstate");
                SetKingIco();

                UpdateOccupyTime();
                InvokeRepeating("UpdateOccupyTime", 0, 1f);
            }
        }
    }

    private void UpdateNextBattleTime()
    {
        // The value is read from the VO on each tick and is not changed here.
        if (vo.nextBattleTime > 0)
        {
            lblTime.text = I18n.T("common.remainingtime") + ": " + Formatter.FormatTime(vo.nextBattleTime, false);
        }
        else
        {
            // At zero or below, the label is cleared and the repeat stops.
            lblTime.text = string.Empty;
            CancelInvoke("UpdateNextBattleTime");
        }
    }

    private void UpdateOccupyTime()
    {
        if (vo.occupyTime > 0)
        {
            lblTime.text = I18n.T("common.remainingtime") + ": " + Formatter.FormatTime(vo.occupyTime, false);
        }
        else
        {
            // Stops repeating but leaves the last shown text in the label.
            CancelInvoke("UpdateOccupyTime");
        }
    }

    private void SetKingIco()
    {
        PlayerProxy.Instance.loadIconTexture(vo.king.avatar, obj =>
        {
            icoPlayer.mainTexture = obj;
        });
        lblPlayerName.text = vo.king.playerName;
        badge.SetBadge(vo.king.badgeVO);
        lblAllianceName.text = vo.king.allianceName;
    }

    public void OnClickPlayerInfo()
    {
        // Player info is requested only when a king exists.
        if (vo.king != null)
        {
            NetProxy.Instance.OnGetOtherPlayerInfo(vo.king.playerId);
        }
    }

}
