/*
 * Holds the observers of one notification name and sends each notification to all of them through
 * a multicast delegate built from their NotifyMethods. Add and Remove change the observer list and
 * the delegate together, so View can search the list while Dispatch calls the delegate.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace SELSAVIO.MVC
{
    public class Signal
    {
        private IList<IObserver> observers;
        private event Action<INotification> notificationHandler;

        public Signal(IObserver observer)
        {
            observers = new List<IObserver> ();
            Add(observer);
        }

        public IList<IObserver> Observers
        {
            get{ return observers; }
        }

        public void Add(IObserver observer)
        {
            notificationHandler += observer.NotifyMethod;
            observers.Add (observer);
        }

        public void Remove(IObserver observer)
        {
            notificationHandler -= observer.NotifyMethod;
            observers.Remove (observer);
        }

        /// <summary>
        /// A throwing handler stops the handlers after it for this dispatch, and the error is
        /// reported as a GKSystemNotification. On a multicast delegate, Target and Method describe
        /// the last handler added, not necessarily the one that threw.
        /// </summary>
        public void Dispatch(INotification notification)
        {
            try
            {
                if(notificationHandler != null) notificationHandler(notification);
            }
            catch (Exception e)
            {
                if(notificationHandler != null)
                {
                    string error = e.StackTrace + "target:==>" + notificationHandler.Target + "method:==>" + notificationHandler.Method + e.Message;
                    Facade.Instance.SendNotification(new GKSystemNotification(error));
                }
            }
        }
    }
}
