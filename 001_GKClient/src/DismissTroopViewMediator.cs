/*
 * Links DismissTroopView to the server. Creation hands the TroopVO to the view, and
 * DismissHandler, added on register and removed on remove, sends the {type, count} pair to
 * NetProxy and hides the quick window.
 */
using System;
using SELSAVIO.MVC;
using GKClient;

/// <summary>
/// Sends the dismissal that DismissTroopView asks for and closes the quick window.
/// </summary>
public class DismissTroopViewMediator : GKContentMediator
{
	public const string NAME = "DismissTroopViewMediator";

	public DismissTroopViewMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		View.DismissHandler += Dismiss;
	}

	public override void OnRemove()
	{
		base.OnRemove();
		View.DismissHandler -= Dismiss;
	}

	protected override void OnCreate(object data)
	{
		View.SetData(data as TroopVO);
	}

	private void Dismiss(int[] troop)
	{
		NetProxy.Instance.OnDismissTroopInCity(troop);
		QuickWindow.instance.Hide();
	}

	public DismissTroopView View
	{
		get { return ViewComponent as DismissTroopView; }
	}
}
