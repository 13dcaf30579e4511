using System;
using System.Collections.Generic;

namespace SELSAVIO.MVC
{
    /// <summary>
    /// The glue between a view component and the rest of the game: it lists the notifications it
    /// handles, and the View calls those handlers.
    /// </summary>
    public class Mediator : Notifier, IMediator
    {
        public const string NAME = "Mediator";

        protected object m_viewComponent;

        public Mediator(string mediatorName, object viewComponent = null)
        {
            MediatorName = mediatorName ?? NAME;
            m_viewComponent = viewComponent;
        }

        public string MediatorName { get; private set; }

        public object ViewComponent
        {
            get { return m_viewComponent; }
        }

        public virtual IDictionary<string, Action<INotification>> ListNotificationInterests()
        {
            return new Dictionary<string, Action<INotification>>();
        }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }
}
