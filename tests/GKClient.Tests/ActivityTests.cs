using System;
using System.Collections.Generic;
using System.Linq;
using GKServer;
using SELSAVIO.I18N;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The activities through the chrome's event button in the started main scene: the list that the
    /// server's reply gives and an activity's detail.
    /// </summary>
    public class ActivityTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public ActivityTests(StartedGame game)
        {
            this.game = game;
        }

        private static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        [Fact]
        public void ListShowsTheRunningActivitiesAndOneOpensItsDetail()
        {
            game.Answer(NetAPI.SendAPI.GET_ACTIVITY_LIST, body => new ActivityListServerVO { list = new List<ActivityServerVO> {
                new ActivityServerVO { event_id = 7, event_type = (int)ACTIVITY_TYPE.PRE, start_time = Now() - 60, end_time = Now() + 3600 },
                new ActivityServerVO { event_id = 3, event_type = (int)ACTIVITY_TYPE.SOLO, start_time = Now() - 60, end_time = Now() + 3600,
                    ext = new ActivityServerVO.Ext { key_id = 9, point = 40, req_point = new List<int> { 100, 200 } } } } });

            MainGame.Instance.chrome.rightLayout.OnOpenEvent();
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ACTIVITY_DIALOG);
            ActivityNavigation list = window.content.GetComponentInChildren<ActivityNavigation>();
            game.Pump(() => list.activity_list != null);

            ActivityMenuItem[] items = list.menuListView.GetComponentsInChildren<ActivityMenuItem>();
            Assert.Equal(new[] { "event.3.name".T(), "event.7.name".T() }, items.Select(i => i.lblSubName.text));
            Assert.Equal("40", items[0].lblSlider.text);
            Assert.False(list.empty.gameObject.activeSelf);

            // The announced activity opens its detail in the same window.
            items[1].OnClickMenu();
            ActivityPreDetailView detail = window.content.GetComponentInChildren<ActivityPreDetailView>();
            Assert.Equal("event.7.name".T(), detail.lblTitle.text);
            window.OnClose();
        }
    }
}
