/*
 * Connects HelperView to HelperProxy. On creation it sets the dialog title and loads the helper
 * workers into the view. While registered, it handles the view's goto requests by closing the
 * window and asking the proxy to navigate to the entry's type.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

using GKClient;

namespace GKView
{
    public class HelperViewMediator : GKContentMediator
    {
        public const string NAME = "HelperViewMediator";

        public HelperViewMediator( object viewComponent )
            : base( NAME, viewComponent )
        {
        }

        public override void OnRegister()
        {
            base.OnRegister();
            // This subscription is paired with the removal in OnRemove, so a removed mediator no
            // longer receives clicks.
            HelperView.GotoHandler += Goto;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            HelperView.GotoHandler -= Goto;
        }

        void Goto(HelperVO vo)
        {

            // The window is closed before the proxy navigates.
            HelperView.window.CloseWindow();
            HelperProxy.Instance.Goto(vo.type);
        }

        protected override void OnCreate( object data )
        {
            SetTitle(I18n.T("dialog.helper.title"));
            HelperView.UpdateData(HelperProxy.Instance.GetHelperWorkers());
        }

        public override IDictionary<string, Action<INotification>> ListNotificationInterests()
        {
            // No notifications are handled; the view is filled once, in OnCreate.
            return new Dictionary<string, Action<INotification>>();
        }

        #region helpful properties

        public HelperView HelperView
        {
            get
            {
                return ViewComponent as HelperView;
            }
        }
        #endregion
    }
}
