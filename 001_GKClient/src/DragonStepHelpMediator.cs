/*
 * Passes the DragonVO given at window creation to the step help view, calling the view's clearData
 * before SetData. It listens for no notifications.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class DragonStepHelpMediator : GKContentMediator
{
    public const string NAME = "DragonStepHelpMediator";

    public DragonStepHelpMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        View.clearData();
        // The direct cast throws InvalidCastException if the creation data is not a DragonVO.
        View.SetData((DragonVO)data);
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<INotification>>();
    }

    public DragonStepHelp View
    {
        get
        {
            return ViewComponent as DragonStepHelp;
        }
    }
}
