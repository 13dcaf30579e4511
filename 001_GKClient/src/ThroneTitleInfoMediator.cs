/*
 * Sets up the throne title window in one of two modes and fills its tabs from ThroneBattleProxy.
 * OnCreate picks grant mode when it receives a dictionary holding a player, a tab index and a
 * type. It picks detail mode when it receives only the type number, and then starts on tab 0.
 * OnTabSelectHandler loads data for the chosen tab. The update_map_data notification re-runs it
 * for the current tab so the view refreshes. King titles and gifts are requested from the server,
 * while grant mode reuses the throne data already held for the current kingdom.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class ThroneTitleInfoMediator : GKContentMediator {
    public const string NAME = "ThroneTitleInfoMediator";

    /// <summary>
    /// Set only in grant mode and null in detail mode, in which case the gift tab requests gifts
    /// for player id 0.
    /// </summary>
    private GKClient.PlayerVO player;
    
    public ThroneTitleInfoMediator (object viewComponent) : base(NAME, viewComponent)
    {
    }

    protected override void OnCreate (object data) {
        Utils.setHNavigationWindowPaper ( ThroneTitleInfo.window );
        ThroneTitleInfo.onTabSelectHandler += OnTabSelectHandler;

        if (data is Dictionary<string,object>) {
            SetTitle(I18n.T ("common.grant.title"));
            var dic = data as Dictionary<string,object>;
            player = dic["playerId"] as GKClient.PlayerVO;
            // Convert.ToInt32 reads the boxed dictionary values whatever numeric type they were
            // stored as.
            ThroneTitleInfo.InitData(Convert.ToInt32(dic["index"]), Convert.ToInt32(dic["type"]));
        } else {
            SetTitle(I18n.T ("common.thronetitledetail"));
            ThroneTitleInfo.InitData(0, Convert.ToInt32(data));
        }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>
        {
            {"update_map_data", UpdateUI}
        };
    }

    private void UpdateUI(INotification noti)
    {
        OnTabSelectHandler(ThroneTitleInfo.currentIndex);
    }
    
    private void OnTabSelectHandler (int index) {
        if (index == 0) {
            if (ThroneTitleInfo.type == 0) {
                NetIndicatorVO indicator = null;
                // The loading indicator is built only while the king list has never loaded, so
                // later refreshes update without it.
                if (!ThroneTitleInfo.kingInfo.isInit) {
                    indicator = new NetIndicatorVO {
                        POS = INDICATOR_POS.LIST,
                        Mask = false,
                        trigger = ThroneTitleInfo.giftInfo.listView.gameObject
                    };
                }
                ThroneBattleProxy.Instance.GetThroneTitles(delegate () {
                    if (ThroneTitleInfo != null) { // 防止后端发送网络故障返回从而导致崩溃
                        var vo = ThroneBattleProxy.Instance.GetThroneInfoByKid(GKGameVO.CurrentKid);
                        ThroneTitleInfo.SetKingData(vo.titles);
                    }
                }, indicator);
            } else {
                // Grant mode sends no request and reads the cached throne info for the current
                // kingdom directly.
                var vo = ThroneBattleProxy.Instance.GetThroneInfoByKid(GKGameVO.CurrentKid);
                ThroneTitleInfo.SetGrantData(player, vo.titles);
            }
        } else {
            int playerId = player == null ? 0 : player.id;
            NetIndicatorVO indicator = null;
            if (!ThroneTitleInfo.giftInfo.isInit) {
                indicator = new NetIndicatorVO {
                    POS = INDICATOR_POS.LIST,
                    Mask = false,
                    trigger = ThroneTitleInfo.giftInfo.listView.gameObject
                };
            }
            ThroneBattleProxy.Instance.GetThroneGift(playerId, delegate () {
                if (ThroneTitleInfo != null) { // 防止后端发送网络故障返回从而导致崩溃
                    var vo = ThroneBattleProxy.Instance.GetThroneInfoByKid(GKGameVO.CurrentKid);
                    ThroneTitleInfo.SetGiftData(playerId, vo.gifts);
                }
            }, indicator);
        }
    }
    
    public ThroneTitleInfo ThroneTitleInfo
    {
        get { return ViewComponent as ThroneTitleInfo; }
    }
}
