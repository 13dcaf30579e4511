using System;
using System.IO;
using System.Text.Json;
using GKClient.Host;
using UnityEngine;
using Xunit;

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

        /// <summary>Keeps the stack traces of the faults that reply callbacks raised.</summary>
        private sealed class Faults : SELSAVIO.MVC.Mediator
        {
            public readonly System.Collections.Generic.List<string> Seen = new System.Collections.Generic.List<string>();
            public Faults() : base("StartedGameFaults", null) { }
            public override System.Collections.Generic.IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
            {
                return new System.Collections.Generic.Dictionary<string, Action<SELSAVIO.MVC.INotification>> {
                    { GKSystemNotification.SYSTEM_ERROR_MSG, n => Seen.Add(((GKSystemNotification)n).err) } };
            }
        }

        public StartedGame()
        {
            Server.DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
            End();
            // A device of its own: no tables another game of this process saved.
            EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "GKClient-started-" + Guid.NewGuid().ToString("N"));
            Program.Start(Server);
            Assert.True(Program.RunUntil(Program.StartDone, 3000), "the start did not reach its end");
            Assert.True(Program.RunUntil(Program.MainSceneShown, 100), "the main scene was not shown");
            // Its first two seconds: the requests of its load answered, its delayed steps run.
            Program.RunUntil(() => false, 60);
            EndTutorial();
            SELSAVIO.MVC.Facade.Instance.RegisterMediator(faults);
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

        /// <summary>Runs the engine's frames until done() holds.</summary>
        public void Pump(Func<bool> done)
        {
            faults.Seen.Clear();
            Assert.True(Program.RunUntil(done, 2000), "the reply was not handled; faults:\n" + string.Join("\n", faults.Seen));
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
            End();
            Server.Dispose();
        }
    }
}
