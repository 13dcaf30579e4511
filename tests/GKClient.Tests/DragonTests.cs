using System.Collections.Generic;
using GKServer;
using UnityEngine;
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

        private static GKFrame Frame
        {
            get { return GKFrameManager.Instance.GKFrame; }
        }

        /// <summary>The server's dragon of type 0, hatched (idle) at level 1, and the city shows it.</summary>
        private DragonVO Dragon(int level = 1)
        {
            var info = new DragonInfoApi { dragon_type = 0, dragon_id = 8001, state = (int)DragonStatus.IDLE, level = level, power = 500,
                friendship = 30, max_friendship = 100, name = "Smaug", skill = new int[0][], talent = new long[0][] };
            game.Answer(13408, body => new DragonInfoList { player_dragons = new List<DragonInfoApi> { info } });
            game.Answer(13410, body => new DragonSevenDaysReward { player_dragon = info, summon_rewards = new List<SummonRewardApi>() });
            DragonProxy.Instance.GetDragonInfo();
            game.Pump(() => MainGame.Instance.city.dragonBuilding.gameObject.activeSelf && DragonProxy.Instance.getDragonGiftVOByType(0) != null);
            return DragonProxy.Instance.getDragonVOByType(0);
        }

        private static GKWindow TapDragon()
        {
            Frame.CloseAllWindow();
            EasyTouch.RaiseTouchUp(new Gesture { pickedObject = MainGame.Instance.city.dragonPoint.GetComponent<DragonPoint>().dragonSlot });
            EngineLoop.RunFrame();
            return Frame.getOpenWindow(WindowID.DRAGON_DIALOG);
        }

        [Fact]
        public void TheDragonInTheCityOpensItsDialogWhosePagesShowItsProperties()
        {
            DragonVO dragon = Dragon();
            GKWindow window = TapDragon();

            DragonDialog dialog = window.content.GetComponentInChildren<DragonDialog>();
            Assert.Equal("Smaug", dialog.lblDragonName.text);
            Assert.Equal("1", dialog.lblLevel.text);
            Assert.EndsWith(": 500", dialog.lblPower.text);
            Assert.True(dialog.dragonGroup.activeSelf);
        }
    }
}
