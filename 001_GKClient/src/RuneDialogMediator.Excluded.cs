/*
 * Mediator for RuneDialog that fetches the player's rune sets through RuneProxy and fills the
 * dialog in a callback, then refreshes the active set summary on PLAYER_STATUS_CHANGE.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SELSAVIO.MVC;
using SELSAVIO;
using GKClient;

public class RuneDialogMediator : GKContentMediator
{
    public const string NAME = "RuneDialogMediator";

    public RuneDialogMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        // Hides the content of the window's parent before the base removal runs.
        Window.parent.HideContent();
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        // The dialog is filled only when the callback delivers the sets.
        RuneProxy.Instance.GetPlayerRunes((List<RuneSet> runeSets) =>
        {
            RuneDialog.SetData(runeSets);
        });
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>() 
        {
            {NotiConst.PLAYER_STATUS_CHANGE, UpdateData}
        };
    }

    void UpdateData(INotification noti)
    {
        RuneDialog.SetActiveRunInfo();
    }

    public RuneDialog RuneDialog
    {
        get
        {
            return ViewComponent as RuneDialog;
        }
    }
}
