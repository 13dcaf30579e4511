/*
 * Opens windows through GKFrameManager and GKAlert in the shared started game, checks the prefab
 * each comes from, its style and content, and confirms that a click closes it. Each click is
 * followed by EngineLoop.RunFrame so the frame can destroy the window before Frame.HaveOpenWindows
 * is read. The fault test registers a mediator whose handler throws and removes it in finally, so
 * later tests in the fixture never reach it.
 */
using SELSAVIO.I18N;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// Windows open from their prefab files through PrefabManager's -PrefabLib: a style's window and
    /// the content it shows, as GKFrameManager and GKAlert open them in the started game.
    /// </summary>
    public class ViewsTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public ViewsTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// Read on every access, so it follows whichever frame the manager holds at that moment.
        /// </summary>
        private static GKFrame Frame
        {
            get { return GKFrameManager.Instance.GKFrame; }
        }

        [Fact]
        public void AlertShowsItsTextAndItsButtonRunsTheCallbackAndClosesTheWindow()
        {
            bool confirmed = false;
            // No style given, so the alert opens in its default window, showing only the OK
            // button.
            GKAlert.Show("Not enough gold", confirmCallback: () => confirmed = true);

            GKWindow window = Frame.getOpenWindow(WindowID.ALERT);
            Assert.NotNull(window);
            // The clone's name gives the prefab it was instantiated from.
            Assert.Equal("npcwindow(Clone)", window.name);
            GKAlert alert = window.content.GetComponentInChildren<GKAlert>();
            Assert.Equal("Not enough gold", alert.lblContent.text);
            Assert.Equal(I18n.T("common.notice"), window.head.title);
            Assert.True(alert.btnOk.gameObject.activeSelf);
            Assert.False(alert.btnCanel.gameObject.activeSelf);

            alert.btnOk.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();

            Assert.True(confirmed);
            Assert.False(Frame.HaveOpenWindows);
            // Unity's overloaded == reports a destroyed object as null, which Assert.Null would
            // not see.
            Assert.True(window == null);
        }

        /// <summary>
        /// Its name is the key that the finally block removes it by.
        /// </summary>
        private sealed class Faulty : SELSAVIO.MVC.Mediator
        {
            public Faulty() : base("ViewsTestsFaulty", null) { }

            public override System.Collections.Generic.IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
            {
                return new System.Collections.Generic.Dictionary<string, System.Action<SELSAVIO.MVC.INotification>> {
                    { "views_tests_fault", n => { throw new System.InvalidOperationException("fault"); } } };
            }
        }

        [Fact]
        public void FaultInTheMainSceneShowsTheFatalErrorAlertOnce()
        {
            SELSAVIO.MVC.Facade.Instance.RegisterMediator(new Faulty());
            try
            {
                // The handler throws InvalidOperationException("fault"); the frame then shows the
                // fatal error alert in the main scene.
                SELSAVIO.MVC.Facade.Instance.SendNotification(new DefaultNotication("views_tests_fault"));
                EngineLoop.RunFrame();

                GKWindow window = Frame.getOpenWindow(WindowID.ALERT);
                Assert.NotNull(window);
                Assert.Equal(I18n.T("alert.client.fatalerror"), window.content.GetComponentInChildren<GKAlert>().lblContent.text);
                window.content.GetComponentInChildren<GKAlert>().btnOk.gameObject.SendMessage("OnClick");
                EngineLoop.RunFrame();
                Assert.False(Frame.HaveOpenWindows);
                // Single proves the fault was recorded once; EndsWith matches its message.
                Assert.EndsWith("fault", Assert.Single(game.TakeFaults()));
            }
            finally
            {
                // In finally, so a failed assert never leaves the throwing mediator registered.
                SELSAVIO.MVC.Facade.Instance.RemoveMediator("ViewsTestsFaulty");
            }
        }

        [Fact]
        public void WindowOpensInTheStyleItIsShownWith()
        {
            // The style id picks the prefab, and YES_NO shows the cancel button too.
            GKFrameManager.Instance.Show(WindowID.ALERT, "alert", new AlertVO("Big", flag: GKAlert.YES_NO), "popbigwindow");

            GKWindow window = Frame.getOpenWindow(WindowID.ALERT);
            Assert.Equal("popbigwindow(Clone)", window.name);
            Assert.Equal("popbigwindow", window.styleId);
            GKAlert alert = window.content.GetComponentInChildren<GKAlert>();
            Assert.True(alert.btnCanel.gameObject.activeSelf);

            // The head's buttons take clicks from the window's first frame on.
            EngineLoop.RunFrame();
            window.head.closeButton.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            Assert.False(Frame.HaveOpenWindows);
        }
    }
}
