using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;

/// <summary>
/// One expandable report row: title, optional map link, resource or campsite block, and a
/// collapsible details area holding attacker and defender player, troop and bonus panels.
/// </summary>
public class ReportListItem : ViewListItem
{
    public static string TypeName = "ReportListItem";
    /// <summary>
    /// Horizontal offset of the right-hand column; every panel sits at 0 or here, depending on
    /// which side the attacker is drawn.
    /// </summary>
    public const float xcoord = 527;
    public UILabel lblTitle;
    public UILabel lblTime;
    public LinkButton linkCoord;

    [Header("playerInfo")]
    public GameObject playerInfo;
    public UILabel lblfailDesc;
    public UITexture npc_ico;

    [Header("ResourceReport")]
    public GameObject resGroup;
    public GameObject otherGroup;

    public ResourceReport resource;

    [Header("PlayerInfo")]
    public GameObject player;
    public PlayerInfoReport attacker;
    public PlayerInfoReport defender;

    [Header("TroopsReport")]
    public TroopsReport attackerTroops;
    public TroopsReport defenderTroops;

    [Header("BonusReport")]
    public BonusReport attackerBonus;
    public BonusReport defenderBonus;

    [Header("CampsiteReport")]
    public ReportCampsite campsite;

    [Header("Details")]
    public GameObject details;
    public UIPanel detailsPanel;

    [Header("NoReport")]
    public GameObject noReportGroup;
    public UILabel lblNoReportTip;

    public UIButton btnDetails;
    public UILabel lblDetails;
    public UISprite icoArrow;
    public TweenPosition detailsTween;

    private GKClient.ReportContent content;
    private float contentHeight;
    public UIButton shardBtn;
    private bool isAttacker;

    private bool isOpen = false;
    private bool istweening = false;

    public override string Type
    {
        get { return ReportListItem.TypeName; }
    }

    public event Action<int> OnHeightChange;

    public void Awake()
    {
        this.lblDetails.text = SELSAVIO.I18N.I18n.T("dialogs.report.details.title");
    }

    /// <summary>
    /// Chooses one of three layouts: protection failed shows only the player info, attack failed
    /// completely shows a no-report tip or campsite rewards, and everything else shows resources or
    /// campsite rewards. The last two end by laying out sides and sizing the details area.
    /// </summary>
    public void SetData(GKClient.ReportContent reportContent, bool isAttacker, PvPReportTypeConstants type)
    {
        this.content = reportContent;
        this.lblTitle.text = reportContent.subTitle;
        this.isAttacker = isAttacker;
        // Campsite reports cannot be shared.
        this.shardBtn.gameObject.SetActive(!reportContent.IsCampsite && !reportContent.IsAllianceCampsite);
        if (reportContent.TargetType == MapTypeConstants.CITY)
        {
            this.linkCoord.gameObject.SetActive(false);
        }
        else
        {
            this.linkCoord.gameObject.SetActive(true);
            this.linkCoord.SetLinkText(reportContent.x, reportContent.y);
            // The handler is added on every call, so a reused item that is set again calls
            // OnLinkHandler once per earlier call.
            this.linkCoord.OnLinkHandler += OnLinkHandler;

            var pos = this.linkCoord.transform.localPosition;
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
            {
                // In the Arabic layout the title is treated as centred, so the link goes half the
                // title width plus half its own width away. Elsewhere it starts 2 units after the
                // title's right edge.
                pos.x = this.lblTitle.transform.localPosition.x + this.lblTitle.width / 2 + this.linkCoord.lblText.width / 2 + 2;
            }
            else
            {
                pos.x = this.lblTitle.transform.localPosition.x + this.lblTitle.width + 2;
            }
            this.linkCoord.transform.localPosition = pos;
        }
        this.lblTime.text = reportContent.formatTime();

        if (type == PvPReportTypeConstants.PROTECTION_FAILED)
        {
            playerInfo.gameObject.SetActive(true);
            resGroup.gameObject.SetActive(false);
            otherGroup.gameObject.SetActive(false);

            PlayerProxy.Instance.loadIconTexture(ResourceManager.Instance.GetMsgNPCIco(), delegate(Texture2D obj) {
                this.npc_ico.mainTexture = obj;
            });
            lblfailDesc.text = I18N.I18n.T("dialogs.pvpreport.haveprotect");
        }
        else if(type == PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY)
        {
            this.playerInfo.gameObject.SetActive(false);
            this.resGroup.gameObject.SetActive(false);
            this.otherGroup.gameObject.SetActive(true);
            this.noReportGroup.SetActive(true);
            this.btnDetails.gameObject.SetActive(false);
            campsite.gameObject.SetActive(false);
            // y 124 lifts the details group into the space left by the hidden resource group;
            // campsite rewards push it down to -72.
            this.otherGroup.transform.localPosition = new Vector3(0, 124, 0);
            this.lblNoReportTip.text = I18N.I18n.T("dialogs.pvpreport.noreport");

            if (reportContent.IsCampsite || reportContent.IsAllianceCampsite)
            {
                this.noReportGroup.SetActive(false);
                this.btnDetails.gameObject.SetActive(true);
                campsite.gameObject.SetActive(true);
                campsite.SetData(reportContent.getCampsiteRewards);
                this.otherGroup.transform.localPosition = new Vector3(0, -72, 0);
            }
            this.Layout();
            this.SetDetails(type);
        }
        else
        {
            this.playerInfo.gameObject.SetActive(false);
            this.resGroup.gameObject.SetActive(true);
            this.otherGroup.gameObject.SetActive(true);
            this.noReportGroup.SetActive(false);
            this.btnDetails.gameObject.SetActive(true);      
            this.campsite.gameObject.SetActive(false);
            if(reportContent.HaveResource)
            {
                resGroup.gameObject.SetActive(true);
                resGroup.transform.localPosition = new Vector3(0, -60, 0);
                if (CityProxy.Instance.IsResDisplay(ResourceConstants.STONE))
                {
                    // The resource block is taller when stone is shown, so the details group keeps
                    // -60 then and moves up to -10 when stone is hidden.
                    otherGroup.transform.localPosition = new Vector3(0, -60, 0);
                }
                else
                {
                    otherGroup.transform.localPosition = new Vector3(0, -10, 0);
                }
                this.resource.SetData(reportContent);
            }
            else
            {
                this.resGroup.gameObject.SetActive(false);
                this.otherGroup.transform.localPosition = new Vector3(0, 124, 0);
                if (reportContent.IsCampsite  || reportContent.IsAllianceCampsite)
                {
                    this.campsite.gameObject.SetActive(true);
                    this.campsite.SetData(reportContent.getCampsiteRewards);
                    this.otherGroup.transform.localPosition = new Vector3(0, -72, 0);
                }

            }
            this.Layout();
            this.SetDetails(type);
        }
    }

