/*
 * Runs the join-alliance tutorial. Starting it registers a new JoinAllianceFTECommand for three
 * follow-up names, makes "CircleDefault" the only default highlight prefab and starts a one-step
 * task. Going to the leader hides the alliance dialog and moves the map to the leader's
 * coordinates. It then sends goto_alliance_leader_cell_ok, after "hide_cloud" when coming from the
 * city or after half a second otherwise. Finding a teleport cell sends complete_teleport_fte,
 * recenters on the recommended cell and, half a second later, checks the city relocation rules
 * there.
 */
using UnityEngine;
using System.Collections;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using System.Collections.Generic;

public class JoinAllianceFTECommand : SimpleCommand
{
	// Notfications that this command knows about
	public static class NotificationNames
	{
		public const string START_JOINALLIANCE_FTE = "start_join_alliance_fte";
		public const string WAIT_OPEN_ALERT = "wait_open_alert";
		public const string GOTO_ALLIANCE_LEADER_CELL = "goto_alliance_leader_cell";
		public const string GOTO_ALLIANCE_LEADER_CELL_OK = "goto_alliance_leader_cell_ok";
		public const string FIND_TELEPORT_CELL = "find_teleport_cell";
		public const string COMPLETE_TELEPORT_FTE = "complete_teleport_fte";
	}

	// List for notifications to register when command is called
	private List<string> m_NotificationInterests = new List<string>
	{
		NotificationNames.WAIT_OPEN_ALERT,
		NotificationNames.GOTO_ALLIANCE_LEADER_CELL,
		NotificationNames.FIND_TELEPORT_CELL,
	};

	public override void Execute( INotification notification )
	{
		base.Execute( notification );
		switch(notification.Name)
		{
			case NotificationNames.START_JOINALLIANCE_FTE:
			{
				StartJoinAllianceFTE();
			}
				break;
			case NotificationNames.GOTO_ALLIANCE_LEADER_CELL:
				GotoAllianceLeaderCell();
				break;
			case "hide_cloud":
				ReadyGOTORecommendCell();
				break;
			case NotificationNames.FIND_TELEPORT_CELL:
				FindTeleportCell();
				break;
		}
	}

	private void StartJoinAllianceFTE()
	{
		foreach(string interst in m_NotificationInterests)
		{
			// Each follow-up notification gets a fresh instance, so no fields carry state between
			// steps.
			Facade.RegisterCommand( interst, ()=>{return new JoinAllianceFTECommand();});
		}
		TutorialView.Instance.Clear();
		for(int i = 0; i< TutorialView.Instance.HighlightPrefabs.Count;i++){
			TutorialView.HighlightPrefab prefab = TutorialView.Instance.HighlightPrefabs[i];
			prefab.IsDefault = (prefab.ID == "CircleDefault");
			TutorialView.Instance.HighlightPrefabs[i] = prefab;
		}
		TutorialProxy tutorialProxy = (TutorialProxy)Facade.RetrieveProxy("Tutorial");
		tutorialProxy.StartTask( new JoinAllianceTutorialTask() );
	}

	private void GotoAllianceLeaderCell()
	{   
		GKFrameManager.Instance.Hide( "alliance_dialog" );
		int localX = AllianceProxy.Instance.LeaderX;
		int localY = AllianceProxy.Instance.LeaderY;
		if( SceneProxy.Instance.inCity() )
		{
			// "hide_cloud" is registered only on the path that leaves the city.
			// ReadyGOTORecommendCell removes it on first use, so the OK fires once.
			Facade.RegisterCommand( "hide_cloud", ()=>{return new JoinAllianceFTECommand();});
			MapProxy.Instance.GoToMap(localX,localY);
			return;
		}
		else
		{
			MapProxy.Instance.GoToMap(localX,localY);
			// The coroutine runs on TutorialView.Instance, so Unity stops it if that object is
			// disabled or destroyed.
			TutorialView.Instance.StartCoroutine( ReadyGotoCell() );
		}

	}

	private IEnumerator ReadyGotoCell()
	{
		yield return new WaitForSeconds( 0.5f );
		this.SendNotification( new DefaultNotication("goto_alliance_leader_cell_ok") );
	}

	private void ReadyGOTORecommendCell()
	{
		Facade.RemoveCommand( "hide_cloud" );
		this.SendNotification( new DefaultNotication("goto_alliance_leader_cell_ok") );
	}

	private void FindTeleportCell()
	{
		// complete_teleport_fte goes out before recentering starts, not after it.
		this.SendNotification( new DefaultNotication("complete_teleport_fte") );
		int localX = AllianceProxy.Instance.RecommendX;
		int localY = AllianceProxy.Instance.RecommendY;
		GKClient.MapCellVO mapCell = new GKClient.MapCellVO(localX,localY,GKGameVO.kid);
		HexLayer.RecenterMap( mapCell.worldx, mapCell.worldy, true,()=>{
			MapProxy.Instance.GoToMap(localX,localY);
			// The delayed relocation check runs on MainGame.Instance once RecenterMap invokes its
			// callback.
			MainGame.Instance.StartCoroutine( ShowDialog(localX,localY) );
		} ,false,0.5f);
	}
	
	private IEnumerator ShowDialog(int x,int y){
		yield return new WaitForSeconds( 0.5f );
		GKClient.MapCellVO mapCell = new GKClient.MapCellVO(x,y,GKGameVO.kid);
		// The cell is looked up by world coordinates, and showWarning is false so the rules are
		// checked without a warning.
		MapProxy.Instance.RelocateCityRules(MapProxy.Instance.MapVO.GetCell(mapCell.worldx,mapCell.worldy) ,showWarning:false);
	}


	private HexLayer HexLayer{
		get 
		{
			Map map = ((MapMediator)Facade.RetrieveMediator("MapMediator")).ViewComponent as Map;
			return map.hexLayer;
		}
	}
}
