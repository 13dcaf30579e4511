/*
 * Shows a content page listing which actions each alliance rank from R1 to R5 may take. Its
 * attributes name its content id and register AllianceRankPreviewMediator, which calls init on
 * creation. init is guarded, so labels and shadow callbacks are set up only once even if the
 * content is created again. The shadow callbacks report the single content block's position and
 * height to the list shadow.
 */
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;

[ContentID("alliance_rank_preview")]
[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(AllianceRankPreviewMediator))]
public class AllianceRankPreview : GKContent
{
    public UILabel lblChangeName;
    public UILabel lblChangeBadge;
    public UILabel lblPrimaryLanguage;
    public UILabel lblDisbandAlliance;
    public UILabel lblTransferLeadership;
    public UILabel lblEditAnnouncement;
    public UILabel lblEditDescription;
    public UILabel lblOpenRecruitment;
    public UILabel lblKickMembers;
    public UILabel lblSendAllianceInvite;
    public UILabel lblPurchaseItmesOnItemlist;
    public UILabel lblManageBlockList;
    public UILabel lblAllianceResearch;
    public UILabel lblDemoteMembers;
    public UILabel lblPromoteMembers;
    public UILabel lblLeaveAlliance;
    public UILabel lblReplaceLeader;
    public UILabel lblReceiveAllianceGifts;
    public UILabel lblr1;
    public UILabel lblr2;
    public UILabel lblr3;
    public UILabel lblr4;
    public UILabel lblr5;

    public GKListViewShadow shadow;
    public Transform content;
    /// <summary>
    /// Set on the first init call so later calls skip all setup.
    /// </summary>
    private bool isInit = false;

    public void init()
    {
        if (!isInit)
        {
            isInit = true;

            lblChangeName.text = I18N.T("common.change.name");
            lblChangeBadge.text = I18N.T("common.change.badge");
            lblPrimaryLanguage.text = I18N.T("common.primarylan");
            lblDisbandAlliance.text = I18N.T("common.disband.alliance");
            lblTransferLeadership.text = I18N.T("common.transfer.leadership");
            lblEditAnnouncement.text = I18N.T("common.edit.announcement");
            lblEditDescription.text = I18N.T("common.edit.description");
            lblOpenRecruitment.text = I18N.T("common.open.recruitment");
            lblKickMembers.text = I18N.T("common.kick.members");
            lblSendAllianceInvite.text = I18N.T("common.send.alliance.invite");
            lblPurchaseItmesOnItemlist.text = I18N.T("purchase.items.on.itemlist");
            lblManageBlockList.text = I18N.T("common.manage.block.list");
            lblAllianceResearch.text = I18N.T("common.alliance_research");
            lblDemoteMembers.text = I18N.T("common.demote.members");
            lblPromoteMembers.text = I18N.T("common.promote.members");
            lblLeaveAlliance.text = I18N.T("common.leave.alliance");
            lblReplaceLeader.text = I18N.T("common.impeach");
            lblReceiveAllianceGifts.text = I18N.T("common.receive.alliance.gifts");

            // The callbacks are assigned before UpdateShadow is called. The whole page is one
            // content block, so the top and bottom item Y both return the content's own Y.
            shadow.GetTopItemY = GetTopItemY;
            shadow.GetBottomItemY = GetBottomItemY;
            shadow.GetBottomItemHeight = GetBottomItemHeight;
            shadow.UpdateShadow();

            // Rank names are fixed text, not localized.
            lblr1.text = "R1";
            lblr2.text = "R2";
            lblr3.text = "R3";
            lblr4.text = "R4";
            lblr5.text = "R5";
        }
    }

    private float GetTopItemY()
    {
        return content.transform.localPosition.y;
    }

    private float GetBottomItemY()
    {
        return content.transform.localPosition.y;
    }

    private float GetBottomItemHeight()
    {
        // The height comes from the content's BoxCollider, so that collider has to be sized to the
        // full content.
        return content.GetComponent<BoxCollider>().size.y;
    }
}
