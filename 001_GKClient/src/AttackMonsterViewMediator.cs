/*
 * Connects AttackMonsterView to the MVC framework. On create it resolves the monster for the
 * received map cell, picks a tower or monster title, and runs clearData, initUI and initData in
 * that order, so the reward list starts empty. A player status change refreshes the hero level. A
 * finished or cancelled worker re-checks whether attacking is allowed. Both handlers skip a
 * missing or inactive view. Removal stops the view's repeating timer.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using UnityEngine;

public class AttackMonsterViewMediator : GKContentMediator
{
    public new const string NAME = "AttackMonsterViewMediator";

    public AttackMonsterViewMediator(object viewComponent) : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // Without this, the view's one-second timer keeps running after the mediator is removed.
        AttackMonsterView.clearInvoks();
    }

    protected override void OnCreate(object data)
    {
        MapCellVO cell = (MapCellVO)data;
        MonsterVO monster = MonsterProxy.Instance.getMonster(cell.obj_id, cell.obj_typeid);
        if (cell.IsFogTower)
        {
            SetTitle(I18n.T("attack.tower.title"));
        }
        else
        {
            SetTitle(I18n.T("attack.monster.title"));
        }
        AttackMonsterView.clearData();
        AttackMonsterView.initUI();
        AttackMonsterView.initData(cell, monster);
    }

    #region Notifications

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>()
        {
            {"player_status_change", UpdatePlayerStatus },
            {"finishworker",FinishWork},
            {"cancelWorker",FinishWork}
        };
    }

    private void UpdatePlayerStatus(INotification obj = null)
    {
        if (AttackMonsterView == null || !AttackMonsterView.gameObject.activeSelf)
            return;
        AttackMonsterView.setHeroLevle(PlayerProxy.Instance.Level);
    }
    private void FinishWork(INotification obj = null)
    {
        if (AttackMonsterView == null || !AttackMonsterView.gameObject.activeSelf)
            return;
        AttackMonsterView.setAttackMonsterInfo();
    }

    #endregion

    public AttackMonsterView AttackMonsterView { get { return ViewComponent as AttackMonsterView; } }
}
