using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

/// <summary>
/// Shows the skill whose id the window was opened with, and again whenever the player's skills
/// change (a level learned).
/// </summary>
public class SkillInfoWindowMediator : GKContentMediator
{
	public new const string NAME = "SkillInfoWindowMediator";

	public SkillInfoWindowMediator(object viewComponent) : base(NAME, viewComponent) { }

	protected override void OnCreate(object data)
	{
		SkillInfoWindow.setData(data as string);
		SetTitle(SkillInfoWindow.node.name.text);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		IDictionary<string, Action<INotification>> result = new Dictionary<string, Action<INotification>>();
		result.Add("player_skill_change", note => SkillInfoWindow.setData(SkillInfoWindow.node.ID));
		return result;
	}

	public SkillInfoWindow SkillInfoWindow { get { return ViewComponent as SkillInfoWindow; } }
}
