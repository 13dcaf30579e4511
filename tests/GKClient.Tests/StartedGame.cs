using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using GKClient.Host;
using GKServer;
using UnityEngine;
using Xunit;

[assembly: GKClient.Tests.StartedGame.NoFault]

namespace GKClient.Tests
{
    /// <summary>
    /// The program started once through the host against the server stand-in on 127.0.0.1, which
    /// serves the GDS tables of Data/: every proxy registered as ModelCommand registers them,
    /// NetProxy connected to the game server, the loading chain done, and the main scene that it then
    /// asks for shown (its chrome, city and map, the window frame in which the windows open).
    /// </summary>
    public sealed class StartedGame : IDisposable
    {
        public readonly GameServer Server = new GameServer();
        private readonly Faults faults = new Faults();
        // The game started now, whose faults fail the running test.
        private static StartedGame running;

        /// <summary>
        /// Keeps the stack traces of the faults that reply callbacks raised, and of the exceptions and
        /// errors that the game logged.
        /// </summary>
        internal sealed class Faults : SELSAVIO.MVC.Mediator
        {
            public readonly System.Collections.Generic.List<string> Seen = new System.Collections.Generic.List<string>();
            public Faults() : base("StartedGameFaults", null) { }
            public override System.Collections.Generic.IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
            {
                return new System.Collections.Generic.Dictionary<string, Action<SELSAVIO.MVC.INotification>> {
                    { GKSystemNotification.SYSTEM_ERROR_MSG, n => { lock (Seen) Seen.Add(((GKSystemNotification)n).err); } } };
            }

            public void Logged(string condition, string stackTrace, LogType type)
            {
                if (type == LogType.Error || type == LogType.Exception) lock (Seen) Seen.Add(condition + "\n" + stackTrace);
            }

            public void Check(string when)
            {
                lock (Seen) Assert.True(Seen.Count == 0, "faults in " + when + ":\n" + string.Join("\n", Seen));
            }
        }

        /// <summary>Fails a test in which the started game logs an exception or an error, or a reply callback faults.</summary>
        [AttributeUsage(AttributeTargets.Assembly)]
        public sealed class NoFault : Xunit.Sdk.BeforeAfterTestAttribute
        {
            public override void Before(MethodInfo test)
            {
                if (running != null) lock (running.faults.Seen) running.faults.Seen.Clear();
            }

            public override void After(MethodInfo test)
            {
                if (running != null) running.faults.Check(test.Name);
            }
        }

        public StartedGame()
        {
            Server.DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
            End();
            // A device of its own: no tables another game of this process saved.
            EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "GKClient-started-" + Guid.NewGuid().ToString("N"));
            Application.logMessageReceived += faults.Logged;
            Program.Start(Server);
            SELSAVIO.MVC.Facade.Instance.RegisterMediator(faults);
            // The game turns its log off outside dev builds as it starts (its first frame): on again, to see its faults.
            EngineLoop.RunFrame();
            Debug.logger.logEnabled = true;
            Assert.True(Program.RunUntil(Program.StartDone, 3000), "the start did not reach its end");
            Assert.True(Program.RunUntil(Program.MainSceneShown, 100), "the main scene was not shown");
            // Its first two seconds: the requests of its load answered, its delayed steps run.
            Program.RunUntil(() => false, 60);
            EndTutorial();
            // The game server's push as the player enters (the stand-in's own): the throne's towers, which the mini map shows.
            Assert.True(Program.RunUntil(() => ThroneBattleProxy.Instance.GetThroneInfoByKid(GKGameVO.kid).towerTypes.All(t => t.towers.Count == 2), 100), "the throne's towers were not pushed");
            faults.Check("the start");
            running = this;
        }

        /// <summary>
        /// The new player leaves the tutorial: its task stopped, as the game's own windows stop it,
        /// which the server records as done.
        /// </summary>
        public static void EndTutorial()
        {
            (SELSAVIO.MVC.Facade.Instance.RetrieveProxy(TutorialProxy.NAME) as TutorialProxy).StopCurrentTask();
            TutorialView.Instance.Clear();
            Assert.True(Program.RunUntil(() => PlayerProxy.Instance.FTEComplete, 100), "the tutorial was not done");
        }

