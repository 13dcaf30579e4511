/*
 * Single registry of mediators by name and of Signals by notification name; it routes each
 * notification to the Signal matching its Name. RegisterMediator subscribes one Observer per entry
 * of the mediator's ListNotificationInterests. RemoveMediator asks for that list again to
 * unsubscribe, so it must not change while the mediator is registered. Only one instance may
 * exist: the constructor throws once instance is set, and GetInstance creates it on the first
 * call.
 */
using System;
using System.Collections.Generic;

namespace SELSAVIO.MVC
{
    public class View : IView
    {
        /// <summary>
        /// Keyed by MediatorName; a later mediator with a taken name is ignored by
        /// RegisterMediator.
        /// </summary>
        protected readonly Dictionary<string, IMediator> mediatorMap;
        protected readonly Dictionary<string, Signal> observerMap;
        protected static IView instance;
        protected const string Singleton_MSG = "View Singleton already constructed!";

        public View()
        {
            if (instance != null)
                throw new Exception(Singleton_MSG);
            // instance is set before InitializeView runs, so an override that calls GetInstance
            // receives this object.
            instance = this;
            mediatorMap = new Dictionary<string, IMediator> ();
            observerMap = new Dictionary<string, Signal> ();
            InitializeView();
        }

        public virtual void RegisterMediator(IMediator mediator)
        {
            // For a duplicate name the call returns silently: the existing mediator stays, and
            // OnRegister is not called for the new one.
            if (!mediatorMap.ContainsKey(mediator.MediatorName))
            {
                mediatorMap.Add(mediator.MediatorName, mediator);
                // The interests dictionary must not be null, because Count is read directly.
                IDictionary<string, Action<INotification>> interests = mediator.ListNotificationInterests();
                if (interests.Count > 0)
                {
                    foreach (KeyValuePair<string, Action<INotification>> item in interests)
                    {
                        Observer observer = new Observer(item.Value, mediator);
                        RegisterObserver(item.Key, observer);
                    }
                }
                // Observers exist by this point, so notifications sent from inside OnRegister
                // already reach this mediator.
                mediator.OnRegister();
            }
        }

        public IMediator RetrieveMediator(string mediatorName)
        {
            IMediator mediator;
            return mediatorMap.TryGetValue(mediatorName, out mediator) ? mediator : null;
        }

        public IMediator RemoveMediator(string mediatorName)
        {
            IMediator mediator = null;
            if (mediatorMap.ContainsKey(mediatorName))
            {
                mediator = mediatorMap[mediatorName];
                mediatorMap.Remove(mediatorName);
                IDictionary<string, Action<INotification>> interests = mediator.ListNotificationInterests();
                foreach (KeyValuePair<string, Action<INotification>> item in interests)
                {
                    // Removes the first observer whose notify context is this mediator from each
                    // interested Signal.
                    RemoveObserver(item.Key, mediator);
                }
                // Runs after unsubscribing, so notifications sent from OnRemove no longer reach
                // this mediator.
                mediator.OnRemove();
            }
            return mediator;
        }

        public bool HasMediator(string mediatorName)
        {
            return mediatorMap.ContainsKey(mediatorName);
        }

        public void RegisterObserver(string notificationName, IObserver observer)
        {
            Signal signal;
            if (observerMap.TryGetValue(notificationName, out signal))
            {
                // Observers for a name accumulate in one Signal; adding the same observer twice
                // makes it run twice per dispatch.
                signal.Add(observer);
            }
            else if (!observerMap.ContainsKey(notificationName))
            {
                observerMap.Add(notificationName, new Signal(observer));
            }
        }

        public void NotifyObservers(INotification notification)
        {
            Signal signal = null;
            // A notification whose name has no Signal is dropped silently.
            if (observerMap.TryGetValue(notification.Name, out signal))
            {
                signal.Dispatch(notification);
            }
        }

        public void RemoveObserver(string notificationName, object notifyContext)
        {
            Signal signal;
            if (observerMap.TryGetValue(notificationName, out signal))
            {
                // Stops at the first match, so one call removes at most one observer per context.
                for (int i = 0; i < signal.Observers.Count; i++)
                {
                    if (signal.Observers[i].CompareNotifyContext(notifyContext))
                    {
                        signal.Remove(signal.Observers [i]);
                        break;
                    }
                }

                // An emptied Signal is removed from the map, so the next RegisterObserver for that
                // name creates a new one.
                if (signal.Observers.Count == 0)
                {
                    observerMap.Remove(notificationName);
                    signal = null;
                }
            }
        }

        public void Clear()
        {
            // Keys are copied first because RemoveMediator changes mediatorMap, which would break
            // a live enumeration.
            List<string> keys = new List<string>(mediatorMap.Keys);
            foreach (string key in keys)
            {
                RemoveMediator(key);
            }
        }

        protected virtual void InitializeView()
        {
        }

        /// <summary>
        /// viewFunc is called only while no instance exists. A View built by it already sets
        /// instance in its constructor, and the assignment here stores the same object.
        /// </summary>
        public static IView GetInstance(Func<IView> viewFunc)
        {
            if(instance == null)
                instance = viewFunc();
            return instance;
        }
    }
}
