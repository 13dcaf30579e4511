/*
 * Drives three city mini-games (wishing tree, wheel, cave monster) through their windows on one
 * started main scene that all tests in the class share. Each step registers a canned reply for a
 * request code with Answer before the tap that sends that request, then pumps frames until the
 * view shows the reply. Each test ends by closing its window and running a frame, so the next test
 * starts with that window gone.
 */
using System.Collections.Generic;
using System.Linq;
using GKServer;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The city's games through their windows in the started main scene: the wishing tree, the wheel and the cave monster game.
    /// </summary>
    public class GameTests : IClassFixture<StartedGame>
    {
        /// <summary>
        /// The fixture is shared by every test in this class, so state left by one test (castle
        /// level, items, food) carries into the next.
        /// </summary>
        private readonly StartedGame game;

        public GameTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// Builds a tree state: free wishes left, experience, and five wish types numbered 1 to 5.
        /// </summary>
        private static WishTreeResultVO Wish(int free, int exp, long food)
        {
            // A negative food value sends no player resources, so the opening state reply leaves
            // the player's food as it is.
            return new WishTreeResultVO { reward_rate = 1, player_resource = food < 0 ? null : new ApiResourceVO { food = food },
                player_wish = new WishTreeVO { wish_level = 1, wish_exp = exp, free_count = free,
                    wish_content = Enumerable.Range(1, 5).Select(t => new WishTypeVO { t = t }).ToList() } };
        }

        [Fact]
        public void WishOnTheTreeAddsItsResourceAndUsesAFreeWish()
        {
            // The city's tree asks for its state as it wakes.
            game.Answer(13106, body => Wish(3, 10, -1));
            // The info request goes out directly, so the tree's free count is known before the
            // tap.
            NetProxy.Instance.OnGetWishInfo();
            game.Pump(() => WishingTreeProxy.Instance.wishVO.free_count == 3);

            // A tap on the city's tree: below its unlock level it only warns; at it, its window opens.
            GameObject wishTree = MainGame.Instance.city.wishTreeRender.gameObject;
            // One level under the unlock level must raise the warning alert and open no tree
            // window.
            CityProxy.Instance.City.getCastleBuilding().level = WishingTreeProxy.UnlockLevel() - 1;
            wishTree.SendMessage("OnClick");
            GKWindow alert = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ALERT);
            Assert.Equal(SELSAVIO.I18N.I18n.T("alert.warning.wishtree.limitlevel"), alert.content.GetComponentInChildren<GKAlert>().lblContent.text);
            alert.CloseWindow();
            CityProxy.Instance.City.getCastleBuilding().level = WishingTreeProxy.UnlockLevel();
            wishTree.SendMessage("OnClick");
            // Only at the unlock level does the tap open the tree's dialog.
            game.Pump(() => GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.WISHING_TREE_DIALOG) != null);
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.WISHING_TREE_DIALOG);
            WishingTreeView tree = window.content.GetComponentInChildren<WishingTreeView>();
            // The label updates asynchronously from the proxy, so the test waits for it rather
            // than asserting at once.
            game.Pump(() => tree.lblFreeTimes.text == "3");
            WishingTreeItem food = tree.itemList.Single(i => i.wishTag == ResourceConstants.FOOD);
            Assert.Equal("1,000", food.lblNum.text);
            // With free wishes left, the food wish shows its amount and its gold object stays off.
            Assert.False(food.goldObj.activeSelf);

            // A free wish for food: the food the tree gives is added, one free wish fewer.
            int type = -1;
            // Records the "type" sent in the request so the test can check it was food. The
            // reply's food is read when the reply is built, which is after `before` is taken. With
            // food at F, the reply sets F + 1000 and the free count drops from 3 to 2.
            game.Answer(13105, body => { type = body.GetProperty("type").GetInt32(); return Wish(2, 60, PlayerProxy.Instance.Food + 1000); });
            long before = PlayerProxy.Instance.Food;
            food.gameObject.SendMessage("OnClick");
            game.Pump(() => tree.lblFreeTimes.text == "2");
            Assert.Equal((int)ResourceConstants.FOOD, type);
            Assert.Equal(before + 1000, PlayerProxy.Instance.Food);

            // Its detail: the table of what each level gives.
            tree.transform.Find("Detail").gameObject.SendMessage("OnClick");
            WishingTreeDetailView detail = window.content.GetComponentInChildren<WishingTreeDetailView>();
            // Rows of the detail table are checked by the first label of each, here levels 1 and
            // 2.
            Assert.Equal(new[] { "1", "2" }, detail.listView.GetComponentsInChildren<WishingTreeDetailItem>().Select(r => r.lblArray[0].text));
            window.CloseWindow();
            // The extra frame lets the close take effect before another test uses the shared
            // scene.
            EngineLoop.RunFrame();
        }

        [Fact]
        public void SpinOfTheWheelAddsThePrizeItLandsOn()
        {
            // Eight slots: slot 0 is {-1, 0, 0}, and slot i is {1, 10000 + i, i}. For example,
            // slot 7 is {1, 10007, 7}, which is where the "7" checked below comes from.
            List<int[]> slots = Enumerable.Range(0, 8).Select(i => i == 0 ? new[] { -1, 0, 0 } : new[] { 1, 10000 + i, i }).ToList();
            // A next free time an hour ahead means the spin below is paid in chips, 150 before it.
            game.Answer(13195, body => new WheelGameInfoVO { chip_balance = 150, player_jackpot = 5000, player_pokers = slots,
                player_next_free_time = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600, jackpot_players = new List<JackpotPlayer>() });
            // The city's wheel (shown at its unlock level, castle level 1 in the test tables) tapped.
            WheelGameBuilding building = MainGame.Instance.city.wheelGameBuilding;
            // The building only becomes active once the scene has caught up, so it is waited for
            // before tapping.
            game.Pump(() => building.gameObject.activeInHierarchy);
            StartedGame.TapCity(building);
            game.Pump(() => GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.WHEEL_GAME_DIALOG) != null);
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.WHEEL_GAME_DIALOG);
            WheelGame wheel = window.content.GetComponentInChildren<WheelGame>();
            // Waits for both the balance and the last reward slot, so every slot has been filled
            // before the checks.
            game.Pump(() => wheel.lblCurrBalance.text == "150" && wheel.rewardListItems[7].gameObject.activeSelf);
            Assert.True(wheel.jackpots[0].activeSelf);
            // The count label may carry 'x' or '+' around the number, so both are trimmed before
            // comparing.
            Assert.Equal("7", wheel.rewardListItems[7].lblNumber.text.Trim('x', '+'));

            // A spin for the chips it costs: the wheel stops on the prize, which is added.
            game.Answer(13196, body => new PlayWheelGameVO { chip_balance = 50, player_jackpot = 5100, player_pokers = slots, poker = new[] { 1, 10002, 2 },
                player_next_free_time = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600, item = new Dictionary<string, int> { { "10002", 2 } } });
            // The reply lands on slot 2's prize {1, 10002, 2}, takes the balance from 150 to 50,
            // and grants two of item 10002.
            wheel.lblSpinName.transform.parent.gameObject.SendMessage("OnClick");
            game.Pump(() => wheel.lblCurrBalance.text == "50");
            Assert.Equal(2, ItemProxy.Instance.getPlayerItemCount(10002));
            window.CloseWindow();
            EngineLoop.RunFrame();
        }

        /// <summary>
        /// One reward entry is built per slot id given. With no slots, rewards is an empty list.
        /// </summary>
        private static ApiCaveMonsterVO Monster(int hp, int claim, params int[] slots)
        {
            return new ApiCaveMonsterVO { mon_type_id = 1, mon_hp = hp, can_claim = claim, rewards = slots.Select(slot =>
                new Dictionary<string, int> { { "no", 1 }, { "slot_id", slot }, { "item_id", 10001 }, { "item_num", 2 } }).ToList() };
        }

        [Fact]
        public void CaveMonsterIsFoughtToItsChestWhosePrizeIsClaimed()
        {
            // Type 2 needs level 30, so it stays locked at the castle's level here, while type 1
            // unlocks at level 1.
            List<MonsterGameGDS> games = new List<MonsterGameGDS> {
                new MonsterGameGDS { monster_type = 1, unlock_level = 1, cost_junior = 10, hp_junior = 100, rewards_display = "{{1,10001,2}}" },
                new MonsterGameGDS { monster_type = 2, unlock_level = 30, cost_junior = 20, hp_junior = 100, rewards_display = "{{1,10002,1}}" } };
            game.Answer(13190, body => new ReceiveCaveMonster { cave_mon = Monster(100, 0), cfg_monster_game = games, swords = 50 });
            NetProxy.Instance.GetCaveMonsterInfo(1, null, null);
            // Both configs must have arrived before the board is opened, or its list would be
            // short.
            game.Pump(() => SmallGameProxy.Instance.GameGdsList.Count == 2);

            // The city's cave (its hole) tapped opens the board of monsters; one above the castle's level stays locked.
            StartedGame.TapCity(MainGame.Instance.city.holeSlot);
            game.Pump(() => GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SMALL_GAME_BOARD_DIALOG) != null);
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SMALL_GAME_BOARD_DIALOG);
            SmallGameBoardItem[] monsters = window.content.GetComponentInChildren<SmallGameBoard>().listView.GetComponentsInChildren<SmallGameBoardItem>();
            Assert.Equal(new[] { false, true }, monsters.Select(m => m.itemLock.activeSelf));
            monsters[1].gameObject.SendMessage("OnClick");
            // Tapping a locked monster opens no game view.
            Assert.Null(window.content.GetComponentInChildren<SmallGame>());

            monsters[0].gameObject.SendMessage("OnClick");
            SmallGame cave = window.content.GetComponentInChildren<SmallGame>();
            game.Pump(() => cave.lblSwordCount.text == "50");
            // Full health (hp 100 of hp_junior 100) reads as 100%.
            Assert.Equal("100%", cave.lblPercent.text);

            // An attack that leaves it alive brings two prizes: both fly into the found list, and it can attack again.
            game.Answer(13191, body => new ReceiveAttackCaveMonster { cave_mon = Monster(50, 0), swords = 45, rewards = new Dictionary<string, int> { { "10002", 1 }, { "20001", 1 } } });
            cave.btnAttackMask.gameObject.SendMessage("OnClick");
            // Both reward ids must appear as chests and the attack button must be enabled again
            // before the next attack.
            game.Pump(() => cave.listView.GetComponentsInChildren<SmallGameChest>().Count(c => c.itemID == 10002 || c.itemID == 20001) == 2 && cave.btnAttackMask.isEnabled);

            // An attack for its swords kills it: its chests are offered.
            game.Answer(13191, body => new ReceiveAttackCaveMonster { cave_mon = Monster(0, 0, 0), swords = 40, rewards = new Dictionary<string, int>() });
            cave.btnAttackMask.gameObject.SendMessage("OnClick");
            // With hp at 0 and one reward in slot 0, the chest panel opens. Swords go from 45 to
            // 40.
            game.Pump(() => cave.goNormalRewards.activeSelf);
            Assert.Equal("40", cave.lblSwordCount.text);

            // A chest picked shows its prize, which is then claimed into the found list.
            game.Answer(13193, body => new ReceiveCaveMonster { cave_mon = Monster(0, 1, 1) });
            // The pick reply marks the prize claimable (can_claim 1) in slot 1, which shows the
            // accept button.
            cave.normalSmallGameChests[0].gameObject.SendMessage("OnClick");
            UIButton accept = cave.lblNormalAccept.transform.parent.GetComponent<UIButton>();
            game.Pump(() => accept.gameObject.activeSelf);
            // The claim reply brings a new monster at full health together with two of item 10001.
            game.Answer(13194, body => new ReceiveAttackCaveMonster { cave_mon = Monster(100, 0), rewards = new Dictionary<string, int> { { "10001", 2 } } });
            accept.gameObject.SendMessage("OnClick");
            // Done once the claimed item is in the found list and the chest panel has closed.
            game.Pump(() => cave.listView.GetComponentsInChildren<SmallGameChest>().Any(c => c.itemID == 10001) && !cave.goNormalRewards.activeSelf);
            window.CloseWindow();
            EngineLoop.RunFrame();
        }
    }
}