        /// <summary>The server answers cmd with reply(request body), in the server's JSON form.</summary>
        public void Answer(int cmd, Func<JsonElement, object> reply)
        {
            Server.Replies[cmd] = body => JsonUtil.ToJson(reply(body));
        }

        public bool Asked(int cmd)
        {
            lock (Server.Received) return Server.Received.Contains("game:" + cmd);
        }

        /// <summary>The faults seen so far in the test, taken out of its check: for a test of a fault's own handling.</summary>
        public string[] TakeFaults()
        {
            lock (faults.Seen)
            {
                string[] seen = faults.Seen.ToArray();
                faults.Seen.Clear();
                return seen;
            }
        }

        /// <summary>Runs the engine's frames until done() holds.</summary>
        public void Pump(Func<bool> done)
        {
            Assert.True(Program.RunUntil(done, 2000), "the reply was not handled; faults:\n" + string.Join("\n", faults.Seen));
        }

        /// <summary>
        /// A tap on the chrome's object, in the scene (the city or the map) whose chrome shows it, gone to
        /// through the chrome's switch.
        /// </summary>
        public void TapChrome(GameObject o, SceneState scene = SceneState.CITY)
        {
            GKSwitch sceneSwitch = MainGame.Instance.chrome.sceneSwitch;
            if (MainGame.state != scene) (scene == SceneState.MAP ? sceneSwitch.btnCity : sceneSwitch.btnMap).gameObject.SendMessage("OnClick");
            Pump(() => MainGame.state == scene && o.activeInHierarchy);
            o.SendMessage("OnClick");
        }

