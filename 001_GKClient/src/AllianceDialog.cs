using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using GKView;

/// <summary>
/// The alliance page: name, tag, leader, members, power, language, description and notice, and the
/// alliance's activity feed. A member of the alliance gets its management buttons (gift, battles,
/// store, help, territory, research, settings, invites, market, reinforce, mass mail, block list,
/// ranks, quit), with the counts of waiting help, gifts, comments and rallies on them; a visitor
/// gets join (or cancel the request), mail to the leader, comments and members. Every button only
/// raises its event for the mediator.
/// </summary>
[ContentID("alliance_dialog")]
[Register(typeof(AllianceDialogMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceDialog : GKContent
{
	public UILabel lblName;
	public UILabel lblLeader;
	public UILabel lblMembers;
	public UILabel lblPower;
	public UILabel lblLanguage;
	public UIInput inputDesc;
	public UILabel lblNotice;
	public UIButton btnEditNotice;
	public GameObject memberButtons;
	public GameObject visitorButtons;
	public UILabel lblJoin;
	public UILabel lblDisbandQuit;
	public GameObject helpFlag;
	public GameObject giftFlag;
	public GameObject commentsFlag;
	public GameObject membersFlag;
	public GameObject battlesFlag;
	public UILabel lblDynamicCount;
	public GKListView dynamicList;
	public ChatMessageListItem dynamicTemplate;

	public event Action OnSendMessageHandler;
	public event Action OnMassMessageHandler;
	public event Action OnAllianceGiftHandler;
	public event Action OnEditNoticeHandler;
	public event Action OnAllianceBattlesHandler;
	public event Action OnAllianceStoreHander;
	public event Action OnAllianceHelpHandler;
	public event Action OnAllianceTerritoryHandler;
	public event Action OnAllianceSettingsHandler;
	public event Action OnAllianceSendInvitesHandler;
	public event Action OnAllianceMessageBlockHandler;
	public event Action OnAllianceViewRankHandler;
	public event Action OnAllianceDonateRankHandler;
	public event Action OnAllianceDisbandQuitHandler;
	public event Action<string> OnAllianceEditDescHandler;
	public event Action OnAllianceCommentsHandler;
	public event Action OnAllianceMembersHandler;
	public event Action OnAllianceJoinHandler;
	public event Action OnOpenMarketHandler;
	public event Action OnOpenReinforceHandler;
	/// <summary>
	/// (chat type, page, button that asked): the next page of the activity feed.
	/// </summary>
	public event Action<int, int, GameObject> OnGetDynamicMsgListHandler;
	/// <summary>
	/// The feed was read up to this many entries.
	/// </summary>
	public event Action<int> OnUpdateDynamicNumberHandler;
	public event Action OnAllianceTechHandler;

	public AllianceVO allianceVO { get; private set; }

	private readonly List<ChatVO> dynamics = new List<ChatVO>();
	private int dynamicTotal;

	public void Awake()
	{
		dynamicList.itemForRowAtIndexPath = GetDynamicItem;
		dynamicList.numOfRows = GetDynamicTotal;
		dynamicList.heightForRowAtIndexPath = GetDynamicHeight;
	}

	private bool IsOwnAlliance
	{
		get { return allianceVO != null && allianceVO.Id == PlayerProxy.Instance.allianceID; }
	}

	/// <summary>
	/// True while the player has asked to join this alliance and not been answered.
	/// </summary>
	public bool isAppliedAlliance
	{
		get { return allianceVO != null && AllianceProxy.Instance.AppliedDictionary.ContainsKey(allianceVO.Id.ToString()); }
	}

	/// <summary>
	/// Hides both button sets until the alliance is known.
	/// </summary>
	public void hideButtons()
	{
		memberButtons.SetActive(false);
		visitorButtons.SetActive(false);
	}

	public void OnCreate(AllianceVO vo, int from)
	{
		if (vo == null)
			return;
		allianceVO = vo;
		lblName.text = Utils.AddBrackets(vo.tag, vo.Name);
		lblLeader.text = vo.leaderName;
		lblMembers.text = vo.MemberCount + "/" + vo.MaxMemberCount;
		lblPower.text = vo.Power.FormatWithComma();
		lblLanguage.text = vo.Language;
		inputDesc.value = vo.desc;
		inputDesc.enabled = IsOwnAlliance && AllianceProxy.Instance.isLeader;
		UpdateNotice(vo.notice);
		memberButtons.SetActive(IsOwnAlliance);
		visitorButtons.SetActive(!IsOwnAlliance);
		if (lblDisbandQuit != null)
			lblDisbandQuit.text = AllianceProxy.Instance.isLeader ? I18n.T("common.disband") : I18n.T("common.quit");
		setJoinButton();
		SetRedFlags();
		ChangeDynamic();
	}

	public void setJoinButton()
	{
		lblJoin.text = isAppliedAlliance ? I18n.T("common.cancel") : I18n.T("common.join");
	}

	/// <summary>
	/// The counts waiting on the member buttons.
	/// </summary>
	public void SetRedFlags()
	{
		if (!IsOwnAlliance)
			return;
		SetFlag(helpFlag, AllianceTipConstants.HELP);
		SetFlag(giftFlag, AllianceTipConstants.GIFT);
		SetFlag(commentsFlag, AllianceTipConstants.COMMENTS);
		SetFlag(membersFlag, AllianceTipConstants.MEMBER);
		SetFlag(battlesFlag, AllianceTipConstants.RALLY);
	}

	private void SetFlag(GameObject flag, AllianceTipConstants type)
	{
		if (flag != null)
			flag.SetActive(AllianceTipProxy.Instance.GetTipCountByType(allianceVO.Id, type) > 0);
	}

	public void UpdateNotice(string notice)
	{
		lblNotice.text = notice;
		if (btnEditNotice != null)
			btnEditNotice.gameObject.SetActive(IsOwnAlliance && allianceVO.CanEditNotice);
	}

	public void UpdateDesc(string desc)
	{
		if (allianceVO != null)
			allianceVO.desc = desc;
		inputDesc.value = desc;
	}

	/// <summary>
	/// Puts the saved description back after an edit was refused.
	/// </summary>
	public void RestoreAllianceDesc()
	{
		inputDesc.value = allianceVO != null ? allianceVO.desc : string.Empty;
	}

	/// <summary>
	/// A new entry of the activity feed, shown first.
	/// </summary>
	public void UpdateDynamic(ChatVO vo)
	{
		dynamics.Insert(0, vo);
		dynamicTotal++;
		dynamicList.ReloadData();
		ChangeDynamic();
	}

	/// <summary>
	/// A page of the activity feed, added after the entries shown; maxCount is the feed's length.
	/// </summary>
	public void UpdateDynamic(List<ChatVO> list, int maxCount)
	{
		if (list != null)
			dynamics.AddRange(list);
		dynamicTotal = maxCount;
		dynamicList.ReloadData();
		ChangeDynamic();
	}

	/// <summary>
	/// Shows how many feed entries came in since the feed was last read.
	/// </summary>
	public void ChangeDynamic()
	{
		if (lblDynamicCount == null)
			return;
		int unread = dynamicTotal - PlayerPrefs.GetInt("alliance_dynamic_number", 0);
		lblDynamicCount.gameObject.SetActive(unread > 0);
		lblDynamicCount.text = unread.ToString();
	}

	IListItem GetDynamicItem(GKListView listView, int index)
	{
		ChatMessageListItem item = listView.DequeueReusableItem(dynamicTemplate.Type) as ChatMessageListItem;
		if (item == null)
			item = listView.CreateNewItem(dynamicTemplate) as ChatMessageListItem;
		item.Data = dynamics[index];
		return item;
	}

	int GetDynamicTotal(GKListView listView)
	{
		return dynamics.Count;
	}

	float GetDynamicHeight(GKListView listView, int index)
	{
		return dynamicTemplate.GetItemHeight(dynamics[index]);
	}

	/// <summary>
	/// The feed was opened: everything in it counts as read.
	/// </summary>
	public void OnReadDynamic()
	{
		if (OnUpdateDynamicNumberHandler != null)
			OnUpdateDynamicNumberHandler(dynamicTotal);
	}

	/// <summary>
	/// The next page of the feed, while the server has more than is shown.
	/// </summary>
	public void OnLoadMoreDynamic(GameObject trigger)
	{
		if (dynamics.Count < dynamicTotal && OnGetDynamicMsgListHandler != null)
			OnGetDynamicMsgListHandler((int)CHAT_TYPE.ALLIANCE_DYNAMIC, dynamics.Count / 10 + 1, trigger);
	}

	/// <summary>
	/// The description field lost focus after an edit.
	/// </summary>
	public void OnEditDesc()
	{
		if (allianceVO != null && inputDesc.value != allianceVO.desc && OnAllianceEditDescHandler != null)
			OnAllianceEditDescHandler(inputDesc.value);
	}

	public void OnSendMessage() { Raise(OnSendMessageHandler); }
	public void OnMassMessage() { Raise(OnMassMessageHandler); }
	public void OnAllianceGift() { Raise(OnAllianceGiftHandler); }
	public void OnEditNotice() { Raise(OnEditNoticeHandler); }
	public void OnAllianceBattles() { Raise(OnAllianceBattlesHandler); }
	public void OnAllianceStore() { Raise(OnAllianceStoreHander); }
	public void OnAllianceHelp() { Raise(OnAllianceHelpHandler); }
	public void OnAllianceTerritory() { Raise(OnAllianceTerritoryHandler); }
	public void OnAllianceSettings() { Raise(OnAllianceSettingsHandler); }
	public void OnAllianceSendInvites() { Raise(OnAllianceSendInvitesHandler); }
	public void OnAllianceMessageBlock() { Raise(OnAllianceMessageBlockHandler); }
	public void OnAllianceViewRank() { Raise(OnAllianceViewRankHandler); }
	public void OnAllianceDonateRank() { Raise(OnAllianceDonateRankHandler); }
	public void OnAllianceDisbandQuit() { Raise(OnAllianceDisbandQuitHandler); }
	public void OnAllianceComments() { Raise(OnAllianceCommentsHandler); }
	public void OnAllianceMembers() { Raise(OnAllianceMembersHandler); }
	public void OnAllianceJoin() { Raise(OnAllianceJoinHandler); }
	public void OnOpenMarket() { Raise(OnOpenMarketHandler); }
	public void OnOpenReinforce() { Raise(OnOpenReinforceHandler); }
	public void OnAllianceTech() { Raise(OnAllianceTechHandler); }

	private static void Raise(Action handler)
	{
		if (handler != null)
			handler();
	}
}
