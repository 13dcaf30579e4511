using System;
using Facebook.Unity;
using System.Collections.Generic;
using SELSAVIO.MVC;
using UnityEngine;

using Random = UnityEngine.Random;

namespace SELSAVIO.Net{
	public class GKNet{
		
		/// <summary>
		/// The volatile field and double-checked lock let Instance build only one object, even if
		/// several threads read it first.
		/// </summary>
		protected static volatile GKNet m_instance;
		protected static readonly object m_staticSyncRoot = new object();

		public static GKNet Instance
		{
			get
			{
				if(m_instance == null)
				{
					lock(m_staticSyncRoot)
					{
						if(m_instance == null)
							m_instance = new GKNet();
					}
				}
				return m_instance;
			}
		}
		
		/// <summary>
		/// Creates a socket for the URL and registers it with the manager only inside the open
		/// handler, so it joins the manager only after the connection succeeds.
		/// </summary>
		public void Open<T>(string urlWithPort, Action<T> callBack, bool isGuest = false){
			GKWebSocket socket = new GKWebSocket(new Uri(urlWithPort), isGuest);
			if(socket != null){
				socket.OnOpenHandler = delegate(string ok) {
					GKWebSocketManager.Instance.InsertSocket(socket);
					
					// Only the first open reports success to the caller, by parsing a fixed
					// success JSON into T. A reconnect sends a SOCKET_OPENED notification instead
					// and does not call the callback.
					if(!socket.isReConnect){
						callBack(JsonUtil.ToObject<T>("{\"ok\":\"success\"}"));
					}else{
						Facade.Instance.SendNotification(new NetErrorNotication(socket, GKWebSocketErrors.SOCKET_OPENED));
					}

					// The ping handler is attached inside the open handler and reattached on every
					// reopen. Each ping copies the payload's server_time into Settings.ServerTime.
					socket.OnPingHandler = delegate (GKPacket packet) {
						Settings.ServerTime = JsonUtil.ToObject<GKServer.TimeSycVO>(packet.payload.ToString ()).server_time;
					};
				};


				// The socket reports errors as an int, which is cast to GKWebSocketErrors and
				// forwarded with the socket.
				socket.OnNetErrorHandler = delegate(int errorType) {
					Facade.Instance.SendNotification(new NetErrorNotication(socket, (GKWebSocketErrors)errorType));
				};

				socket.Open ();
			}
		}
		
		/// <summary>
		/// Sends cmd with args on the socket the manager returns for the URL and guest flag, tagged
		/// with the game version. The reply goes to exactly one branch: error, notice toaster, or
		/// onReceive with the payload deserialized into T.
		/// </summary>
		public void Send<T>(string url, int cmd, IDictionary<string, object> args, Action<T> onReceive, Action<ServerPacket.Error> OnError = null, bool isGuest = false){

			GKWebSocketManager.Instance.GetSocket(url, ErrorCall, isGuest).Send (cmd, args, new GKWebSocketCallback ((GKWebSocket socket, GKPacket packet) => {
				
				// The busy indicator for this command is hidden before branching, so it is cleared
				// on errors and notices as well as on success.
				NetIndicatorManager.Instance.HideIndicator(packet.cmd);

				if(packet.errorResponse){
					if(OnError != null){
						OnError(packet.error);

						// When the caller handles errors, errors of NOTICE alert level stay with
						// the caller; any other level also raises the global error notification.
						// Without a handler, every error raises it.
						if(packet.error.error_type != (int)GKClient.ALERT_LEVEL.NOTICE){
							Facade.Instance.SendNotification(new NetErrorNotication(socket, GKWebSocketErrors.ERROR_RESPONSE, packet.error));
						}

					}else{
						Facade.Instance.SendNotification(new NetErrorNotication(socket, GKWebSocketErrors.ERROR_RESPONSE, packet.error));
					}
				}else if(packet.noticeResponse) {
					// A notice reply never reaches onReceive.
					ToasterProxy.Instance.ParseToaster (packet.notice.id, packet.notice.args);
				}else{
					onReceive(JsonUtil.ToObject<T>(packet.payload.ToString()));
				}
			}), GKVersion.GAME_VERSION);
		}

