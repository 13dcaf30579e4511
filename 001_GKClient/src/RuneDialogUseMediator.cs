/*
 * Connects the rune use dialog to the rune data. On creation it sets the title and hands the
 * dialog the rune list. It forwards fuse and break requests to RuneProxy, keeping the action
 * button locked until the request callback runs. On "player_item_change" it asks the dialog to
 * replay its animation, whose end refreshes the grid.
 */
using System;
using SELSAVIO.MVC;
using System.Collections.Generic;

public class RuneDialogUseMediator : GKContentMediator
{
	public const string NAME = "RuneDialogUseMediator";
	
	public RuneDialogUse RuneDialogUse {
		get {
			return ViewComponent as RuneDialogUse;	
		}
	}
	
	public RuneDialogUseMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}

	//Run after Instantiate, it register on mediatorMap
	public override void OnRegister()
	{
		base.OnRegister();
		// Attached here and detached in OnRemove, so the view stops calling into a removed
		// mediator.
		this.RuneDialogUse.OnRuseHandler += OnRuseHandler;
		this.RuneDialogUse.OnBreakHandler += OnBreakHandler;
	}
	
	//Run after dialog remove from mediatorMap
	public override void OnRemove()
	{
		this.RuneDialogUse.OnRuseHandler -= OnRuseHandler;
		this.RuneDialogUse.OnBreakHandler -= OnBreakHandler;
		base.OnRemove();
	}

	protected override void OnCreate (object data)
	{
		this.SetTitle (SELSAVIO.I18N.I18n.T ("common.rune.box"));
		RuneDialogUse.SetData(RuneProxy.Instance.RuneList);
	}

	void OnRuseHandler(GKClient.Rune rune, int count)
	{
		Utils.disabledButton (RuneDialogUse.btnOp);
		// The button stays disabled until the proxy's callback runs; the null check covers the
		// view being gone by then.
		RuneProxy.Instance.RusePlayerRune (rune, count, delegate() {
			if (RuneDialogUse != null)
			{
				Utils.enabledButton(RuneDialogUse.btnOp);
			}
		});
	}

	void OnBreakHandler(GKClient.Rune rune, int count)
	{
		Utils.disabledButton (RuneDialogUse.btnOp);
		RuneProxy.Instance.BreakPlayerRune (rune, count, delegate() {
			if (RuneDialogUse != null)
			{
				Utils.enabledButton(RuneDialogUse.btnOp);
			}
		});
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>()
		{
            { "player_item_change", UpdateRune},			
		};
	}

	void UpdateRune(INotification noti)
	{
		// ReSelect plays the slot animation first; the grid refresh follows when it finishes.
		RuneDialogUse.ReSelect ();
	}
}
