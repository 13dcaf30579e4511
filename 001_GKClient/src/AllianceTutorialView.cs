/*
 * Tutorial panel offering to join or create an alliance. It shows seven localized description
 * lines, an optional gold reward and two buttons. The mediator calls either InitUI or HideGold at
 * creation. Button clicks are raised as events, which the mediator turns into dialog changes.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using UnityEngine;

[SELSAVIO.MVC.Register(typeof(AllianceTutorialViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentIDAttribute("alliance_tutorial_content")]
public class AllianceTutorialView : GKContent {
    public UILabel[] lblDescs;
    public UILabel lblGold, lblDesc, lblJoin, lblCreate;
    public GameObject gold;
    public FlagFloat flag;
    public UILabel lblTitle;
    public UIPanel contentPanel;
    public DepthAdjust flagDepth;
    public GameObject btn_group;
    void Start() {
        lblJoin.text = I18n.T("common.join");
        lblCreate.text = I18n.T("common.create");
        // lblDescs needs at least seven entries, matching tutorial keys 0 to 6.
        for (int i = 0; i < 7; i++) {
            lblDescs[i].text = I18n.T("alliance.join.tutorial." + i.ToString());
        }
        flag.notRun = false;
    }

    /// <summary>
    /// Keeps the flag one render queue below the content panel, and assigns only on change.
    /// </summary>
    public void LateUpdate() {
        int queue = contentPanel.startingRenderQueue - 1;
        if (flagDepth.renderQueue != queue) {
            flagDepth.renderQueue = queue;
        }
    }

    public void InitUI(int gold) {
        lblGold.text = gold.ToString();
        lblDesc.text = I18n.T("alliance.join.tutorial.gold", new Dictionary<string, object>() { {"gold", gold} });
    }
    public void HideGold() {
        gold.gameObject.SetActive(false);
        lblDesc.gameObject.SetActive(false);
        // With the gold hidden, the buttons move to a fixed local position of (0, 70, 0).
        btn_group.gameObject.transform.localPosition = new Vector3(0f, 70f, 0f);
    }

    public event Action OnJoinHandler;
    public event Action OnCreateHandler;
    /// <summary>
    /// With no subscriber the click does nothing.
    /// </summary>
    public void OnClickJoin() {
        if (OnJoinHandler != null) {
            OnJoinHandler();
        }
    }

    public void OnClickCreate() {
        if (OnCreateHandler != null) {
            OnCreateHandler();
        }
    }
}
