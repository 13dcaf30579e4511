/*
 * Drives the client's startup handshake as a chain of callbacks: each step records its
 * LoadingStep, sends one request through GKNet, and starts the next step only from that request's
 * reply handler. The line server is opened and verified first, and its reply either redirects to
 * another line server and repeats, reports maintenance, or supplies the game-server address,
 * account fields and service URLs. The game server is then opened and verified with a clock
 * estimate, the player is checked and started, and player, alliance, city and troop data are
 * seeded in that order before a GDS-load notification ends the chain. Separate methods re-verify
 * after a drop, open a guest socket and refresh state on reconnect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using Object = System.Object;
using GKServer;
using GKClient;

public partial class NetProxy : Proxy
{
	/// <summary>
	/// The constructor registers under this name and Instance looks the proxy up by it, so both
	/// depend on this value.
	/// </summary>
	public new const string NAME = "NetProxy";

	public NetProxy() : base(NAME) { }
	public override void OnRegister ()
	{
	}

	/// <summary>
	/// Yields null whenever the lookup result is not a NetProxy, because of the as cast.
	/// </summary>
	public static NetProxy Instance
	{
		get { return Facade.Instance.RetrieveProxy(NAME) as NetProxy; }
	}

	private Dictionary<string, int> cureTroops = new Dictionary<string, int>();

	/// <summary>
	/// The open payload is ignored; reaching the callback is what starts line-server verification.
	/// This runs for the first line server and again for each redirected address.
	/// </summary>
	public void ConnectServer(string url)
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.CONNECT_LINESERVER;
		GKNet.Instance.Open<Dictionary<string, string>>(url, (payload) =>
		{
			VerifyLineServer();
		});
	}

	public void VerifyLineServer()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.VERIFY_LINESERVER;
		GKNet.Instance.Send<ReceiveVerifyLineServerVO>(NetAPI.LINE_SERVER, NetAPI.SendAPI.VERIFY_LINE_SERVER, GKPlatform.Instance.LineSvrArgs(), (receive) =>
		{
			// Success code 0 with a positive port means redirect. The current line connection is
			// closed before LINE_SERVER is overwritten, so the old address is the one closed, and
			// then connect-and-verify repeats against the new address.
			if(receive.succ == 0 && receive.port > 0)
			{
				GKNet.Instance.DelayClose(NetAPI.LINE_SERVER, null);
				
				NetAPI.LINE_SERVER_IP = receive.ip;
				NetAPI.LINE_SERVER = NetAPI.URL_WS + receive.ip + ":" + NetAPI.WS_PORT(receive.port.ToString()) + "/websocket";
				NetAPI.LINE_PORT = receive.port.ToString();

				ConnectServer(NetAPI.LINE_SERVER);
			}
			else if (Utils.isMaintance(receive.maintaince_time))
			{
				SendNotification(new NetErrorNotication("server_maintance", receive.maintaince_time));
			}
			else if (receive.succ == 1 && receive.userid != 0)
			{
				GKPrefs.SetNewGameFlag (0);
				PlayerProxy.Instance.UserId = receive.userid;
                AccountProxy.UserID = receive.userid;
                AccountProxy.OrgMobileID = receive.org_mobile_id;
                AccountProxy.LOGIN_TOKEN = receive.token;

				GKNet.Instance.DelayClose(NetAPI.LINE_SERVER, () =>
				                          {
					SimpleTimerInvokeProxy.Instance.OnDispose();	

				});

				// The port goes through WS_PORT before it is stored, and GAME_SERVER is built from
				// the stored port and IP, so those two must be assigned first.
				NetAPI.GAME_PORT = NetAPI.WS_PORT(receive.port.ToString());
				NetAPI.GAME_SERVER_IP = receive.ip;
				NetAPI.GAME_SERVER = NetAPI.URL_WS + NetAPI.GAME_SERVER_IP + ":" + NetAPI.GAME_PORT + "/websocket";

				NetAPI.GDS_SERVER = receive.gds_url;
				NetAPI.VERSION_SERVER = receive.bundle_url;
				// The version and bundle servers both take bundle_url.
				NetAPI.BUNDLE_SERVER = receive.bundle_url;
				NetAPI.UPGRADE_SERVER = receive.upgrade_url;

                // kid is what VerifyGameServer later passes to GameSvrArgs to choose the world.
                GKGameVO.kid = GKGameVO.CurrentKid = receive.current_world;
				AccountProxy.newUser = receive.new_user;
				
				AppsFlyerProxy.Instance.setCustomerUserID(receive.userid.ToString());
				AppsFlyerProxy.Instance.InitAppsFlyer();
				ConnectGameServer();
			}
		});
	}

	public void ConnectGameServer()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.CONNECT_GAMESERVER;
		GKLog.PrintfWarning ("Start ConnectGameServer ...");
		GKNet.Instance.Open<Dictionary<string, string>>(NetAPI.GAME_SERVER, (payload) =>
		{
			VerifyGameServer();
		});
	}

	public void VerifyGameServer()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.VERIFY_GAMESERVER;
		// Taken before the send so that the reply handler can measure the round trip.
		int start = DateTime.Now.ToUnixTime();
		GKNet.Instance.Send<ReceiveVerifyGameServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.VERIFY_GAME_SERVER, AccountProxy.GameSvrArgs(GKGameVO.kid), (receive) =>
		{
			// Any other code leaves the chain stopped at VERIFY_GAMESERVER.
			if(receive.code == 1)
			{
				int end = DateTime.Now.ToUnixTime();
				// Adds half the round trip to the reported time. With server_time 1000, start 500
				// and end 504, this gives 1002; integer division means a round trip of 3 adds only
				// 1.
				Settings.ServerTime = (receive.server_time + (end - start) / 2);
				VerifyPlayer();
			}
		});
	}

	public void VerifyPlayer()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.VERIFY_PLAYER;
		Dictionary<string, Object> args = new Dictionary<string, Object> ();
		GKLog.Printf("---- #5 check player . ");
		GKNet.Instance.Send<ReceiveCheckPlayerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CHECK_PLAYER, args, (receive) =>
		{
			if (receive.succ == 1)
			{
				// StartGame is sent right away and does not wait for the kingdom-list request.
				OnGetKingdomList ();
				StartGame();
			}
		});
	}

	public void StartGame()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.START_GAME_SERVER;
		GKLog.Printf("---- #5 start game . ");
		GKNet.Instance.Send<ReceiveStartGameVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.START_GAME, AccountProxy.StartGameArgs(), (receive) =>
		{
			GKLog.Printf("---- #6 start game receive. ");
			if(receive.succ == 1)
			{
				// InitAllianceInfo is passed as the callback so it runs only after PlayerProxy is
				// seeded, because it reads allianceID from that data.
				InitPlayerInfo(InitAllianceInfo);

				GKPlatform.Instance.TrackLoginGameServerEvent();
			}
			else
			{
				// A failed start that is not a login ban produces no notification and ends the
				// chain.
				if (Utils.isForbidLogin(receive.forbid_endtime))
				{
					SendNotification(new NetErrorNotication("forbid_login", receive.forbid_endtime));
				}
			}
		});
	}

	public void InitPlayerInfo(Action callback = null)
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_PLAYER_INFO;
		Dictionary<string, Object> args = new Dictionary<string, Object> ();
		GKNet.Instance.Send<ReceiveInitPlayerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.INIT_PLAYER_INFO, args, (receive) =>
		{
			GKLog.Printf("---- #7 init player. ");
			// A player_id of zero or less stops the chain, and the callback is not invoked.
			if (receive.player_id > 0)
			{
				GKLog.Printf("---- #7 init player. ");
				PlayerProxy.Instance.Seed(receive);
				// A value of 0 leaves the current cachebreaker unchanged.
				if(receive.bundle_version_cachebreaker >= 1)
				{
					GKGameVO.bundle_version_cachebreaker = receive.bundle_version_cachebreaker;
				}
				
				SDKTrackerCallbacks.Instance.UploadUserData();
				GKPlatform.Instance.ChangeSDKLanguage((int)LanguageManager.currentLanguage);
				VersionSystem.Instance.RequestSvrVersion();
			
				if(callback != null)
				{
					callback();
				}
			}
		});
	}

	public void InitAllianceInfo()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_ALLIANCE_INFO;
		// With an alliance, city init waits for the alliance reply. Both branches then run the
		// same two calls.
		if (PlayerProxy.Instance.allianceID > 0)
		{
            Instance.OnGetAllianceInfo(PlayerProxy.Instance.allianceID, delegate (AllianceVO alliance) {
                InitCityInfo();
                SDKTrackerCallbacks.Instance.UploadUserAllianceData();
            });
		}
		else
		{
			InitCityInfo();
			SDKTrackerCallbacks.Instance.UploadUserAllianceData();
		}
	}
	
	public void InitCityInfo()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_CITY_INFO;
		Dictionary<string, Object> args = new Dictionary<string, Object> ();
		GKNet.Instance.Send<ReceiveInitCityVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.INIT_CITY_INFO, args, (receive) =>
		{
			GKLog.Printf("---- #8 init city. ");
			// The reply is seeded without a success check before troops are requested.
			CityProxy.Instance.Seed(receive);

			InitTroopInfo();
		});
	}
	
	public void InitTroopInfo()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_TROOPS_INFO;
		Dictionary<string, Object> args = new Dictionary<string, Object> ();
		GKLog.Printf("---- #9 init troop. ");
		GKNet.Instance.Send<ApiPlayerTroops>(NetAPI.GAME_SERVER, NetAPI.SendAPI.INIT_TROOPS_INFO, args, (objList) =>
		{
			CityProxy.Instance.SeedTroops(objList.troops);
			CityProxy.Instance.SeedTraps(objList.traps);
			
			// End of the startup chain.
			NetConnectOver();
		});
	}

	public void NetConnectOver()
	{
		// 加载GDS用来显示
		SendNotification (new DefaultNotication ("loadGDSNotification"));
	}

	/// <summary>
	/// Fills the worker lists from the personal list and, when present, the alliance list, then
	/// invokes the optional callback.
	/// </summary>
	public void InitJobInfo(Action callBack)
	{
		Dictionary<string, Object> args = new Dictionary<string, Object>();

		GKNet.Instance.Send<ReceiveInitJobListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.INIT_JOB_INFO, args, (objList) =>
		{
 			CityProxy.Instance.SeedWorkers(objList.list);
			if(objList.alliance_list != null)
			{
				CityProxy.Instance.SeedWorkers(objList.alliance_list);
			}

			if (callBack != null)
			{
				callBack();
			}
		});
	}
	
	public void InitMessageMaxId()
	{
		Dictionary<string,Object> args = new Dictionary<string, Object>();
		
		// The error handler is empty, so a failed request leaves message state unchanged.
		GKNet.Instance.Send<ReceiveMessageMaxID>(NetAPI.GAME_SERVER, NetAPI.SendAPI.REQUEST_MESSAGE_MAX_ID, args, (receive) =>
		                                         {
			
			MessageProxy.Instance.CheckNewMessage(receive.channel_max, true);
		},
		(error) =>
		{
			
		});
	}

	/// <summary>
	/// Re-sends verification on the current LINE_SERVER connection without opening a new socket.
	/// </summary>
	public void ReconnectLineServer(Action callback = null)
	{
		VerifyLineServer();
	}

	/// <summary>
	/// Repeats VerifyGameServer's verification and clock estimate but skips the player check and
	/// the data-init steps. It goes straight to START_GAME, posts reconnect_game on success and
	/// then runs the callback, without updating LoadingStep.
	/// </summary>
	public void ReconnectGameServer(Action callback = null)
	{
		int start = DateTime.Now.ToUnixTime();
		GKNet.Instance.Send<ReceiveVerifyGameServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.VERIFY_GAME_SERVER, AccountProxy.GameSvrArgs(GKGameVO.kid), (receive) =>
		{
			if(receive.code == 1)
			{
				int end = DateTime.Now.ToUnixTime();
				Settings.ServerTime = (receive.server_time + (end - start) / 2);
				{
					GKNet.Instance.Send<ReceiveStartGameVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.START_GAME, AccountProxy.StartGameArgs(), (result) =>
					{
						if (result.succ == 1)
						{
							SendNotification (new DefaultNotication ("reconnect_game"));
							if (callback != null)
								callback();
						}
					});
				}
			}
		});
	}

	/// <summary>
	/// Opens a separate socket to Address with the extra true flag and verifies it for the given
	/// kingdom through GuestSend. The callback runs only on code 1.
	/// </summary>
	public void OpenGuestSocket(string Address, int KingdomID, Action callback)
	{
		GKNet.Instance.Open<Dictionary<string, string>>(Address, (payload) =>
		                                                {
			GKNet.Instance.GuestSend<ReceiveVerifyGameServerVO>(Address, NetAPI.SendAPI.VERIFY_GAME_SERVER, AccountProxy.GameSvrArgs(KingdomID), (receive) =>
			                                                    {
				if(receive.code == 1)
				{
					if(callback != null)
						callback();
				}
			});
		}, true);
	}

	/// <summary>
	/// Issues every refresh request at once without chaining, so nothing here orders their replies.
	/// All the sends share one empty args dictionary.
	/// </summary>
	public void SendReconnectProtocol()
	{
		Dictionary<string,Object> args = new Dictionary<string, Object>();
		// 重连刷新
		GKNet.Instance.Send<ReceiveInitJobListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.INIT_JOB_INFO, args, (objList) =>
		{
			CityProxy.Instance.SeedWorkers(objList.list);
			if(objList.alliance_list != null)
			{
				CityProxy.Instance.SeedWorkers(objList.alliance_list);
			}
		});

		NetProxy.Instance.GetCrossServerList (false);

		// 重连刷新
		GKNet.Instance.Send<ReceiveInitCityVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.INIT_CITY_INFO, args, (receive) =>
		{
			CityProxy.Instance.Seed(receive);
			
		});

		// 重连刷新
		GKNet.Instance.Send<ReceiveInitPlayerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.INIT_PLAYER_INFO, args, (receive) =>
		{
			PlayerProxy.Instance.Seed(receive);
		});

		// 重连刷新
		MessageProxy.Instance.ReloadMessage();

		// 重连刷新 
		NetProxy.Instance.OnAssignChatCache(-1);
	}
}
