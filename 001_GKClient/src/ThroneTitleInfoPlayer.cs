/*
 * Shows who holds one throne title and checks the title's remaining time once a second, clearing
 * the holder when it runs out. Clicks pass the title data on to any listener.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

public class ThroneTitleInfoPlayer : MonoBehaviour {

    public UILabel lblPlayerName;

    public ThroneTitleIco title;

    private ThroneTitleVO titleVO;
    public event Action<ThroneTitleVO> ClickPlayerHandler;

    public void SetData (ThroneTitleVO titleVO) {

        this.titleVO = titleVO;

        title.SetThroneTitle (titleVO.titleType);
        UpdateUI ();

        // 开启倒计时
        if (IsInvoking("UpdateTime")) {
            CancelInvoke ("UpdateTime");
        }

        // Cancelling first keeps repeated SetData calls from stacking countdowns; the first check
        // runs without delay.
        InvokeRepeating ("UpdateTime", 0, 1f);
    }

    private void UpdateUI ()
    {
        if (string.IsNullOrEmpty(titleVO.playerName))
        {
            lblPlayerName.fontSize = 18;
            lblPlayerName.color = NGUIText.ParseColor("00519d");
            lblPlayerName.text = I18n.T("common.notappoint");
        }
        else
        {
            lblPlayerName.fontSize = 24;
            lblPlayerName.color = NGUIText.ParseColor("242217");
            lblPlayerName.text = Utils.AddBrackets(titleVO.allianceTag, titleVO.playerName);
        }
    }
    
    private void UpdateTime() {
        if(titleVO.LeftTime <= 0) {
            CancelInvoke ("UpdateTime");
            // Clearing the id and name on the title object sends UpdateUI into the not-appointed
            // branch.
            titleVO.playerId = 0;
            titleVO.playerName = string.Empty;
            UpdateUI();
        }
    }
    public void OnClickPlayer () {
        if (ClickPlayerHandler != null) {
            ClickPlayerHandler (titleVO);
        }
    }
}
