using System;
using System.Collections.Generic;
using System.IO;
using GKClient.Host;
using SELSAVIO.I18N;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The new player's tutorial in the main scene that the host starts: its steps shown in the
    /// scene's tutorial view, each step done reported to the server.
    /// </summary>
    public class TutorialTests
    {
        [Fact]
        public void NewPlayersTutorialSpeaksItsFirstStepsAndReportsEachDone()
        {
            using (var server = new GameServer { DataFolder = Path.Combine(AppContext.BaseDirectory, "Data") })
            {
                try
                {
                    Program.Stop();
                    var reported = new List<int>();
                    server.Replies[NetAPI.SendAPI.SAVE_FTE_STEP] = body => { lock (reported) reported.Add(body.GetProperty("step").GetInt32()); return "{}"; };
                    EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "GKClient-tutorial-" + Guid.NewGuid().ToString("N"));
                    Program.Start(server);
                    Assert.True(Program.RunUntil(Program.StartDone, 3000), "the start did not reach its end");
                    Assert.True(Program.RunUntil(Program.MainSceneShown, 100), "the main scene was not shown");

                    // The intro: once the city's camera has come to the castle, the first step speaks.
                    TutorialSpeechBoxQuickWindow box = Speech("fte.1");
                    Assert.True(box.Button.gameObject.activeSelf);
                    Assert.False(PlayerProxy.Instance.FTEComplete);

                    // A tap on the speech box ends the step: the next one speaks, the step done is reported.
                    box.Button.gameObject.SendMessage("OnClick");
                    box = Speech("fte.2");
                    Assert.True(Program.RunUntil(() => { lock (reported) return reported.Contains(1); }, 100), "step 1 was not reported");
                    box.Button.gameObject.SendMessage("OnClick");
                    Speech("fte.3");
                }
                finally
                {
                    Program.Stop();
                }
            }
        }

        /// <summary>The speech box of the quick window once it says the text of key in full.</summary>
        private static TutorialSpeechBoxQuickWindow Speech(string key)
        {
            TutorialSpeechBoxQuickWindow box = null;
            Assert.True(Program.RunUntil(() => (box = QuickWindow.instance.GetComponentInChildren<TutorialSpeechBoxQuickWindow>()) != null
                && box.Label.text == key.T(), 300), "the tutorial did not say " + key);
            return box;
        }
    }
}