        /// <summary>
        /// Differs from Send in how errors are handled. Both error callbacks may fire, OnError1
        /// receives only error_no, and the global notification is raised for every error regardless
        /// of level. It always uses the non-guest socket.
        /// </summary>
        public void Send1<T>(string url, int cmd, IDictionary<string, object> args,
            Action<T> onReceive,
            Action OnError = null,
            Action<int> OnError1 = null)
        {
            GKWebSocketManager.Instance.GetSocket(url, ErrorCall).Send(cmd, args, new GKWebSocketCallback((GKWebSocket socket, GKPacket packet) =>
            {

                NetIndicatorManager.Instance.HideIndicator(packet.cmd);

                if (packet.errorResponse)
                {
                    if (OnError != null)
                    {
                        OnError();
                    }

                    if (OnError1 != null)
                    {
                        OnError1(packet.error.error_no);
                    }

                    Facade.Instance.SendNotification(new NetErrorNotication(socket, GKWebSocketErrors.ERROR_RESPONSE, packet.error));
                }
                else if (packet.noticeResponse)
                {
                    ToasterProxy.Instance.ParseToaster(packet.notice.id, packet.notice.args);
                }
                else
                {
                    onReceive(JsonUtil.ToObject<T>(packet.payload.ToString()));
                }
            }), GKVersion.GAME_VERSION);
        }

		public void GuestSend<T>(string url, int cmd, IDictionary<string, object> args, Action<T> onReceive, Action<ServerPacket.Error> OnError = null){
			this.Send (url, cmd, args, onReceive, OnError, true);
		}

		/// <summary>
		/// Subscribes to pushes of cmd on the URL's socket. Unlike Send, it does not hide an
		/// indicator and handles no notice packets.
		/// </summary>
		public void Reveive<T>(string url, int cmd, Action<T> onReceive){
			GKWebSocketManager.Instance.GetSocket (url).Subscribe (cmd, new GKWebSocketCallback((GKWebSocket socket, GKPacket packet) => {
				// The payload is checked first, so a packet carrying a payload goes to onReceive
				// even if it is also flagged as an error.
				if(packet.payload != null){
					onReceive(JsonUtil.ToObject<T>(packet.payload.ToString()));
				}else if(packet.errorResponse) {
					Facade.Instance.SendNotification(new NetErrorNotication(socket, GKWebSocketErrors.ERROR_RESPONSE, packet.error));
				}
			}));
		}

		public void Close(string url, bool isGuest, bool isAbort){
			GKWebSocketManager.Instance.Close (url, isGuest, isAbort);
		}

		/// <summary>
		/// After a delay of 5 timer units, closes the URL's non-guest socket in abort mode, then
		/// runs the optional callback.
		/// </summary>
		public void DelayClose(string url, Action callback = null)
		{
			SimpleTimerInvokeProxy.Instance.AddTimerTask (5, () => {
				Close(url, false, true);

				if(callback != null)
			    	callback();
			});
		}

		public void CloseAll(){
			GKWebSocketManager.Instance.CloseAll ();
		}
			
		public bool SocketRunning(){
			return GKWebSocketManager.Instance.SocketRunning ();
		}

		public bool SocketActive(){
			return GKWebSocketManager.Instance.IsActiveSocket ();
		}

		public void AppRestore(bool isPause){
			GKWebSocketManager.Instance.SwitchAppStage (isPause);
		}

		/// <summary>
		/// Passed to the manager when a socket is requested. It reports a disconnect with no socket
		/// attached.
		/// </summary>
		private void ErrorCall(){
			Facade.Instance.SendNotification(new NetErrorNotication(null, GKWebSocketErrors.SOCKET_DISCONNECTED));
		}
	}
}

/// <summary>
/// Offline version of the GKNet calls. Open and Send call back immediately on the caller's thread,
/// with no URL or socket involved.
/// </summary>
public class GKNonNet
{
	#region member variable
	protected static volatile GKNonNet m_instance;
	protected static readonly object m_staticSyncRoot = new object();
	#endregion

	#region public method
	public static GKNonNet Instance
	{
		get
		{
			if(m_instance == null)
			{
				lock(m_staticSyncRoot)
				{
					if(m_instance == null)
						m_instance = new GKNonNet();
				}
			}
			return m_instance;
		}
	}

	public void Open<T>(string urlWithPort, Action<T> callBack){
		// Ignores the URL and reports the same success object as a first websocket open.
		callBack(ParsePayLoad<T>("{'ok':'success'}"));
	}

	public void Send<T>(int apiCode, IDictionary<string, object> dic, Action<T> onReceive){
		onReceive(ParsePayLoad<T>(LocalData.Instance.GetLocalData(apiCode, dic)));
	}

	/// <summary>
	/// Subscriptions and Close do nothing offline, so no pushed messages ever arrive.
	/// </summary>
	public void Reveive<T>(int apiCode, Action<T> onReceive){
	}

	public void Close(){
		
	}
	#endregion

	#region private method
	private T ParsePayLoad<T>(string payLoad){
		return JsonUtil.ToObject<T>(payLoad);
	}
	#endregion
}

public class LocalData
{
	#region member variable
	protected static volatile LocalData m_instance;
	protected static readonly object m_staticSyncRoot = new object();

