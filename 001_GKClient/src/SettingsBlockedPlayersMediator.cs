/*
 * Fills a list view with the players held by the "BlockList" proxy, reloading when registered and
 * whenever "REFRESH_MESSAGE_BLACK_LIST" arrives. Unblock clicks from the view go to the proxy with
 * the player's id and name.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;

public class SettingsBlockedPlayersMediator : SimpleListViewMediator
{
	public new const string NAME = "SettingsBlockedPlayers";
	SettingsBlockedPlayersView BlockedPlayersView { get { return this.m_viewComponent as SettingsBlockedPlayersView; } }
	
	public SettingsBlockedPlayersMediator(SimpleListView viewComponent) : base(NAME, viewComponent)
	{

	}
	
	//Run after Instantiate, it register on mediatorMap
	public override void OnRegister()
	{
		base.OnRegister();
		BlockedPlayersView.OnClickUnblock += HandleOnClickUnblock;
		ReloadList();
	}
	
	//Run after dialog remove from mediatorMap
	public override void OnRemove()
	{
		base.OnRemove();
		BlockedPlayersView.OnClickUnblock -= HandleOnClickUnblock;
	}
	
	protected override void OnCreate (object data)
	{
		//设置标题为拉黑列表
		this.SetTitle ( SELSAVIO.I18N.I18n.T ("common.manage.block.list"));
	}

	//监听拉黑列表刷新通知，ReloadList
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		// Adds to the base dictionary instead of replacing it, so the notifications the base
		// listens to are still handled.
		var _newControllerCommands = base.ListNotificationInterests();
		_newControllerCommands.Add("REFRESH_MESSAGE_BLACK_LIST", 
		  delegate(INotification arg) {
			ReloadList();
		});
		return _newControllerCommands;
	}

	//载入拉黑名单
	private void ReloadList()
	{
		var blockListProxy = Facade.RetrieveProxy("BlockList") as BlockListProxy;
		// Clearing first keeps a reload from duplicating rows; the whole block list is added as
		// one page.
		ListView.ClearList();
		ListView.AddItemsPage(blockListProxy.PlayerBlockList);
	}

	/// <summary>
	/// Does not touch the list view; rows change only when ReloadList runs.
	/// </summary>
	private void HandleOnClickUnblock(GKClient.PlayerVO obj)
	{
		var blockListProxy = Facade.RetrieveProxy("BlockList") as BlockListProxy;
		blockListProxy.UnBlockPlayer(obj.id, obj.name);
	}
}
