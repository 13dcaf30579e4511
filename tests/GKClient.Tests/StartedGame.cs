using System;
using System.IO;
using System.Text.Json;
using GKClient.Host;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The program started once through the host against the server stand-in on 127.0.0.1, which
    /// serves the GDS tables of Data/: every proxy registered as ModelCommand registers them,
    /// NetProxy connected to the game server, the main scene shown.
    /// </summary>
    public sealed class StartedGame : IDisposable
    {
        public readonly GameServer Server = new GameServer();

        public StartedGame()
        {
            Server.DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
            Program.Start(Server);
            Assert.True(Program.RunUntil(Program.StartDone, 3000), "the start did not reach its end");
            // The main scene stays out: its chrome and city aren't built here, and their first
            // error would go to MainGame's alert, whose window can't open here, without end.
            UnityEngine.EngineLoop.SceneLoading = name => { };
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
            Assert.True(Program.RunUntil(done, 2000), "the reply was not handled");
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
