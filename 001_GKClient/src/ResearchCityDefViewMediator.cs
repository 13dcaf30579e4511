/*
 * Opens the city defense research list: sets the title, clears the view, then loads it with the
 * passed Worker and research type 4.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using SELSAVIO;

public class ResearchCityDefViewMediator : GKContentMediator
{
	public new const string NAME = "ResearchCityDefViewMediator";
	public ResearchCityDefViewMediator(object viewComponent) : base(NAME, viewComponent) {}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
	}
	
	public override void OnRemove (){
		base.OnRemove ();
	}
	
	protected override void OnCreate(object data){
		SetTitle (I18n.T ("city.defense"));
		ResearchCityDefView.clearData ();
		// A non-Worker or null data value reaches setData as null.
		ResearchCityDefView.setData (data as Worker, 4);
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string,Action<INotification>>();
	}
	
	public ResearchCityDefView ResearchCityDefView{get{return ViewComponent as ResearchCityDefView;}}
}
