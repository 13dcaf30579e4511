/*
 * Drives the first-time tutorial. A start-up notification only registers StartFTE. When StartFTE
 * arrives and the saved step is not 100, the command saves step 0 on the server. It then either
 * completes the tutorial at once when SkipFTE is set, or registers a new FTECommand for each name
 * in m_NotificationInterests and starts the main task. Later notifications show or hide city
 * smoke, recenter the map on a fog cell or the player's castle and answer with an _OK
 * notification, or open slots. StopTutorial saves completion and unregisters the same names.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using SELSAVIO.Net;


public class FTECommand : SimpleCommand
{

	/// <summary>
	/// When true, OnStartFTE completes the tutorial straight after saving step 0 instead of
	/// starting the task.
	/// </summary>
	public static bool SkipFTE = false;

	public struct HighlightMarkerID
	{
		/// <summary>
		/// ID given to the marker placed on the found fog cell so the tutorial can highlight it.
		/// </summary>
		public const string SMOG_TO_EXPLORE_CELL = "ExploreSmogCell";
	}

	// Notfications that this command knows about
	public static class NotificationNames
	{
		public const string START_FTE = "StartFTE";
		public const string INIT_INTRO = "initializeIntro";
		public const string INTRO_READY = "introReady";
		public const string HIDE_CITY_SMOKE = "hideCitySmoke";
		public const string GOTO_EXPLORE_FOG_CELL = "gotoExploreFogCell";
		public const string GOTO_EXPLORE_FOG_CELL_OK = "gotoExploreFogCellOk";
		public const string GOTO_SELF_MAP_CASTLE = "GOTO_SELF_MAP_CASTLE";
		public const string GOTO_SELF_MAP_CASTLE_OK = "GOTO_SELF_MAP_CASTLE_OK";
		public const string OPEN_CASTLE_MENU = "openCastleMenu";
		public const string OPEN_BARRACK = "OPEN_BARRACK";
		public const string SWITCH_WORLD_OK = "SWITCH_WORLD_OK";
	}

	// List for notifications to register when command is called
	private List<string> m_NotificationInterests = new List<string>
	{
		NotificationNames.INIT_INTRO,
		"cityAdjustCameraComplete",
		NotificationNames.HIDE_CITY_SMOKE,
		"StopTutorial",
		NotificationNames.GOTO_EXPLORE_FOG_CELL,
		NotificationNames.GOTO_EXPLORE_FOG_CELL_OK,
		NotificationNames.GOTO_SELF_MAP_CASTLE,
		"explore_map_fog_ok",
		NotificationNames.OPEN_CASTLE_MENU,
		NotificationNames.OPEN_BARRACK,
	};

	public override void Execute( INotification notification )
	{
		base.Execute( notification );
		switch( notification.Name )
		{
			// Only registers StartFTE here, so the tutorial begins later, when that notification
			// is sent.
			case "startUpNotification":
				Facade.RegisterCommand( NotificationNames.START_FTE, ()=>{return new FTECommand();} );
				break;
			case NotificationNames.START_FTE: 
				OnStartFTE();
				break;
			case NotificationNames.INIT_INTRO: 
			// Both intro notifications share IntroSetup, which tells them apart by name.
			case "cityAdjustCameraComplete": 
			{
				IntroSetup( notification);
			}
				break;
			case NotificationNames.HIDE_CITY_SMOKE:
				HideCitySmoke();
				break;
			case "StopTutorial":
				{
					OnStopTutorial();
				}
				break;
			case NotificationNames.GOTO_EXPLORE_FOG_CELL:
				GotoToExploreFogCell();
				break;
			case NotificationNames.OPEN_CASTLE_MENU:
				OpenCastleMenu();
				break;
			case NotificationNames.OPEN_BARRACK:
				OpenBarrack();
				break;
			case NotificationNames.GOTO_SELF_MAP_CASTLE:
				GotoSelfMapCastle();
				break;

		}
	}

	private void OnStartFTE(){
		// A saved step of 100 ends the method before anything is sent or registered.
		if( PlayerProxy.FTEStep == 100 ) //step 100
		{
			return;
		}
		Dictionary<string, object> req = new Dictionary<string, object>();
		req.Add("step", 0);
		// The reply is ignored. Step 0 is sent before the SkipFTE check, so it is saved even when
		// the tutorial is completed immediately.
		GKNet.Instance.Send<GKServer.ApiPlayerConfig>( NetAPI.GAME_SERVER,NetAPI.SendAPI.SAVE_FTE_STEP, req, (receive)=>{return;}, null, false );
		if( SkipFTE == true ){
			OnStopTutorial();
			return;
		}
		// Each name gets a factory for a new FTECommand, so every later notification is handled by
		// a fresh instance. OnStopTutorial removes these same names, "StopTutorial" included.
		foreach(string interst in m_NotificationInterests){
			Facade.RegisterCommand( interst, ()=>{return new FTECommand();});
		}

		TutorialProxy tutorialProxy = (TutorialProxy)Facade.RetrieveProxy("Tutorial");
		tutorialProxy.StartTask( new NewFTETutorialTask() );


	}


	private void IntroSetup( INotification note )
	{
		// The static initFTE makes the intro run once. After cityAdjustCameraComplete sets it,
		// both intro notifications are ignored.
		if( TutorialProxy.initFTE == true ) return;
		if( note.Name == NotificationNames.INIT_INTRO )
		{
			City.ShowSmoke();
			return;
			
		}
		else if( note.Name == "cityAdjustCameraComplete" )
		{
			// INTRO_READY is sent before the flag is set, so handlers reacting to it still see
			// initFTE as false.
			this.SendNotification( new Notification( NotificationNames.INTRO_READY ) );
			TutorialProxy.initFTE = true;
			return;
		}
	}

	private void HideCitySmoke()
	{
		City.HideSmoke();
	}

	private void GotoToExploreFogCell(){
		// The search result arrives in FindCellCallBack.
		NetProxy.Instance.FindGPSList( 1, 1, 1, FindCellCallBack );
	}

	private void FindCellCallBack( GKServer.FindGPSListVO obj ){
		Vector2 outpostCoors = Vector2.zero;
		GKClient.MapCellVO fogCell = null;
		bool find = false;
		// Takes the first returned position whose map cell is fog. For example, if positions 0 and
		// 2 are fog, position 0 is used and the loop stops.
		for( int i = 0;i<obj.gps_pos.Count;i++ ){
			Vector2 coor = new Vector2( obj.gps_pos[i].x, obj.gps_pos[i].y );
			GKClient.MapCellVO mapCell = new GKClient.MapCellVO(obj.gps_pos[i].x,obj.gps_pos[i].y,GKGameVO.kid);
			if( mapCell.IsFog ){
				outpostCoors = coor;
				fogCell = mapCell;
				find = true;
				break;
			}
		}
		if( find ){
			// The marker and the OK notification wait for the recenter callback, so the hex cell
			// is looked up only once the map has been recentered.
			HexLayer.RecenterMap( fogCell.worldx, fogCell.worldy, true, ()=>{
				TutorialSlotTargetMarker marker = FindHexCell( outpostCoors ).gameObject.AddComponent<TutorialSlotTargetMarker>();
				marker.ID = HighlightMarkerID.SMOG_TO_EXPLORE_CELL;
				this.SendNotification(new Notification(NotificationNames.GOTO_EXPLORE_FOG_CELL_OK));
			},false,1f );
		}else{
			// No OK is sent in this branch, so an unfinished tutorial has its current task stopped
			// and its view cleared.
			if( global::PlayerProxy.Instance.FTEComplete == false ){
				TutorialProxy tutorialProxy = (TutorialProxy)Facade.RetrieveProxy("Tutorial");
				tutorialProxy.StopCurrentTask();
				TutorialView.Instance.Clear();
			}
		}
	}

	private void GotoSelfMapCastle(){
		// City coordinates are turned into a map cell only to get the world position to recenter
		// on.
		GKClient.MapCellVO mapCell = new GKClient.MapCellVO( CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord,GKGameVO.kid );
		HexLayer.RecenterMap( mapCell.worldx, mapCell.worldy, true, ()=>{
			this.SendNotification(new Notification(NotificationNames.GOTO_SELF_MAP_CASTLE_OK));
		},false,1f );

	}


	private void OpenCastleMenu()
	{
		this.SendNotification(new GotoSlotNotication(slot:0));
	}

	private void OpenBarrack()
	{
		GKClient.BuildingVO barrack = CityProxy.Instance.City.FindBarracksBuilding();
		this.SendNotification(new GotoSlotNotication(slot:barrack.slot));
	}

	private void OnStopTutorial()
	{
		IDictionary<string, object> req = new Dictionary<string, object>();
		// Completion is saved with an empty request. The reply updates inventory and player
		// config, sends finishFTE and tracks completion under the player config id.
		GKNet.Instance.Send<GKServer.FTEServerVO>( NetAPI.GAME_SERVER,NetAPI.SendAPI.SAVE_FTE_COMPLETE, req, (receive)=>{
			ItemProxy.Instance.ChangePlayerItems( receive.inventory );
			global::PlayerProxy.Instance.SeedConfig( receive.player_config );
			this.SendNotification( new DefaultNotication("finishFTE") );
			GKPlatform.Instance.TrackTutorialCompletionEvent("1", receive.player_config.id.ToString());
		}, null, false );
		// Commands are removed straight away, without waiting for the server reply.
		foreach(string interst in m_NotificationInterests){
			Facade.RemoveCommand( interst );
		}
	}

	/// <summary>
	/// Resolved from the MapMediator's view component on every access.
	/// </summary>
	private HexLayer HexLayer
	{
		get
		{
			Map map = ((MapMediator)Facade.RetrieveMediator("MapMediator")).ViewComponent as Map;
			return map.hexLayer;
		}
	}

	private HexCell FindHexCell(Vector2 coords)
	{
		// Convert.ToInt32 rounds floats to the nearest integer, with ties to even, so 2.5 becomes
		// 2 and 3.5 becomes 4.
		return HexLayer.FindCell(Convert.ToInt32(coords.x), Convert.ToInt32(coords.y));
	}
	
	private CityMediator City
	{
		get{ return Facade.RetrieveMediator( "CityMediator" ) as CityMediator;}
	}

	/// <summary>
	/// Named like its type, so code in this class writes global::PlayerProxy where it means the
	/// type's static Instance.
	/// </summary>
	private PlayerProxy PlayerProxy
	{
		get{ return Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;}
	}
}
