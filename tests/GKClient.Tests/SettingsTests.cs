/*
 * Restarts the whole game against its own GameServer to check that choices made in the settings
 * window survive a restart. Start stops the running program, clears the version system and empties
 * the MVC facade of its mediators, commands and proxies. It then starts again and waits first for
 * the start's end and then for the main scene. Each test points the server at the Data folder
 * beside the test binaries and EngineLoop.DataPath at a fresh temp folder named by a new GUID, so
 * the stored preferences come from that test alone. The program is stopped in finally whatever the
 * outcome.
 */
using System;
using System.IO;
using GKClient.Host;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The settings window from the chrome: its options kept on the device across a restart of the
    /// game.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// The facade is emptied before Program.Start so the new run registers its mediators,
        /// commands and proxies afresh rather than beside those of the run before.
        /// </summary>
        private static void Start(GameServer server)
        {
            Program.Stop();
            VersionSystem.Instance.Clear();
            SELSAVIO.MVC.Facade.Instance.RemoveAllMediator();
            SELSAVIO.MVC.Facade.Instance.RemoveAllCommand();
            SELSAVIO.MVC.Facade.Instance.RemoveAllProxy();
            Program.Start(server);
            // RunUntil gets a limit of 3000 for the start and 100 for the main scene, and each
            // failed wait names its stage.
            Assert.True(Program.RunUntil(Program.StartDone, 3000), "the start did not reach its end");
            Assert.True(Program.RunUntil(Program.MainSceneShown, 100), "the main scene was not shown");
        }

        /// <summary>
        /// The options row is clicked through the parent object of its label rather than the label
        /// itself.
        /// </summary>
        private static SettingsOptionsView OpenOptions()
        {
            UnityEngine.Object.FindObjectOfType<Chrome>().btnSettings.gameObject.SendMessage("OnClick");
            GKWindow settings = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SETTTINGS_DIALOG);
            settings.content.GetComponentInChildren<SettingsDialog>().lblOption.transform.parent.gameObject.SendMessage("OnClick");
            return settings.content.GetComponentInChildren<SettingsOptionsView>();
        }

        [Fact]
        public void AnotherLanguageSavedRestartsTheGameWhichStaysArabic()
        {
            using (var server = new GameServer())
            {
                try
                {
                    server.DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
                    // The new GUID makes the folder unique, so no preferences saved by an earlier
                    // run can be found there.
                    EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "GKClient-settings-" + Guid.NewGuid().ToString("N"));
                    Start(server);
                    UnityEngine.Object.FindObjectOfType<Chrome>().btnSettings.gameObject.SendMessage("OnClick");
                    GKWindow settings = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SETTTINGS_DIALOG);
                    settings.content.GetComponentInChildren<SettingsDialog>().lblLanguage.transform.parent.gameObject.SendMessage("OnClick");
                    SettingsLanguageView language = settings.content.GetComponentInChildren<SettingsLanguageView>();
                    Assert.False(language.btnSave.isEnabled);

                    // The current language picked: nothing to save.
                    language.buttons.transform.Find("ar").gameObject.SendMessage("OnClick");
                    Assert.False(language.btnSave.isEnabled);

                    language.buttons.transform.Find("fr").gameObject.SendMessage("OnClick");
                    Assert.True(language.btnSave.isEnabled);
                    language.btnSave.gameObject.SendMessage("OnClick");
                    // Saving another language restarts at once: the main scene is already gone
                    // right after the click, before the restart is run to its end.
                    Assert.False(Program.MainSceneShown());
                    Assert.True(Program.RunUntil(Program.StartDone, 3000), "the restart did not reach its end");
                    Assert.True(Program.RunUntil(Program.MainSceneShown, 100), "the main scene was not shown again");
                    // After the restart the language reads ar, not the fr just picked, and the
                    // stored lan preference is ar as well.
                    Assert.Equal(LanguageConstants.ar, LanguageManager.currentLanguage);
                    Assert.Equal("ar", PlayerPrefs.GetString("lan"));
                }
                finally
                {
                    // Stopped in finally so that a failed assertion leaves no program running.
                    Program.Stop();
                }
            }
        }

        [Fact]
        public void OptionsAreKeptAcrossARestart()
        {
            using (var server = new GameServer())
            {
                try
                {
                    server.DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
                    EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "GKClient-settings-" + Guid.NewGuid().ToString("N"));
                    Start(server);
                    SettingsOptionsView options = OpenOptions();
                    Assert.True(options.music.value);
                    Assert.True(options.musicOn.gameObject.activeSelf);
                    options.music.gameObject.SendMessage("OnClick");
                    Assert.False(options.music.value);
                    Assert.True(options.musicOff.gameObject.activeSelf);

                    // A second Start on the same server and data path: music must come back off
                    // from storage while sound keeps its default on.
                    Start(server);
                    options = OpenOptions();
                    Assert.False(options.music.value);
                    Assert.True(options.musicOff.gameObject.activeSelf);
                    Assert.True(options.sound.value);
                }
                finally
                {
                    Program.Stop();
                }
            }
        }
    }
}
