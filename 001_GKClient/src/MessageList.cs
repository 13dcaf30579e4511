/*
 * Drives the message window's list screen. Four tabs (news, reports, monster reports, mailbox)
 * each show a paged list of message summaries pulled from MessageProxy, with unread badges, a
 * multi-select edit bar for reading or deleting, and a detail view filled by content templates
 * loaded from Resources. The list view calls back into GetItem, GetTotal and GetHeight.
 * messageList, totalCount and currentPage are the shared paging state, and a trailing 'more' row
 * appears while fewer than totalCount summaries are loaded. Row clicks, deletes and the
 * new-message button are raised as events for the mediator, which then calls GetTemplate and
 * UpdateMailCount.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;

using System.Collections.Generic;


[ContentID("messagelist"), Register(typeof(MessageListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MessageList : GKContent
{

		public event Action<int, MessageCategory> OpenPageHandler;
		/// <summary>
		/// Raised by ClickMessage only after the list group has been swapped for the content panel.
		/// </summary>
		public event Action<MessageSummaryVO> ClickMessageHandler;
		public event Action OnDeleteMessageHandler;
		public event Action OnCreateMessageHandler;
		public UIToggle tabNews;
		public UILabel lblNews;
		public UILabel lblNewsCount;
		public UISprite lblNewsCountBg;
		public GameObject newsCountTip;
		public UIToggle tabReports;
		public UILabel lblReports;
		public UILabel lblReportCount;
		public UISprite lblReportCountBg;
		public GameObject reportCountTip;
		public UIToggle tabMonster;
		public UILabel lblMonster;
		public UILabel lblMonsterCount;
		public UISprite lblMonsterCountBg;
		public GameObject monsterCountTip;
		public UIToggle tabMail;
		public UILabel lblMail;
		public UILabel lblMailCount;
		public UISprite lblMailCountBg;
		public GameObject mailCountTip;
		public GKListView listView;
		public MessageListItem itemTemplate;
		public ListViewItemMoreLoading itemMoreTemplate;
		public GameObject noMessage;
		public UIButton btnBack;
		public GameObject listGroup;
		public MessageContent content;
		public GameObject bg;
		public UIButton btnNew;
		public UILabel lblNew;
		public SearchPlayer searchPlayer;
		public SendMessage sendMessage;
		public GameObject editGroup;
		public TweenPosition editTween;
		public UILabel lblDelete;
		public UILabel lblRead;
		public UIToggle cbxEdit;
		public UILabel lblAll;
		/// <summary>
		/// Summaries checked in edit mode. The edit bar counters and the read and delete actions
		/// all act on this list, and SelectMessageHandler keeps duplicates out of it.
		/// </summary>
		public List<MessageSummaryVO> selectIds;
		/// <summary>
		/// Resources folder prefix joined with the path names below by LoadTemplate, e.g.
		/// TEMPLATE_PATH + REPORT_PATH gives Prefabs/UI/Message/Report/ReportTemplate.
		/// </summary>
		private const string TEMPLATE_PATH = "Prefabs/UI/Message/";
		private const string NEWS_PATH = "NewsTemplate";
		private const string GATHERING_PATH = "GatheringTemplate";
		private const string MONSTER_PATH = "MonsterTemplate";
		private const string BESCOUT_PATH = "BeScoutTemplate";
		private const string SCOUT_PATH = "ScoutTemplate";
		private const string RESIDE_PATH = "ResideTemplate";
		private const string PRIVATE_PATH = "PrivateTemplate";
		private const string REPORT_PATH = "Report/ReportTemplate";
		private const string ALLIANCE_PATH = "AllianceTemplate";
		private const string ALLIANCEMESSAGE_TOALL_PATH = "AllianceMessageToAllTemplate";
		private const string TRANSPORT_PATH = "Report/TransportTemplate";
		private const string RALLY_CANCEL_PATH = "RallyCancelTemplate";
		private const string MAP_TOWER_PATH = "MapTowerTemplate";
		private const string REPORT_HEALING_PATH = "Report/ReportHealingTemplate";
		private const string REPORT_TROOP_CAPACITY_PATH = "Report/ReportTroopCapacityTemplate";
		private const string REPORT_BUILDING_UNLOCK_PATH = "Report/ReportBuildingUnlockTemplate";
		private const string REPORT_BUILDING_DESTROY_PATH = "Report/ReportBuildingDestroyTemplate";
		private const string MERCHANT_STATION_INCOME_PATH = "Report/MerchantStationIncomeTemplate";
		private const string REPORT_REPORT_APPOINT_PATH = "Report/ReportAppointTemplate";
		/// <summary>
		/// Message count the proxy reports for the current tab; compared with messageList.Count to
		/// decide whether more pages remain.
		/// </summary>
		private int totalCount;
		/// <summary>
		/// Passed to every row in GetItem. It is set to true only while at least one summary is
		/// selected.
		/// </summary>
		private bool editMode;
		/// <summary>
		/// Stays false until OnSelectMail has run once. Before that, OnSelectReports,
		/// OnSelectMonsters and OnSelectMail skip the title update.
		/// </summary>
		private bool init;
		private static Action clz;

		/// <summary>
		/// Caches the prefab component per template type id, so Resources.Load runs once per id.
		/// The cached object is only ever cloned, never shown itself.
		/// </summary>
		private Dictionary<long, BaseMessageContentTemplate> templateDic = new Dictionary<long, BaseMessageContentTemplate>();
		
		/// <summary>
		/// Starts at NONE, so the first ShowMessageListByCategory call counts as a tab change and
		/// resets scroll and edit state.
		/// </summary>
		private MessageViewTab currentTab = MessageViewTab.NONE;
		public MessageViewTab CurrentTab {
				get { return currentTab; }
		}
		private List<MessageSummaryVO> messageList = new List<MessageSummaryVO>();
		/// <summary>
		/// Page number handed to the proxy, starting at 1. It is reset to 1 by ShowViewTab and
		/// raised by one for each 'more' click.
		/// </summary>
		private int currentPage = 1;
		/// <summary>
		/// Wires the list view's data callbacks to this object. It starts in list mode with the
		/// content panel, the back and new buttons, and the search and send panels hidden, and with
		/// edit mode off.
		/// </summary>
		public void Awake ()
		{
				lblNews.text = "dialogs.message.news".T();
				lblReports.text = "dialogs.message.report".T();
				lblMonster.text = "dialogs.message.monster.title".T();
				lblMail.text = "dialogs.message.mailbox".T();
				lblAll.text = "common.all".T();

				listView.itemForRowAtIndexPath = GetItem;
				listView.numOfRows = GetTotal;
				listView.heightForRowAtIndexPath = GetHeight;
				listGroup.gameObject.SetActive(true);
				content.gameObject.SetActive(false);
				btnBack.gameObject.SetActive(false);
				lblNew.text = "common.new".T();
				btnNew.gameObject.SetActive(false);
				searchPlayer.Hide();
				sendMessage.Hide();
				editMode = false;
				selectIds = new List<MessageSummaryVO>();
		}

		void Start () {

		}

		/// <summary>
		/// Updates the mail count.
		/// </summary>
		public void UpdateMailCount (int newsCount, int reportsCount, int monsterCount, int mailBoxCount)
		{
				// A badge shows only for a count above zero. Each badge background is sized to its
				// label width plus 26, so a longer number widens the badge.
				newsCountTip.gameObject.SetActive (newsCount > 0);
				reportCountTip.gameObject.SetActive (reportsCount > 0);
				monsterCountTip.gameObject.SetActive (monsterCount > 0);
				mailCountTip.gameObject.SetActive (mailBoxCount > 0);
				lblNewsCount.text = newsCount.ToString ();
				lblNewsCountBg.width = lblNewsCount.width + 26;
				lblReportCount.text = reportsCount.ToString ();
				lblReportCountBg.width = lblReportCount.width + 26;
				lblMonsterCount.text = monsterCount.ToString ();
				lblMonsterCountBg.width = lblMonsterCount.width + 26;
				lblMailCount.text = mailBoxCount.ToString ();
				lblMailCountBg.width = lblMailCount.width + 26;
		}
		/// <summary>
		/// Shows the category.
		/// </summary>
		/// <param name="tab">Tab.</param>
		public void ShowViewTab (MessageViewTab tab)
		{
				UpdateTitle (tab);
				// Restarts the tab from page one. The count is refetched and messageList emptied
				// before it is handed to the proxy, so the first page starts from an empty list.
				currentPage = 1;
				totalCount = MessageProxy.Instance.GetMessageCountByViewTab (tab);
				messageList.Clear ();
				ShowMessageListByCategory (tab, currentPage);
		}

		private void UpdateTitle (MessageViewTab tab)
		{
				switch (tab) {
				case MessageViewTab.NEWS:
						window.head.title = "dialogs.message.news".T();
						break;
				case MessageViewTab.REPORTS:
						window.head.title = "dialogs.message.report".T();
						break;
				case MessageViewTab.MONSTER_REPORT:
						window.head.title = "dialogs.message.monster.title".T();
						break;
				case MessageViewTab.MAILBOX:
						window.head.title = "dialogs.message.mailbox".T();
						break;
				}
		}
		/// <summary>
		/// Shows the message list by category.
		/// </summary>
		/// <param name="tab">Tab.</param>
		/// <param name="page">Page.</param>
		private void ShowMessageListByCategory (MessageViewTab tab, int page)
		{
				// The proxy receives the already loaded list, the total and the page number, and
				// the list it returns replaces messageList.
				messageList = MessageProxy.Instance.GetSummaryListByViewTab (tab, totalCount, page, messageList);
				if (messageList.Count == 0) {
						noMessage.gameObject.SetActive (true);
						listView.gameObject.SetActive (false);
				} else {
						noMessage.gameObject.SetActive (false);
						listView.gameObject.SetActive (true);
				}

				// Scroll position and edit selection are reset only when the tab actually changes;
				// loading a further page of the same tab keeps both.
				if (currentTab != tab) {
						currentTab = tab;
						listView.ResetPosition ();
						CloseEditMessage ();
				}

				listView.ReloadData ();
		}

		/// <summary>
		/// Gets the item.
		/// </summary>
		/// <returns>The item.</returns>
		/// <param name="listView">List view.</param>
		/// <param name="index">Index.</param>
		private IListItem GetItem (GKListView listView, int index)
		{
				// Indexes below messageList.Count are message rows; the one extra index GetTotal
				// may add is the 'more' row. Rows are reused by type name, and handlers are
				// attached only when a row is newly created, so a reused row is not subscribed
				// twice.
				if (index < messageList.Count) {
						MessageListItem cell = listView.DequeueReusableItem (MessageListItem.TypeName) as MessageListItem;
						if (cell == null) {
								cell = listView.CreateNewItem (itemTemplate) as MessageListItem;
								cell.messageList = this;
								cell.clickMessageHandler += ClickMessage;
								cell.deleteMessageHandler += DeleteMessageHandler;
								cell.selectMessageHandler += SelectMessageHandler;
								cell.deselectMessageHandler += DeSelectMessageHandler;
						}
						// Every bind passes the current edit mode and select-all state, so a
						// ReloadData after any selection change redraws all rows with it.
						cell.SetData (messageList [index], editMode, cbxEdit.value);

						return cell;
				} else {
						ListViewItemMoreLoading cell = listView.DequeueReusableItem (ListViewItemMoreLoading.TypeName) as ListViewItemMoreLoading;
						if (cell == null) {
								cell = listView.CreateNewItem (itemMoreTemplate) as ListViewItemMoreLoading;
								cell.SetLoadingPositionX (462);
								cell.panel = listView.dragPanel.panel;
								cell.clickItemHandler += OnListEndHandler;
						}
						// Reset to Normal on every bind so a reused 'more' row starts from that
						// state.
						cell.state = ListViewItemMoreLoading.State.Normal;
						return cell;
				}
		}
		/// <summary>
		/// Gets the total.
		/// </summary>
		/// <returns>The total.</returns>
		/// <param name="listView">List view.</param>
		private int GetTotal (GKListView listView)
		{
				if (messageList == null)
						return 0;
				// Adds one row for 'more' while fewer summaries are loaded than the tab holds,
				// e.g. 20 loaded of 45 gives 21 rows. An empty list never gets the extra row.
				if (messageList.Count < totalCount && messageList.Count != 0) {//分页
						return messageList.Count + 1;
				} else {
						return messageList.Count;
				}
		}

		/// <summary>
		/// 返回行高
		/// </summary>
		/// <returns>The height.</returns>
		private float GetHeight (GKListView listView, int index)
		{
				// Message rows are 142 high and the 'more' row 130; the index split matches
				// GetItem.
				if (index < messageList.Count) {
						return 142;
				} else {
						return 130;
				}
		}

		private void OnListEndHandler (object sender, ViewListItem.ItemEventArgs e)
		{
				// Loads the next page only while some messages are still unloaded, and clears the
				// select-all box after the load.
				if (messageList.Count < totalCount) {
						currentPage++;
						ShowMessageListByCategory (currentTab, currentPage);
						cbxEdit.value = false;
				}
		}

		/// <summary>
		/// Raises the click row event.
		/// To Show content.
		/// </summary>
		/// <param name="obj">Object.</param>
		private void ClickMessage (MessageSummaryVO obj)
		{
				// The panels are swapped only when a listener exists; without one the click leaves
				// the list as it is.
				if (ClickMessageHandler != null) {
						listGroup.gameObject.SetActive (false);
						content.gameObject.SetActive (true);
						ClickMessageHandler (obj);
				}
		}
		/// <summary>
		/// select the specify message
		/// </summary>
		/// <param name="vo">Message.</param>
		private void SelectMessageHandler (MessageSummaryVO vo)
		{
				// The IndexOf check keeps the same summary from being added twice, so
				// selectIds.Count stays a true count for the labels and the select-all check.
				if (selectIds.IndexOf (vo) < 0) {
						selectIds.Add (vo);
				}
				OpenEditMessage ();
		}

		private void DeSelectMessageHandler (MessageSummaryVO vo)
		{
				selectIds.Remove (vo);
				OpenEditMessage ();
		}

		private void OpenEditMessage ()
		{
				// Recomputes edit state from selectIds. Any selection slides the edit bar in,
				// writes a count such as (3) on both buttons, and ticks select-all only when every
				// loaded summary is selected. An empty selection closes edit mode instead.
				if (selectIds.Count > 0) {
						editMode = true;
						editTween.PlayForward ();
						string count = string.Format ("({0})", selectIds.Count);
						lblDelete.text = lblRead.text = count;
						cbxEdit.value = selectIds.Count == messageList.Count;
						listView.ReloadData ();
				} else {
						CloseEditMessage ();
				}
		}

		private void CloseEditMessage ()
		{
				// Clears the selection both in selectIds and in the isCheck flag of each loaded
				// summary, then slides the edit bar back and redraws the rows.
				editMode = false;
				selectIds.Clear ();
				cbxEdit.value = false;
				editTween.PlayReverse ();
				foreach (var item in messageList) {
						item.isCheck = false;
				}
				listView.ReloadData ();
		}
		/// <summary>
		/// Raises the read select event.
		/// </summary>
		public void OnReadSelect ()
		{
				// Marks every selected summary read through the proxy, then leaves edit mode,
				// which empties the selection.
				MessageProxy.Instance.ReadMessages (selectIds);
				listView.ReloadData ();
				CloseEditMessage ();
		}

		/// <summary>
		/// Deletes the message handler.
		/// </summary>
		/// <param name="obj">Message.</param>
		private void DeleteMessageHandler (MessageSummaryVO obj)
		{
				// Removes the one summary from storage through the proxy and from the loaded list,
				// then refreshes the count and empty state before redrawing.
				MessageProxy.Instance.DeleteMessages (obj);
				messageList.Remove (obj);
				UpdateMessageAfterDelete ();
				listView.ReloadData ();
		}

		/// <summary>
		/// Raises the delete select event.
		/// </summary>
		public void OnDeleteSelect ()
		{
				// Asks for confirmation first; only the confirm callback deletes, so cancelling
				// leaves selectIds and the list unchanged. After deleting it raises
				// OnDeleteMessageHandler, which the mediator uses to refresh the badges, and then
				// closes edit mode.
				GKAlert.Show ("alert.notice.message.delete".T (), "common.notice".T (), ALERT_LEVEL.NOTICE, 6, "common.confirm".T (), () => {
						MessageProxy.Instance.DeleteMessages (selectIds);
												foreach (var item in selectIds) {
														messageList.Remove (item);
												}
						UpdateMessageAfterDelete ();
						OnDeleteMessageHandler ();
						CloseEditMessage ();
				}, () => {
				}, "common.cancel".T (), NGUIText.Alignment.Center);
		}

		private void UpdateMessageAfterDelete ()
		{
				// Refetches the tab total after a delete. If the loaded list is now empty,
				// ShowViewTab reloads the tab from page one, so messages on later pages come into
				// view.
				totalCount = MessageProxy.Instance.GetMessageCountByViewTab (currentTab);
				if (messageList.Count == 0) {
						noMessage.gameObject.SetActive (true);
						listView.gameObject.SetActive (false);
						ShowViewTab (CurrentTab);
				} else {
						noMessage.gameObject.SetActive (false);
						listView.gameObject.SetActive (true);
				}
		}

		public void OnCloseEditGroup ()
		{
				CloseEditMessage ();
		}

		public void OnSelectAll ()
		{
				// When checked, every loaded summary goes through SelectMessageHandler, which
				// skips duplicates, and gets isCheck set. When unchecked, edit mode closes and all
				// selection is cleared.
				if (cbxEdit.value) {
						foreach (var item in messageList) {
								SelectMessageHandler (item);
								item.isCheck = true;
						}
						string count = string.Format ("({0})", selectIds.Count);
						lblDelete.text = lblRead.text = count;
						listView.ReloadData ();
				} else {
						CloseEditMessage ();
				}
		}

		public void OnSelectNews ()
		{
				// The list loads only while this toggle is on; the color and title calls run
				// either way.
				if (tabNews.value) {
						ShowViewTab (MessageViewTab.NEWS);
				}
				ChangeTabColor (tabNews, lblNews);
				UpdateTitle (MessageViewTab.NEWS);
		}

		public void OnSelectReports ()
		{
				if (tabReports.value) {
						ShowViewTab (MessageViewTab.REPORTS);
				}
				ChangeTabColor (tabReports, lblReports);
				// This title update waits until init has been set by OnSelectMail. OnSelectNews
				// always sets its title.
				if(init)
						UpdateTitle (MessageViewTab.REPORTS);
		}

		public void OnSelectMonsters ()
		{
				if (tabMonster.value) {
						ShowViewTab (MessageViewTab.MONSTER_REPORT);
				}
				ChangeTabColor (tabMonster, lblMonster);
				if(init)
						UpdateTitle (MessageViewTab.MONSTER_REPORT);
		}

		public void OnSelectMail ()
		{
				if (tabMail.value) {
						ShowViewTab (MessageViewTab.MAILBOX);
				}
				ChangeTabColor (tabMail, lblMail);
				if(init)
						UpdateTitle (MessageViewTab.MAILBOX);
				// Set at the end of the first OnSelectMail call; from then on every tab handler
				// updates the title.
				init = true;
		}

		private void ChangeTabColor (UIToggle tab, UILabel lblTab)
		{
		}

		private BaseMessageContentTemplate LoadTemplate (long type, string path)
		{
				// The first request for a type id loads the prefab and caches its
				// BaseMessageContentTemplate, and every request returns a fresh clone of that
				// cached component. Ids that share a path, such as REPORT_TOWER and
				// REPORT_CAP_TOWER, each load and cache it under their own id.
				if (!templateDic.ContainsKey (type)) {
						var prefab = Resources.Load<GameObject>(TEMPLATE_PATH + path);
						templateDic.Add (type, prefab.GetComponent<BaseMessageContentTemplate> ());
				}
				return MonoBehaviour.Instantiate (templateDic [type]) as BaseMessageContentTemplate;
		}

		public BaseMessageContentTemplate GetTemplate (long type)
		{
				BaseMessageContentTemplate template = null;
				// The background is turned on by default, and only the private-mail case turns it
				// off again. Ids outside 0 to 26, and ids with no case, load no template.
				bg.gameObject.SetActive (true);
				if (type >= 0 && type <= 26) {
						// Cases that share a template, such as NEWS_SYSTEM and NEWS_OPERATION,
						// fall through to the same prefab path.
						switch ((Templates)type) {
						case Templates.NEWS_SYSTEM:
						case Templates.NEWS_OPERATION:
								template = LoadTemplate (type, NEWS_PATH) as NewsTemplate;
								break;
						case Templates.NEWS_GATHERING:
								template = LoadTemplate (type, GATHERING_PATH) as GatheringTemplate;
								break;
						case Templates.REPORT_MONSTER:
								template = LoadTemplate (type, MONSTER_PATH) as MonsterTemplate;
								break;
						case Templates.REPORT_BE_SCOUT:
								template = LoadTemplate (type, BESCOUT_PATH) as BeScoutTemplate;
								break;
						case Templates.REPORT_SELF_SCOUT:
								template = LoadTemplate (type, SCOUT_PATH) as ScoutTemplate;
								break;
						case Templates.REPORT_RESIDE:
								template = LoadTemplate (type, RESIDE_PATH) as ResideTemplate;
								break;
						case Templates.MAILBOX_PRIVATE:
								bg.gameObject.SetActive (false);
								template = LoadTemplate (type, PRIVATE_PATH) as PrivateTemplate;
								break;
						case Templates.REPORT_POINT_STAR:
						case Templates.REPORT_BATTLE:
								template = LoadTemplate (type, REPORT_PATH) as ReportTemplate;
								break;
						case Templates.MAILBOX_ALLIANCE:
								template = LoadTemplate (type, ALLIANCE_PATH) as AllianceTemplate;
								break;
						case Templates.ALLIANCEMESSAGE_TOALL:
								template = LoadTemplate (type, ALLIANCEMESSAGE_TOALL_PATH) as AllianceMessageToAllTemplate;
								break;
						case Templates.REPORT_TRANSPORT:
								template = LoadTemplate (type, TRANSPORT_PATH) as TransportTemplate;
								break;
						case Templates.NEWS_MERCHANT_STATION_INCOME:
								template = LoadTemplate (type, MERCHANT_STATION_INCOME_PATH) as MerchantStationIncomeTemplate;
								break;
						case Templates.NEWS_RALLY_CANCEL:
								template = LoadTemplate (type, RALLY_CANCEL_PATH) as RallyCancelTemplate;
								break;
						case Templates.REPORT_TOWER:
						case Templates.REPORT_CAP_TOWER:
								template = LoadTemplate (type, MAP_TOWER_PATH) as MapTowerTemplate;
								break;
						case Templates.REPORT_TROOPS_CAPACITY:
								template = LoadTemplate (type, REPORT_TROOP_CAPACITY_PATH) as ReportTroopCapacityTemplate;
								break;
						case Templates.REPORT_HEALING:
								template = LoadTemplate (type, REPORT_HEALING_PATH) as ReportHealingTemplate;
								break;
						case Templates.REPORT_BUILDING_UNLOCK:
								template = LoadTemplate (type, REPORT_BUILDING_UNLOCK_PATH) as ReportBuildingUnlockTemplate;
								break;
						case Templates.REPORT_BUILDING_DESTROY:
								template = LoadTemplate (type, REPORT_BUILDING_DESTROY_PATH) as ReportBuildingDestroyTemplate;
								break;
						case Templates.REPORT_APPOINT:
								template = LoadTemplate (type, REPORT_REPORT_APPOINT_PATH) as ReportAppointTemplate;
								break;
						}
				}

				// The clone receives this content's window before it is returned.
				template.window = window;
				return template;
		}

		public void OnCreateMessage ()
		{
				// Forwarded to the mediator, which opens the send-message screen.
				if (OnCreateMessageHandler != null)
						OnCreateMessageHandler ();
		}

		public void OnBack ()
		{
				// Leaves the detail view: the background and list come back, the title is reset to
				// the current tab, the content is hidden and the list is redrawn.
				bg.gameObject.SetActive (true);
				UpdateTitle (currentTab);
				btnBack.gameObject.SetActive (false);
				listGroup.gameObject.SetActive (true);
				listView.gameObject.SetActive (true);
				content.gameObject.SetActive (false);
				listView.ReloadData ();
		}
}
