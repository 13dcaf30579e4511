// The program's start (the engine's part, not the engine): starts the server stand-in, points the
// game's server addresses at it, answers the engine's scene loads with the scenes' objects
// (LoadingScene, MainScene) and runs frames until the main scene is shown (or the given number of
// frames, 3000 by default).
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
            Application.logMessageReceived += (message, stack, type) => Console.WriteLine(type + ": " + message);
            using (var server = new GameServer())
            {
                Start(server);
                bool shown = RunUntil(MainSceneShown, frames);
                Console.WriteLine(shown ? "main scene shown" : "main scene not shown after " + frames + " frames");
                return shown ? 0 : 1;
            }
        }

        /// <summary>
        /// Points NetAPI at the server on 127.0.0.1 and puts the loading scene in place, whose StartUp
        /// starts the game.
        /// </summary>
        public static StartUp Start(GameServer server)
        {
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

        /// <summary>The main scene is up: its mediator is registered and the loading is over.</summary>
        public static bool MainSceneShown()
        {
            return SELSAVIO.MVC.Facade.Instance.HasMediator(MainGameMediator.NAME) && StartUp.instance == null;
        }
    }
}
