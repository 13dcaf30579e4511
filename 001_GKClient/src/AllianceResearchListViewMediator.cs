/*
 * Mediator for the research list view: on creation it takes the research type from the data, sets
 * the window title from that type's enum name and fills the view; on an "alliance_research_change"
 * notification it rebuilds the list with the type the view last stored.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;
using System;
using SELSAVIO.I18N;
public class AllianceResearchListViewMediator : GKContentMediator
{
	
	public const string NAME = "AllianceResearchListViewMediator";
	
	public AllianceResearchListViewMediator (object viewComponent) : base (NAME, viewComponent)
	{
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
		
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
	}

	protected override void OnCreate (object data)
	{
		// The creation data must be a boxed int; any other type throws here.
		int type = (int)data;
		SetTitle (I18n.T("common." + (ALLIANCE_TECH_TYPE)type));
		AllianceResearchView.clearData ();
		AllianceResearchView.initData (type);
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>>{{"alliance_research_change",allianceResearchChange}};
	}
	
	private void allianceResearchChange (INotification obj)
	{
		if(AllianceResearchView == null) {
			return;
		}
		AllianceResearchView.updateData (AllianceResearchView.type);
	}
	
	public AllianceResearchListView AllianceResearchView {
		get{
			return this.ViewComponent as AllianceResearchListView;
		}
	}
}
