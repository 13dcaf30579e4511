/*
 * Titles the step success window with the dragon's name and passes the dragon to the view's
 * SetData when the window is created. It listens for no notifications and adds nothing on register
 * or remove.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;


public class DragonStepSuccessMediator : GKContentMediator
{
    public const string NAME = "DragonStepSuccessMediator";

    public DragonStepSuccessMediator(object viewComponent) : base(NAME, viewComponent)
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
        // If the data is not a DragonVO, dragon is null and reading its name throws.
        DragonVO dragon = data as DragonVO;
        Dictionary<string, object> infor = new Dictionary<string, object>();
        infor["dragontype"] = dragon.name;
        SetTitle(I18n.T("dialogs.dragonstep.title", infor));

        DragonStepSuccess.SetData(dragon);
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<INotification>>();
    }

    public DragonStepSuccess DragonStepSuccess
    {
        get
        {
            return ViewComponent as DragonStepSuccess;
        }
    }
}
