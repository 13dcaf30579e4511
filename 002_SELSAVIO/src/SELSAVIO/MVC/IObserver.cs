/*
 * A handler with its owner; Observer compares owners by reference.
 */
using System;

namespace SELSAVIO.MVC
{
    public interface IObserver
    {
        Action<INotification> NotifyMethod { get; }
        bool CompareNotifyContext(object obj);
    }
}
