/*
 * Shows an alliance's members in five rank groups plus an optional group of pending applicants,
 * inside a clipped scroll view whose layout depends on the type given to initUI. The mediator
 * calls initUI, then initData with the server's member list; initData splits members by
 * alliance_pos, sorts each group by power and stacks the groups vertically. Kick, promote, demote,
 * transfer, accept, reject and lord-info actions go through NetProxy. Their callbacks either patch
 * the groups locally or ask the mediator to refetch the list. preMemberID holds the member of the
 * request in flight, and most actions do nothing while it is nonzero. Market, reinforce, impeach
 * and title appointments are raised as events for the mediator to handle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[RegisterAttribute(typeof(AllianceMembersViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentID("alliancemembersview_content")]
public class AllianceMembersView : GKContent 
{
    /// <summary>
    /// Header shown only for TYPE_MEMBER; its UpdateData receives the alliance passed to initData.
    /// </summary>
    public AllianceMemberPosition title;
	/// <summary>
	/// View types passed to initUI. They choose the scroll-view layout, whether the header shows,
	/// and whether the applicant group can appear (TYPE_MEMBER only).
	/// </summary>
	public const int TYPE_MEMBER = 0;	
	public const int TYPE_RES_SUPPORT = 1;
	public const int TYPE_TROOP_SUPPORT = 2;
    public UIScrollView scrollView;
    public Transform content;
    /// <summary>
    /// Reads the list's position and total height through the three delegates assigned in initUI,
    /// so those must be set before setRanksTransform calls UpdateShadow.
    /// </summary>
    public GKListViewShadow shadow;
    public event Action<int,string> OnOpenMarketHandle;
    public event Action<int> OnOpenReinforceHandle;
    public event Action OnImpeachHandle;

    public event Action<long, int> OnAppointHandle;
    public event Action<long> OnCancelAppointHandle;
    public event Action OnChangeMemberHandle;
    /// <summary>
    /// Five member groups: index 0 holds alliance_pos 5, down to index 4 holding alliance_pos 1.
    /// Promote and demote move members between neighbouring indices.
    /// </summary>
    public AllianceRank[] ranks;
    /// <summary>
    /// Group for pending applicants, laid out after the rank groups only when isShowNewRank is
    /// true.
    /// </summary>
    public AllianceRank rankNew;
    public GameObject impeachWindow;
    public UILabel lblImpeachTitle;
    public UILabel lblcontent;
    public UIButton btnImpeach;
    public UILabel lblimpeach;
    public UILabel lblImpeachGold;
    /// <summary>
    /// Vertical gap added below every group when the groups are stacked.
    /// </summary>
    private const int LINE_SPACE = 4;
    /// <summary>
    /// Scroll-view position recorded on the first initScrollView call and reused as the reset
    /// target afterwards; Vector3.zero means it has not been recorded yet.
    /// </summary>
    private Vector3 ScrollViewResPosition = Vector3.zero;
    /// <summary>
    /// Thresholds compared with Settings.ServerTime minus the time passed to ShowImpeachAlert;
    /// IMPEACH_R3_R4 applies when the player's alliancePos is above 2.
    /// </summary>
    private const int IMPEACH_R3_R4 = 604800;
    private const int IMPEACH_R1_R2 = 864000;

    /// <summary>
    /// Assigned only in isShowNewMembers, after its empty-list and type checks. The apply-list,
    /// kick, promote, demote and transfer requests all send this value.
    /// </summary>
    private long allianceID;
    private GKClient.AllianceVO alliance;
    /// <summary>
    /// Id of the member whose request is pending, or 0 when none. Promote, demote, transfer, lord
    /// info, accept and reject return early while it is nonzero. The callbacks set it back to 0,
    /// several of them only when the view is still active.
    /// </summary>
    private long preMemberID = 0;
    private bool isInitUI = false;
    private bool isShowNewRank = false;
    private int type = 0;
    
    /// <summary>
    /// Total stacked height of the visible groups, computed by setRanksTransform and reported to
    /// the shadow.
    /// </summary>
    private float height;

    protected override void Start()
    {
        lblimpeach.text = I18n.T("common.impeach");
    }

    public void initUI(int type)
    {
        // Order matters here. type must be stored before initScrollView reads it, and the shadow
        // delegates must be assigned before setRanksTransform calls UpdateShadow. Clearing
        // preMemberID keeps a request left from an earlier opening from blocking actions.
        this.type = type;
        preMemberID = 0;
        initScrollView();
        foreach (AllianceRank rank in ranks)
        {
            rank.initData(type);
        }
        rankNew.initData(type);
        shadow.GetTopItemY = GetTopItemY;
        shadow.GetBottomItemY = GetBottomItemY;
        shadow.GetBottomItemHeight = GetBottomItemHeight;
        setRanksTransform();
        impeachWindow.SetActive(false);
        
    }

    private void initScrollView()
    {
        // TYPE_MEMBER leaves room for the header: the list starts at y -202 with a 360-high clip,
        // while the other types start at -42 with a 520-high clip. In each case the bottom shadow
        // sits at the clip's lower edge.
        if (type == TYPE_MEMBER)
        {
			title.gameObject.SetActive(true);
            scrollView.transform.localPosition = new Vector3(32f, -202f, 0f);
            scrollView.panel.baseClipRegion = new Vector4(520f, -180f, 1040f, 360f);

            shadow.transform.localPosition = new Vector3(32f, -202f, 0);
            shadow.topshadow.transform.localPosition = new Vector3(520f, 0);
            // The negative y scale flips the top shadow so it fades the opposite way from the
            // bottom one.
            shadow.topshadow.transform.localScale = new Vector3(1f, -1f, 1f);
            shadow.topshadow.width = 1040;
            shadow.topshadow.height = 40;
            shadow.bottomshadow.transform.localPosition = new Vector3(520f, -360f, 0);
            shadow.bottomshadow.transform.localScale = new Vector3(1f, 1f, 1f);
            shadow.bottomshadow.width = 1040;
            shadow.bottomshadow.height = 40;
		}
		else
		{
			title.gameObject.SetActive(false);
            scrollView.transform.localPosition = new Vector3(32f, -42f, 0f);
			scrollView.panel.baseClipRegion = new Vector4(520f, -260f, 1040f, 520f);

            shadow.transform.localPosition = new Vector3(32f, -42f, 0);
            shadow.topshadow.transform.localPosition = new Vector3(520f, 0);
            shadow.topshadow.transform.localScale = new Vector3(1f, -1f, 1f);
            shadow.topshadow.width = 1040;
            shadow.topshadow.height = 40;
            shadow.bottomshadow.transform.localPosition = new Vector3(520f, -520f, 0);
            shadow.bottomshadow.transform.localScale = new Vector3(1f, 1f, 1f);
            shadow.bottomshadow.width = 1040;
            shadow.bottomshadow.height = 40;
		}

        // Captured only once, so later calls reset to the first layout's position even if the type
        // has changed since.
        if (ScrollViewResPosition == Vector3.zero)
        {
            ScrollViewResPosition = scrollView.transform.localPosition;
        }
        // Clearing the clip offset and retargeting the SpringPanel scroll the list back to the top
        // instead of keeping the previous scroll.
        scrollView.panel.clipOffset = Vector2.zero;
        SpringPanel springPanel = scrollView.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.target = ScrollViewResPosition;
        }
    }

    /// <summary>
    /// Both item-Y delegates report the content's local y, so the shadow gets the same value for
    /// top and bottom.
    /// </summary>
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
        return height;
    }

    private void setRanksTransform()
    {
        // Stacks the groups downward from y 0, each starting below the previous group's height
        // plus LINE_SPACE. For two groups of heights 100 and 50, they are placed at 0 and -104;
        // value ends at -158, so height is 158.
        float value = 0f;
        for (int i = 0; i < ranks.Length; i++)
        {
            ranks[i].transform.localPosition = new Vector3(0f, value, 0f);
            value -= ranks[i].getHeight() + LINE_SPACE;
        }
        if (isShowNewRank)
        {
            rankNew.transform.localPosition = new Vector3(0f, value, 0f);
            value -= rankNew.getHeight() + LINE_SPACE;
        }
        height = Mathf.Abs(value);
        shadow.UpdateShadow();
    }
	
	public void initData(List<GKServer.AllianceMemberVO> list, long allianceID, GKClient.AllianceVO alliance)
    {
        // UpdateTitle runs first so the header and appoint states reflect this alliance.
        // isShowNewMembers must run before the apply-list request because it assigns
        // this.allianceID. The applicant reply arrives later through callBackGetAllianceApplyList,
        // after the groups here are filled and laid out.
        this.alliance = alliance;
        UpdateTitle();
        isShowNewRank = isShowNewMembers(list, allianceID);
        rankNew.gameObject.SetActive(isShowNewRank);
        
		if(isShowNewRank && list.Count > 0)
		{
            NetProxy.Instance.OnGetAllianceApplyList(this.allianceID, callBackGetAllianceApplyList);
		}
		setRanksData(list);
        setRanksTransform();
    }

    public void UpdateTitle()
    {
        title.UpdateData(alliance);
        foreach(AllianceRank rank in ranks)
        {
            rank.RefreshAppointStatus();
        }
        rankNew.RefreshAppointStatus();
    }

	private bool isShowNewMembers(List<GKServer.AllianceMemberVO> dataList, long allianceID)
	{
        // True only when all of these hold: the list is non-empty, the view is TYPE_MEMBER, it
        // shows the player's own alliance, and PlayerProxy.alliancePos is above 3. For example,
        // alliancePos 4 in one's own alliance shows applicants, and 3 does not.
        if (dataList.Count == 0)
        {
            return false;
        }
        if (type != TYPE_MEMBER)
        {
            return false;
        }
        this.allianceID = allianceID;
		if( this.allianceID != PlayerProxy.Instance.allianceID || PlayerProxy.Instance.alliancePos <= 3)
		{
			return false;
		}
		return true;
    }

	private void callBackGetAllianceApplyList(GKServer.AllianceApplyResponseVO allianceApplyResponseVO)
	{
        // this == null uses Unity's overloaded comparison, which is true once the component is
        // destroyed, so a reply that arrives after the view is gone is dropped.
        if ( (this==null) || !gameObject.activeSelf) 
        {
			return;
		}
		
		setNewRanksData (allianceApplyResponseVO.list);
    }
    
    public void clearData()
    {
        
    }

    /// <summary>
    /// Each header click handler maps rank N to ranks[5 - N], so onClickRankTitle5 goes to
    /// ranks[0]. It then lays the groups out again because the clicked group's height can change.
    /// </summary>
    public void onClickRankTitle5()
    {
        ranks[0].onClickTitle(type);
        setRanksTransform();
    }

    public void onClickRankTitle4()
    {
        ranks[1].onClickTitle(type);
        setRanksTransform();
    }

    public void onClickRankTitle3()
    {
        ranks[2].onClickTitle(type);
        setRanksTransform();
    }

    public void onClickRankTitle2()
    {
        ranks[3].onClickTitle(type);
        setRanksTransform();
    }

    public void onClickRankTitle1()
    {
        ranks[4].onClickTitle(type);
        setRanksTransform();
    }

    public void onClickRankNewTitle()
    {
        rankNew.onClickTitle(type);
        setRanksTransform();
    }

    public void expandTitle()
    {
        // Calls onClickTitle once on every group, including the applicant group, then lays them
        // out again. The mediator uses this for the support view types right after initUI.
        foreach (AllianceRank rank in ranks)
        {
            rank.onClickTitle(type);
        }
        rankNew.onClickTitle(type);
        setRanksTransform();
    }

	public void setRanksData(List<GKServer.AllianceMemberVO> dataList)
	{
        // Group i receives members whose alliance_pos is ranks.Length - i, together with rank
        // number 5 - i; with five groups, i = 2 gets alliance_pos 3 and rank 3. Members whose
        // alliance_pos matches no group are left out.
        for (int i = 0; i < ranks.Length; i++)
        {
			List<GKServer.AllianceMemberVO> pos = dataList.FindAll((GKServer.AllianceMemberVO a) => { return a.alliance_pos == (ranks.Length - i); });
            SortMembers(pos);
			ranks[i].setData(pos, 5 - i, type);
		}
	}

	public void setNewRanksData(List<GKServer.AllianceApplyVO> dataList)
	{
		// Ignored unless isShowNewRank is true. Applicant records go into a member list, since
		// AllianceApplyVO is usable as AllianceMemberVO, and are shown with rank number 0.
		if (isShowNewRank) 
		{
            List<GKServer.AllianceMemberVO> members = new List<GKServer.AllianceMemberVO>();
            foreach (GKServer.AllianceApplyVO applyVO in dataList)
            {
                members.Add(applyVO);
            }
            SortMembers(members);
            rankNew.setData(members, 0, type);
        }
	}

    private void SortMembers(List<GKServer.AllianceMemberVO> members)
    {
        if (members != null&& members.Count > 0)
        {
            // Orders by power, highest first, and equal powers compare as 0. List.Sort is not
            // stable, so members with the same power may swap places between calls.
            members.Sort((GKServer.AllianceMemberVO a, GKServer.AllianceMemberVO b) => 
            {
                int result = 0;
                if (a.power > b.power) { result = -1; }
                if (a.power < b.power) { result = 1; }
                if (a.power == b.power) { result = 0; }
                return result;
            });
        }
    }

    public void hideAllMemberMenus()
    {
        foreach (AllianceRank rank in ranks)
        {
            rank.hideItemMenus();
        }
        rankNew.hideItemMenus();
    }

	/// <summary>
	/// The four appoint handlers differ only in the ALLIANCE_TITLE value sent with the member id;
	/// the mediator asks for confirmation before calling AllianceProxy.
	/// </summary>
	public void OnAppointMars(GKServer.AllianceMemberVO allianceMemberVO)
	{
        if (OnAppointHandle != null)
		{
            OnAppointHandle(allianceMemberVO.id, (int)GKClient.ALLIANCE_TITLE.MARS);
		}
	}
	
	public void OnAppointDiplomat(GKServer.AllianceMemberVO allianceMemberVO)
	{
        if (OnAppointHandle != null)
		{
            OnAppointHandle(allianceMemberVO.id, (int)GKClient.ALLIANCE_TITLE.DIPLOMAT);
		}
	}
	
	public void OnAppointTutor(GKServer.AllianceMemberVO allianceMemberVO)
	{
        if (OnAppointHandle != null)
		{
            OnAppointHandle(allianceMemberVO.id, (int)GKClient.ALLIANCE_TITLE.TUTOR);
		}
	}
	
	public void OnAppointHrofficer(GKServer.AllianceMemberVO allianceMemberVO)
	{
        if (OnAppointHandle != null)
		{
            OnAppointHandle(allianceMemberVO.id, (int)GKClient.ALLIANCE_TITLE.HROFFICER );
		}
	}

	public void OnCancelAppoint(GKServer.AllianceMemberVO allianceMemberVO)
	{
        if (OnCancelAppointHandle != null)
		{
            OnCancelAppointHandle(allianceMemberVO.id);
		}
	}
	
	public void OnKickAllianceMember(GKServer.AllianceMemberVO allianceMemberVO)
    {
        var _params = new Dictionary<string, object> { { "player", allianceMemberVO.name } };
        GKAlert.Show(I18n.T("confirm.notice.kickmember", _params), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, GKAlert.YES_NO, I18n.T("common.confirm"), delegate
        {
            // preMemberID is set only after the player confirms, so cancelling leaves no pending
            // request.
            preMemberID = allianceMemberVO.id;
            NetProxy.Instance.OnKickAllianceMember(allianceID, preMemberID, kickAllianceMemberCallBack);
        }, null, I18n.T("common.cancel"));
    }

    private void kickAllianceMemberCallBack(GKServer.AllianceKickMemberResponseVO allianceMemberResponseVO)
    {
        // Alliance data is seeded and the toast is shown before the view check, so both happen
        // even if the view has closed. The toast lookup must come before RemoveMember because
        // findMemberByID searches only the rank groups.
        if (allianceMemberResponseVO.alliance != null)
        {
            AllianceProxy.Instance.SeedAllianceVO(allianceMemberResponseVO.alliance);
        }
        //提示
		GKServer.AllianceMemberVO member=findMemberByID(preMemberID);
        if (member != null)
        {
            ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.alliance.member.kicked"), member.name));
        }

        if (this == null || !gameObject.activeSelf)
        {
            return;
        }

        foreach (AllianceRank rank in ranks)
        {
            rank.RemoveMember(preMemberID, type);
        }

        preMemberID = 0;
        setRanksTransform();
    }

	public void OnPromoteAllianceMember(GKServer.AllianceMemberVO allianceMemberVO)
    {       
        if (preMemberID != 0)
        {
            return;
        }

        var _params = new Dictionary<string, object> { { "player", allianceMemberVO.name }, { "rank", allianceMemberVO.alliance_pos + 1 } };
        GKAlert.Show(I18n.T("confirm.notice.promote", _params), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, GKAlert.YES_NO, I18n.T("common.confirm"), delegate
        {
            preMemberID = allianceMemberVO.id;
            NetProxy.Instance.OnPromoteAllianceMember(allianceID, preMemberID, promoteAllianceMemberCallBack);
        }, null, I18n.T("common.cancel"));
    }

    private void promoteAllianceMemberCallBack(GKServer.AlliancePromoteMemberResponseVO allianceMemberResponseVO)
    {
        if (allianceMemberResponseVO.alliance != null)
        {
            AllianceProxy.Instance.SeedAllianceVO(allianceMemberResponseVO.alliance);
        }
        //提示
        GKServer.AllianceMemberVO member=findMemberByID(preMemberID);
        if (member != null)
        {
            // The toast uses alliance_pos + 1, read before the local increment further down.
            ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.alliance.member.promoted"), member.name, member.alliance_pos + 1));
        }

        if (this == null || !gameObject.activeSelf)
        {
            return;
        }

        // The member is taken out of whichever group holds it and added one index lower (one rank
        // higher) with alliance_pos raised by 1. If it was in ranks[0], there is no group above,
        // so it is only removed.
        GKServer.AllianceMemberVO memberRet = null;
        int i = 0;
        for (; i < ranks.Length; i++)
        {
            memberRet = ranks[i].GetAndRemoveMember(preMemberID, type);
            if (memberRet != null)
            {
                break;
            }
        }
        if(memberRet != null && (i - 1) >= 0)
        {
            memberRet.alliance_pos++;
            ranks[i - 1].AddMember(memberRet, type);
        }

        preMemberID = 0;
        setRanksTransform();
    }

	public void OnDemoteAllianceMember(GKServer.AllianceMemberVO allianceMemberVO)
    {
        if (preMemberID != 0)
        {
            return;
        }

        var _params = new Dictionary<string, object> { { "player", allianceMemberVO.name }, { "rank", allianceMemberVO.alliance_pos - 1 } };
        GKAlert.Show(I18n.T("confirm.notice.demote", _params), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, GKAlert.YES_NO, I18n.T("common.confirm"), delegate
        {
            preMemberID = allianceMemberVO.id;
            NetProxy.Instance.OnDemoteAllianceMember(allianceID, preMemberID, demoteAllianceMemberCallBack);
        }, null, I18n.T("common.cancel"));
    }

    private void demoteAllianceMemberCallBack(GKServer.AllianceDemoteMemberResponseVO allianceMemberResponseVO)
    {
        if (allianceMemberResponseVO.alliance != null)
        {
            AllianceProxy.Instance.SeedAllianceVO(allianceMemberResponseVO.alliance);
        }
        //提示
        GKServer.AllianceMemberVO member=findMemberByID(preMemberID);
        if (member != null)
        {
            ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.alliance.member.demoted"), member.name, member.alliance_pos -1));
        }

        if (this == null || !gameObject.activeSelf)
        {
            return;
        }

        // Mirror of promote: the member moves to ranks[i + 1] with alliance_pos lowered by 1, but
        // only when i + 1 is below ALLIANCE_TITLE.MAX.
        GKServer.AllianceMemberVO memberRet = null;
        int i = 0;
        for (; i < ranks.Length; i++)
        {
            memberRet = ranks[i].GetAndRemoveMember(preMemberID, type);
            if (memberRet != null)
            {
                break;
            }
        }
        if (memberRet != null && (i + 1) < (int)GKClient.ALLIANCE_TITLE.MAX)
        {
            memberRet.alliance_pos--;
            ranks[i + 1].AddMember(memberRet, type);
        }

        preMemberID = 0;
        setRanksTransform();
    }

	public void OnTransferAllianceMember(GKServer.AllianceMemberVO allianceMemberVO)
    {
        if (preMemberID != 0)
        {
            return;
        }

        var _params = new Dictionary<string, object> { { "player", allianceMemberVO.name } };
        GKAlert.Show(I18n.T("confirm.notice.transferleadership", _params), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, GKAlert.YES_NO, I18n.T("common.confirm"), delegate
        {
            preMemberID = allianceMemberVO.id;
            // Unlike the other actions, this request also passes a second delegate, which clears
            // preMemberID.
            NetProxy.Instance.OnTransferAllianceMember(allianceID, preMemberID, transferAllianceMemberCallBack,delegate
            {
                preMemberID = 0;
            });
        }, null, I18n.T("common.cancel"));
    }

    private void transferAllianceMemberCallBack(GKServer.AllianceTransferResponseVO allianceMemberResponseVO)
    {
        if (allianceMemberResponseVO.alliance != null)
        {
            AllianceProxy.Instance.SeedAllianceVO(allianceMemberResponseVO.alliance);
            ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.alliance.member.transfer.leadership"), allianceMemberResponseVO.alliance.leader_name));
        }

        if (allianceMemberResponseVO.player_config != null)
        {
            PlayerProxy.Instance.SeedConfig(allianceMemberResponseVO.player_config);
        }

        if (this == null || !gameObject.activeSelf)
        {
            return;
        }

        // Rather than patch the groups locally, the mediator refetches the whole member list.
        if (OnChangeMemberHandle != null)
        {
            OnChangeMemberHandle();
        }
        preMemberID = 0;
    }

	/// <summary>
	/// Searches the five rank groups in order and returns the first match, or null; applicants in
	/// rankNew are not searched.
	/// </summary>
	GKServer.AllianceMemberVO findMemberByID(long id)
	{
		GKServer.AllianceMemberVO ret =null;
		foreach (AllianceRank rank in ranks)
		{
			ret=rank.FindMember(id);
            if (ret != null)
            {
                break;
            }
		}
		return ret;
	}

	public void OnLordsInfoAllianceMember(int player_id)
    {
        if (preMemberID != 0)
        {
            return;
        }

        preMemberID = player_id;
		// The id is narrowed to int for this request, and preMemberID stays set until the reply
		// callback clears it.
		NetProxy.Instance.OnGetOtherPlayerInfo(Convert.ToInt32(preMemberID), lordsInfoAllianceMemberCallBack);
    }

    private void lordsInfoAllianceMemberCallBack()
    {
        preMemberID = 0;
    }

	public void OnRejectAllianceMember(long id)
    {
        if (preMemberID != 0)
        {
            return;
        }

        preMemberID =id;
        // As with invites (AllianceProxy.RejectInvite), status 2 rejects and 1 accepts.
        NetProxy.Instance.OnApplyAllianceMember(preMemberID, 2, applyAllianceMemberCallBack);
    }

    public void OnAcceptAllianceMember(long id)
    {
        if (preMemberID != 0)
        {
            return;
        }

        preMemberID = id;
        NetProxy.Instance.OnApplyAllianceMember(preMemberID, 1, applyAllianceMemberCallBack);
    }

    private void applyAllianceMemberCallBack(GKServer.AllianceApplyReplyResponseVO allianceApplyReplyResponseVO)
    {
        // Accept and reject both end with a full member-list refetch through the mediator.
        if (OnChangeMemberHandle != null)
        {
            OnChangeMemberHandle();
        }
        preMemberID = 0;
    }

    void CheckMarket(MarketHelpInfo data)
    {
        if (OnOpenMarketHandle != null)
        {
            OnOpenMarketHandle(data.PlayerID, data.name);
        }
    }

    void OpenReinforce(int playerID)
    {
        if (OnOpenReinforceHandle != null)
        {
            OnOpenReinforceHandle(playerID);
        }
    }

    public void setMemberMenuPanelDepth(UIPanel panel) {
        if (panel != null) {
            // Puts a menu panel one depth above the panel on content's parent so it draws over the
            // list; content.parent must carry a UIPanel.
            panel.depth = content.parent.GetComponent<UIPanel>().depth + 1;
        }
    }

    public void ShowImpeachAlert(int time)
    {
        // The impeach button is enabled only once Settings.ServerTime - time exceeds the threshold
        // for the player's alliancePos. Above 2 uses IMPEACH_R3_R4 with R3/R4 and 7 in the text;
        // otherwise it uses IMPEACH_R1_R2 with R1/R2 and 10.
        int ReadyTime = (PlayerProxy.Instance.alliancePos > 2) ? IMPEACH_R3_R4 : IMPEACH_R1_R2;
        if (Settings.ServerTime - time > ReadyTime)
        {
            Utils.enabledButton(btnImpeach);
        }
        else
        {
            Utils.disabledButton(btnImpeach);
        }
        Dictionary<string, object> _params = new Dictionary<string, object>();
        if (PlayerProxy.Instance.alliancePos > 2)
        {
            _params.Add("time", 7);
            _params.Add("startlevel", "R3");
            _params.Add("endlevel", "R4");
        }
        else
        {
            _params.Add("time", 10);
            _params.Add("startlevel", "R1");
            _params.Add("endlevel", "R2");
        }
        // Matches the 1000 gold the mediator checks in OnImpeach.
        lblImpeachGold.text = "1000";
        lblImpeachTitle.text = I18n.T("common.notice");
        lblcontent.text =I18n.T("alliance.impeach.content",_params);
        impeachWindow.SetActive(true);
    }

    public void OnClickMask()
    {
        impeachWindow.SetActive(false);
    }
    public void OnClickImpeach()
    {
        // Only raises the event; the mediator checks gold, sends the request and closes the
        // window.
        if (OnImpeachHandle != null)
        {
            OnImpeachHandle();
        }
    }
}
