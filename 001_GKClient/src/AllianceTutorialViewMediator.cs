/*
 * Drives the join-alliance tutorial. At creation it sets the title and either hides the gold
 * reward or shows its amount. It listens to the view's join and create events and swaps the
 * tutorial dialog for the matching dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using UnityEngine;
using SELSAVIO;

public class AllianceTutorialViewMediator : GKContentMediator {
    public const string NAME = "AllianceTutorialViewMediator";
    public AllianceTutorialViewMediator(object viewComponent) : base(NAME, viewComponent) {
    }
    public override void OnRegister() {
        base.OnRegister();
        view.OnJoinHandler += View_OnJoinHandler;
        view.OnCreateHandler += View_OnCreateHandler;
    }

    /// <summary>
    /// Create hides the tutorial before showing its dialog; join shows the new dialog first and
    /// then hides the tutorial.
    /// </summary>
    void View_OnCreateHandler() {
        GKFrameManager.Instance.Hide("alliance_tutorial_dialog");
        GKFrameManager.Instance.Show("create_alliance_dialog", "create_alliance", null, "popbigwindow");
    }

    void View_OnJoinHandler() {
        GKFrameManager.Instance.Show("joinallianceview_dialog", "joinallianceview_content", null, "popbigwindow");
        GKFrameManager.Instance.Hide("alliance_tutorial_dialog");
    }

    public override void OnRemove() {
        base.OnRemove();
    }
    protected override void OnCreate(object data) {
        base.OnCreate(data);
        Dictionary<int, string> gameConfig = GDSManager.Instance.gameconfigGDS;
        // A player who already has the JOIN_ALLIANCE first attribute sees no gold. Otherwise the
        // amount comes from the game config entry, read with Convert.ToInt32, which throws on text
        // that is not a number. If the key is missing, 200 is used.
        if (PlayerProxy.Instance.IsExistFirstAttr(FIRST_ATTR.JOIN_ALLIANCE)){
            view.HideGold();
        } else if (gameConfig.ContainsKey(GameConfigGDS.ALLIANCE_JOIN_GOLD)) {
            view.InitUI(Convert.ToInt32(gameConfig[GameConfigGDS.ALLIANCE_JOIN_GOLD]));
        } else {
            view.InitUI(200);
        }
        view.lblTitle.text = I18n.T("common.joinalliance");
    }
    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
        return new Dictionary<string, Action<INotification>>();
    }
    public AllianceTutorialView view {
        get { return ViewComponent as AllianceTutorialView; }
    }
}
