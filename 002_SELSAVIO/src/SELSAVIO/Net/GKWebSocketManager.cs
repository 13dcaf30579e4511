/*
 * Lazily created singleton that holds live GKWebSocket instances in a dictionary keyed by
 * nickname, which is the URL or the URL plus "_Guest". GetSocket returns a stored socket or builds
 * a new one without storing it, and InsertSocket stores a socket and hooks OnDestory so destroyed
 * sockets leave the table. The remaining methods close, re-key or query the stored sockets. Access
 * is not synchronized, so callers share one thread.
 */
using System;
using System.Collections.Generic;


using BestHTTP;
using BestHTTP.Extensions;

namespace SELSAVIO.Net
{
    public sealed class GKWebSocketManager
    {

        private static GKWebSocketManager _instance;

        private GKWebSocketManager()
        {

        }

        public static GKWebSocketManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GKWebSocketManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// the dictionary to store oneline socket
        /// </summary>
        private Dictionary<string, GKWebSocket> Sockets = new Dictionary<string, GKWebSocket>();

        public GKWebSocket GetSocket(string Url , Action callback = null , bool isGuest = false)
        {
            GKWebSocket socket = null;
            string key = isGuest ? Url+"_Guest": Url;

            if (!Sockets.TryGetValue(key, out socket))
            {
                if (IsActiveSocket())
                {
                    GKLog.PrintfWarning("try get a dead socket, Url=" + Url);
                }
                else
                {
                    if (callback != null)
                    {
                        callback();
                    }
                }
                socket = new GKWebSocket(new Uri(Url) , false);
            }
            return socket;
        }

        public void InsertSocket(GKWebSocket socket)
        {
            GKWebSocket old = null;
            // Any entry with the same nickname is replaced. Removing the handler first stops
            // OnDestory from being attached twice when the same instance is inserted again. The
            // old socket is closed only if it is a different instance.
            if (Sockets.TryGetValue(socket.Nickname, out old))
            {
                socket.OnDestoryHandler -= OnDestory;
                Sockets.Remove(socket.Nickname);
                if (!ReferenceEquals(old, socket))
                {
                    old.Close();
                }
            }
            socket.OnDestoryHandler += OnDestory;
            Sockets.Add(socket.Nickname, socket);
        }


        public void SwitchRegularSocket(string RegularUrl)
        {
            GKWebSocket socket = null;

            string key = RegularUrl + "_Guest";
            // Re-keys a guest socket under its regular URL by clearing isGuest, which changes
            // Nickname. Dictionary.Add throws ArgumentException if that regular key is already
            // present.
            if ((Sockets.TryGetValue(key, out socket)))
            {
                Sockets.Remove(key); 
                socket.isGuest = false;
                Sockets.Add(socket.Nickname, socket);
            }
        }
        
        public void SwitchAppStage(bool isPause)
        {
            foreach (var item in Sockets)
            {
                // Passes isPause straight through, so true shifts each socket's pong clock and
                // false records the time.
                item.Value.SwitchStage(isPause);
            }
        }
        


        public bool SocketRunning()
        {

            foreach (var item in Sockets)
            {
                if (item.Value.Running())
                    return true;
            }

            return false;
        }


        public bool IsActiveSocket()
        {
            return Sockets.Count > 0;
        }

        public void CloseAll()
        {
            // The keys are copied because a Dictionary cannot be changed while it is being
            // enumerated. Close does not fire OnDestoryHandler, so removal is done here.
            var keys = new List<string>(Sockets.Keys);
            foreach (var item in keys)
            {
                Sockets[item].Close();
                Sockets.Remove(item);
            }
        }

        public void CloseOthers(string self)
        {
            var keys = new List<string>(Sockets.Keys);
            foreach (var item in keys)
            {
                // Keys are compared exactly, so "self" must include the "_Guest" suffix when it
                // names a guest socket.
                if (item.Equals(self))
                    continue;
                Sockets[item].Close();
                Sockets.Remove(item);
            }
        }

        public void Close(string url, bool isGuest,bool isAbort = false)
        {
            GKWebSocket socket = null;
            string key = isGuest ? url + "_Guest" : url;
            if (Sockets.TryGetValue(key, out socket))
            {
                // Removed from the table before closing, so later lookups will not return the
                // closing socket.
                Sockets.Remove(key);
                socket.Close(isAbort);
            }
        }

        private void OnDestory(GKWebSocket socket)
        {
            if (socket != null)
            {
                GKWebSocket registered = null;
                // Removes the entry only if it still holds this exact instance, so a replacement
                // inserted under the same nickname is kept. All handlers are then cleared and the
                // socket leaves the heartbeat loop.
                if (Sockets.TryGetValue(socket.Nickname, out registered) && ReferenceEquals(registered, socket))
                {
                    Sockets.Remove(socket.Nickname);
                }
                socket.OnDestoryHandler = null;
                socket.OnPingHandler = null;
                socket.OnNetErrorHandler = null;
                socket.OnOpenHandler = null;
                BestHTTP.HTTPManager.Heartbeats.Unsubscribe(socket);
                socket = null;
            }
        }
    }
}
