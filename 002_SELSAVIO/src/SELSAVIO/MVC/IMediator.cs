/*
 * A named mediator, registered with the view through the Facade.
 */
using System;
using System.Collections.Generic;

namespace SELSAVIO.MVC
{
    public interface IMediator : INotifier
    {
        string MediatorName { get; }
        object ViewComponent { get; }
        /// <summary>
        /// Notification names mapped to their handlers; Mediator's default lists none.
        /// </summary>
        IDictionary<string, Action<INotification>> ListNotificationInterests();
        void OnRegister();
        void OnRemove();
    }
}
