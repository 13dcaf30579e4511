/*
 * Mediator for RuneDialogDetails that forwards activate and cancel to RuneProxy and reruns the
 * view's SetActive on "player_status_change", so the buttons follow the player's active rune.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using SELSAVIO.MVC;
using SELSAVIO;
using GKClient;

public class RuneDialogDetailsMediator : GKContentMediator
{
    public new const string NAME = "RuneDialogDetailsMediator";

    public RuneDialogDetailsMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();
        // Added here and removed in OnRemove, so handlers do not pile up across registrations.
        RuneDialogDetails.activeHandler += ActiveHandler;
        RuneDialogDetails.unActiveHandler += UnActiveHandler;
    }

    public override void OnRemove()
    {
        RuneDialogDetails.activeHandler -= ActiveHandler;
        RuneDialogDetails.unActiveHandler -= UnActiveHandler;
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        // Expects the dictionary built by RuneDialog.showRuneSetItemDetails, with the keys "set"
        // and "isactive".
        Dictionary<string, object> dic = data as Dictionary<string, object>;

        RuneSet set = dic["set"] as RuneSet;
        bool isActive = Convert.ToBoolean(dic["isactive"]);

        SetTitle(set.name);
        RuneDialogDetails.SetData(set, isActive);
    }

    void ActiveHandler(RuneSet set)
    {
        RuneProxy.Instance.OnActivePlayerRune(set);
    }

    void UnActiveHandler(RuneSet set)
    {
        RuneProxy.Instance.OnUnActivePlayerRune(set);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>() 
        {
            {"player_status_change", UpdateData}
        };
    }

    void UpdateData(INotification noti)
    {
        // Rebuilds only the active state and buttons; the banner and effect list stay as they are.
        RuneDialogDetails.SetActive();
    }

    public RuneDialogDetails RuneDialogDetails
    {
        get
        {
            return ViewComponent as RuneDialogDetails;
        }
    }
}
