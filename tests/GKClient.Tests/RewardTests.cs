using System.Collections.Generic;
using System.Linq;
using GKServer;
using SELSAVIO.I18N;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// Rewards collected through their windows in the started main scene: the castle-level
    /// achievements.
    /// </summary>
    public class RewardTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public RewardTests(StartedGame game)
        {
            this.game = game;
        }

        [Fact]
        public void CastleLevelAchievementIsCollectedOnceReachedAndNotBefore()
        {
            // Level 1 reached, level 5 not yet (the GDS rows of Data/GDS_level_achievement).
            game.Answer(13601, body => new CastleAchievementListVO { achievement_list = new List<CastleAchievementVO> {
                new CastleAchievementVO { aid = 1, status = 1, val = 1, cval = 1 }, new CastleAchievementVO { aid = 2, status = 0, val = 5, cval = 1 } } });
            GKFrameManager.Instance.Show("castlelevelachievementview_dialog", "castlelevelachievementview_content", styleId: "popbigwindow");
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.CASTLELEVELACHIEVEMENTVIEW_DIALOG);
            CastleLevelAchievementView view = window.content.GetComponentInChildren<CastleLevelAchievementView>();
            CastleLevelAchievementItem[] items = null;
            game.Pump(() => (items = view.listView.GetComponentsInChildren<CastleLevelAchievementItem>()).Length == 2);
            CastleLevelAchievementItem reached = items.Single(i => i.lblPercent.text.EndsWith("/1"));
            CastleLevelAchievementItem notYet = items.Single(i => i.lblPercent.text.EndsWith("/5"));
            Assert.Equal("2", reached.gridItemBoard.GetComponentInChildren<RewardListItem>().lblNumber.text.Trim('x', '+'));

            // One not yet reached can't be collected: nothing is asked.
            notYet.button.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            Assert.False(game.Asked(13602));

            game.Answer(13602, body => new ClaimCastleAchievementVO {
                achievement_list = new List<CastleAchievementVO> {
                    new CastleAchievementVO { aid = 1, status = 2, val = 1, cval = 1 }, new CastleAchievementVO { aid = 2, status = 0, val = 5, cval = 1 } },
                rewards = new ApiReceiveRewardsVO { inventory = new Dictionary<string, int> { { "10001", 2 } } } });
            reached.button.gameObject.SendMessage("OnClick");
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(10001) == 2
                && view.listView.GetComponentsInChildren<CastleLevelAchievementItem>().Any(i => i.lblButton.text == "common.claimed".T()));
            window.OnClose();
        }
    }
}
