/*
 * Shows a paged list of recommended alliances to join, with name search and a trailing "more" row.
 * initData resets paging, fetches the player's pending applications and then requests page 1. Each
 * response sets maxCount from the server total, appends entries and advances page. A search
 * requests page 1 under a pending key. Only when it returns results does it replace the list and
 * become the key for later pages. Join clicks cancel an existing application or send a new one,
 * and the callbacks update proxy state and reload the list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKServer;
using GKView;

#region HARDCODE
// ContentId
[ContentID("joinallianceview_content")]
[Register(typeof(JoinAllianceViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class JoinAllianceView : BaseListView
{
	public UILabel search;
	public UIInput searchInput;
	public ListViewItemMore itemMoreTemplate;
	public UIButton btnSearch;

	/// <summary>
	/// Alliances fetched so far, across pages, in arrival order.
	/// </summary>
	private List<AllianceInfoVO> list;
	private int page;
	/// <summary>
	/// Server-reported total; 0 means not yet known, which lets the first request through.
	/// </summary>
	private int maxCount;
	private string searchKey;
	/// <summary>
	/// Holds a search in flight and stays non-null until its response is handled, which blocks a
	/// second search; searchKey is the key used for paging.
	/// </summary>
	private string tempSearchKey;
	private Boolean isButtonDoing;
	private float resButtonLocalPosX;

	public JoinAllianceView() : base()
	{
	}
	
	public void Awake()
	{
		base.Awake();
		searchInput.label.text = I18n.T("alliance.search.input.limit");
		list = new List<AllianceInfoVO>();
		resButtonLocalPosX = search.transform.localPosition.x;
		search.text = I18n.T("common.search");
	}
	
	public void initData()
	{
		page = 1;
		maxCount = 0;
		searchKey = null;
		tempSearchKey = null;
		initUI();
		doSearching(false);
		// The recommended list is requested only after the applied list returns.
		NetProxy.Instance.OnGetPlayerAllianceAppliedList(delegate
		{
			getAllianceRecommentList();
		});
	}
	
	public override void clearData()
	{
		base.clearData();
		if (list != null)
		{
			list.Clear();
		}
		// Stops the repeating button-label update started by doSearching.
		if (IsInvoking())
		{
			CancelInvoke();
		}
	}
	
	public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		// Rows past the loaded entries are the "more" row; GetTotalNum adds at most one such row.
		if (index < list.Count)
		{
			JoinAllianceItem item = (JoinAllianceItem)base.ItemForRowAtIndexPath(listView, index);
			item.initData(list[index]);
			return item;
		}

		ListViewItemMore moreItem = listView.DequeueReusableItem(ListViewItemMore.TypeName) as ListViewItemMore;
		if (moreItem == null)
		{
			moreItem = listView.CreateNewItem(itemMoreTemplate) as ListViewItemMore;
			// The click handler is attached only on creation, so reused rows are not subscribed
			// twice.
			moreItem.clickItemHandler += OnListEndHandler;
		}
		moreItem.state = ListViewItemMore.State.Normal;
		return moreItem;
	}
	
	#region ON_EVENT
	private void getAllianceRecommentList()
	{
		// The callback may arrive after the component is destroyed; Unity's overloaded == makes
		// this check true then.
		if (this == null || listView == null)
		{
			return;
		}
		// Stops paging once all reported alliances are loaded, e.g. 40 of 40.
		if (maxCount != 0 && list.Count >= maxCount)
		{
			return;
		}
		emptyWarning.SetActive(false);

		NetProxy.Instance.OnGetAllianceRecommentList(page, searchKey, OnGetAllianceRecommentList, new NetIndicatorVO
        {
            trigger = listView.gameObject,
            POS = INDICATOR_POS.LIST,
            Mask = true
        });
	}

	private void OnListEndHandler(object sender, ViewListItem.ItemEventArgs e)
	{
		getAllianceRecommentList();
	}

	protected override int GetTotalNum(GKListView listView)
	{
		if (list == null)
		{
			return 0;
		}
		// Adds the "more" row only while more remain and something is loaded: 20 of 45 gives 21
		// rows, 45 of 45 gives 45, and an empty list gives 0.
		return list.Count < maxCount && list.Count != 0 ? list.Count + 1 : list.Count;
	}

	public void onClickSearch()
	{
		if (tempSearchKey != null)
		{
			GKAlert.Show(I18n.T("alert.notice.alliance.search.waitting"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
			return;
		}
		string key = searchInput.value.Trim();
		if (string.IsNullOrEmpty(key))
		{
			return;
		}
		// Keys failing VerifyAllianceName are dropped without a message.
		if (AllianceProxy.Instance.VerifyAllianceName(key))
		{
			// page and list stay untouched until the response shows hits, so a search with no
			// results keeps the current list.
			doSearching(true);
			tempSearchKey = key;
			NetProxy.Instance.OnGetAllianceRecommentList(1, tempSearchKey, OnSearchAllianceRecommentList, new NetIndicatorVO
            {
                trigger = listView.gameObject,
                POS = INDICATOR_POS.LIST,
                Mask = true
            });
		}
	}
	
	private void OnSearchAllianceRecommentList(AllianceRecommentResponseVO arrVO)
	{
		if (this == null || !gameObject.activeSelf)
		{
			return;
		}
		doSearching(false);
		if (arrVO.count > 0)
		{
			page = 1;
			searchKey = tempSearchKey;
			list.Clear();
			// Reuses the paging handler, which sets maxCount and advances page to 2.
			OnGetAllianceRecommentList(arrVO);
		}
		else
		{
			GKAlert.Show(I18n.T("alert.notice.search.nothing"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
		}
		// Cleared after the result is handled, allowing the next search.
		tempSearchKey = null;
	}
	
	private void OnGetAllianceRecommentList(AllianceRecommentResponseVO arrVO)
	{
		if (this == null || gameObject == null || !gameObject.activeSelf)
		{
			return;
		}
		maxCount = arrVO.count;
		
		foreach (AllianceInfoVO item in arrVO.list)
		{
			list.Add(item);
		}
		listView.ReloadData();
		// The next request asks for the following page.
		page++;
	}
	
	public void OnClickAllianceJoin(long allianceID)
	{
		String allianceIDStr = allianceID.ToString();
		// AppliedDictionary maps alliance id strings to application ids; an existing entry turns
		// the click into a cancel.
		if (AllianceProxy.Instance.AppliedDictionary.ContainsKey(allianceIDStr))
		{
			long applyId = AllianceProxy.Instance.AppliedDictionary[allianceIDStr];
			NetProxy.Instance.OnCancelAllianceApplied(applyId, callBackCancelAllianceApply);
		}
		else
		{
			NetProxy.Instance.OnJoinAlliance(allianceID, callBackAllianceJoin);
		}
	}
	
	public void clickAllianceItem(object obj)
	{
		Dictionary<string, object> datas = new Dictionary<string, object>();
		datas["id"] = obj;
		datas["from"] = 0;
		window.ShowContent("alliance_dialog", datas);
	}
	#endregion

	#region UPDATE_BUTTON
	public void updateButtonDoing()
	{
		if (isButtonDoing)
		{
			Utils.updateDoingText(search);
		}
	}
	
	private void doSearching(Boolean isButtonDoing)
	{
		this.isButtonDoing = isButtonDoing;
		if (this.isButtonDoing)
		{
			Utils.disabledButton(btnSearch);
			// Calls updateButtonDoing at once and then every 0.5 s until cancelled.
			InvokeRepeating("updateButtonDoing", 0f, 0.5f);
		}
		else
		{
			if (IsInvoking())
			{
				CancelInvoke();
			}
			Utils.enabledButton(btnSearch);
			Utils.resetDoingText(search, I18n.T("common.search"), resButtonLocalPosX);
		}
	}
	#endregion

	#region CALL_BACK
	private void callBackCancelAllianceApply(CancelAllianceAppliedResponseVO cancelAllianceAppliedResponseVO)
	{
		if (cancelAllianceAppliedResponseVO.player_apply != null)
		{
			// Removes the entry whose application id matches; break leaves the loop right after
			// Remove, since enumerating a modified Dictionary throws.
			foreach (KeyValuePair<string, long> kvp in AllianceProxy.Instance.AppliedDictionary)
			{
				if (kvp.Value == cancelAllianceAppliedResponseVO.player_apply.id)
				{
					AllianceProxy.Instance.AppliedDictionary.Remove(kvp.Key);
					break;
				}
			}
		}
		if (this != null && gameObject.activeSelf)
		{
			listView.ReloadData();
		}
	}
	
	private void callBackAllianceJoin(AllianceJoinResponseVO allianceJoinResponseVO)
	{
		if (allianceJoinResponseVO.alliance != null)
        {
			AllianceProxy.Instance.SeedAllianceVO(allianceJoinResponseVO.alliance);
		}
		if (allianceJoinResponseVO.player_config != null)
        {
			PlayerProxy.Instance.SeedConfig(allianceJoinResponseVO.player_config);
		}
		// A need_check of 1 refetches applications and shows a "sent" toast. Any other value is
		// handled as joined: the window hides, a "joined" toast shows and the alliance chat list
		// is fetched.
		if (allianceJoinResponseVO.need_check == 1)
        {
			NetProxy.Instance.OnGetPlayerAllianceAppliedList(delegate
			{
				if (this != null && gameObject.activeSelf)
				{
					listView.ReloadData();
				}
			});
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.application.send.successfully"), "common_tanhao");
		}
		else
		{
			GKFrameManager.Instance.Hide(window.id);
			Utils.PressAllianceButton(false);
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.joined.alliance"), "common_tanhao");
			NetProxy.Instance.OnGetChatList((int)CHAT_TYPE.ALLIANCE, 0);
		}
	}

	#endregion

}
#endregion

#region MEDIATOR
public class JoinAllianceViewMediator : GKContentMediator
{
	public new const string NAME = "JoinAllianceViewMediator";
	
	public JoinAllianceViewMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}
	
	public override void OnRegister()
	{
		base.OnRegister();
	}
	
	public override void OnRemove()
	{
		base.OnRemove();
	}
	
	protected override void OnCreate(System.Object data)
	{
		this.SetTitle(I18n.T("common.join") + " " + I18n.T("common.alliance"));
		// clearData runs first, so a reopened view starts with an empty list and no repeating
		// invoke.
		JoinAllianceView.clearData();
        JoinAllianceView.initData();
	}
	
	#region interface
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>();
	}
	#endregion
	
	#region properties
	public JoinAllianceView JoinAllianceView
	{
		get { return ViewComponent as JoinAllianceView; }
	}
	#endregion

}
#endregion