	public static LocalData Instance
	{
		get 
		{
			if(m_instance == null)
			{
				lock(m_staticSyncRoot)
				{
					if(m_instance == null)
						m_instance = new LocalData();
				}
			}
			return m_instance;
		}
	}

	#endregion

	/// <summary>
	/// Maps a request id to canned reply JSON. The args dictionary is ignored, so every call with
	/// the same id returns the same data. Ids not listed here get the default reply.
	/// </summary>
	public string GetLocalData(int apiCode, IDictionary<string,object> dic){
		string retStr = string.Empty;

		switch(apiCode){
		case NetAPI.SendAPI.VERIFY_LINE_SERVER : retStr = process10000(); break;
		case NetAPI.SendAPI.VERIFY_GAME_SERVER : retStr = process11000(); break;
		case NetAPI.SendAPI.CHECK_PLAYER : retStr = process11001(); break;
		case NetAPI.SendAPI.START_GAME : retStr = process11002(); break;
		case NetAPI.SendAPI.INIT_PLAYER_INFO : retStr = process13001(); break;
		case NetAPI.SendAPI.INIT_CITY_INFO : retStr = process13002(); break;
		case NetAPI.SendAPI.INIT_BUILDING_INFO : retStr = process13003(); break;
		case NetAPI.SendAPI.INIT_PLAYER_ITEM : retStr = process13008(); break;
		case NetAPI.SendAPI.INIT_PLAYER_BUFF : retStr = process13090(); break;
		default : retStr = processDefault(); break;
		}	

		return retStr;
	}

	private string process10000(){
		GKServer.ReceiveVerifyLineServerVO returnVO = new GKServer.ReceiveVerifyLineServerVO ();
		returnVO.succ = 1;
		returnVO.userid = 1;

		return JsonUtil.ToJson (returnVO);
	}

	private string process11000(){
		GKServer.ReceiveVerifyGameServerVO returnVO = new GKServer.ReceiveVerifyGameServerVO ();
		returnVO.code = 1;

		// The offline server time is in whole seconds since the Unix epoch (UTC). For example, one
		// hour after the epoch it would be 3600.
		var start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		int timestamp = Convert.ToInt32((DateTime.UtcNow - start).TotalSeconds);
		returnVO.server_time = timestamp;

		return JsonUtil.ToJson (returnVO);
	}

	private string process11001(){
		GKServer.ReceiveCheckPlayerVO returnVO =new GKServer.ReceiveCheckPlayerVO();
		returnVO.succ = 1;

		return JsonUtil.ToJson (returnVO);
	}

	private string process11002(){
		GKServer.ReceiveStartGameVO returnVO = new GKServer.ReceiveStartGameVO ();
		returnVO.succ = 1;

		return JsonUtil.ToJson (returnVO);
	}

	private string process13001(){
		GKServer.ReceiveInitPlayerVO returnVO = new GKServer.ReceiveInitPlayerVO ();
		returnVO.player_id = 1;
		returnVO.player_name = "abc";
		returnVO.avatar = 1;
		returnVO.level = 1;
		returnVO.exp = 0;
		returnVO.gold = 1000;
		returnVO.power = 0;
		returnVO.stamina = 1000;
		returnVO.food = 1000;
		returnVO.wood = 1000;
		returnVO.stone = 1000;
		returnVO.ore = 1000;
		returnVO.monster_level = 0;
		returnVO.hero_monster_point = 0;
		returnVO.hero_skill_point = 0;

		return JsonUtil.ToJson (returnVO);
	}

	private string process13002(){
		GKServer.ReceiveInitCityVO returnVO = new GKServer.ReceiveInitCityVO ();
		returnVO.city_id = 1;
		returnVO.name = "city_1";
		returnVO.xCoord = 1;
		returnVO.yCoord = 1;
		returnVO.level = 1;
		returnVO.states = new List<int> {1};

		return JsonUtil.ToJson (returnVO);
	}

	private string process13003(){
		GKServer.ReceiveInitBuildingVO returnVO = new GKServer.ReceiveInitBuildingVO ();
		returnVO.succ = 1;

		return JsonUtil.ToJson (returnVO);
	}

	private string process13008(){
		GKServer.ReceiveInitItemVO returnVO = new GKServer.ReceiveInitItemVO ();
		// The item and buff VOs are serialized with only their default field values.
		return JsonUtil.ToJson (returnVO);
	}

	private string process13090(){
		GKServer.ReceiveInitBuffVO returnVO = new GKServer.ReceiveInitBuffVO ();
		return JsonUtil.ToJson(returnVO);
	}

	private string processDefault(){
		// Unlike the typed replies above, the default reply is a JSON array that holds a number
		// and a success object.
		return "[0,{'ok':'success'}]";
	}
}
