/*
 * Mediates the rank preview page. On creation it sets the localized window title and runs the
 * view's one-time init. Register, remove and notification interests pass through to the base
 * unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I18N = SELSAVIO.I18N.I18n;

public class AllianceRankPreviewMediator : GKContentMediator
{
    public new const string NAME = "AllianceRankPreviewMediator";

    public AllianceRankPreviewMediator(object viewComponent)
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
        SetTitle(I18N.T("common.viewrank"));
        AllianceRankPreview.init();
    }

    public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return base.ListNotificationInterests();
    }

    /// <summary>
    /// Casts ViewComponent to the preview view; the result is null when the component is a
    /// different type.
    /// </summary>
    private AllianceRankPreview AllianceRankPreview { get { return ViewComponent as AllianceRankPreview; } }
}
