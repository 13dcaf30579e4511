// The program's start (the engine's part, not the engine): starts the server stand-in, points the
// game's server addresses at it, answers the engine's scene loads with the scenes' objects
// (LoadingScene, MainScene) and runs frames until the start reaches its end: the loading chain done
// and the main scene asked for (or the given number of frames, 3000 by default). It stops there:
// the main scene's chrome, city and map are not built here (MainScene), so the main scene does
// not run.
//     dotnet run --project host/GKClient.Host [frames]
using System;
using System.Threading;
using UnityEngine;

namespace GKClient.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : 3000;
            using (var server = new GameServer())
            {
                Start(server);
                bool done = RunUntil(StartDone, frames);
                Console.WriteLine(done ? "start done, main scene asked for" : "start not done after " + frames + " frames");
                Stop();
                return done ? 0 : 1;
            }
        }

        /// <summary>
        /// Points NetAPI at the server on 127.0.0.1 and puts the loading scene in place, whose StartUp
        /// starts the game.
        /// </summary>
        public static StartUp Start(GameServer server)
        {
            // The game starts with its start flag down, in a process where it ran before too.
            Settings.InitDone = false;
            NetAPI.URL_WS = "ws://";
            NetAPI.LINE_SERVER_IP = "127.0.0.1";
            NetAPI.GAME_SERVER_IP = "127.0.0.1";
            NetAPI.LINE_PORT = server.LinePort.ToString();
            NetAPI.GAME_PORT = server.GamePort.ToString();
            NetAPI.GDS_SERVER = server.HttpUrl;
            NetAPI.VERSION_SERVER = server.HttpUrl;
            NetAPI.BUNDLE_SERVER = server.HttpUrl;
            // A name that is none of the known servers keeps the fields above and rebuilds the URLs.
            NetAPI.SetPort("local");

            EngineLoop.SceneLoading = name => {
                if (name == "Main") MainScene.Build();
            };
            return LoadingScene.Build();
        }

        /// <summary>
        /// Runs frames until done() holds (true) or maxFrames have run (false). Frames are paced so
        /// that the network's replies come in between them.
        /// </summary>
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                EngineLoop.RunFrame();
                if (done()) return true;
                Thread.Sleep(5);
            }
            return false;
        }

        /// <summary>
        /// The start's end: the loading bar has completed (Settings.InitDone) and the last step of
        /// the loading chain (InitPurchaseCommand) has asked for the main scene and let the
        /// StartUpProxy go.
        /// </summary>
        public static bool StartDone()
        {
            return Settings.InitDone && StartUpProxy.Instance == null;
        }

        /// <summary>
        /// The main scene is up: its mediator registered and the loading scene gone (MainGame.Start
        /// has shown the chrome and the city). MainScene doesn't build the chrome's and the city's
        /// own objects: their first error, logged, goes to MainGame's alert, which can't open its
        /// window here (no window prefabs), and the alert of that error recurses without end.
        /// </summary>
        public static bool MainSceneShown()
        {
            return SELSAVIO.MVC.Facade.Instance.HasMediator(MainGameMediator.NAME) && StartUp.instance == null;
        }

        /// <summary>
        /// Ends the game: the scene loads it asked for are no longer answered, its scenes' objects go
        /// (those kept across loads too) and its sockets close, so that frames run after it (another
        /// test's) no longer drive it.
        /// </summary>
        public static void Stop()
        {
            EngineLoop.SceneLoading = null;
            Settings.InitDone = false;
            SELSAVIO.Net.GKNet.Instance.CloseAll();
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
                if (go != null && go.transform.parent == null) UnityEngine.Object.DestroyImmediate(go);
        }
    }
}
