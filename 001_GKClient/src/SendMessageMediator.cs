/*
 * Mediator for the SendMessage view: OnCreate casts its data to a SendMessageVO and passes it to
 * the view's SetData. SetData ignores null, so data that is not a VO leaves the panel unfilled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class SendMessageMediator : GKContentMediator
{
    public new const string NAME = "SendMessageMediator";

    private GKView.SendMessageVO messageVO;

    public SendMessageMediator(object viewComponent)
        : base(NAME, viewComponent)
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
        base.OnCreate(data);
        this.messageVO = data as GKView.SendMessageVO;
        this.SendMessage.SetData(this.messageVO);
    }

    public SendMessage SendMessage
    {
        get
        {
            // The as-cast returns null when the view component is not a SendMessage.
            return this.ViewComponent as SendMessage;
        }
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        return base.ListNotificationInterests();
    }
}
