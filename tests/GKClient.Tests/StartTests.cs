using System.Collections.Generic;
using GKClient.Host;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The program's start as the host runs it, against the server stand-in on 127.0.0.1: from the
    /// loading scene's StartUp through the line and game servers and the loading chain to the main
    /// scene, shown.
    /// </summary>
    public class StartTests
    {
        /// <summary>A new player (tutorial step 0) and a player who comes back past the tutorial (100).</summary>
        [Theory]
        [InlineData(0)]
        [InlineData(100)]
        public void StartGoesThroughTheServersAndTheLoadingChainToTheMainSceneShown(int fteStep)
        {
            using (var server = new GameServer { DataFolder = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data"), FteStep = fteStep, Level = fteStep == 100 ? 3 : 1 })
            {
                try
                {
                    // A game another test left running goes first: the engine is one world.
                    Program.Stop();
                    // A device of its own, which saw its player (the server's first user) at level 2.
                    EngineLoop.DataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GKClient-start-" + System.Guid.NewGuid().ToString("N"));
                    PlayerPrefs.SetInt("1001", 2);
                    Program.Start(server);
                    // The faults that reply callbacks raise, which the game shows in its fatal-error alert.
                    var faults = new StartedGame.Faults();
                    SELSAVIO.MVC.Facade.Instance.RegisterMediator(faults);
                    Assert.True(Program.RunUntil(Program.StartDone, 3000), "the start did not reach its end");

                    // The main scene's load, which StartUp.LoadMainScene asked for, comes on the next
                    // frame: the host puts its objects in place and the main scene is shown, the
                    // loading scene gone, its frames running with no error logged (the game turns its
                    // log off outside dev builds; it's on again here to see them).
                    var loaded = new List<string>();
                    var errors = new List<string>();
                    System.Action<string> placeScene = EngineLoop.SceneLoading;
                    EngineLoop.SceneLoading = name => { loaded.Add(name); placeScene(name); };
                    Debug.logger.logEnabled = true;
                    Application.LogCallback logged = (condition, stackTrace, type) => {
                        if (type == LogType.Error || type == LogType.Exception) errors.Add(condition + "\n" + stackTrace); };
                    Application.logMessageReceived += logged;
                    try
                    {
                        Assert.True(Program.RunUntil(Program.MainSceneShown, 100), "the main scene was not shown");
                        Program.RunUntil(() => false, 60);
                        if (fteStep == 100)
                        {
                            // Past the tutorial, a second after the load, the day's seven-day login reward, over the
                            // level-up view (level 3; the device saw level 2): closed by their buttons.
                            GKWindow offer = null;
                            Assert.True(Program.RunUntil(() => (offer = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SEVENDAYS_LOGIN_DIALOG)) != null, 600), "the seven-day reward did not show");
                            offer.head.closeButton.gameObject.SendMessage("OnClick");
                            PlayerLevelupView levelup = MainGame.Instance.chrome.floating.playerLevelup;
                            Assert.True(Program.RunUntil(() => offer == null && levelup.isShow(), 60), "the level-up view did not show");
                            levelup.lblClaim.transform.parent.gameObject.SendMessage("OnClick");
                            Program.RunUntil(() => !levelup.isShow(), 60);
                        }
                    }
                    finally
                    {
                        Application.logMessageReceived -= logged;
                        Debug.logger.logEnabled = false;
                    }
                    Assert.Equal(new[] { "Main" }, loaded);
                    errors.AddRange(faults.Seen);
                    Assert.True(errors.Count == 0, string.Join("\n", errors));
                    Assert.False(GKFrameManager.Instance.HaveOpenWindow);
                    // The chrome's login chest counts down to the bronze chest's opening.
                    if (fteStep == 100) Assert.Matches(@"^\d\d:\d\d:\d\d$", MainGame.Instance.chrome.rightLayout.lblChestTime.text);
                    // The chrome's action, none yet, regenerating from the sign-in.
                    Assert.Equal("0/" + PlayerProxy.Instance.TotalAction, MainGame.Instance.chrome.avatar.lblAction.text);

                    // The player the game server seeded is the user the line server signed in.
                    Assert.True(PlayerProxy.Instance.playerId > 0);
                    Assert.Equal(AccountProxy.UserID, PlayerProxy.Instance.playerId);

                    // The last steps send their requests without waiting for the replies: the
                    // frames after the start's end carry the last of them out.
                    Program.RunUntil(() => { lock (server.Received) return server.Received.Contains("game:13151"); }, 100);
                    List<string> received;
                    lock (server.Received) received = new List<string>(server.Received);
                    // The line server first, then the game server's verify, player, city and troops
                    // (NetProxy), then the loading chain from the buildings to the tasks.
                    string[] order = { "line:10000", "game:11000", "game:11001", "game:11002", "game:13001", "game:13002", "game:13004", "game:13003", "game:13006", "game:13151" };
                    int at = -1;
                    foreach (string step in order)
                    {
                        int next = received.IndexOf(step);
                        Assert.True(next > at, step + " missing or out of order in " + string.Join(", ", received));
                        at = next;
                    }
                }
                finally
                {
                    Program.Stop();
                }
            }
        }
    }
}
