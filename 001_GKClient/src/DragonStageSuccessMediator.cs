/*
 * Connects the stage upgrade result view to the dragon proxy. On create it titles the window with
 * the dragon's name, fills the view and hooks the window's custom close. Both the OK button and
 * closing the window call ConfirmUpgrade with the dragon's id and type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;


public class DragonStageSuccessMediator : GKContentMediator
{
	
	public const string NAME = "DragonStageSuccessMediator";
	
	
	DragonVO dragon;
	
	public DragonStageSuccessMediator (object viewComponent) : base (NAME, viewComponent)
	{
		
	}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
		// Paired with the removal in OnRemove, so a removed mediator stops receiving OK clicks.
		DragonStageSuccess.confirmUpgradeHandler += confirmUpgradeHandler;
	}
	
	public override void OnRemove ()
	{
		DragonStageSuccess.confirmUpgradeHandler -= confirmUpgradeHandler;
		base.OnRemove ();
	}
	
	protected override void OnCreate (object data)
	{
		// The creation data must be a DragonVO. Any other data leaves dragon null, and reading its
		// name on the next line throws.
		dragon = data as DragonVO;
		Dictionary<string, object> infor = new Dictionary<string, object>();
		infor["dragontype"] = dragon.name;
		SetTitle(I18n.T("dialogs.dragonstage.title", infor));
		
		DragonStageSuccess.SetData(dragon);
		DragonStageSuccess.window.OnCustomCloseHandler += CloseHandler;
	}
	
	void CloseHandler(){
		DragonProxy.Instance.ConfirmUpgrade(dragon.id,dragon.DragonType);
		DragonStageSuccess.window.CloseWindow();
	}
	
	void confirmUpgradeHandler(long dragonid, int dragon_type)
	{
		DragonProxy.Instance.ConfirmUpgrade(dragonid, dragon_type);
	}
	
	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, System.Action<INotification>>();
	}
	
	public DragonStageSuccess DragonStageSuccess
	{
		get 
		{
			return ViewComponent as DragonStageSuccess;
		}
	}
}
