/*
 * Mediator for a PrivateTemplate view. While registered it handles the view's tooltip, block and
 * translation events, and it reacts to download, cancel-send and translation notifications.
 * Blocking toggles through the BlockList proxy. A download re-reads the summary for the view's
 * message type, marks it read and redisplays it. Translation requests go out through NetProxy, and
 * their results are written back by message id.
 */
using System;
using UnityEngine;
using SELSAVIO.MVC;
using System.Collections.Generic;
using SELSAVIO;
using GKClient;

public class PrivateTemplateMediator : SELSAVIO.MVC.Mediator
{
		public new const string NAME = "PrivateTemplateMediator";

		public PrivateTemplateMediator (object viewComponent) : base (NAME, viewComponent)
		{

		}

		public override void OnRegister ()
		{
				// Subscriptions are added on register and removed on remove, so the handlers are
				// attached only while the mediator is registered.
				PrivateTempate.OnShowTooltipMenu += HandleOnShowTooltipMenu;
				PrivateTempate.OnBlockPlayer += OnBlockPlayer;
				PrivateTempate.OnTranslationMsgHandler += TranslationMsg;
		}

		public override void OnRemove ()
		{
				PrivateTempate.OnShowTooltipMenu -= HandleOnShowTooltipMenu;
				PrivateTempate.OnBlockPlayer -= OnBlockPlayer;
				PrivateTempate.OnTranslationMsgHandler -= TranslationMsg;
		}
		public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
		{
				return new Dictionary<string, Action<INotification>> {
						{"message_dowload",UpdateMessage},
						{"CANCEL_SEND_MESSAGE",CancelSend},
						{"UPDATE_TRANSLATION_MSG", UpdateTranslation}
				};
		}

		private void CancelSend (INotification obj)
		{
				PrivateTempate.UpdateSend (false);
		}

		private void UpdateMessage (INotification obj)
		{
				// Sending state is reset first; the refreshed summary is then marked read before
				// it is shown.
				PrivateTempate.UpdateSend (false);
				var messageType = PrivateTempate.GetMessageType;
				var message = MessageProxy.Instance.GetSummaryByCategoryAndType (2, messageType);
				MessageProxy.Instance.ReadMessages (message);
				PrivateTempate.Show (message);
		}

		private void HandleOnShowTooltipMenu (PrivateMessageTooltipMenu menu)
		{
				// Sets the menu's block flag as it opens, so its button reads block or unblock for
				// this sender.
				menu.IsSenderBlocked = IsPlayerBlocked (menu.Message.playerid);
		}

		private bool IsPlayerBlocked (int playerID)
		{
				var proxy = Facade.RetrieveProxy ("BlockList") as BlockListProxy;
				return proxy.IsPlayerBlocked (playerID);
		}

		private void OnBlockPlayer (PrivateContent message)
		{
				var proxy = Facade.RetrieveProxy ("BlockList") as BlockListProxy;
				// Toggles: a blocked sender is unblocked, and any other sender is blocked.
				if (!IsPlayerBlocked (message.playerid)) {
						proxy.BlockPlayer (message.playerid, message.playerName);
				} else {
						proxy.UnBlockPlayer (message.playerid, message.playerName);
				}
		}

		private void TranslationMsg (string[] data)
		{
				// data holds the id at 0, the message type at 1 and the source text at 2. The
				// target language is always the current UI language.
				string charID = data [0];
				string targetLan = LanguageManager.currentLanguage.ToString ();
				string sourceMsg = data [2];
				string messageType = data [1];
				NetProxy.Instance.OnTranslation (charID, targetLan, sourceMsg, messageType, 1, null, null);
		}

		private void UpdateTranslation (INotification noti)
		{
				ChatNotification e = noti as ChatNotification;
				// The notification tag is parsed as the 64-bit id of the message that receives the
				// translated text.
				PrivateTempate.UpdateTranslation (Convert.ToInt64 (e.tag), e.msg);
		}

		public PrivateTemplate PrivateTempate { get { return this.ViewComponent as PrivateTemplate;} }
}
