using System.Collections.Generic;
using FastDelegate = System.Action<SELSAVIO.MVC.INotification>;
using System;

/// <summary>
/// Refreshes the research board whenever a worker starts, progresses or finishes.
/// </summary>
public class AllianceResearchBoardViewMediator : GKContentMediator
{
    public new const string NAME = "AllianceResearchBoardViewMediator";

    public AllianceResearchBoardViewMediator(object viewComponent) : base(NAME, viewComponent)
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
        SetTitle(I18N.T("common.alliance_research"));
        view.initData();
    }

    public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        // Only the worker events are listed, without the base interests.
        return new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>>()
        {
             {"worker_start", UpdateResearch},
             {"worker_doing", UpdateResearch},
             {"finishworker", UpdateResearch}
        };
    }

    private void UpdateResearch(SELSAVIO.MVC.INotification obj)
    {
        // A notification can arrive after the view is gone, so it is skipped then.
        if (view == null)
        {
            return;
        }
        view.initData();
    }

    public AllianceResearchBoardView view
    {
        get { return ViewComponent as AllianceResearchBoardView; }
    }
}
