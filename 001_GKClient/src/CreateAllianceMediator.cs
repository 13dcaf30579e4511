using System;
using SELSAVIO.I18N;

/// <summary>
/// Sends the new alliance; once the server has made it the player's, the window closes and the
/// alliance opens as the alliance button opens it.
/// </summary>
public class CreateAllianceMediator : GKContentMediator
{
	public const string NAME = "CreateAllianceMediator";

	public CreateAllianceMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		View.OnCreateHandler += OnCreateHandler;
	}

	public override void OnRemove()
	{
		base.OnRemove();
		View.OnCreateHandler -= OnCreateHandler;
	}

	protected override void OnCreate(object data)
	{
		base.OnCreate(data);
		SetTitle(I18n.T("common.create") + " " + I18n.T("common.alliance"));
	}

	private void OnCreateHandler(string name, string tag, string language, string badge)
	{
		AllianceProxy.Instance.CreateAlliance(name, tag, language, badge, () =>
		{
			GKFrameManager.Instance.Hide(WindowID.CREATE_ALLIANCE_DIALOG);
			Utils.PressAllianceButton(false);
		});
	}

	CreateAlliance View
	{
		get { return ViewComponent as CreateAlliance; }
	}
}