    /// <summary>
    /// Fills both sides from the viewer's perspective: the attacker panels get isAttacker and the
    /// defender panels its negation, so on both branches the flags passed match the side being
    /// drawn.
    /// </summary>
    void SetDetails(PvPReportTypeConstants type)
    {
        float attackH = 0;
        int defenerH = 0;

        if (isAttacker)
        {
            attacker.SetData(content, isAttacker, type);
            this.attackerTroops.SetData(content, isAttacker);
            this.attackerBonus.SetData(content, this.isAttacker, attackerTroops);

            this.defender.SetData(content, !isAttacker, type);
            this.defenderTroops.SetData(content, !isAttacker);
            this.defenderBonus.SetData(content, !isAttacker, defenderTroops);
        }
        else
        {
            attacker.SetData(content, !isAttacker, type);
            this.attackerTroops.SetData(content, !isAttacker);
            this.attackerBonus.SetData(content, !isAttacker, attackerTroops);

            this.defender.SetData(content, isAttacker, type);
            this.defenderTroops.SetData(content, isAttacker);
            this.defenderBonus.SetData(content, isAttacker, defenderTroops);
        }

        // Each side's height is troops plus bonus borders with 10 units of spacing after each; the
        // taller side wins. For example borders of 300 and 120 give 440.
        attackH = this.attackerTroops.border.height + 10 + this.attackerBonus.border.height + 10;
        defenerH = this.defenderTroops.border.height + 10 + this.defenderBonus.border.height + 10;
        contentHeight = Mathf.Max(attackH, defenerH);
        // The tween starts one content height up, so the details sit hidden above the clip region
        // until it plays forward.
        detailsTween.from = new Vector3(0, contentHeight, 0);
        detailsTween.transform.localPosition = new Vector3(0, contentHeight, 0);
        // Clip region is 1040 wide and contentHeight tall, centred at x 520 and half the height
        // down, so it spans from y 0 to -contentHeight.
        detailsPanel.baseClipRegion = new Vector4(520, -contentHeight / 2, 1040, contentHeight);

        //BoxCollider
        int height = 800 + (int)contentHeight;
        BoxCollider collider = GetComponent<BoxCollider>();
        collider.center = new Vector2(519, -height / 2);
        collider.size = new Vector2(1038, height);
    }

    void Layout()
    {
        int role = this.content.GetRoleByPlayerId();
        bool attackerLeft = false;

        // Roles 0 and -1 draw the attacker on the left; any other role puts the attacker on the
        // right.
        if (role == 0 || role == -1)
        {
            attackerLeft = true;
        }
        else
        {
            attackerLeft = false;
        }
        ChangePos(attackerLeft);
    }

