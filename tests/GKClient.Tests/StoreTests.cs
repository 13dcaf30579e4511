using System.Collections.Generic;
using System.Linq;
using GKServer;
using SELSAVIO.I18N;
using GKClient.Host;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// Items, the store and payment through their windows in the started main scene: the chrome's
    /// item button opens the bag and the store; the store's buy button the buy window.
    /// </summary>
    public class StoreTests : IClassFixture<StartedGame>
    {
        private const int WoodChest = 30101;
        private readonly StartedGame game;

        public StoreTests(StartedGame game)
        {
            this.game = game;
        }

        private static GKFrame Frame
        {
            get { return GKFrameManager.Instance.GKFrame; }
        }

        private int Sent(int cmd)
        {
            lock (game.Server.Received) return game.Server.Received.Count(r => r == "game:" + cmd);
        }

        /// <summary>Closes the window and runs the frames until it is gone, its mediators with it.</summary>
        private void Close(string id)
        {
            GKWindow window = Frame.getOpenWindow(id);
            GKFrameManager.Instance.Hide(id);
            game.Pump(() => window == null);
        }

        /// <summary>The chrome's item button, then the store's tab: the window and its store item.</summary>
        private GKWindow OpenStore(out StoreItem item)
        {
            MainGame.Instance.chrome.ShowStore();
            GKWindow window = Frame.getOpenWindow(WindowID.ITEM_NAVIGATION_DIALOG);
            window.content.GetComponentInChildren<ItemNavigation>().tabPage.tab.GetTabById("1").gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            item = window.content.GetComponentsInChildren<StoreItem>().Single(i => i.Id == WoodChest);
            return window;
        }

        [Fact]
        public void StoreShowsThePriceAndABuyTakesTheGoldAndPutsTheItemInTheBag()
        {
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 1000 });
            game.Answer(NetAPI.SendAPI.ITEM_BUY, body => new ReceiveBuyItemVO {
                item = new Dictionary<string, int> { { body.GetProperty("item_id").ToString(), body.GetProperty("item_count").GetInt32() } },
                player_resource = new ApiResourceVO { gold = 1000 - 100 * body.GetProperty("item_count").GetInt32() } });
            StoreItem item;
            GKWindow window = OpenStore(out item);
            Assert.Equal("100", item.transform.Find("body/SELSAVIO-ValueButton/number_label").GetComponent<UILabel>().text);

            item.transform.Find("body/SELSAVIO-ValueButton").gameObject.SendMessage("OnClick");
            BuyItemWindow buy = QuickWindow.instance.content.GetComponentInChildren<BuyItemWindow>();
            Assert.Equal("100", buy.priceText.text);
            buy.onClickAdd();
            Assert.Equal("200", buy.priceText.text);
            buy.btnBuy.gameObject.SendMessage("OnClick");
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(WoodChest) == 2);

            Assert.Equal(800, PlayerProxy.Instance.Gold);
            window.content.GetComponentInChildren<ItemNavigation>().tabPage.tab.GetTabById("0").gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            PlayerItem inBag = window.content.GetComponentsInChildren<PlayerItem>().Single(i => i.Id == WoodChest);
            Assert.Equal("2", inBag.body.transform.Find("number").GetComponent<UILabel>().text);
            Close(WindowID.ITEM_NAVIGATION_DIALOG);
        }

        [Fact]
        public void BuyWithTooLittleGoldOpensThePaymentAndSendsNothing()
        {
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 50 });
            int sent = Sent(NetAPI.SendAPI.ITEM_BUY);
            StoreItem item;
            OpenStore(out item);
            item.transform.Find("body/SELSAVIO-ValueButton").gameObject.SendMessage("OnClick");
            QuickWindow.instance.content.GetComponentInChildren<BuyItemWindow>().btnBuy.gameObject.SendMessage("OnClick");

            Assert.NotNull(Frame.getOpenWindow(WindowID.PAYMENT_DIALOG));
            Program.RunUntil(() => false, 10);
            Assert.Equal(sent, Sent(NetAPI.SendAPI.ITEM_BUY));
            Close(WindowID.PAYMENT_DIALOG);
            Close(WindowID.ITEM_NAVIGATION_DIALOG);
        }
            [Fact]
        public void UseOfAResourceChestAddsItsResourcesAndWithoutItsBuildingShowsTheCodesMessage()
        {
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int> { { WoodChest.ToString(), 3 } });
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { wood = 10 });
            game.Answer(NetAPI.SendAPI.ITEM_USE, body => new ReceiveUseItemVO {
                item = new Dictionary<string, int> { { WoodChest.ToString(), 3 - body.GetProperty("item_count").GetInt32() } },
                player_resource = new ApiResourceVO { wood = 10 + 1000 * body.GetProperty("item_count").GetInt32() } });
            int sent = Sent(NetAPI.SendAPI.ITEM_USE);
            MainGame.Instance.chrome.ShowStore();
            GKWindow window = Frame.getOpenWindow(WindowID.ITEM_NAVIGATION_DIALOG);
            PlayerItemListView bag = window.content.GetComponentInChildren<PlayerItemListView>();
            Assert.Equal(I18n.T("item.wood_1k"), bag.label_name.text);

            // No logging camp in the city: the code's alert, nothing sent.
            bag.btn_use.gameObject.SendMessage("OnClick");
            GKWindow alert = Frame.getOpenWindow(WindowID.ALERT);
            Assert.Equal(I18n.T("alert.notice.up.wood.no.building"), alert.content.GetComponentInChildren<GKAlert>().lblContent.text);
            Program.RunUntil(() => false, 10);
            Assert.Equal(sent, Sent(NetAPI.SendAPI.ITEM_USE));
            Close(WindowID.ALERT);

            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 17, type_id = (int)BuildingConstants.LOGGINGCAMP, level = 1, slot = 100 });
            bag.onClickAddCount();
            bag.btn_use.gameObject.SendMessage("OnClick");
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(WoodChest) == 1);
            Assert.Equal(2010, PlayerProxy.Instance.Wood);
            EngineLoop.RunFrame();
            PlayerItem inBag = window.content.GetComponentsInChildren<PlayerItem>().Single(i => i.Id == WoodChest);
            Assert.Equal("1", inBag.body.transform.Find("number").GetComponent<UILabel>().text);
            Close(WindowID.ITEM_NAVIGATION_DIALOG);
        }
            [Fact]
        public void VipShowsTheLevelThePointsAndTheLevelsPrivileges()
        {
            PlayerProxy.Instance.playerVO.vip_exp = 40;
            // As the VIP tip's button opens it.
            GKFrameManager.Instance.Show("vipview_dialog", "vipview_content", null, "popbigwindow");
            GKWindow window = Frame.getOpenWindow(WindowID.VIPVIEW_DIALOG);
            VIPView vip = window.content.GetComponentInChildren<VIPView>();

            Assert.Equal("1\nVIP", vip.vipLevel.text);
            Assert.Equal("40/100", vip.percentText.text);
            Assert.Equal("2", vip.nextLevelText.text);
            VIPItem page = vip.listView.VisibleItems.Cast<VIPItem>().First();
            Assert.Equal(I18n.T("common.vip") + " 2", page.nextLevel.text);
            Close(WindowID.VIPVIEW_DIALOG);
        }
    }
}
