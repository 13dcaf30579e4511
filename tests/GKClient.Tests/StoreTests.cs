/*
 * Plays the bag, store, payment, VIP, buff, task, card, gift and chest windows of the started main
 * scene as a player would, by sending OnClick to their buttons, then checks their labels, the
 * proxies' counts and the commands the server received. All tests share one StartedGame through
 * the class fixture, so gold, items, buildings, installed replies and open windows carry over
 * between them. Each test therefore seeds what it reads, installs its replies with Answer (a later
 * Answer for a command replaces the earlier one) and closes the windows it opened. Sent-command
 * counts are taken before an action and compared after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GKServer;
using SELSAVIO.I18N;
using GKClient.Host;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// Items, the store and payment through their windows in the started main scene: the chrome's
    /// item button opens the bag and the store; the store's buy button the buy window.
    /// </summary>
    public class StoreTests : IClassFixture<StartedGame>
    {
        /// <summary>
        /// The wood chest's item id: the store's entry, the bag's row and the key in the replies'
        /// item maps all use it. The first test reads its store price as 100 gold.
        /// </summary>
        private const int WoodChest = 30101;
        /// <summary>
        /// xUnit creates this once for the class. It doesn't promise an order for the class's
        /// tests, so no test may count on what an earlier one left behind; each one seeds its own
        /// gold and items before reading them.
        /// </summary>
        private readonly StartedGame game;

        /// <summary>
        /// xUnit passes in the fixture it created for the class; the constructor only keeps it.
        /// </summary>
        public StoreTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// The frame the windows open in. getOpenWindow gives null for a window that isn't open,
        /// and the asserts on closed windows rely on that.
        /// </summary>
        private static GKFrame Frame
        {
            get { return GKFrameManager.Instance.GKFrame; }
        }

        /// <summary>
        /// Counts how often command cmd reached the game server: the server records each one as
        /// "game:" plus the number, and that list grows over the whole class. It takes the same
        /// lock as StartedGame.Asked. A test reads the count before an action and again after it,
        /// so equal counts mean nothing was sent in between.
        /// </summary>
        private int Sent(int cmd)
        {
            lock (game.Server.Received) return game.Server.Received.Count(r => r == "game:" + cmd);
        }

        /// <summary>Closes the window and runs the frames until it is gone, its mediators with it.</summary>
        private void Close(string id)
        {
            // The window is fetched before Hide so that the pump below watches this same object.
            GKWindow window = Frame.getOpenWindow(id);
            GKFrameManager.Instance.Hide(id);
            // A destroyed UnityEngine object compares equal to null, so this ends once the frames
            // have destroyed the window. Pump fails the test if that takes more than 2000 frames.
            game.Pump(() => window == null);
        }

        /// <summary>The chrome's item button, then the store's tab: the window and its store item.</summary>
        private GKWindow OpenStore(out StoreItem item)
        {
            // The item button is on the map's chrome, so TapChrome goes to the map through the
            // scene switch first and waits until the button is active.
            game.TapChrome(MainGame.Instance.chrome.left.store, SceneState.MAP);
            GKWindow window = Frame.getOpenWindow(WindowID.ITEM_NAVIGATION_DIALOG);
            // Tab "1" is the store. Tab "0" is the bag, which the window opens on and which the
            // bag tests read straight away.
            window.content.GetComponentInChildren<ItemNavigation>().tabPage.tab.GetTabById("1").gameObject.SendMessage("OnClick");
            // One frame for the store's page to fill with its rows before they are searched.
            EngineLoop.RunFrame();
            // Single fails if the store lists the wood chest twice or not at all.
            item = window.content.GetComponentsInChildren<StoreItem>().Single(i => i.Id == WoodChest);
            return window;
        }

        [Fact]
        public void StoreShowsThePriceAndABuyTakesTheGoldAndPutsTheItemInTheBag()
        {
            // 1000 gold buys ten chests at 100 each, which is the cap the typed "1,000" is cut to
            // below.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 1000 });
            // The reply credits the count asked for and takes 100 gold for each from 1000. For a
            // count of 3 the bag gets 3 chests and the gold becomes 1000 - 300 = 700, the numbers
            // checked after the pump.
            game.Answer(NetAPI.SendAPI.ITEM_BUY, body => new ReceiveBuyItemVO {
                item = new Dictionary<string, int> { { body.GetProperty("item_id").ToString(), body.GetProperty("item_count").GetInt32() } },
                player_resource = new ApiResourceVO { gold = 1000 - 100 * body.GetProperty("item_count").GetInt32() } });
            StoreItem item;
            GKWindow window = OpenStore(out item);
            // The row's price button shows the price of one chest.
            Assert.Equal("100", item.transform.Find("body/SELSAVIO-ValueButton/number_label").GetComponent<UILabel>().text);

            item.transform.Find("body/SELSAVIO-ValueButton").gameObject.SendMessage("OnClick");
            // The buy window opens in the QuickWindow, not among the frame's windows.
            BuyItemWindow buy = QuickWindow.instance.content.GetComponentInChildren<BuyItemWindow>();
            Assert.Equal("100", buy.priceText.text);
            // Add raises the count from 1 to 2, and the price follows: 2 × 100 = 200.
            buy.transform.Find("Add").gameObject.SendMessage("OnClick");
            Assert.Equal("200", buy.priceText.text);
            // A count with the thousands' comma that the window writes: read as 1000, cut to the 10 the gold buys.
            buy.countInput.value = "1,000";
            buy.countInput.Submit();
            // Ten chests at 100 each: the price is written with the thousands' comma.
            Assert.Equal("1,000", buy.priceText.text);
            // 3 typed: the price and the count sent follow.
            buy.countInput.value = "3";
            buy.countInput.Submit();
            // 3 × 100 = 300; the same count goes out in the buy request.
            Assert.Equal("300", buy.priceText.text);
            buy.btnBuy.gameObject.SendMessage("OnClick");
            // The frames run until the reply's count of 3 reaches the item proxy.
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(WoodChest) == 3);

            // 700 is the reply's player_resource taken over as it is: 1000 - 100 × 3.
            Assert.Equal(700, PlayerProxy.Instance.Gold);
            // Back on the bag's tab, one frame lets its rows fill with the bought chests.
            window.content.GetComponentInChildren<ItemNavigation>().tabPage.tab.GetTabById("0").gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            PlayerItem inBag = window.content.GetComponentsInChildren<PlayerItem>().Single(i => i.Id == WoodChest);
            // The bag row's number label shows the three chests bought.
            Assert.Equal("3", inBag.body.transform.Find("number").GetComponent<UILabel>().text);
            // Closed, so the next test starts with the frame empty.
            Close(WindowID.ITEM_NAVIGATION_DIALOG);
        }

        [Fact]
        public void BuyWithTooLittleGoldOpensThePaymentAndSendsNothing()
        {
            // 50 gold is below the chest's price of 100.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 50 });
            // The buy requests so far in the class, for the comparison at the end.
            int sent = Sent(NetAPI.SendAPI.ITEM_BUY);
            StoreItem item;
            OpenStore(out item);
            item.transform.Find("body/SELSAVIO-ValueButton").gameObject.SendMessage("OnClick");
            // The buy window opens on a count of one. That costs 100 gold, which the 50 seeded
            // can't pay.
            QuickWindow.instance.content.GetComponentInChildren<BuyItemWindow>().btnBuy.gameObject.SendMessage("OnClick");

            // With too little gold, the buy opens the payment window instead of sending.
            Assert.NotNull(Frame.getOpenWindow(WindowID.PAYMENT_DIALOG));
            // Ten frames, so that a request sent late would still reach the server before the
            // count is compared.
            Program.RunUntil(() => false, 10);
            Assert.Equal(sent, Sent(NetAPI.SendAPI.ITEM_BUY));
            // Both windows opened by this test are closed.
            Close(WindowID.PAYMENT_DIALOG);
            Close(WindowID.ITEM_NAVIGATION_DIALOG);
        }
        [Fact]
        public void UseOfAResourceChestAddsItsResourcesAndWithoutItsBuildingShowsTheCodesMessage()
        {
            // Three chests in the bag and 10 wood, the starting numbers of the reply's sums.
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int> { { WoodChest.ToString(), 3 } });
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { wood = 10 });
            // Each chest used gives 1000 wood. For a count of 2, the reply leaves 3 - 2 = 1 chest
            // and 10 + 2000 = 2010 wood, the numbers checked after the pump.
            game.Answer(NetAPI.SendAPI.ITEM_USE, body => new ReceiveUseItemVO {
                item = new Dictionary<string, int> { { WoodChest.ToString(), 3 - body.GetProperty("item_count").GetInt32() } },
                player_resource = new ApiResourceVO { wood = 10 + 1000 * body.GetProperty("item_count").GetInt32() } });
            int sent = Sent(NetAPI.SendAPI.ITEM_USE);
            // The bag opens on its own tab; its name label shows the wood chest as the selected
            // item.
            game.TapChrome(MainGame.Instance.chrome.left.store, SceneState.MAP);
            GKWindow window = Frame.getOpenWindow(WindowID.ITEM_NAVIGATION_DIALOG);
            PlayerItemListView bag = window.content.GetComponentInChildren<PlayerItemListView>();
            Assert.Equal(I18n.T("item.wood_1k"), bag.label_name.text);

            // No logging camp in the city: the code's alert, nothing sent.
            bag.btn_use.gameObject.SendMessage("OnClick");
            // The alert that the use opened, read through its GKAlert content.
            GKWindow alert = Frame.getOpenWindow(WindowID.ALERT);
            Assert.Equal(I18n.T("alert.notice.up.wood.no.building"), alert.content.GetComponentInChildren<GKAlert>().lblContent.text);
            Program.RunUntil(() => false, 10);
            // The count is unchanged: the use stopped in the client before any request.
            Assert.Equal(sent, Sent(NetAPI.SendAPI.ITEM_USE));
            Close(WindowID.ALERT);

            // A level-1 logging camp in the city proxy is what the second use needs.
            // MissingWoodListsItsItemsToBuyAndUse seeds the same building.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 17, type_id = (int)BuildingConstants.LOGGINGCAMP, level = 1, slot = 14 });
            // Add raises the use count from 1 to 2, which the input shows next.
            bag.transform.Find("Desc/Add").gameObject.SendMessage("OnClick");
            Assert.Equal("2", bag.countInput.value);
            bag.btn_use.gameObject.SendMessage("OnClick");
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(WoodChest) == 1);
            // 2010 is the reply's wood: the 10 seeded plus 1000 for each of the two chests.
            Assert.Equal(2010, PlayerProxy.Instance.Wood);
            // One frame for the bag's row to take the new count.
            EngineLoop.RunFrame();
            PlayerItem inBag = window.content.GetComponentsInChildren<PlayerItem>().Single(i => i.Id == WoodChest);
            Assert.Equal("1", inBag.body.transform.Find("number").GetComponent<UILabel>().text);
            // The second use opened no alert.
            Assert.Null(Frame.getOpenWindow(WindowID.ALERT));
            Close(WindowID.ITEM_NAVIGATION_DIALOG);
        }
        /// <summary>The server's offers: a special pack (a page of its own) and an advance pack (two a page).</summary>
        private void AnswerOffers()
        {
            // Two offers. Pack 2001 is of type 2 and can be bought once (iap_limit 1). Pack 2002
            // is of type 3 and can be bought up to five times. Their iap_name values are the I18n
            // keys the cards show.
            var packs = new List<IapGDS> {
                new IapGDS { iap_id = 2001, iap_name = "iap.pack.1", iap_type = 2, iap_demand = "com.elvaza.rok.4.99", iap_gold = 500, iap_limit = 1, iap_reward = "[[1,30101,2]]", alliance_gift = "[]", iap_value = 150 },
                new IapGDS { iap_id = 2002, iap_name = "iap.pack.2", iap_type = 3, iap_demand = "com.elvaza.rok.9.99", iap_gold = 1200, iap_limit = 5, iap_reward = "[]", alliance_gift = "[]", iap_value = 200 } };
            // The list names both ids, neither bought yet and with no extra gold.
            game.Answer(NetAPI.SendAPI.IAP_LIST, body => new AcceptIAPList { product_ids = new List<int> { 2001, 2002 }, iap_cfg = packs,
                bought_count = new List<int> { 0, 0 }, extra_gold = new List<int> { 0, 0 } });
            // A receipt's reply credits 100 gold (the seed of the test that uses it) plus the
            // bought pack's iap_gold: for 2001, 100 + 500 = 600. Its iap_cfg holds only the pack
            // bought.
            game.Answer(NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT, body => new ReceivePaymentVO {
                player_resource = new ApiResourceVO { gold = 100 + packs.Single(p => p.iap_id == body.GetProperty("iap_id").GetInt32()).iap_gold },
                iap_cfg = packs.Where(p => p.iap_id == body.GetProperty("iap_id").GetInt32()).ToList() });
        }

        [Fact]
        public void PaymentListsTheOffersAndOnlyAnApprovedPurchaseIsCredited()
        {
            // Both replies are installed before any window asks for them.
            AnswerOffers();
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 100 });
            // The chrome's gold opens the offers, which the server's list fills.
            MainGame.Instance.chrome.gold.gameObject.SendMessage("OnClick");
            GKWindow window = Frame.getOpenWindow(WindowID.PAYMENT_DIALOG);
            // The cards appear only once the list's reply has come, some frames after the click.
            game.Pump(() => window.content.GetComponentsInChildren<IAPSpecialItem>().Any());
            // The first card is the special pack 2001.
            IAPSpecialItem pack = window.content.GetComponentInChildren<IAPSpecialItem>();
            Assert.Equal(I18n.T("iap.pack.1"), pack.titleLabel.text);
            Assert.Equal("500", pack.goldLabel.text);
            // With iap_limit 1, the card says the pack can be bought only once.
            Assert.Equal(I18n.T("common.onlyonce"), pack.onlyone.text);
            // Of the card's reward slots, the first shows and the second is hidden.
            Assert.True(pack.rewards[0].gameObject.activeSelf);
            Assert.False(pack.rewards[1].gameObject.activeSelf);
            // The advance pack's page by its point, and back.
            IAPView offers = window.content.GetComponentInChildren<IAPView>();
            offers.pagePointsParent.Find("1").gameObject.SendMessage("OnClick");
            // Page 1 is focused and its point's "off" child is hidden, which is how a lit point
            // looks.
            game.Pump(() => offers.listView.FocusedItemIndex == 1 && !offers.pagePointsParent.Find("1/off").gameObject.activeSelf);
            offers.pagePointsParent.Find("0").gameObject.SendMessage("OnClick");
            game.Pump(() => offers.listView.FocusedItemIndex == 0 && !offers.pagePointsParent.Find("0/off").gameObject.activeSelf);

            // The store answers unpaid: the purchase fails, nothing is sent or credited.
            int receipts = Sent(NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT);
            // Without approval the store's purchase fails before any receipt is sent.
            pack.transform.Find("Buy").gameObject.SendMessage("OnClick");
            Program.RunUntil(() => false, 10);
            // No receipt reached the server, and the gold is still the 100 seeded.
            Assert.Equal(receipts, Sent(NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT));
            Assert.Equal(100, PlayerProxy.Instance.Gold);
            // The failed purchase opened no alert either.
            Assert.Null(Frame.getOpenWindow(WindowID.ALERT));

            // The pack's details: its rewards and its own buy button.
            pack.transform.Find("More").gameObject.SendMessage("OnClick");
            // More opens the details window of pack 2001, with the same title and gold.
            IAPRewardView details = Frame.getOpenWindow(WindowID.IAPREWARDVIEW_DIALOG).content.GetComponentInChildren<IAPRewardView>();
            Assert.Equal(I18n.T("iap.pack.1"), details.titleLabel.text);
            Assert.Equal("500", details.goldLabel.text);
            // One reward row; its count is read as the row writes it.
            Assert.Equal("[242217]2", details.listView.VisibleItems.Cast<IAPRewardItem>().Single().count.text);

            // Approved by this test (the failed one is no longer pending): the receipt goes to the
            // server, whose gold is credited; the pack shows as received and the offers reload.
            int asked = Sent(NetAPI.SendAPI.IAP_LIST);
            // Approval holds only for this click. The finally turns it off even if the click
            // throws, so no other purchase in the class goes through by accident.
            UnityPurchasing.testPurchasesApproved = true;
            try
            {
                details.transform.Find("Buy").gameObject.SendMessage("OnClick");
            }
            finally
            {
                UnityPurchasing.testPurchasesApproved = false;
            }
            // 600 is 100 plus the pack's 500. The details window stays open and now shows the pack
            // as received.
            game.Pump(() => PlayerProxy.Instance.Gold == 600 && Frame.getOpenWindow(WindowID.IAPREWARDVIEW_DIALOG) != null);
            // The chrome's gold label follows the proxy's gold.
            Assert.Equal("600", MainGame.Instance.chrome.gold.lblGold.text);
            // The open window is fetched again and read through it.
            details = Frame.getOpenWindow(WindowID.IAPREWARDVIEW_DIALOG).content.GetComponentInChildren<IAPRewardView>();
            Assert.Equal(I18n.T("common.congratulation"), details.titleLabel.text);
            Assert.True(details.receivedGroup.activeSelf);
            // The purchase leads to a new list request.
            game.Pump(() => Sent(NetAPI.SendAPI.IAP_LIST) > asked);
            // Confirm on the received group closes the details window at once; the next line
            // checks it with no frame in between.
            details.transform.Find("Received/Confirm").gameObject.SendMessage("OnClick");
            // Gone without a frame run, so the close happens inside the click.
            Assert.Null(Frame.getOpenWindow(WindowID.IAPREWARDVIEW_DIALOG));
            // The payment window is still open under it and is closed here.
            Close(WindowID.PAYMENT_DIALOG);
        }

        [Fact]
        public void ASpecialPacksOptionShowsTheNextPackOfItsGroup()
        {
            // Two special packs (type 2) in group 7, each bought at most once. The card shows one
            // of them, with an option button to turn to the other.
            var packs = new List<IapGDS> {
                new IapGDS { iap_id = 2005, iap_name = "iap.pack.1", iap_type = 2, iap_demand = "com.elvaza.rok.4.99", iap_gold = 500, iap_limit = 1, iap_reward = "[[1,30101,2]]", alliance_gift = "[]", iap_value = 150, group_id = 7 },
                new IapGDS { iap_id = 2006, iap_name = "iap.pack.2", iap_type = 2, iap_demand = "com.elvaza.rok.9.99", iap_gold = 1200, iap_limit = 1, iap_reward = "[[1,30101,5]]", alliance_gift = "[]", iap_value = 150, group_id = 7 } };
            // The list names both packs, neither bought.
            game.Answer(NetAPI.SendAPI.IAP_LIST, body => new AcceptIAPList { product_ids = new List<int> { 2005, 2006 }, iap_cfg = packs,
                bought_count = new List<int> { 0, 0 }, extra_gold = new List<int> { 0, 0 } });
            // The chrome's gold opens the payment window, as in the test above.
            MainGame.Instance.chrome.gold.gameObject.SendMessage("OnClick");
            GKWindow window = Frame.getOpenWindow(WindowID.PAYMENT_DIALOG);
            game.Pump(() => window.content.GetComponentsInChildren<IAPSpecialItem>().Any());
            IAPSpecialItem pack = window.content.GetComponentInChildren<IAPSpecialItem>();
            // The option label counts the group's packs; the first of the two shows.
            Assert.Equal(I18n.T("iap.optional.pack") + " 1/2", pack.optionLabel.text);
            // The pack's option button: the card shows the group's second pack.
            pack.transform.Find("Option").gameObject.SendMessage("OnClick");
            // After the option, the card shows the group's second pack, with no frame run in
            // between.
            Assert.Equal(I18n.T("iap.optional.pack") + " 2/2", pack.optionLabel.text);
            Close(WindowID.PAYMENT_DIALOG);
        }

        [Fact]
        public void VipShowsTheLevelAndPointsAndIsActivatedWithAnItemAndPointsAreBoughtAndUsedInOneStep()
        {
            // The VIP activation item and the VIP points item.
            const int VipActive = 50201, VipPoints = 50101;
            // One activation item owned, which the use window lists below.
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int> { { VipActive.ToString(), 1 } });
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 1000 });
            // 40 VIP points, read below as 40 of the 100 needed.
            PlayerProxy.Instance.playerVO.vip_exp = 40;
            // The start reply leaves 0 of the item used and adds a VIP job lasting a day (86400 s)
            // from the server's time, which is what makes VIP active.
            game.Answer(NetAPI.SendAPI.VIP_START, body => new ReceiveVIPStartVO {
                item = new Dictionary<string, int> { { body.GetProperty("item_id").ToString(), 0 } },
                job = new ApiJobVO { id = 900, type = (int)WorkerType.VIP, status = 1, start_time = Settings.ServerTime, end_time = Settings.ServerTime + 86400 } });
            // The points reply takes the gold sent from 1000 and gives VIP exp of 40 plus 100 for
            // each points item: one item gives 140, the number read after the pump.
            game.Answer(NetAPI.SendAPI.VIP_POINT_BUY, body => new ReceiveVIPPointVO {
                player_resource = new ApiResourceVO { gold = 1000 - body.GetProperty("gold").GetInt32() },
                player_config = new ApiPlayerConfig { fte_step = PlayerProxy.Instance.playerVO.fte_step, id = PlayerProxy.Instance.playerId, name = PlayerProxy.Instance.Name, level = PlayerProxy.Instance.Level,
                    vip_level = 1, vip_exp = 40 + 100 * body.GetProperty("item_count").GetInt32() } });
            // The chrome's adviser tip on VIP (VIP off, no window open), shown once its interval (120 s) has passed, tapped.
            HelperTip tip = MainGame.Instance.chrome.helperTip;
            // At most thirty frames of ten seconds each, 300 s, which is more than the 120 s the
            // tip waits. The loop stops at the first frame in which the tip shows.
            for (int i = 0; i < 30 && !tip.tipObj.activeInHierarchy; i++) EngineLoop.RunFrame(10f);
            // TapChrome goes to the city if need be, waits for the tip to be active, then taps it;
            // the tip opens the VIP window.
            game.TapChrome(tip.tipObj);
            VIPView vip = Frame.getOpenWindow(WindowID.VIPVIEW_DIALOG).content.GetComponentInChildren<VIPView>();
            // VIP level 1 with 40 of 100 points, and 2 as the next level.
            Assert.Equal("1\nVIP", vip.vipLevel.text);
            Assert.Equal("40/100", vip.percentText.text);
            Assert.Equal("2", vip.nextLevelText.text);
            // The level list's first row names level 2.
            Assert.Equal(I18n.T("common.vip") + " 2", vip.listView.VisibleItems.Cast<VIPItem>().First().nextLevel.text);
            // The activation animation shows while VIP is off; it is checked to be gone once VIP
            // runs.
            Assert.True(vip.activeAnimation.activeSelf);

            // Activate VIP: the owned item is used.
            vip.activeVIPBtn.gameObject.SendMessage("OnClick");
            // Activation opens the use window in the QuickWindow.
            GetAndUseItemWindow use = QuickWindow.instance.content.GetComponentInChildren<GetAndUseItemWindow>();
            // The activation item's row shows the one item owned.
            Assert.Equal("1", use.listView.VisibleItems.Cast<GetAndUseItem>().Single(i => i.ID == VipActive).transform.Find("number").GetComponent<UILabel>().text);
            // Owned, so Use shows and the buy-and-use button is hidden.
            Assert.True(use.use.gameObject.activeSelf);
            Assert.False(use.getUse.gameObject.activeSelf);
            use.use.gameObject.SendMessage("OnClick");
            // isVipActive holds once the reply's job is in place.
            game.Pump(() => VIPProxy.Instance.isVipActive());
            Assert.False(vip.activeAnimation.activeSelf);
            // The remaining time shows in the animation's place.
            Assert.True(vip.remainTime.transform.parent.gameObject.activeSelf);
            // The reply's item count of 0 reaches the item proxy.
            Assert.Equal(0, ItemProxy.Instance.getPlayerItemCount(VipActive));

            // Points, not owned: bought and used in one step at the store's price.
            vip.transform.Find("Add").gameObject.SendMessage("OnClick");
            // None of the points item is owned, so the window offers buy-and-use.
            use = QuickWindow.instance.content.GetComponentInChildren<GetAndUseItemWindow>();
            Assert.True(use.getUse.gameObject.activeSelf);
            // One points item costs 200 gold.
            Assert.Equal("200", use.goldNumber.text);
            use.getUse.gameObject.SendMessage("OnClick");
            // The reply's gold: 1000 - 200 = 800.
            game.Pump(() => PlayerProxy.Instance.Gold == 800);
            // Only the 140 points are checked; the denominator is whatever the view shows for the
            // next level.
            Assert.Equal("140/" + vip.percentText.text.Split('/')[1], vip.percentText.text);

            // Too little gold: the payment opens, nothing is sent.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 50 });
            // The point buys so far, for the comparison below.
            int sent = Sent(NetAPI.SendAPI.VIP_POINT_BUY);
            vip.transform.Find("Add").gameObject.SendMessage("OnClick");
            // 50 gold is less than the 200 a points item costs.
            QuickWindow.instance.content.GetComponentInChildren<GetAndUseItemWindow>().getUse.gameObject.SendMessage("OnClick");
            Assert.NotNull(Frame.getOpenWindow(WindowID.PAYMENT_DIALOG));
            Program.RunUntil(() => false, 10);
            // No point buy was sent.
            Assert.Equal(sent, Sent(NetAPI.SendAPI.VIP_POINT_BUY));
            Close(WindowID.PAYMENT_DIALOG);
            // The VIP window is closed too, after the payment window.
            Close(WindowID.VIPVIEW_DIALOG);
        }
        [Fact]
        public void MissingWoodListsItsItemsToBuyAndUse()
        {
            // No wood chests owned, so the quick-get row can only buy and use one.
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int> { { WoodChest.ToString(), 0 } });
            // The logging camp that a wood item's use needs.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 17, type_id = (int)BuildingConstants.LOGGINGCAMP, level = 1, slot = 14 });
            // 50 gold, less than the chest's price of 100, and 300 wood, which the list shows as
            // owned.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 50, wood = 300 });
            // A fixed reply for the second try below, made with 1000 gold: 900 gold (1000 - 100)
            // and 1300 wood (300 + 1000).
            game.Answer(NetAPI.SendAPI.ITEM_BUY_AND_USE, body => new ReceiveUseItemVO { player_resource = new ApiResourceVO { gold = 900, wood = 1300 } });
            // The chrome's wood opens its quick-get list of wood items.
            game.TapChrome(MainGame.Instance.chrome.resource.toggleWood.gameObject);
            // The quick-get list is in the chrome's floating layer, not among the frame's windows.
            ResQuickGetListView get = MainGame.Instance.chrome.floating.resQuickGet;
            Assert.True(get.gameObject.activeSelf);
            // The wood chest is the only wood item listed.
            Assert.Equal(WoodChest, get.listView.VisibleItems.Cast<ResQuickGetItem>().Single().Id);
            Assert.EndsWith("300", get.you_own.text);
            Assert.Equal("100", get.price.text);
            // With none owned, the plain use button is hidden.
            Assert.False(get.useButton.activeSelf);

            // Too little gold: the payment opens, nothing is sent.
            get.getuseButton.SendMessage("OnClick");
            // Too little gold opens the payment window.
            Assert.NotNull(Frame.getOpenWindow(WindowID.PAYMENT_DIALOG));
            Program.RunUntil(() => false, 10);
            // Asked looks at everything the server has received in the class, so this holds only
            // while no other test sends this command.
            Assert.False(game.Asked(NetAPI.SendAPI.ITEM_BUY_AND_USE));
            Close(WindowID.PAYMENT_DIALOG);

            // Now there is enough gold for the chest's 100.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 1000, wood = 300 });
            // The wood toggle is tapped again to show the list before the buy.
            game.TapChrome(MainGame.Instance.chrome.resource.toggleWood.gameObject);
            get.getuseButton.SendMessage("OnClick");
            // The reply's 1300 wood.
            game.Pump(() => PlayerProxy.Instance.Wood == 1300);
            // And the reply's 900 gold.
            Assert.Equal(900, PlayerProxy.Instance.Gold);
            // The owned label writes 1300 with the thousands' comma.
            Assert.EndsWith("1,300", get.you_own.text);
            // Closed through its own button, since the frame doesn't hold it.
            get.transform.Find("btnClose").gameObject.SendMessage("OnClick");

        }
        [Fact]
        public void ABuffTasksGotoShowsTheBuffsItemsAndOneUsedStartsTheBuff()
        {
            // The wood boost item and the wood buff's subtype.
            const int WoodBoost = 60101, WoodBuff = (int)BuffSubTypeConstants.WOOD;
            // The wood buff is seeded with status 0; the use reply below sets status 1.
            BuffProxy.Instance.SeedPlayerBuffs(new ApiBuffVO { sub_type = WoodBuff, status = 0 });
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int> { { WoodBoost.ToString(), 1 } });
            // The use reply leaves 0 boosts and starts the buff from the server's time for a day.
            game.Answer(NetAPI.SendAPI.ITEM_USE, body => new ReceiveUseItemVO {
                item = new Dictionary<string, int> { { WoodBoost.ToString(), 0 } },
                player_buff = new ApiBuffVO { sub_type = WoodBuff, buff_id = WoodBoost, status = 1, start_time = Settings.ServerTime, end_time = Settings.ServerTime + 86400 } });
            // A task to open the wood buff, under way: its goto in the task list (the chrome's quest button) opens the buff's items.
            game.Answer(NetAPI.SendAPI.GET_TASK_LIST, body => new ReceiveInitTaskVO { mission_list = new List<ApiTaskVO> { new ApiTaskVO { id = 9, type = 9,
                current_gds = new TaskGDS { mission_id = 9, mission_type = (int)MissionTypeConstans.MISSION_TYPE_OPEN_BUFF, type_target = WoodBuff, count = 1, end_lv = 99 } } } });
            // The task init command runs directly, as its notification would run it. The client
            // then asks for the task list and takes the reply above.
            new InitTaskCommand().Execute(new DefaultNotication("initTaskNotification"));
            // The pump waits until task 9 is in the task proxy.
            game.Pump(() => TaskProxy.Instance.getPlayerTasks().Any(t => t.id == 9));
            game.TapChrome(MainGame.Instance.chrome.left.quest);
            TaskView tasks = Frame.getOpenWindow(WindowID.TASKVIEW_DIALOG).content.GetComponentInChildren<TaskView>();
            // The task's row is found by its progress, 0 of its count of 1, and its goto button is
            // tapped.
            tasks.itemBorder.GetComponentsInChildren<TaskItem>().Single(i => i.number.text == "0/1").button.gameObject.SendMessage("OnClick");
            GKWindow window = null;
            // The goto opens the buff window some frames later.
            game.Pump(() => (window = Frame.getOpenWindow(WindowID.PLAYER_BUFF_DIALOG)) != null);
            BuffSubItemListView sub = window.content.GetComponentInChildren<BuffSubItemListView>();
            Assert.Equal(I18n.T("buff.wood.desc"), sub.buffTitle.text);
            // The boost is the only item listed for the wood buff.
            BuffSubItem boost = sub.listView.VisibleItems.Cast<BuffSubItem>().Single();
            Assert.Equal("1", boost.number.text);
            Assert.True(sub.use.gameObject.activeSelf);

            // The item's own use button: it is used and the buff runs.
            boost.transform.Find("use").gameObject.SendMessage("OnClick");
            // Both the item count and the buff worker come from the one reply.
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(WoodBoost) == 0 && BuffProxy.Instance.findBuffWorker(WoodBuff) != null);
            // The buff's worker is busy, so the buff runs.
            Assert.Equal(WorkerStatus.BUSY, BuffProxy.Instance.findBuffWorker(WoodBuff).status);

            // Another one while the buff runs: the code asks first and sends nothing yet.
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int> { { WoodBoost.ToString(), 1 } });
            int sent = Sent(NetAPI.SendAPI.ITEM_USE);
            // With the buff running, the use first asks in an alert.
            sub.use.gameObject.SendMessage("OnClick");
            Assert.Equal(I18n.T("alert.notice.buff.effect.simu"), Frame.getOpenWindow(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            Program.RunUntil(() => false, 10);
            // Nothing is sent while the alert waits.
            Assert.Equal(sent, Sent(NetAPI.SendAPI.ITEM_USE));
            Close(WindowID.ALERT);
            // The alert is closed first, then the buff window.
            Close(WindowID.PLAYER_BUFF_DIALOG);
        }
        [Fact]
        public void ABuyTasksGotoOpensTheStoreOnItsItemsTab()
        {
            // A task to buy three wood chests: its goto in the task list opens the store on the chest's tab, 1, the
            // first tab shown (the store has no hot-sale tab 0).
            game.Answer(NetAPI.SendAPI.GET_TASK_LIST, body => new ReceiveInitTaskVO { mission_list = new List<ApiTaskVO> { new ApiTaskVO { id = 8, type = 8,
                current_gds = new TaskGDS { mission_id = 8, mission_type = (int)MissionTypeConstans.MISSION_TYPE_BUY_PRODUCT, type_target = WoodChest, count = 3, end_lv = 99 } } } });
            // Runs the task init as in the buff test, with this test's reply.
            new InitTaskCommand().Execute(new DefaultNotication("initTaskNotification"));
            // The pump waits until task 8 is in the task proxy.
            game.Pump(() => TaskProxy.Instance.getPlayerTasks().Any(t => t.id == 8));
            game.TapChrome(MainGame.Instance.chrome.left.quest);
            TaskView tasks = Frame.getOpenWindow(WindowID.TASKVIEW_DIALOG).content.GetComponentInChildren<TaskView>();
            // The task's row is found by its progress, 0 of 3.
            tasks.itemBorder.GetComponentsInChildren<TaskItem>().Single(i => i.number.text == "0/3").button.gameObject.SendMessage("OnClick");
            GKWindow window = null;
            game.Pump(() => (window = Frame.getOpenWindow(WindowID.ITEM_NAVIGATION_DIALOG)) != null);
            // A frame for the store's page to fill.
            EngineLoop.RunFrame();
            // The store opens on tab 1, as the comment above says.
            Assert.True(window.content.GetComponentInChildren<StoreNavigation>().tabPage.tab.GetTabById("1").toggle.value);
            // Contains, not Single: the test only needs the chest to be among the tab's rows.
            Assert.Contains(window.content.GetComponentsInChildren<StoreItem>(), i => i.Id == WoodChest);
            Close(WindowID.ITEM_NAVIGATION_DIALOG);
            // The task list, still open under the store, is closed last.
            Close(WindowID.TASKVIEW_DIALOG);
        }
        [Fact]
        public void AChestUsedFromTheBagShowsWhatItGave()
        {
            // The chest used from the bag.
            const int Chest = 70101;
            // The other items of this class are set to 0 and the chest to 1; the bag's name label
            // is expected to show the chest.
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int> { { WoodChest.ToString(), 0 }, { "50101", 0 }, { "50201", 0 }, { "60101", 0 }, { "30201", 0 }, { "70201", 0 }, { Chest.ToString(), 1 } });
            // The use reply: the chest used up and two wood chests as its rewards.
            game.Answer(NetAPI.SendAPI.ITEM_USE, body => new ReceiveUseItemVO {
                item = new Dictionary<string, int> { { Chest.ToString(), 0 } },
                rewards = new ApiReceiveRewardsVO { inventory = new Dictionary<string, int> { { WoodChest.ToString(), 2 } } } });
            game.TapChrome(MainGame.Instance.chrome.left.store, SceneState.MAP);
            PlayerItemListView bag = Frame.getOpenWindow(WindowID.ITEM_NAVIGATION_DIALOG).content.GetComponentInChildren<PlayerItemListView>();
            Assert.Equal(I18n.T("item.chest_1"), bag.label_name.text);
            bag.btn_use.gameObject.SendMessage("OnClick");
            // The obtain window shows the rewards after the reply comes.
            game.Pump(() => Frame.getOpenWindow(WindowID.OBTAIN_DIALOG) != null);
            ObtainView obtained = Frame.getOpenWindow(WindowID.OBTAIN_DIALOG).content.GetComponentInChildren<ObtainView>();
            Assert.Equal(I18n.T("common.congratulation"), obtained.lblTitle.text);
            ObtainItem row = obtained.listView.VisibleItems.Cast<ObtainItem>().Single();
            Assert.Equal(I18n.T("item.wood_1k"), row.lblName.text);
            // The reward's count, written with an "x" before it.
            Assert.Equal("x2", row.lblNumber.text);
            // The reward also reached the item proxy.
            Assert.Equal(2, ItemProxy.Instance.getPlayerItemCount(WoodChest));
            obtained.btnConfirm.gameObject.SendMessage("OnClick");
            // Confirm closes the obtain window; the pump waits for it to go.
            game.Pump(() => Frame.getOpenWindow(WindowID.OBTAIN_DIALOG) == null);
            Close(WindowID.ITEM_NAVIGATION_DIALOG);
        }
        [Fact]
        public void TheRatingGiftShowsItsItemAndIsClaimed()
        {
            // A rating gift shown from now for an hour, holding five wood chests.
            EvaGiftProxy.Instance.SeedGift(new EvaGiftServerVO { show_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600,
                content = new Dictionary<string, int> { { WoodChest.ToString(), 5 } } });
            // None owned, so the five after the claim come from the reply.
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int> { { WoodChest.ToString(), 0 } });
            // Command 13138's reply sets the gift's status to 2 and puts five chests in the
            // inventory.
            game.Answer(13138, body => new EvaGiftRewardVO { server_gift = new EvaGiftServerVO { status = 2 },
                inventory = new Dictionary<string, int> { { WoodChest.ToString(), 5 } } });
            // As the chrome's gift button opens it.
            game.TapChrome(MainGame.Instance.chrome.rightLayout.btnEvaGift.gameObject);
            // The chrome's gift button opened this window.
            EvaGiftView gift = Frame.getOpenWindow(WindowID.EVAGIFT_DIALOG).content.GetComponentInChildren<EvaGiftView>();
            // The window shows the gift's count of five.
            Assert.Equal("5", gift.lblItemCount.text);
            // One frame for the expiry label's countdown to be written.
            EngineLoop.RunFrame();
            Assert.StartsWith(I18n.T("common.ending") + ": ", gift.lblExpire.text);
            gift.transform.Find("Claim").gameObject.SendMessage("OnClick");
            // The claim puts five chests in the bag and closes the gift window.
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(WoodChest) == 5 && Frame.getOpenWindow(WindowID.EVAGIFT_DIALOG) == null);
            // The proxy drops the gift once it is claimed.
            Assert.Null(EvaGiftProxy.Instance.giftVO);
        }
            [Fact]
        public void TheWeekCardsDailyGoldIsClaimedAndNoOtherCardIsSoldWhileItRuns()
        {
            // 100 gold, which the card's daily draw raises to 200.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 100 });
            // A day in seconds, for the card times below.
            int now = Settings.ServerTime, day = 86400;
            var cards = new List<IapGDS>();
            // Four cards, of types 4 to 7 with ids 3004 to 3007, each giving 300 gold on purchase.
            for (int type = 4; type <= 7; type++)
                cards.Add(new IapGDS { iap_id = 3000 + type, iap_name = "iap.card." + type, iap_type = type, iap_demand = "com.elvaza.rok.card" + type, iap_gold = 300, iap_reward = "[[0,1,100]]", alliance_gift = "[]" });
            // The cards follow the offers in the list's config; the week card runs, a day's gold not yet drawn.
            game.Answer(NetAPI.SendAPI.IAP_LIST, body => new AcceptIAPList { product_ids = new List<int>(), iap_cfg = cards,
                weekly_card_end_time = now + 3 * day, weekly_card_draw_time = now - day - 10 });
            // The draw reply gives 200 gold and moves the draw time to now, which disables the
            // claim button.
            game.Answer(NetAPI.SendAPI.DRAW_GOLD_BY_CARD, body => new ReceivePaymentVO { player_resource = new ApiResourceVO { gold = 200 },
                weekly_card_end_time = now + 3 * day, weekly_card_draw_time = now });
            // The list as the start loads it, then the big ship's menu (a tap on the ship in the city) opens the cards.
            NetProxy.Instance.OnIapList(null, null, 0, 0);
            // All four cards are in the proxy's time-card list.
            game.Pump(() => PaymentProxy.Instance.iapTimeCardList.Count == 4);
            // The city is shown through the switch if the map is.
            if (MainGame.state != SceneState.CITY) MainGame.Instance.chrome.sceneSwitch.btnMap.gameObject.SendMessage("OnClick");
            game.Pump(() => MainGame.state == SceneState.CITY && MainGame.Instance.city.gameObject.activeInHierarchy);
            // TapCity presses under the ship's tap box, dragging the city first if the ship is off
            // the screen.
            StartedGame.TapCity(MainGame.Instance.city.bigShip);
            MenuList menu = MainGame.Instance.currentMenuList;
            MenuListItem shipItem = null;
            // The pump waits for the ship's menu item with the month-card icon.
            game.Pump(() => menu.Visible && (shipItem = menu.GetComponentsInChildren<MenuListItem>().FirstOrDefault(i => i.ico.spriteName == "ico_monthcard")) != null);
            shipItem.SendMessage("OnClick");
            WeekMonthCardView view = Frame.getOpenWindow(WindowID.WEEKMONTHCARDVIEW_DIALOG).content.GetComponentInChildren<WeekMonthCardView>();
            // The first page holds the week card and then the month card.
            WeekMonthCardViewItem[] page = view.listView.VisibleItems.Cast<TimeCardItem>().First().items;
            WeekMonthCardViewItem week = page[0], month = page[1];
            Assert.Equal(I18n.T("iap.card.4"), week.titleLabel.text);
            // 100 gold a day for 7 days on the week card and for 30 days on the month card.
            Assert.Equal("100 x 7", week.goldLabel.text);
            Assert.Equal("100 x 30", month.goldLabel.text);
            // A day and 10 seconds have passed since the last draw, so the week card can be
            // claimed; the month card is on sale.
            Assert.True(week.claimButtonGO.activeSelf);
            Assert.True(month.buyButtonGO.activeSelf);

            // The second page's point: the list goes there and lights its point, and the first one back.
            Transform points = view.pagePointsParent;
            points.Find("1").gameObject.SendMessage("OnClick");
            // Page 1 is lit and page 0 dark, then the same back the other way.
            game.Pump(() => view.listView.FocusedItemIndex == 1 && !points.Find("1/off").gameObject.activeSelf && points.Find("0/off").gameObject.activeSelf);
            points.Find("0").gameObject.SendMessage("OnClick");
            game.Pump(() => view.listView.FocusedItemIndex == 0 && !points.Find("0/off").gameObject.activeSelf);

            week.claimButtonGO.SendMessage("OnClick");
            // The reply's 200 gold.
            game.Pump(() => PlayerProxy.Instance.Gold == 200);
            // Already drawn today: the claim button is disabled and the time to the next draw
            // shows.
            Assert.False(week.claimButtonGO.GetComponent<UIButton>().isEnabled);
            Assert.True(week.timeLabel.gameObject.activeSelf);

            // Another card while the week card runs: the code's toaster, no purchase.
            int sent = Sent(NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT);
            // The month card's buy, while the week card runs until now + 3 days.
            month.buyButtonGO.SendMessage("OnClick");
            // The message is looked for among the toaster views under the ToasterFactory.
            Assert.Contains(I18n.T("toaster.membercards.onlyone"), UnityEngine.Object.FindObjectOfType<ToasterFactory>().GetComponentsInChildren<ToasterView>().Select(t => t.lblMsg.text));
            Program.RunUntil(() => false, 10);
            // No receipt was sent.
            Assert.Equal(sent, Sent(NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT));
            Close(WindowID.WEEKMONTHCARDVIEW_DIALOG);
        }
            [Fact]
        public void TheRandomOfferShowsItsGiftsAndOnlyAnApprovedPurchaseIsCredited()
        {
            // 100 gold before the purchase.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 100 });
            // A type-10 offer with four rewards, to be bought at most once.
            var offer = new IapGDS { iap_id = 2010, iap_name = "iap.pack.1", iap_type = 10, iap_demand = "com.elvaza.rok.4.99", iap_gold = 500, iap_limit = 1,
                iap_reward = "[[1,30101,2],[1,50101,1],[1,50201,1],[1,60101,1]]", alliance_gift = "[]", iap_value = 150 };
            // Set by the receipt reply; after that, the random list comes back empty.
            bool bought = false;
            game.Answer(NetAPI.SendAPI.IAP_RANDOM_LIST, body => bought ? new AcceptIAPRandomList() : new AcceptIAPRandomList {
                product_ids = new List<int> { 2010 }, iap_cfg = new List<IapGDS> { offer }, next_time = Settings.ServerTime + 3600 });
            // The receipt reply marks the offer bought and gives 600 gold.
            game.Answer(NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT, body => { bought = true; return new ReceivePaymentVO { player_resource = new ApiResourceVO { gold = 600 } }; });
            // The offer as the chrome's refresh asks for it: its button shows with its picture. Tapped, the offer is asked for and shown.
            MainGame.Instance.chrome.rightLayout.timeRefreshIapRandomList();
            // TapChrome waits until the offer's picture button is active before tapping it.
            game.TapChrome(MainGame.Instance.chrome.rightLayout.iapRandomTexture.gameObject);
            GKWindow window = Frame.getOpenWindow(WindowID.IAP_RANDOM_DIALOG);
            IAPRandomItem card = window.content.GetComponentInChildren<IAPRandomItem>();
            // The card's rows come some frames after it opens.
            game.Pump(() => card.gkList.VisibleItems.Any());
            Assert.Equal(I18n.T("iap.pack.1"), card.specialItem.titleLabel.text);
            Assert.Equal("500", card.specialItem.goldLabel.text);
            IAPRandomGridItem[] rows = card.gkList.VisibleItems.Cast<IAPRandomGridItem>().ToArray();
            // Four rewards in two rows. The first row's third slot shows and the second row's
            // second is hidden, so a row holds three: three rewards, then one.
            Assert.Equal(2, rows.Length);
            // The first reward's count.
            Assert.Equal("2", rows[0].items[0].lblNumber.text);
            Assert.True(rows[0].items[2].gameObject.activeSelf);
            Assert.False(rows[1].items[1].gameObject.activeSelf);
            // next_time is an hour after the server time, so the countdown reads 01:00:00 or just
            // under, 00:mm:ss.
            Assert.Matches(@"^0[01]:\d\d:\d\d$", card.specialItem.timeLabel.text);

            // The store answers unpaid: nothing is sent or credited.
            int sent = Sent(NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT);
            // Not approved: the buy fails.
            card.specialItem.transform.Find("Buy").gameObject.SendMessage("OnClick");
            Program.RunUntil(() => false, 10);
            // No receipt, and the gold is still 100.
            Assert.Equal(sent, Sent(NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT));
            Assert.Equal(100, PlayerProxy.Instance.Gold);

            // Approved by this test: credited; the offers reload empty and the window closes.
            UnityPurchasing.testPurchasesApproved = true;
            try
            {
                // The same button while approved: the receipt goes out.
                card.specialItem.transform.Find("Buy").gameObject.SendMessage("OnClick");
            }
            finally
            {
                UnityPurchasing.testPurchasesApproved = false;
            }
            // The reply's 600 gold, and the window closes once the offers reload empty.
            game.Pump(() => PlayerProxy.Instance.Gold == 600 && Frame.getOpenWindow(WindowID.IAP_RANDOM_DIALOG) == null);
        }
            [Fact]
        public void TheDailyOffersShowWhatIsLeftTodayAndAnApprovedPurchaseAsksForThemAgain()
        {
            // 100 gold before the purchase.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 100 });
            // A daily offer that can be bought three times a day.
            var offer = new IapGDS { iap_id = 2020, iap_name = "iap.pack.1", iap_type = 2, iap_demand = "com.elvaza.rok.4.99", iap_gold = 500, iap_limit = 3,
                iap_reward = "[[1,30101,2]]", alliance_gift = "[]", iap_value = 150 };
            // Today's purchases: the list reply reports it, and each receipt reply adds one.
            int bought = 1;
            // The day's list, with today's count read at each request.
            game.Answer(NetAPI.SendAPI.DAILY_IAP_LIST, body => new AcceptDailyIAPList { iap_cfg = new List<IapGDS> { offer }, iap_today_counts = new List<int> { bought } });
            // The receipt reply counts the purchase and gives 600 gold.
            game.Answer(NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT, body => { bought++; return new ReceivePaymentVO { player_resource = new ApiResourceVO { gold = 600 } }; });
            // The chrome's daily offers button, which it shows past the tutorial once the city comes back from
            // the map: the day's offers are asked for and shown.
            game.TapChrome(MainGame.Instance.chrome.sceneSwitch.btnCity.gameObject);
            game.Pump(() => MainGame.state == SceneState.MAP);
            // The default city scene makes TapChrome switch back from the map; the daily button
            // shows there, and it waits for the button before tapping it.
            game.TapChrome(MainGame.Instance.chrome.rightLayout.lblDailyIapTime.gameObject);
            DailyIAPView daily = Frame.getOpenWindow(WindowID.DAILY_IAP_DIALOG).content.GetComponentInChildren<DailyIAPView>();
            game.Pump(() => daily.listView.VisibleItems.Any());
            // The day's only offer.
            IAPSpecialItem pack = daily.listView.VisibleItems.Cast<IAPItem>().Single().specialItem;
            Assert.Equal(I18n.T("iap.pack.1"), pack.titleLabel.text);
            Assert.Equal("500", pack.goldLabel.text);
            // Limit 3 with one bought leaves 2.
            Assert.Equal(I18n.T("common.limited.left", new Dictionary<string, object> { { "num", 2 } }), pack.onlyone.text);

            // The store answers unpaid: nothing is sent or credited.
            int sent = Sent(NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT);
            // Not approved: the buy fails.
            pack.transform.Find("Buy").gameObject.SendMessage("OnClick");
            Program.RunUntil(() => false, 10);
            // No receipt, and the gold is still 100.
            Assert.Equal(sent, Sent(NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT));
            Assert.Equal(100, PlayerProxy.Instance.Gold);

            // Approved by this test: credited, and the day's offers show one buy less.
            UnityPurchasing.testPurchasesApproved = true;
            try
            {
                // The same button while approved: the receipt goes out.
                pack.transform.Find("Buy").gameObject.SendMessage("OnClick");
            }
            finally
            {
                UnityPurchasing.testPurchasesApproved = false;
            }
            // After the purchase the count is 2, so LimitLeft is 3 - 2 = 1.
            game.Pump(() => PlayerProxy.Instance.Gold == 600 && PaymentProxy.Instance.iapDailyList.Single().LimitLeft == 1);
            // A frame for the list's rows to be rebuilt before they are read.
            EngineLoop.RunFrame();
            pack = daily.listView.VisibleItems.Cast<IAPItem>().Single().specialItem;
            // With one left, the card shows the once-only text, with each space turned into a line
            // break and a space.
            Assert.Equal(I18n.T("common.onlyonce").Replace(" ", "\n "), pack.onlyone.text);
            Close(WindowID.DAILY_IAP_DIALOG);
        }
            [Fact]
        public void AChooseBoxFromTheBagGivesTheRewardChosen()
        {
            // The box that lets the player choose a reward, and the food item.
            const int Box = 70201, Food = 30201;
            // Other items of the class are set to 0 and the box to 1; the bag's name label is
            // expected to show the box.
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int> { { WoodChest.ToString(), 0 }, { "50101", 0 }, { "50201", 0 }, { "60101", 0 }, { "70101", 0 },
                { Food.ToString(), 0 }, { Box.ToString(), 1 } });
            // The reward depends on the index the client sends: index 2 gives three food, any
            // other three wood chests. The second reward, clicked below, must therefore go out as
            // index 2.
            game.Answer(NetAPI.SendAPI.ITEM_USE, body => new ReceiveUseItemVO { item = new Dictionary<string, int> { { Box.ToString(), 0 } },
                rewards = new ApiReceiveRewardsVO { inventory = new Dictionary<string, int> { { body.GetProperty("index").GetInt32() == 2 ? Food.ToString() : WoodChest.ToString(), 3 } } } });
            game.TapChrome(MainGame.Instance.chrome.left.store, SceneState.MAP);
            PlayerItemListView bag = Frame.getOpenWindow(WindowID.ITEM_NAVIGATION_DIALOG).content.GetComponentInChildren<PlayerItemListView>();
            Assert.Equal(I18n.T("item.choose_1"), bag.label_name.text);
            bag.btn_use.gameObject.SendMessage("OnClick");
            // Use opens the choose window.
            ChooseItemView choose = Frame.getOpenWindow(WindowID.CHOOSE_ITEM_DIALOG).content.GetComponentInChildren<ChooseItemView>();
            ChooseItem[] rewards = choose.listView.VisibleItems.Cast<ChooseItem>().ToArray();
            Assert.Equal(I18n.T("item.wood_1k"), rewards[0].lblName.text);
            // A reward's count, as the window writes it.
            Assert.Equal("3  x", rewards[1].lblNum.text);

            // The second reward chosen, after the window has lit the first: the server is told which one and it is given.
            Program.RunUntil(() => false, 20);
            rewards[1].gameObject.SendMessage("OnClick");
            // The selection mark moves to the second reward.
            Assert.True(rewards[1].selected.activeSelf);
            Assert.False(rewards[0].selected.activeSelf);
            choose.btnConfirm.gameObject.SendMessage("OnClick");
            // Three food, and the choose window closes.
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(Food) == 3 && Frame.getOpenWindow(WindowID.CHOOSE_ITEM_DIALOG) == null);
            // The box is used up.
            Assert.Equal(0, ItemProxy.Instance.getPlayerItemCount(Box));
            // The obtain window is closed if the use opened one.
            if (Frame.getOpenWindow(WindowID.OBTAIN_DIALOG) != null) Close(WindowID.OBTAIN_DIALOG);
            Close(WindowID.ITEM_NAVIGATION_DIALOG);
        }
            [Fact]
        public void ASilverChestOpensFreeFromItsRewardsWindowAndNotWithoutKeyOrGold()
        {
            // The server time the chest ends are counted from.
            int now = Settings.ServerTime;
            // The login chests: types 1 and 3 end an hour from now. Type 2, the silver chest, is
            // already past its end time, with free opens used as given and five opens at most.
            Func<int, List<ApiLoginChestVO>> chests = free => new List<ApiLoginChestVO> {
                new ApiLoginChestVO { chest_type = 1, end_time = now + 3600, max_count = 5 },
                new ApiLoginChestVO { chest_type = 2, end_time = now - 1, max_count = 5, free_opend_count = free, reward_data = "[[1,30101,[2,5],100],[1,10001,[1,1],50]]" },
                new ApiLoginChestVO { chest_type = 3, end_time = now + 3600, max_count = 1 } };
            // No wood chests, so the three after the open come from the reply.
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int> { { WoodChest.ToString(), 0 } });
            // 100 gold, less than the 200 a paid open costs below.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 100 });
            // Command 13310's reply lists the chests with one free open used.
            game.Answer(13310, body => new ReceiveLoginChestVO { chest_list = chests(1) });
            // Command 13311's reply sends the list back with none used and three wood chests.
            game.Answer(13311, body => new ReceiveOpenChestVO { chest_list = chests(0),
                rewards = new ApiReceiveRewardsVO { inventory = new Dictionary<string, int> { { WoodChest.ToString(), 3 } } } });
            // The proxy's reset check. The pump waits until the three chests are in and the silver
            // one can open free.
            ActivityLoginProxy.Instance.CheckResetTime();
            game.Pump(() => ActivityLoginProxy.Instance.LoginChests != null && ActivityLoginProxy.Instance.LoginChests.Count == 3 && ActivityLoginProxy.Instance.LoginChests[1].IsFreeOpen);
            // The chrome's chest button, then the silver chest's open button: its rewards window.
            game.TapChrome(MainGame.Instance.chrome.rightLayout.btnChest.gameObject);
            // The chest button opened the login window.
            ActivityLoginView login = Frame.getOpenWindow(WindowID.ACTIVITY_LOGIN_DIALOG).content.GetComponentInChildren<ActivityLoginView>();
            // The silver chest's open button opens its rewards window.
            login.silverChest.btnOpen.gameObject.SendMessage("OnClick");
            ObtainChestView chest = Frame.getOpenWindow(WindowID.OBTAIN_CHEST_DIALOG).content.GetComponentInChildren<ObtainChestView>();
            Assert.Equal(I18n.T("common.silver.chest"), chest.lblTitle.text);
            // One fixed reward row and one random reward row.
            Assert.Single(chest.fixListView.VisibleItems);
            Assert.Single(chest.randListView.VisibleItems);
            // The button offers the free open.
            Assert.Equal(I18n.T("common.freeopen"), chest.lblBtn.text);

            // The free open is sent.
            chest.btnChest.gameObject.SendMessage("OnClick");
            // The reply's three chests.
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(WoodChest) == 3);

            // No free open left, no key and too little gold: the button shows the price (GDS gameconfig) and asks nothing.
            game.Pump(() => chest.lblBtn.text == string.Empty);
            // The price label shows 200 gold, more than the 100 seeded.
            Assert.Equal("200", chest.lblCount.text);
            // The opens so far, for the comparison below.
            int sent = Sent(13311);
            chest.btnChest.gameObject.SendMessage("OnClick");
            Program.RunUntil(() => false, 10);
            // No open was sent.
            Assert.Equal(sent, Sent(13311));
            // The rewards window is closed first, then the login window.
            Close(WindowID.OBTAIN_CHEST_DIALOG);
            Close(WindowID.ACTIVITY_LOGIN_DIALOG);
        }
    }
}