    public void ChangePos(bool attackerLeft)
    {
        Vector3 pos = Vector3.zero;
        pos = attacker.transform.localPosition;
        pos.x = attackerLeft ? 0 : xcoord;
        attacker.transform.localPosition = pos;

        pos = attackerTroops.transform.localPosition;
        pos.x = attackerLeft ? 0 : xcoord;
        attackerTroops.transform.localPosition = pos;

        pos = attackerBonus.transform.localPosition;
        pos.x = attackerLeft ? 0:xcoord;
        attackerBonus.transform.localPosition = pos;

        pos = defender.transform.localPosition;
        pos.x = attackerLeft ? xcoord:0;
        defender.transform.localPosition = pos;

        pos = defenderTroops.transform.localPosition;
        pos.x = attackerLeft ? xcoord : 0;
        defenderTroops.transform.localPosition = pos;

        pos = defenderBonus.transform.localPosition;
        pos.x = attackerLeft ? xcoord : 0;
        defenderBonus.transform.localPosition = pos;
    }

    private void OnLinkHandler(int x, int y,int kingdomID)
    {
        MapProxy.Instance.SafeGoToMap(x, y);
    }

    /// <summary>
    /// Clicks are ignored while a tween runs; isOpen only flips in TweenComplete, so the arrow is
    /// flipped here from the state before the toggle.
    /// </summary>
    public void OnDetails()
    {
        if (istweening)
            return;

        istweening = true;
        if (isOpen)
        {
            this.detailsTween.PlayReverse();
        }
        else
        {
            this.detailsTween.PlayForward();
        }

        this.icoArrow.transform.localScale = new Vector3(1, isOpen?1:-1, 1);
    }

    /// <summary>
    /// Must be wired as the tween's finished callback, otherwise istweening stays true and later
    /// clicks are ignored.
    /// </summary>
    public void TweenComplete()
    {
        istweening = false;
        isOpen = !isOpen;

        if (this.OnHeightChange != null)
        {
            // Reports 800 plus the details height when open, 800 when closed, so the list can
            // resize the row.
            if (isOpen)
                this.OnHeightChange(800 + (int)contentHeight);
            else
                this.OnHeightChange(800);
        }
    }

    public void Share()
    {
        SELSAVIO.GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.share.confirm"),
            SELSAVIO.I18N.I18n.T("common.notice"),
            GKClient.ALERT_LEVEL.NOTICE,
            6, SELSAVIO.I18N.I18n.T("common.confirm"), ConfirmShare, null, SELSAVIO.I18N.I18n.T("common.cancel"));

    }

    private void ConfirmShare()
    {
        // Players without an alliance are sent to the alliance tutorial instead of sharing.
        if (PlayerProxy.Instance.playerVO.allianceID <= 0)
        {
            SELSAVIO.GKFrameManager.Instance.Show("alliance_tutorial_dialog", "alliance_tutorial_content", null, "popalliancewindow");
            SELSAVIO.GKFrameManager.Instance.Hide("messagedialog");
        }
        else
        {
            System.Collections.Generic.Dictionary<string, object> dic = new System.Collections.Generic.Dictionary<string, object>();
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
            {
                // The Arabic build uses names without alliance tags. player1 is always the
                // viewer's own side, chosen by content.isAttacker.
                dic.Add("player1", this.content.isAttacker ? this.content.attackernamenoAllianceTag : this.content.defendernamenoAllianceTag);
                dic.Add("player2", this.content.isAttacker ? this.content.defendernamenoAllianceTag : this.content.attackernamenoAllianceTag);
            }
            else
            {
                dic.Add("player1", this.content.isAttacker ? this.content.attackername : this.content.defendername);
                dic.Add("player2", this.content.isAttacker ? this.content.defendername : this.content.attackername);
            }
            ToasterProxy.Instance.ShowToaster(I18N.I18n.T("toaster.share.battlefield"), "common_tanhao", 0);
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
            {
                // The chat link is report id, type and attacker flag joined by "*". The Arabic
                // build puts the text before the link tag, the others put it inside the underlined
                // link.
                String content = I18N.I18n.T("share.battlefield.name", dic) + " [url=" + this.content.id + "*" + this.content.type + "*" + (this.content.isAttacker ? "1" : "0") + "][u][9d1e0c] ";
                NetProxy.Instance.OnSendChatMessage((int)MailTypeConstants.ALLIANCE, content);
            }
            else
            {
                string content = "[url=" + this.content.id + "*" + this.content.type + "*" + (this.content.isAttacker ? "1" : "0") + "][u][9d1e0c]" + I18N.I18n.T("share.battlefield.name", dic) + "[-][/u][/url]";
                NetProxy.Instance.OnSendChatMessage((int)MailTypeConstants.ALLIANCE, content);
            }
        }
    }
}
