/*
 * View for the general seven-day login reward dialog. UpdateData stores a SevenDaysViewVO, and
 * Refresh pushes each list entry into the matching cell, sets the claim button from canClaim and
 * highlights the current day's cell. A claim press goes out through OnClaimHandler with the stored
 * day, and Claimed applies the claim to the stored VO and redraws. Cells report clicks through
 * SendMessageUpwards to OnClickCell, which shows an item tip beside that cell's icon.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using GKServer;
using System.Collections.Generic;
using System;
using GKClient;
using UnityEngine;


/// <summary>
/// Seven Days Login View Component
/// </summary>
[ContentID("sevendays_login_content")]
[SELSAVIO.MVC.RegisterAttribute(typeof(SevenDaysLoginViewMediator))]
public class SevenDaysLoginView : GKContent
{

    /// <summary>
    /// Assigned by the mediator; it receives the stored day.
    /// </summary>
    public System.Action<int> OnClaimHandler;

    public UIButton btnClaim;
    public UILabel lblClaim;

    public UILabel lblTips;
    public SevenDaysLoginViewCell[] cells;
    
    public UIHelpContent helpContent;
    public UIButton btnHelp;

    GKView.SevenDaysViewVO m_SevenDaysVO;

    void Awake()
    {
        lblClaim.text = I18n.T("common.claim");
        InitHelpContent();
        // Expects a child named "bgs"; the "npc" child under it is optional.
        Transform bgs = this.transform.Find("bgs");
        Transform npcAll = bgs.Find("npc");
        if (npcAll != null)
        {
            Utils.setNpc(npcAll.gameObject,bgs,false);
        }
    }

    public void InitHelpContent()
    {
        // Replaces the prefab reference with an instance parented under this view. Its close
        // callback restores the help button that OnClickHelp hides.
        helpContent = GameObject.Instantiate<UIHelpContent>(helpContent);
        helpContent.transform.parent = this.transform;
        helpContent.transform.Reset();
        helpContent.transform.localPosition = new Vector3(250,-165,0);
        helpContent.Hide();

        helpContent.SetAttr(
            I18n.T("dialog.sevendaylogin.title"),
            I18n.T("dialog.sevendaylogin.desc"),
            () =>
            {
                btnHelp.gameObject.SetActive(true);
                helpContent.Hide();
            },true);
    }

    /// <summary>
    /// Update the data of the view.
    /// </summary>
    public void UpdateData(GKView.SevenDaysViewVO vo)
    {
        m_SevenDaysVO = vo;
        Refresh();
    }
    private void Refresh()
    {
        // Cells are indexed by list position, so cells must hold at least list.Count entries.
        for (int i = 0;i < m_SevenDaysVO.list.Count;i++)
        {
            cells[i].SetData(m_SevenDaysVO.list[i], m_SevenDaysVO.day);
        }
        if (m_SevenDaysVO.canClaim)
        {
            Utils.enabledButton(btnClaim);
            // Here day is a zero-based cell index: day 2 lights cells[2], the third slot.
            cells[m_SevenDaysVO.day].PlayerEffect();
            lblClaim.text = I18n.T("common.claim");
        }
        else
        {
            Utils.disabledButton(btnClaim);
            lblClaim.text = I18n.T("common.claimed");
        }
        lblTips.text = I18n.T("dialog.sevendaylogin.tips",new Dictionary<string,object>(){
            {"Day",m_SevenDaysVO.day}
        });
    }

    public void OnClaim()
    {
        if (OnClaimHandler != null)
        {
            OnClaimHandler(m_SevenDaysVO.day);
        }
    }

    public void OnClickCell(GKView.SevenDayItemVO vo)
    {
        ItemVO itemVO = ItemProxy.Instance.getGdsItemVO(vo.item_id);
        // Cell tags are one-based, so tag 3 maps to cells[2].
        UITexture icon = cells[vo.tag - 1].ico;
        Vector3 pos = icon.transform.localPosition;
        // The tip anchor moves left by half the icon width plus 20 and up by 150 in local units.
        // It is then converted to world space and to screen space through the current UI camera.
        pos.x -= icon.width / 2f + 20;
        pos.y += 150;
        pos = icon.transform.localToWorldMatrix.MultiplyPoint(pos);

        UIItemTip.Show(itemVO.name, itemVO.desc, 0, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(pos),true);
    }

    public void OnClickHelp()
    {
        btnHelp.gameObject.SetActive(false);
        helpContent.Show();
    }

    public void Claimed()
    {
        // Updates the stored VO in place, then redraws from it.
        m_SevenDaysVO.OnClaim();
        UpdateData(m_SevenDaysVO);
    }

    public Vector3 GetFlyPos()
    {
        // World position of the current day's icon, used as the start of the reward fly effect.
        return cells[m_SevenDaysVO.day].ico.transform.position;
    }
}
