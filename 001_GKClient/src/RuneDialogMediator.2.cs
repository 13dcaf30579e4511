using System;
using SELSAVIO.MVC;
using UnityEngine;

public class RuneDialogMediator : GKContentMediator
{
	public const string NAME = "RuneDialogMediator";

	public RuneDialog RuneDialog {
		get {
			return ViewComponent as RuneDialog;
		}
	}

	public RuneDialogMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}

	//Run after Instantiate, it register on mediatorMap
	public override void OnRegister()
	{
		base.OnRegister();
	}

	//Run after dialog remove from mediatorMap
	public override void OnRemove()
	{
		base.OnRemove();
	}

	protected override void OnCreate (object data)
	{
		this.SetTitle (SELSAVIO.I18N.I18n.T ("common.rune.spells"));
		RuneDialog.SetData(RuneProxy.Instance.runeSetList);
	}

	/// <summary>
	/// Coming back from a child screen sets the title again and reloads the list in place instead
	/// of calling SetData.
	/// </summary>
	protected override void OnBack (object data)
	{
		this.SetTitle (SELSAVIO.I18N.I18n.T ("common.rune.spells"));
		RuneDialog.SetActiveRunInfo();
		RuneDialog.listView.ReloadData ();
	}

	/// <summary>
	/// Returns an empty map, so this mediator reacts to no notifications.
	/// </summary>
	public override System.Collections.Generic.IDictionary<string, Action<INotification> > ListNotificationInterests ()
	{
		var _newControllerCommands = new System.Collections.Generic.Dictionary<string, Action<INotification>> ();
		return _newControllerCommands;
	}
}
