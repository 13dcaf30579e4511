/*
 * Drives the dragon screens of the running client, which is shared through the StartedGame
 * fixture, and fakes each server reply with game.Answer, keyed by a message code and computed from
 * the request body. Dragon() registers replies for codes 13408 and 13410, asks DragonProxy for the
 * dragons, and pumps frames until the proxy holds the new dragon and the city shows its building.
 * TapDragon() then hides the dragon windows, marks the tutorial done and taps the city slot that
 * opens DRAGON_DIALOG. Each test clicks buttons with SendMessage("OnClick"), answers code 13409 or
 * 13411 with the dragon the client should receive, and pumps frames until the view shows it. State
 * lives in singletons (proxies, frame manager, PlayerPrefs) and carries from test to test, so
 * every test calls Dragon() before it touches a screen.
 */
using System.Collections.Generic;
using GKServer;
using UnityEngine;
using System.Linq;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The dragon's jobs through their windows in the started main scene: the dragon in the city,
    /// its dialog and its pages (upgrade, skills, evolution), its travel and its march.
    /// </summary>
    public class DragonTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public DragonTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// The frame that holds the open windows; tests look each window up in it by its WindowID.
        /// </summary>
        private static GKFrame Frame
        {
            get { return GKFrameManager.Instance.GKFrame; }
        }

        /// <summary>
        /// Static, so it keeps counting across the tests of the class; each Dragon() call bumps it
        /// first, which makes 8002 the first id handed out.
        /// </summary>
        private static long dragonId = 8001;

        /// <summary>The server's stage status of a dragon whose last evolution is done and confirmed.</summary>
        private const int Evolved = 2;

        /// <summary>The server's dragon of type 0, hatched (idle) at level 1, and the city shows it.</summary>
        private DragonVO Dragon(int stageStatus = Evolved, int jobEnd = 0, int paid = 0, int level = 1, int[][] skill = null, DragonInfoApi second = null)
        {
            // stage_status defaults to Evolved so no stage confirmation is pending. jobEnd, paid,
            // level, skill and second let a test shape the reply, and a null skill becomes an
            // empty array so the reply always carries one.
            var info = new DragonInfoApi { dragon_type = 0, dragon_id = ++dragonId, state = (int)DragonStatus.IDLE, level = level, power = 500, stage_status = stageStatus,
                friendship = 30, max_friendship = 100, job_end_time = jobEnd, have_summon_rewards = paid, name = "Smaug", skill = skill ?? new int[0][], talent = new long[0][] };
            var dragons = new List<DragonInfoApi> { info };
            // A second dragon is appended after the first, so a list reply carries both and a
            // single-type request can find either.
            if (second != null) dragons.Add(second);
            // Asked for one type (a hatch's end), the reply is that dragon alone.
            game.Answer(13408, body => body.GetProperty("dragon_type").GetInt32() == -1 ? (object)new DragonInfoList { player_dragons = dragons }
                : new DragonInfo { player_dragon = dragons.Find(d => d.dragon_type == body.GetProperty("dragon_type").GetInt32()) ?? info });
            // A gift asked for another type (a dragon an earlier test hatched) gets this dragon.
            game.Answer(13410, body => new DragonSevenDaysReward { player_dragon = dragons.Find(d => d.dragon_type == body.GetProperty("dragon_type").GetInt32()) ?? info, summon_rewards = new List<SummonRewardApi>() });
            // This request is answered by the 13408 reply registered just above.
            DragonProxy.Instance.GetDragonInfo();
            // A new id each time tells this reply's dragon from the one held before.
            game.Pump(() => DragonProxy.Instance.getDragonVOByType(0)?.id == info.dragon_id && MainGame.Instance.city.dragonBuilding.gameObject.activeSelf && DragonProxy.Instance.getDragonGiftVOByType(0) != null);
            // The dragon is read back from the proxy rather than built here, so the test holds the
            // object the client updates; the feed test's pump on dragon.level relies on that.
            return DragonProxy.Instance.getDragonVOByType(0);
        }

        /// <summary>
        /// Hides every dragon window and the alert so nothing left open by an earlier step or test
        /// covers the dialog, runs one frame, taps the city, and returns the dragon dialog, or null
        /// if the tap opened none.
        /// </summary>
        private static GKWindow TapDragon()
        {
            foreach (string id in new[] { WindowID.DRAGON_UPGRADE_SKILL_DIALOG, WindowID.DRAGON_UPGRADE_SUCCESS_DIALOG, WindowID.DRAGON_STEP_SUCCESS_DIALOG, WindowID.DRAGON_STAGE_SUCCESS_DIALOG, WindowID.DRAGON_DIALOG, WindowID.DRAGON_TRVAL_DIALOG, WindowID.ALERT })
                GKFrameManager.Instance.Hide(id);
            EngineLoop.RunFrame();
            // The dragon's tutorial, which its dialog starts the first time, done before.
            UnityEngine.PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_smallDragonFte", "1");
            // Taps the slot of the DragonPoint in the city, as a player would, so the city's own
            // tap handling is covered rather than opening the window by id.
            StartedGame.TapCity(MainGame.Instance.city.dragonPoint.GetComponent<DragonPoint>().dragonSlot.transform);
            return Frame.getOpenWindow(WindowID.DRAGON_DIALOG);
        }

        [Fact]
        public void TheDragonInTheCityOpensItsDialogWhosePagesShowItsProperties()
        {
            DragonVO dragon = Dragon();
            GKWindow window = TapDragon();

            DragonDialog dialog = window.content.GetComponentInChildren<DragonDialog>();
            // All three values come from the reply in Dragon(): name Smaug, level 1 and power 500;
            // only the ending of the power label is checked.
            Assert.Equal("Smaug", dialog.lblDragonName.text);
            Assert.Equal("1", dialog.lblLevel.text);
            Assert.EndsWith(": 500", dialog.lblPower.text);
            Assert.True(dialog.dragonGroup.activeSelf);

            // Its upgrade page: a free feed goes to the server, whose dragon (a level up) shows.
            dialog.lblUpgrade.transform.parent.gameObject.SendMessage("OnClick");
            DragonPropView prop = window.content.GetComponentInChildren<DragonPropView>();
            // Opening the upgrade page hides the dialog, while the prop view lives in the same
            // window content.
            Assert.False(dialog.gameObject.activeSelf);
            Assert.Equal("1", prop.lblLevel.text);
            // The skill that level 2 unlocks shows locked.
            Assert.True(prop.upgradePage.skillItem.gameObject.activeSelf);
            // The free feed's reply is the dragon raised to level 2 with power 600.
            game.Answer(13409, body => new GKServer.DragonVO { item = new Dictionary<string, int>(), player_dragon = new DragonInfoApi { dragon_type = 0, dragon_id = 8001,
                state = (int)DragonStatus.IDLE, level = 2, power = 600, stage_status = Evolved, skill = new int[0][], talent = new long[0][] } });
            prop.upgradePage.btnFeedFree.gameObject.SendMessage("OnClick");
            // The pump waits on the object returned by Dragon(), so it passes only if the client
            // updates that dragon in place.
            game.Pump(() => dragon.level == 2);
            Assert.Equal("2", prop.lblLevel.text);
        }

        [Fact]
        public void ADragonWhoseStageWaitsShowsTheNewStageAndItsOkConfirmsIt()
        {
            // A WAIT stage status leaves the stage needing confirmation, so pressing the skill
            // button opens the stage success window.
            Dragon((int)DragonStageStatus.WAIT);
            DragonDialog dialog = TapDragon().content.GetComponentInChildren<DragonDialog>();
            dialog.lblSkill.transform.parent.gameObject.SendMessage("OnClick");

            GKWindow window = Frame.getOpenWindow(WindowID.DRAGON_STAGE_SUCCESS_DIALOG);
            DragonStageSuccess success = window.content.GetComponentInChildren<DragonStageSuccess>();
            Assert.EndsWith(": 2", success.lblFromLevel.text);
            Assert.Equal("3", success.lblToLevel.text);

            // Only a request with action 13 gets stage_status Evolved back; any other action gets
            // 0.
            game.Answer(13409, body => new GKServer.DragonVO { player_dragon = new DragonInfoApi { dragon_type = 0, dragon_id = 8001, state = (int)DragonStatus.IDLE, level = 1,
                stage_status = body.GetProperty("action").GetInt32() == 13 ? Evolved : 0, skill = new int[0][], talent = new long[0][] } });
            success.btnOK.gameObject.SendMessage("OnClick");
            // IsStagingNeedConfirm turning false shows the confirmed reply was applied, and the
            // window is then checked to be closed.
            game.Pump(() => !DragonProxy.Instance.getDragonVOByType(0).IsStagingNeedConfirm);
            Assert.Null(Frame.getOpenWindow(WindowID.DRAGON_STAGE_SUCCESS_DIALOG));
        }
    
        [Fact]
        public void AStepUpTakesTheSoulStonesItNeedsAndShowsTheNewStep()
        {
            Dragon();
            DragonDialog dialog = TapDragon().content.GetComponentInChildren<DragonDialog>();
            // The talent button opens the prop view on its talent page, where the step button
            // lives.
            dialog.lblTalent.transform.parent.gameObject.SendMessage("OnClick");
            DragonTalentPage page = dialog.window.content.GetComponentInChildren<DragonPropView>().talentPage;

            // Too few soul stones: the step can't be asked for.
            Assert.True(page.btnStep.gameObject.activeSelf);
            Assert.False(page.btnStep.isEnabled);

            // With them, the page opened again (from the dialog in the city) asks for it.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "20001", 2 } });
            dialog = TapDragon().content.GetComponentInChildren<DragonDialog>();
            dialog.lblTalent.transform.parent.gameObject.SendMessage("OnClick");
            page = dialog.window.content.GetComponentInChildren<DragonPropView>().talentPage;
            Assert.True(page.btnStep.isEnabled);
            // stage_step is 1 only for action 18, so the step button must send that action for
            // dialog.dragon.stage_step to read 1 afterwards.
            game.Answer(13409, body => new GKServer.DragonVO { item = new Dictionary<string, int> { { "20001", 0 } }, player_dragon = new DragonInfoApi { dragon_type = 0, dragon_id = 8001,
                state = (int)DragonStatus.IDLE, level = 1, stage_status = Evolved, stage_step = body.GetProperty("action").GetInt32() == 18 ? 1 : 0, skill = new int[0][], talent = new long[0][] } });
            page.btnStep.gameObject.SendMessage("OnClick");
            game.Pump(() => Frame.getOpenWindow(WindowID.DRAGON_STEP_SUCCESS_DIALOG) != null);
            // dialog.dragon is the dialog's own reference, so this checks that the reply reached
            // the object the dialog shows.
            Assert.Equal(1, dialog.dragon.stage_step);
            Assert.Equal(0, ItemProxy.Instance.getPlayerItemCount(20001));

            // The success window: the step from 0 to 1 and the leadership it adds (5), the step's other effects (none) hidden.
            DragonStepSuccess success = Frame.getOpenWindow(WindowID.DRAGON_STEP_SUCCESS_DIALOG).content.GetComponentInChildren<DragonStepSuccess>();
            Assert.Equal(new[] { "0", "1", "+5" }, new[] { success.lblFromLevel.text, success.lblToLevel.text, success.goEffect[0].transform.Find("lblFrom").GetComponent<UILabel>().text });
            Assert.False(success.goEffect[1].activeSelf);
            success.btnConfirm.gameObject.SendMessage("OnClick");
            // The close after Confirm is checked only after one frame has run.
            EngineLoop.RunFrame();
            Assert.Null(Frame.getOpenWindow(WindowID.DRAGON_STEP_SUCCESS_DIALOG));
        }
    

        [Fact]
        public void TheDragonIsSentTravellingFromItsDialogAndEndingItEarlyAsksFirst()
        {

            Dragon();
            // btnTraval opens DRAGON_TRVAL_DIALOG; the travel label and the empty group show the
            // idle state before any travel.
            TapDragon().content.GetComponentInChildren<DragonDialog>().btnTraval.gameObject.SendMessage("OnClick");
            DragonTravalConfirm traval = Frame.getOpenWindow(WindowID.DRAGON_TRVAL_DIALOG).content.GetComponentInChildren<DragonTravalConfirm>();
            Assert.Equal(SELSAVIO.I18N.I18n.T("common.dragontraval"), traval.lblBtn.text);
            Assert.True(traval.empty.activeSelf);

            // Action 2 gets state TRAVALING with a job end 3600 s past server time, and any other
            // action gets IDLE, so the pump only ends if btnSet sent action 2.
            game.Answer(13409, body => new GKServer.DragonVO { player_dragon = new DragonInfoApi { dragon_type = 0, dragon_id = 8001, level = 1, stage_status = Evolved, skill = new int[0][], talent = new long[0][],
                state = (int)(body.GetProperty("action").GetInt32() == 2 ? DragonStatus.TRAVALING : DragonStatus.IDLE), job_end_time = Settings.ServerTime + 3600 } });
            traval.btnSet.gameObject.SendMessage("OnClick");
            // The travelling group showing, the label switching to the finish text and IsTravaling
            // on the proxy's dragon all come from the same reply.
            game.Pump(() => traval.travalingGroup.activeSelf);
            Assert.Equal(SELSAVIO.I18N.I18n.T("common.finishdragontraval"), traval.lblBtn.text);
            Assert.True(DragonProxy.Instance.getDragonVOByType(0).IsTravaling);

            // Ending it early: the code's own question first.
            traval.btnSet.gameObject.SendMessage("OnClick");
            // The travel group still shows because the early end waits on the alert, which this
            // test never answers.
            Assert.Equal(SELSAVIO.I18N.I18n.T("confirm.notice.dragontraval.cancel"), Frame.getOpenWindow(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            Assert.True(traval.travalingGroup.activeSelf);
        }
    

        [Fact]
        public void TheDragonJoinsAMarchFromItsSelectionOnlyWhenCloseEnough()
        {
            // The dragon button of the troops to gather a food tile.
            DragonVO dragon = Dragon();
            GKFrameManager.Instance.Hide(WindowID.ALERT);
            // GoTo places the view at 400,400 with a level 1 food tile at 402,399 in the scene.
            Map map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.FOOD, obj_id = 8401, x = 402, y = 399, level = 1 });
            // The tile info reply gives the tile a total of 90000; the tap waits until the cell's
            // extraInfo.total is above 0, which means this reply has landed.
            game.Answer(NetAPI.SendAPI.GETSCENE_INFO, body => new ServerResponseTileInfo { obj_id = 8401, obj_type = (int)MapTypeConstants.FOOD, x = 402, y = 399, total = 90000 });
            game.Tap(map, 402, 399, "ico_occpy", () => map.hexLayer.FindCell(402, 399).VO.extraInfo.total > 0);
            SELSAVIO.SelectTroopList troops = null;
            // The pump assigns troops inside its condition, so troops is set once both the window
            // and its list exist.
            game.Pump(() => Frame.getOpenWindow(WindowID.SELECT_TROOPS) != null
                && (troops = Frame.getOpenWindow(WindowID.SELECT_TROOPS).content.GetComponentInChildren<SELSAVIO.SelectTroopList>()) != null);
            troops.btnDragon.gameObject.SendMessage("OnClick");
            // The dragon button opens a QuickWindow rather than a frame window; the dragon shown
            // is checked by the first list item's name.
            DragonMarchSelect select = QuickWindow.instance.content.GetComponentInChildren<DragonMarchSelect>();
            Assert.Equal(dragon.name, select.listView.GetComponentInChildren<DragonMarchSelectItem>().name.text);
            // Too little closeness: the code's own notice, no dragon deployed.
            select.btnDeploy.gameObject.SendMessage("OnClick");
            Assert.Equal(SELSAVIO.I18N.I18n.T("alert.notice.dragon.battle.intimacy"), Frame.getOpenWindow(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            // goUndeploy hidden means no dragon was added to the troops.
            Assert.False(troops.goUndeploy.activeSelf);

            // Closeness runs down with the time left: 24000 s at 0.0025 a second is 60 of 100.
            Dragon(Evolved, Settings.ServerTime + 24000);
            game.Pump(() => DragonProxy.Instance.getDragonVOByType(0).isMoreIntimacy);
            select.btnDeploy.gameObject.SendMessage("OnClick");
            // goUndeploy showing means the dragon joined the troops.
            game.Pump(() => troops.goUndeploy.activeSelf);
            // The alert and troop window are closed and the map button is pressed to go back, so
            // later tests in the class start in the city, where TapDragon taps.
            GKFrameManager.Instance.Hide(WindowID.ALERT);
            GKFrameManager.Instance.Hide(WindowID.SELECT_TROOPS);
            MainGame.Instance.chrome.sceneSwitch.btnMap.gameObject.SendMessage("OnClick");
            game.Pump(() => MainGame.state == SceneState.CITY && MainGame.Instance.city.gameObject.activeInHierarchy);
        }
    

        [Fact]
        public void TheSevenDayGiftOfACalledDragonClaimsItsDayAndThenShowsItClaimed()
        {
            // A dragon whose gift is paid for.
            Dragon(Evolved, 0, 1);
            // Both replies capture claimed: it stays 0 until the claim reply stores the index
            // sent, and from then on the gift reply gives day 0 status 2 instead of 1.
            int claimed = 0;
            // Seven days with one item 20001 each; day 0 reads 1 while unclaimed and 2 once
            // claimed is set, and every later day reads 0.
            game.Answer(13410, body => new DragonSevenDaysReward { player_dragon = new DragonInfoApi { dragon_type = 0, dragon_id = 8001, state = (int)DragonStatus.IDLE, level = 1, stage_status = Evolved,
                    have_summon_rewards = 1, skill = new int[0][], talent = new long[0][] }, iap_cfg = new List<IapGDS> { new IapGDS { iap_id = 1, iap_value = 499 } },
                summon_rewards = new List<SummonRewardApi>(System.Linq.Enumerable.Range(0, 7).Select(d => new SummonRewardApi { rewards = new[] { new[] { 0, 20001, 1 } },
                    reward_status = d > 0 ? 0 : claimed > 0 ? 2 : 1 })) });
            DragonProxy.Instance.GetDragonGift(0);
            // The pump waits for all seven days and for IsPaymentCall on the dragon; the only paid
            // flag in these replies is have_summon_rewards 1.
            game.Pump(() => DragonProxy.Instance.getDragonGiftVOByType(0).itemList.Count == 7 && DragonProxy.Instance.getDragonVOByType(0).IsPaymentCall);
            // The dragon dialog's gift chest, for a dragon whose gift is paid for.
            TapDragon().content.GetComponentInChildren<DragonDialog>().btnGiftChest.gameObject.SendMessage("OnClick");
            DragonSevenDaysLoginView gift = Frame.getOpenWindow(WindowID.DRAGON_SEVENDAYS_LOGIN_DIALOG).content.GetComponentInChildren<DragonSevenDaysLoginView>();
            // Day 0 at status 1 shows the claim label and the first cell's effect.
            Assert.Equal(SELSAVIO.I18N.I18n.T("common.claim"), gift.lblClaim.text);
            Assert.True(gift.cells[0].effect.activeSelf);

            // The claim reply records the index the client sends and returns one item 20001 in the
            // inventory.
            game.Answer(13411, body => { claimed = body.GetProperty("index").GetInt32(); return new DragonSevenDaysClaimServerVO { rewards = new ApiReceiveRewardsVO { inventory = new Dictionary<string, int> { { "20001", 1 } } } }; });
            gift.btnClaim.gameObject.SendMessage("OnClick");
            game.Pump(() => gift.lblClaim.text == SELSAVIO.I18N.I18n.T("common.claimed"));
            Assert.Equal(1, claimed);
            // The count of 1 comes from the claim reply's inventory.
            Assert.Equal(1, ItemProxy.Instance.getPlayerItemCount(20001));
            // A claimed day can't be claimed again.
            Assert.False(gift.btnClaim.isEnabled);
        }
    

        [Fact]
        public void ADragonFoundAtAHigherLevelWithNoDialogOpenShowsItsLevelUp()
        {
            Dragon();
            // With none of these windows open, a level rise seen in a plain info refresh must open
            // the upgrade success window by itself.
            foreach (string id in new[] { WindowID.DRAGON_DIALOG, WindowID.DRAGON_PROP_DIALOG, WindowID.DRAGON_UPGRADE_SUCCESS_DIALOG })
                GKFrameManager.Instance.Hide(id);
            // The list reply now has the dragon at level 2, one above the level 1 that Dragon()
            // set, so the window shows 1 to 2.
            game.Answer(13408, body => new DragonInfoList { player_dragons = new List<DragonInfoApi> { new DragonInfoApi { dragon_type = 0, dragon_id = 8001, state = (int)DragonStatus.IDLE, level = 2,
                stage_status = Evolved, skill = new int[0][], talent = new long[0][] } } });
            DragonProxy.Instance.GetDragonInfo();
            game.Pump(() => Frame.getOpenWindow(WindowID.DRAGON_UPGRADE_SUCCESS_DIALOG) != null);
            DragonUpgradeSuccess success = Frame.getOpenWindow(WindowID.DRAGON_UPGRADE_SUCCESS_DIALOG).content.GetComponentInChildren<DragonUpgradeSuccess>();
            Assert.Equal("1", success.lblFromLevel.text);
            Assert.Equal("2", success.lblToLevel.text);
            // No frame runs between the click and the check, so the close must take effect at
            // once.
            success.lblConfirm.transform.parent.gameObject.SendMessage("OnClick");
            Assert.Null(Frame.getOpenWindow(WindowID.DRAGON_UPGRADE_SUCCESS_DIALOG));
        }
    
        [Fact]
        public void ASkillStarIsUpgradedWithItsSkillStonesFromTheSkillPage()
        {
            // Level 2 with one skill row {101, 0}: skill 101 with 0 as its second value, which the
            // later reply raises to 1.
            DragonVO dragon = Dragon(Evolved, 0, 0, 2, new[] { new[] { 101, 0 } });
            // Item 20002 is set to 0 first, so the disabled case holds whatever earlier tests
            // left.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "20002", 0 } });
            DragonDialog dialog = TapDragon().content.GetComponentInChildren<DragonDialog>();
            dialog.lblSkill.transform.parent.gameObject.SendMessage("OnClick");
            DragonSkillItem item = dialog.window.content.GetComponentInChildren<DragonPropView>().skillPage.GetComponentInChildren<DragonSkillItem>();
            Assert.True(item.unlockGroup.activeSelf);
            item.btnUpgrade.gameObject.SendMessage("OnClick");
            DragonUpgradeSkill upgrade = Frame.getOpenWindow(WindowID.DRAGON_UPGRADE_SKILL_DIALOG).content.GetComponentInChildren<DragonUpgradeSkill>();
            // Before the upgrade the effect reads 5% now and 10% next; after one upgrade both move
            // up by 5, checked at the end as 10% and 15%.
            Assert.Equal("5%", upgrade.lblEffectFromValue[0].text);
            Assert.Equal("10%", upgrade.lblEffectToValue[0].text);
            // Too few skill stones: the star can't be asked for.
            Assert.False(upgrade.btnUpgrade.isEnabled);

            // The window is hidden and a frame runs before the stones are given, then the window
            // is reopened from the same skill item so it reads the new count.
            GKFrameManager.Instance.Hide(WindowID.DRAGON_UPGRADE_SKILL_DIALOG);
            EngineLoop.RunFrame();
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "20002", 2 } });
            item.btnUpgrade.gameObject.SendMessage("OnClick");
            upgrade = Frame.getOpenWindow(WindowID.DRAGON_UPGRADE_SKILL_DIALOG).content.GetComponentInChildren<DragonUpgradeSkill>();
            Assert.True(upgrade.btnUpgrade.isEnabled);
            // The reply echoes the request's skill_id and gives 1 only for action 14, so the
            // effect labels move only if the button sent both.
            game.Answer(13409, body => new GKServer.DragonVO { item = new Dictionary<string, int> { { "20002", 0 } }, player_dragon = new DragonInfoApi { dragon_type = 0, dragon_id = 8001,
                state = (int)DragonStatus.IDLE, level = 2, stage_status = Evolved, skill = new[] { new[] { body.GetProperty("skill_id").GetInt32(), body.GetProperty("action").GetInt32() == 14 ? 1 : 0 } }, talent = new long[0][] } });
            upgrade.btnUpgrade.gameObject.SendMessage("OnClick");
            // Waiting on the label rather than the proxy checks that the open window itself
            // refreshed.
            game.Pump(() => upgrade.lblEffectFromValue[0].text == "10%");
            Assert.Equal("15%", upgrade.lblEffectToValue[0].text);
            Assert.Equal(0, ItemProxy.Instance.getPlayerItemCount(20002));
        }
    
        [Fact]
        public void AnUnopenedDragonShowsWhatItsHatchNeedsAndItsEggShowsItsAbilities()
        {
            // A second dragon of type 1 in state NONE, listed beside the type 0 dragon by
            // Dragon().
            var second = new DragonInfoApi { dragon_type = 1, dragon_id = 8002, state = (int)DragonStatus.NONE, level = 1, skill = new int[0][], talent = new long[0][] };
            Dragon(Evolved, 0, 0, 1, null, second);
            // Item 20001 is set to 0 so the hatch starts out blocked.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "20001", 0 } });
            DragonDialog dialog = TapDragon().content.GetComponentInChildren<DragonDialog>();
            // The right arrow moves the dialog to the next dragon; the pump waits until the dialog
            // shows type 1.
            dialog.rightArrow.SendMessage("OnClick");
            game.Pump(() => dialog.dragon.DragonType == 1);

            // Its egg: the abilities that it will have, each skill with the level that unlocks it.
            dialog.GetComponentsInChildren<DragonDialogItem>().First(i => i.dragon.DragonType == 1).eggTexture.gameObject.SendMessage("OnClick");
            DragonAbility ability = Frame.getOpenWindow(WindowID.DRAGON_ABILITY_DIALOG).content.GetComponentInChildren<DragonAbility>();
            // The first skill item's name is level 1 put through the common.level.value format.
            Assert.Equal(string.Format(SELSAVIO.I18N.I18n.T("common.level.value"), 1), ability.GetComponentInChildren<DragonAbilitySkillItem>().name.text);
            GKFrameManager.Instance.Hide(WindowID.DRAGON_ABILITY_DIALOG);

            // Its hatch needs the first dragon at level 1 and a soul stone: without the stone it can't be asked for.
            dialog.lblDragon.transform.parent.gameObject.SendMessage("OnClick");
            DragonCondition condition = QuickWindow.instance.content.GetComponentInChildren<DragonCondition>();
            // The two labels differ only in the leading color tag and the count: 1/1 is met and
            // 0/1 is not.
            Assert.Equal("[66FF71]1[EBE9E5]/1", condition.dragonLevelNum.text);
            Assert.Equal("[E12E14]0[EBE9E5]/1", condition.itemNum.text);
            Assert.False(condition.btnHatch.isEnabled);

            // As with the other pages, the quick window is closed and a frame runs before the item
            // is given, then the condition window is reopened.
            QuickWindow.instance.Hide();
            EngineLoop.RunFrame();
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "20001", 1 } });
            dialog.lblDragon.transform.parent.gameObject.SendMessage("OnClick");
            condition = QuickWindow.instance.content.GetComponentInChildren<DragonCondition>();
            Assert.True(condition.btnHatch.isEnabled);
            // Action 0 gets EGG and anything else gets NONE; dragon_type echoes the request, so
            // the hatch must name type 1 for the pump on type 1 to pass.
            game.Answer(13409, body => new GKServer.DragonVO { player_dragon = new DragonInfoApi { dragon_type = body.GetProperty("dragon_type").GetInt32(), dragon_id = 8002,
                level = 1, state = (int)(body.GetProperty("action").GetInt32() == 0 ? DragonStatus.EGG : DragonStatus.NONE), skill = new int[0][], talent = new long[0][] } });
            condition.btnHatch.gameObject.SendMessage("OnClick");
            game.Pump(() => DragonProxy.Instance.getDragonVOByType(1).IsEgg);
            // Once the dragon is an egg, lblDragon offers the call text instead of the hatch.
            Assert.Equal(SELSAVIO.I18N.I18n.T("common.calldragon"), dialog.lblDragon.text);
        }
    
        [Fact]
        public void TheEvolvePagesHelpListsTheDragonsStepsWithItsOwnMarked()
        {
            Dragon();
            DragonDialog dialog = TapDragon().content.GetComponentInChildren<DragonDialog>();
            dialog.lblTalent.transform.parent.gameObject.SendMessage("OnClick");
            // btnHelp is found by its child name under the talent page.
            dialog.window.content.GetComponentInChildren<DragonPropView>().talentPage.transform.Find("btnHelp").gameObject.SendMessage("OnClick");
            DragonStepHelp help = Frame.getOpenWindow(WindowID.DRAGON_STEP_HELP_DIALOG).content.GetComponentInChildren<DragonStepHelp>();
            // Rows are sorted by ItemIndex so the checks don't depend on the list view's child
            // order.
            DragonStepHelpItem[] rows = help.listView.GetComponentsInChildren<DragonStepHelpItem>().OrderBy(r => r.ItemIndex).ToArray();
            Assert.Equal(new[] { "0", "1", "2", "0" }, rows.Select(r => r.lblData[1].text));
            // Rows read 0, 1, 2, 0; the first row, the dragon's own step 0, gets SELECT, and the
            // rows after it alternate DARK, LIGHT, DARK.
            Assert.Equal(new[] { DragonStepHelpItem.SELECT, DragonStepHelpItem.DARK, DragonStepHelpItem.LIGHT, DragonStepHelpItem.DARK }, rows.Select(r => r.bg.spriteName));
            // Hidden at the end because TapDragon does not hide this window, so the next test
            // would otherwise find it open.
            GKFrameManager.Instance.Hide(WindowID.DRAGON_STEP_HELP_DIALOG);
        }
    }
}
