using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

/// <summary>
/// Sets the skills title and shows the unspent points again whenever the player's skills change.
/// </summary>
public class SkillNavigationMediator : GKContentMediator
{
	public new const string NAME = "SkillNavigationMediator";

	public SkillNavigationMediator(object viewComponent) : base(NAME, viewComponent) { }

	protected override void OnCreate(object data)
	{
		SetTitle(I18n.T("common.skills"));
		SkillNavigation.initData();
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		IDictionary<string, Action<INotification>> result = new Dictionary<string, Action<INotification>>();
		result.Add("player_skill_change", note => SkillNavigation.initData());
		return result;
	}

	public SkillNavigation SkillNavigation { get { return ViewComponent as SkillNavigation; } }
}
