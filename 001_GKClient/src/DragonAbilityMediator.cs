/*
 * Connects the DragonAbility view to the content framework. On create it takes the DragonVO passed
 * as data, sets the window title to the dragon's name and hands the dragon to the view. It
 * subscribes to no notifications.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;

using System;

public class DragonAbilityMediator : GKContentMediator
{
    public const string NAME = "DragonAbilityMediator";

    public DragonAbilityMediator(object viewComponent)
        : base(DragonAbilityMediator.NAME, viewComponent)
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

    public DragonAbility View
    {
        get { return ViewComponent as DragonAbility; }
    }

    protected override void OnCreate(object data)
    {
        // data must be a DragonVO; with any other object or null, `as` yields null and dragon.name
        // throws.
        var dragon = data as DragonVO;
        SetTitle(dragon.name);

        View.SetData(dragon);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {

        Dictionary<string, Action<INotification>> dic = new Dictionary<string, Action<INotification>>();

        return dic;
    }

}
