/*
 * Mediator bound to QuickWindow that adds no behavior: registration and removal go straight to the
 * base class, and it asks for no notifications, so the window works through its own methods.
 */
using System;
using System.Collections.Generic;

using SELSAVIO.MVC;
using SELSAVIO;

public class QuickWindowMediator : Mediator
{
    public new const string NAME = "QuickWindowMediator";
    public QuickWindowMediator(object viewComponent) : base(NAME, viewComponent)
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

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>();
    }

}
