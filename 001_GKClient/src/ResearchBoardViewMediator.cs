/*
 * Mediator for the research hub: on creation it sets the title, drops any remembered sub view and
 * reloads the busy worker, and on player_research_change it asks the view to refresh its open
 * research list.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO;
using GKClient;
public class ResearchBoardViewMediator : GKContentMediator
{
	public new const string NAME = "ResearchBoardViewMediator";
	public ResearchBoardViewMediator(object viewComponent) : base(NAME, viewComponent) {}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
	}
	
	public override void OnRemove (){
		base.OnRemove ();
	}
	
	protected override void OnCreate(object data){
		SetTitle (I18n.T ("common.research"));
		ResearchBoardView.clearData ();
		ResearchBoardView.initData ();
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		IDictionary<string, Action<INotification>> result=new Dictionary<string, Action<INotification>>();
		result.Add("player_research_change",playerResearchChange);
		return result;
	}
	//描述：监听 研究基地研究完成  在我的研究中打开的 详细研究界面（当前研究界面），研究得数据刷新
	private void playerResearchChange(INotification obj){
		// Skips the refresh while the hub is gone or inactive, since the view then has nothing
		// visible to update.
		if (null == ResearchBoardView || !ResearchBoardView.gameObject.activeSelf) {
			return;
		}
		ResearchBoardView.playerResearchChange ();
	}
	
	public ResearchBoardView ResearchBoardView{get{return ViewComponent as ResearchBoardView;}}
}