        /// <summary>
        /// The map shown through the chrome's switch and its search window gone to (x, y) with the reply's
        /// objects there.
        /// </summary>
        public Map GoTo(int x, int y, params ApiSceneObj[] objs)
        {
            Answer(NetAPI.SendAPI.GETMAP, body => new ReceiveMapVO { scene_objs = objs.ToList() });
            // A tapped cell's menu offers a bookmark after the player's bookmarks come: none.
            Answer(NetAPI.SendAPI.GET_BOOKMARK_LIST, body => new ReceiveBookmarkListVO { bookmark_list = new List<ApiReceiveBookMarkVO>() });
            if (MainGame.state != SceneState.MAP) MainGame.Instance.chrome.sceneSwitch.btnCity.gameObject.SendMessage("OnClick");
            Map map = MainGame.Instance.map;
            Pump(() => map.gameObject.activeInHierarchy);
            MainGame.Instance.chrome.transform.Find("bottom/bookmark/btnSearch").gameObject.SendMessage("OnClick");
            SearchMap search = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SEARCH_MAP_DIALOG).content.GetComponentInChildren<SearchMap>();
            search.txtX.value = x.ToString();
            search.txtY.value = y.ToString();
            search.transform.Find("btnGoto").gameObject.SendMessage("OnClick");
            Pump(() => objs.All(o => o.obj_type == (int)SceneObjTypeConstants.MARCH_LINE
                || map.hexLayer.FindCell(o.x, o.y) != null && map.hexLayer.FindCell(o.x, o.y).VO.obj_type == o.obj_type && map.hexLayer.FindCell(o.x, o.y).VO.playerId == o.player_id));
            Assert.Null(GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SEARCH_MAP_DIALOG));
            return map;
        }

        /// <summary>
        /// A finger on the cell (pressed and lifted at its screen point, the map dragged first where it is off
        /// the screen), then a click on the item of its circle menu (titled with the cell's place unless another
        /// title is given) with the given icon.
        /// </summary>
        public void Tap(Map map, int x, int y, string ico, Func<bool> ready = null, string title = null)
        {
            if (title == null) title = CoordUtils.FormatCoord2D(x, y);
            MenuList menu = map.mapUI.circleMenu;
            MenuListItem item = null;
            // Past the tutorial, the first tap on a kind of cell shows its tip instead: closed, the next tap opens the menu.
            // A goto opens its own cell's menu once there, which may come after the tap: tapped again.
            string[] tips = { WindowID.FTE_MAP_ALERT_DIALOG, WindowID.FTE_MONSTER_RES_DIALOG };
            for (int tap = 0; tap < 5 && !(menu.Visible && menu.titleList[0].text == title); tap++)
            {
                foreach (string tip in tips) GKFrameManager.Instance.Hide(tip);
                Vector2 point = OnScreen(map.mapCamera.GetComponent<Camera>(), () => map.hexLayer.FindCell(x, y).transform.position);
                Input.RaiseTouch(point);
                EngineLoop.RunFrame();
                Input.RaiseTouch();
                Program.RunUntil(() => menu.Visible && menu.titleList[0].text == title
                    || tips.Any(id => GKFrameManager.Instance.GKFrame.getOpenWindow(id) != null), 100);
            }
            Pump(() => menu.Visible && menu.titleList[0].text == title
                && (item = menu.GetComponentsInChildren<MenuListItem>().FirstOrDefault(i => i.ico.spriteName == ico)) != null && (ready == null || ready()));
            item.SendMessage("OnClick");
            // The menu closes; the next tap waits for its closing turn to end.
            Pump(() => !menu.Visible && menu.transform.localPosition.y == int.MinValue);
        }

        /// <summary>
        /// The screen point, through the camera, of what stands at place() (a map's cell, a city's flag); where it
        /// is off the screen (or near its edge), a finger drags the scene first, from its side of the screen towards
        /// the other, until it is on it.
        /// </summary>
        public static Vector2 OnScreen(Camera camera, Func<Vector3> place)
        {
            Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f), point = Vector2.zero;
            Func<Vector2> cell = () => camera.WorldToScreenPoint(place());
            for (int drag = 0; drag < 10; drag++)
            {
                // The glide after a drag ends first.
                Assert.True(Program.RunUntil(() => { Vector2 last = point; point = cell(); return point == last; }, 2000), "the scene did not stop");
                Vector2 off = centre - point;
                if (Math.Abs(off.x) < centre.x - 100 && Math.Abs(off.y) < centre.y - 100) return point;
                if (off.magnitude > 400) off = off * (400 / off.magnitude);
                Vector2 from = centre - off / 2;
                for (int step = 0; step <= 40; step++)
                {
                    Input.RaiseTouch(from + off * step / 40f);
                    EngineLoop.RunFrame();
                }
                Input.RaiseTouch();
                EngineLoop.RunFrame();
            }
            throw new InvalidOperationException("it was not dragged onto the screen");
        }

        /// <summary>
        /// A finger on the city's object, pressed and lifted where the city's camera shows its tap box, a third of its depth
        /// below its middle, under a flag that stands over a building (the city dragged first where it is off the screen).
        /// </summary>
        public static void TapCity(Component o)
        {
            BoxCollider box = o.GetComponentInChildren<BoxCollider>();
            Input.RaiseTouch(OnScreen(MainGame.Instance.city.cityCamera.GetComponent<Camera>(), () => box.transform.TransformPoint(box.center - new Vector3(0, 0, box.size.z / 3))));
            EngineLoop.RunFrame();
            Input.RaiseTouch();
            EngineLoop.RunFrame();
        }

        /// <summary>Two fingers on the middle of the screen (or around a point), first this far apart and then that far, then lifted.</summary>
        public static void Pinch(float from, float to, Vector2? around = null)
        {
            Vector2 centre = around ?? new Vector2(Screen.width / 2f, Screen.height / 2f);
            foreach (float apart in new[] { from, to })
            {
                Input.RaiseTouch(centre - new Vector2(apart / 2, 0), centre + new Vector2(apart / 2, 0));
                EngineLoop.RunFrame();
            }
            Input.RaiseTouch();
            EngineLoop.RunFrame();
        }

        /// <summary>
        /// Ends the game running in this process (another test's, or this one) as the game's
        /// restart (NetRTS.RestartGame) ends it: its table versions and its registrations go too.
        /// </summary>
        private static void End()
        {
            Program.Stop();
            VersionSystem.Instance.Clear();
            SELSAVIO.MVC.Facade.Instance.RemoveAllMediator();
            SELSAVIO.MVC.Facade.Instance.RemoveAllCommand();
            SELSAVIO.MVC.Facade.Instance.RemoveAllProxy();
        }

        public void Dispose()
        {
            running = null;
            Application.logMessageReceived -= faults.Logged;
            End();
            Server.Dispose();
        }
    }
}
