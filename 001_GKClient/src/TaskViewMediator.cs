/*
 * Mediator that ties a TaskView to the notification system. On create it sets the mission title,
 * stores an optional task type on the view and loads its data. While registered, it turns the
 * view's claim-transition event into a "taskViewClaimItemTransitionComplete" notification and
 * sends the view's title changes to SetTitle. Task-list and alliance-task notifications reload the
 * view, and the alliance refresh notification starts its refresh, but only while the view is
 * active.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using SELSAVIO.I18N;

public class TaskViewMediator: GKContentMediator
{
	public const string NAME = "TaskViewMediator";

	public TaskViewMediator(object viewComponent):base ( "TaskViewMediator",viewComponent )
	{

	}

	public override void OnRegister ()
	{
		base.OnRegister ();
        (m_viewComponent as TaskView).OnClaimKingdomItemTransitionComplete += OnClaimKingdomItemTransitionComplete;
        TaskView.onTitleChange += onTitleChange;
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
        (m_viewComponent as TaskView).OnClaimKingdomItemTransitionComplete -= OnClaimKingdomItemTransitionComplete;
        TaskView.onTitleChange -= onTitleChange;

	}

	private void OnClaimKingdomItemTransitionComplete()
	{
		this.Facade.SendNotification(new Notification("taskViewClaimItemTransitionComplete"));
	}

	private void onTitleChange (string str)
	{
		this.SetTitle (str);
	}

	protected override void OnCreate(object data)
	{
		SetTitle (I18n.T("common.mission"));
		if (data != null) {
			// The data is unboxed as int, so any other boxed type throws InvalidCastException.
			TaskView.taskType = (int)data;
		}
		TaskView.initData ();
	}

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>() {
            {"updateTaskListNotification", updateTaskList},
            {"updateAllianceTaskListNotification", updateTimeTaskList},
            {"alliance_task_refresh_begin",timeTaskRefreshBegin },
        };
    }

	private void updateTaskList(INotification obj)
	{
		// A hidden view is skipped, so its list is not rebuilt by this notification.
		if (TaskView != null && TaskView.gameObject.activeSelf) {
			TaskView.initData ();
		}
    }

    private void updateTimeTaskList(INotification obj)
    {
        if (TaskView != null && TaskView.gameObject.activeSelf)
        {
            TaskView.initData();
        }
    }

    private void timeTaskRefreshBegin(INotification obj)
    {
        if (TaskView != null && TaskView.gameObject.activeSelf)
        {
            TaskView.refreshBegin();

        }
    }

    public TaskView TaskView
	{
		get{ return ViewComponent as TaskView; }
	}
}
