/*
 * Base class for commands that send notifications through the shared Facade, which
 * Facade.GetInstance creates on first use.
 */
using System;

namespace SELSAVIO.MVC
{
    public class Notifier : INotifier
    {
        public Notifier()
        {
        }

        public virtual void SendNotification(INotification notification)
        {
            Facade.SendNotification(notification);
        }

        protected Facade Facade
        {
            get { return SELSAVIO.MVC.Facade.GetInstance(() => new Facade()); }
        }

        private static Func<IFacade> gm;
    }
}
