/*
 * Opens the abilities research list: sets the title, clears the view, then loads it with the
 * passed Worker and research type 5.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using SELSAVIO;

public class ResearchAbilitiesViewMediator : GKContentMediator
{
	public new const string NAME = "ResearchAbilitiesViewMediator";
	public ResearchAbilitiesViewMediator(object viewComponent) : base(NAME, viewComponent) {}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
	}
	
	public override void OnRemove (){
		base.OnRemove ();
	}
	
	protected override void OnCreate(object data){
		SetTitle (I18n.T ("common.abilities"));
		ResearchAbilitiesView.clearData ();
		// data is null when no busy research worker was found, since the board passes its worker
		// field as is.
		ResearchAbilitiesView.setData (data as Worker,5);
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string,Action<INotification>>();
	}
	
	public ResearchAbilitiesView ResearchAbilitiesView{get{return ViewComponent as ResearchAbilitiesView;}}
}
