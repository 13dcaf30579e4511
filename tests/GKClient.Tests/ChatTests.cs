using System.Collections.Generic;
using System.Linq;
using GKView;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The chat window opened from the chrome's chat line in the started main scene: the channels'
    /// messages, a message sent and seen in its channel, an empty one not sent, a player blocked,
    /// the unread count as the list's scroll bar stands.
    /// </summary>
    public class ChatTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public ChatTests(StartedGame game)
        {
            this.game = game;
        }

        private static List<string> Lines(ChannelChatView view)
        {
            return view.chat.listview.VisibleItems.OfType<ChatMessageListItem>().OrderBy(i => i.ItemIndex).Select(i => i.lblContent.text).ToList();
        }

        private static ChatNavigation OpenChat()
        {
            return GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.CHAT_NAVIGATION_DIALOG).content.GetComponentInChildren<ChatNavigation>();
        }

        private static void Close(ChatNavigation chat)
        {
            chat.transform.Find("close").gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
        }

        [Fact]
        public void ChannelsShowTheirMessagesASentOneShowsAndABlockedPlayersAreHidden()
        {
            game.Answer(12010, b => new ChatListVO { cross_kingdom = new List<ChatServerVO> {
                new ChatServerVO { player_id = 3, player_name = "Stranger", msg = "Hi from afar", time = Settings.ServerTime } }, cross_kingdom_max_count = 1 });
            // Another player's message to the kingdom comes in: the chrome's chat line shows it, and so
            // does the kingdom's page of the chat that it opens.
            BottomChatView chromeLine = MainGame.Instance.chrome.bottom.bottemChatView;
            game.Server.Push(12001, new ChatServerVO { player_id = 2, player_name = "Rival", msg = "Hello kingdom", time = Settings.ServerTime });
            game.Pump(() => chromeLine.lblMsg.text == "Hello kingdom");
            Assert.Equal("Rival", chromeLine.lblName.text);
            game.TapChrome(chromeLine.gameObject);
            ChatNavigation chat = OpenChat();
            ChannelChatView kingdom = chat.kingdomView;
            Assert.True(kingdom.gameObject.activeSelf);
            Assert.Equal(new[] { "Hello kingdom" }, Lines(kingdom));

            // An empty message is not sent; a message is, and shows in its channel.
            kingdom.chat.inputTxt.value = "   ";
            kingdom.chat.sendButton.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            Assert.False(game.Asked(12001));
            kingdom.chat.inputTxt.value = "Hi all";
            kingdom.chat.sendButton.gameObject.SendMessage("OnClick");
            game.Pump(() => Lines(kingdom).Count == 2);
            Assert.Equal("Hi all", Lines(kingdom)[0]);
            Assert.Equal("", kingdom.chat.inputTxt.value);

            // The cross channel shows what the server holds for it.
            chat.crossFlag.transform.parent.gameObject.SendMessage("OnClick");
            Assert.False(kingdom.gameObject.activeSelf);
            game.Pump(() => Lines(chat.crossView).Count == 1);
            Assert.Equal("Hi from afar", Lines(chat.crossView)[0]);

            // Block the player through his message's menu: his messages go.
            chat.kingdomFlag.transform.parent.gameObject.SendMessage("OnClick");
            ChatMessageListItem rival = kingdom.chat.listview.VisibleItems.OfType<ChatMessageListItem>().Single(i => i.side == 0);
            PrivateMessageTooltipMenu menu = rival.tooltipMenu;
            rival.bg.gameObject.SendMessage("OnClick");
            Assert.True(menu.gameObject.activeSelf);
            Assert.False(menu.IsSenderBlocked);
            game.Answer(13140, b => new ApiAddOrDeleteBlackResponse { blockid = 2, player_name = "Rival", channel = 1 });
            menu.BlockButton.gameObject.SendMessage("OnClick");
            game.Pump(() => BlockListProxy.Instance.IsPlayerBlocked(2));
            Assert.Equal(new[] { "Hi all" }, Lines(kingdom));
            Close(chat);

            // The settings' blocked players list him; unblocked there, his messages show again.
            game.TapChrome(MainGame.Instance.chrome.btnSettings.gameObject);
            GKWindow settings = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SETTTINGS_DIALOG);
            settings.content.GetComponentInChildren<SettingsDialog>().lblBlockUser.transform.parent.gameObject.SendMessage("OnClick");
            SettingsBlockedPlayersView blocked = settings.content.GetComponentInChildren<SettingsBlockedPlayersView>();
            SettingsBlockedPlayersViewListItem row = blocked.listView.VisibleItems.OfType<SettingsBlockedPlayersViewListItem>().Single();
            Assert.Equal("Rival", row.PlayerNameLabel.text);
            game.Answer(13142, b => new ApiAddOrDeleteBlackResponse { blockid = 2, channel = 1 });
            row.transform.Find("unblock").gameObject.SendMessage("OnClick");
            game.Pump(() => !BlockListProxy.Instance.IsPlayerBlocked(2));
            Assert.True(blocked.emptyWarning.activeSelf);
            settings.head.closeButton.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            game.TapChrome(MainGame.Instance.chrome.bottom.bottemChatView.gameObject);
            chat = OpenChat();
            Assert.Equal(new[] { "Hi all", "Hello kingdom" }, Lines(chat.kingdomView));
            Close(chat);
        }

        [Fact]
        public void AnAllianceMembersLinesShowOnTheChromeAndInTheChatAndTheOwnPushedBackDoesNotComeAgain()
        {
            // The chat left on the alliance's page: the chrome's chat line shows a member's line as it comes.
            BottomChatView chromeLine = MainGame.Instance.chrome.bottom.bottemChatView;
            game.TapChrome(chromeLine.gameObject);
            OpenChat().allianceFlag.transform.parent.gameObject.SendMessage("OnClick");
            Close(OpenChat());
            game.Server.Push(12002, new ChatServerVO { player_id = 4, player_name = "Ally", msg = "Rally at dawn", time = Settings.ServerTime });
            game.Pump(() => chromeLine.lblMsg.text == "Rally at dawn");
            Assert.Equal("Ally", chromeLine.lblName.text);

            // The chat shows it too; the player answers there.
            game.TapChrome(chromeLine.gameObject);
            ChatNavigation chat = OpenChat();
            Assert.Equal(new[] { "Rally at dawn" }, Lines(chat.allianceView));
            chat.allianceView.chat.inputTxt.value = "On my way";
            chat.allianceView.chat.sendButton.gameObject.SendMessage("OnClick");
            game.Pump(() => Lines(chat.allianceView).Count == 2);
            Close(chat);

            // The server pushes the player's line back among the member's next two: it does not come
            // again (the chat's newest two rows are the member's).
            PlayerProxy me = PlayerProxy.Instance;
            game.Server.Push(12002, new ChatServerVO { player_id = 4, player_name = "Ally", msg = "Good", time = Settings.ServerTime });
            game.Server.Push(12002, new ChatServerVO { player_id = me.playerId, player_name = me.Name, msg = "On my way", time = Settings.ServerTime });
            game.Server.Push(12002, new ChatServerVO { player_id = 4, player_name = "Ally", msg = "Bye", time = Settings.ServerTime });
            game.Pump(() => chromeLine.lblMsg.text == "Bye");
            game.TapChrome(chromeLine.gameObject);
            chat = OpenChat();
            Assert.Equal(new[] { "Bye", "Good" }, Lines(chat.allianceView).Take(2));
            chat.kingdomFlag.transform.parent.gameObject.SendMessage("OnClick");
            Close(chat);
        }

        [Fact]
        public void AtItsNewestTheChatCountsNoLineUnreadAndScrolledAwayByItsBarItCountsThePushedOnes()
        {
            game.TapChrome(MainGame.Instance.chrome.bottom.bottemChatView.gameObject);
            ChatNavigation chat = OpenChat();
            chat.allianceFlag.transform.parent.gameObject.SendMessage("OnClick");
            ChannelChatView view = chat.allianceView;
            Chat alliance = view.chat;

            // At its newest: the player's own line and a pushed one show first, neither counted unread.
            alliance.inputTxt.value = "Here I am";
            alliance.sendButton.gameObject.SendMessage("OnClick");
            game.Pump(() => Lines(view).FirstOrDefault() == "Here I am");
            foreach (string line in new[] { "Look", "One", "Two", "Three" })
            {
                game.Server.Push(12002, new ChatServerVO { player_id = 2, player_name = "Ally", msg = line, time = Settings.ServerTime });
                game.Pump(() => Lines(view).FirstOrDefault() == line);
            }
            Assert.False(alliance.lblMsgCount.gameObject.activeSelf);

            // The bar dragged to the oldest: the list goes with it; a pushed line is counted and the
            // rows shown stay.
            alliance.bar.value = 1f;
            List<string> shown = Lines(view);
            Assert.DoesNotContain("Three", shown);
            game.Server.Push(12002, new ChatServerVO { player_id = 2, player_name = "Ally", msg = "Away", time = Settings.ServerTime });
            game.Pump(() => alliance.lblMsgCount.gameObject.activeSelf);
            Assert.Equal("1", alliance.lblMsgCount.text);
            Assert.Equal(shown, Lines(view));

            // Dragged back to the newest: the count goes and the pushed line shows first.
            alliance.bar.value = 0f;
            Assert.False(alliance.lblMsgCount.gameObject.activeSelf);
            Assert.Equal("Away", Lines(view)[0]);
            chat.kingdomFlag.transform.parent.gameObject.SendMessage("OnClick");
            Close(chat);
        }
    }
}
