/*
 * Connects the MessageList view to MessageProxy and to framework notifications. On create it
 * subscribes to the view's events, shows an alert when the proxy reports storage full, fills the
 * unread badges and opens the news tab. Opening a message picks a content template, shows the
 * summary or the grouped summary the proxy returns, marks it read and fixes window depth. Download
 * and read notifications refresh the badges, and a download also reloads the current tab.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;

public class MessageListMediator : GKContentMediator
{
		public new const string NAME = "MessageListMediator";

		public MessageListMediator (object viewComponent) : base (NAME, viewComponent)
		{
		}

		protected override void OnCreate (object data)
		{
				InitListener ();
				CheckMessageCapacity ();
				UpdateMailCount ();
				// News is the starting tab. ShowViewTab also records it as CurrentTab, which
				// UpdateMessage reloads later.
				MessageList.ShowViewTab (MessageViewTab.NEWS);
		}

		private void InitListener ()
		{
				MessageList.ClickMessageHandler += ClickMessageHandler;
				MessageList.OnDeleteMessageHandler += OnDeleteMessageHandler;
				MessageList.OnCreateMessageHandler += OnCreateMessageHandler;
		}

		/// <summary>
		/// 信箱是否已满
		/// </summary>
		private void CheckMessageCapacity ()
		{
				if (MessageProxy.Instance.IsMessageFull ()) {
						GKAlert.Show ("The DB's out of storage,please clear", string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
				}
		}

		/// <summary>
		/// 更新邮件数量
		/// </summary>
		private void UpdateMailCount ()
		{
				int newsCount = MessageProxy.Instance.GetUnReadMessageCountByViewTab (MessageViewTab.NEWS);
				int reportsCount = MessageProxy.Instance.GetUnReadMessageCountByViewTab (MessageViewTab.REPORTS); 
				int monsterCount = MessageProxy.Instance.GetUnReadMessageCountByViewTab (MessageViewTab.MONSTER_REPORT);
				int mailBoxCount = MessageProxy.Instance.GetUnReadMessageCountByViewTab (MessageViewTab.MAILBOX);
				MessageList.UpdateMailCount (newsCount, reportsCount, monsterCount, mailBoxCount);
		}

		private void OnCreateMessageHandler ()
		{
						TopWindow.instance.Show ("sendmessage_content", null);
		}

		private void OnDeleteMessageHandler ()
		{
				UpdateMailCount ();
		}

		/// <summary>
		/// 打开消息体
		/// </summary>
		private void ClickMessageHandler (MessageSummaryVO obj)
		{
				MessageList.content.ClearContent ();
				BaseMessageContentTemplate template = null;
				// Private and alliance-to-all messages choose their template by a fixed content
				// type; all other messages use the summary's own type id.
				if (obj.category == MessageCategory.PRIVATE) {
						template = MessageList.GetTemplate (MessageContentType.PRIVATE);
				} else if (obj.category == MessageCategory.ALLIANCE_TOALL) {
						template = MessageList.GetTemplate (MessageContentType.ALLIANCE_TOALL);
				} else {
						template = MessageList.GetTemplate (obj.type);
				}

				MessageList.listView.gameObject.SetActive (false);
				MessageList.content.gameObject.SetActive (true);
				MessageList.btnBack.gameObject.SetActive (true);
				BaseMessageContentTemplate newChild = MessageList.content.Add (template);
				SetTitle (obj.summaryTitle);
				// A grouped summary is replaced by the proxy's summary for its category and type
				// before display, while the original obj is what gets marked read.
				MessageSummaryVO message = (obj.IsGrouped ()) ? MessageProxy.Instance.GetSummaryByCategoryAndType (obj.category, obj.type) : obj;
				newChild.Show (message);
				MessageProxy.Instance.ReadMessages (obj);
				GKWindow.UpdateWindowDepth (newChild.gameObject, MessageList.window);
		}

		public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
		{
				return new Dictionary<string, Action<INotification>> { 
						{"message_dowload", UpdateMessage},
						{"message_read", ReadMessage}
				};
		}

		private void ReadMessage (INotification obj)
		{
				UpdateMailCount ();
		}

		private void UpdateMessage (INotification obj)
		{
				UpdateMailCount ();
				// After a download the current tab is reloaded from page one, so new messages
				// appear.
				MessageList.ShowViewTab (MessageList.CurrentTab);
		}

		public MessageProxy MessageProxy {
				get { return MessageProxy.Instance; }
		}

		public MessageList MessageList {
				get { return ViewComponent as MessageList; }
		}
}
