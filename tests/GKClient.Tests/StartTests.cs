using System.Collections.Generic;
using GKClient.Host;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The program's start as the host runs it, against the server stand-in on 127.0.0.1: from the
    /// loading scene's StartUp through the line and game servers and the loading chain to the main
    /// scene.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartReachesTheMainScene()
        {
            using (var server = new GameServer())
            {
                Program.Start(server);
                Assert.True(Program.RunUntil(Program.MainSceneShown, 3000), "the main scene was not shown");

                Assert.True(Settings.InitDone);
                List<string> received;
                lock (server.Received) received = new List<string>(server.Received);
                // The line server first, then the game server's verify, player, city and troops
                // (NetProxy), then the loading chain from the buildings on.
                string[] order = { "line:10000", "game:11000", "game:11001", "game:11002", "game:13001", "game:13002", "game:13004", "game:13003" };
                int at = -1;
                foreach (string step in order)
                {
                    int next = received.IndexOf(step);
                    Assert.True(next > at, step + " missing or out of order in " + string.Join(", ", received));
                    at = next;
                }
            }
        }
    }
}
