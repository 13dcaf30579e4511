// The program's start (the engine's part, not the engine): starts the server stand-in, points the
// game's server addresses at it, answers the engine's scene loads with the scenes' objects
// (LoadingScene, MainScene) and runs frames until the start reaches its end (the loading chain done
// and the main scene asked for; 3000 frames at most by default) and the main scene is shown; it
// runs the main scene's first two seconds, prints what it shows (the player, the chrome's
// resources, the city's buildings) and stops. The server serves the game's tables from the folder
// given (none by default: empty tables).
//     dotnet run --project host/GKClient.Host [frames] [tables folder]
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
                server.DataFolder = args.Length > 1 ? args[1] : null;
                Start(server);
                bool done = RunUntil(StartDone, frames) && RunUntil(MainSceneShown, 100);
                if (done)
                {
                    RunUntil(() => false, 60);
                    Console.WriteLine(Shown());
                }
                else Console.WriteLine("main scene not shown after " + frames + " frames");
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
                // "Loading" is loaded again when the game restarts itself (NetRTS.RestartGame).
                if (name == "Loading") LoadingScene.Build();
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
        /// has shown the chrome and the city).
        /// </summary>
        public static bool MainSceneShown()
        {
            return SELSAVIO.MVC.Facade.Instance.HasMediator(MainGameMediator.NAME) && StartUp.instance == null;
        }

        /// <summary>
        /// What the main scene shows: the player with the chrome's level and power, the chrome's
        /// resources and gold, and the buildings of the city by slot.
        /// </summary>
        public static string Shown()
        {
            Chrome chrome = MainGame.Instance.chrome;
            var text = new System.Text.StringBuilder();
            text.AppendLine("player: " + PlayerProxy.Instance.playerVO.name + ", level " + chrome.avatar.lblLevel.text + ", power " + chrome.resource.lblPower.text);
            text.AppendLine("resources: food " + chrome.resource.lblFood.text + ", wood " + chrome.resource.lblWood.text + ", stone " + chrome.resource.lblStone.text
                + ", ore " + chrome.resource.lblOre.text + ", gold " + chrome.gold.lblGold.text);
            text.Append("buildings:");
            foreach (Slot slot in MainGame.Instance.city.Slots)
            {
                BaseBuilding building = slot.isGround ? null : MainGame.Instance.city.buildings.FindBuilding(slot.Id);
                if (building == null) continue;
                UILabel level = building is WallElement ? ((WallElement)building).lblLevel : building is BuildingElement ? ((BuildingElement)building).lblLevel : null;
                text.Append(" " + GDSManager.Instance.FindBuildingType(building.type_id) + " (slot " + slot.Id + (level != null ? ", level " + level.text : "") + ")");
            }
            return text.ToString();
        }

        /// <summary>
        /// Ends the game as its own restart does (NetRTS.RestartGame: sockets closed, version lists
        /// and the Facade's commands, mediators and proxies cleared, the start flag down) but with
        /// the loading scene no longer answered; its scenes' objects go, those kept across loads
        /// too. Frames run after it (another test's) no longer drive it, and a next Start starts
        /// afresh.
        /// </summary>
        public static void Stop()
        {
            EngineLoop.SceneLoading = null;
            // Only a game that ran (ModelCommand registered NetProxy) has a platform to restart.
            if (NetProxy.Instance != null)
            {
                // Its connections dropped at once, as at a process's end: a reply they still carry
                // reaches no next start.
                SELSAVIO.Net.GKNet.Instance.Close(NetAPI.GAME_SERVER, false, true);
                SELSAVIO.Net.GKNet.Instance.Close(NetAPI.LINE_SERVER, false, true);
                NetRTS.RestartGame();
                // Its load of the loading scene completes on this frame, unanswered.
                EngineLoop.RunFrame();
            }
            Settings.InitDone = false;
            SELSAVIO.Net.GKNet.Instance.CloseAll();
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
                if (go != null && go.transform.parent == null) UnityEngine.Object.DestroyImmediate(go);
        }
    }
}
