using System;

namespace SELSAVIO.MVC
{
    /// <summary>
    /// One handler of a notification name and the object (the mediator) it belongs to.
    /// </summary>
    public class Observer : IObserver
    {
        private readonly object notifyContext;

        public Observer(Action<INotification> notifyMethod, object notifyContext)
        {
            NotifyMethod = notifyMethod;
            this.notifyContext = notifyContext;
        }

        public Action<INotification> NotifyMethod { get; private set; }

        public bool CompareNotifyContext(object obj)
        {
            return ReferenceEquals(notifyContext, obj);
        }
    }
}
