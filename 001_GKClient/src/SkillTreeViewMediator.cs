using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

/// <summary>
/// Fills a skill tree when it shows and again whenever the player's skills change.
/// </summary>
public class SkillTreeViewMediator : GKContentMediator
{
	public new const string NAME = "SkillTreeViewMediator";

	// Each tree has its own name, so that one tree's window going does not remove the other's.
	public SkillTreeViewMediator(object viewComponent) : base(NAME + viewComponent.GetType().Name, viewComponent) { }

	protected override void OnCreate(object data)
	{
		SetTitle(I18n.T("common.skills"));
		SkillTreeView.setData();
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		IDictionary<string, Action<INotification>> result = new Dictionary<string, Action<INotification>>();
		result.Add("player_skill_change", note => SkillTreeView.setData());
		return result;
	}

	public SkillTreeView SkillTreeView { get { return ViewComponent as SkillTreeView; } }
}
