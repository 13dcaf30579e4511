using System;
using System.Collections.Generic;

namespace SELSAVIO.MVC
{
    /// <summary>
    /// The one entry point of the framework: proxies by name, commands by notification name, and
    /// mediators through the View. A command is created anew from its factory for each notification
    /// of its name and runs before the observers of that name are notified.
    /// </summary>
    public class Facade : IFacade
    {
        protected static Facade instance;
        private readonly Dictionary<string, Proxy> proxyMap = new Dictionary<string, Proxy>();
        private readonly Dictionary<string, Func<ICommand>> commandMap = new Dictionary<string, Func<ICommand>>();
        private readonly IView view = View.GetInstance(() => new View());

        /// <summary>
        /// Typed as the class, so that inside a Notifier, whose Facade property has the same name
        /// and type, both Facade.Instance and the property's own members bind.
        /// </summary>
        public static Facade Instance
        {
            get { return GetInstance(() => new Facade()); }
        }

        /// <summary>
        /// The factory runs only when no instance exists; otherwise it is ignored.
        /// </summary>
        public static Facade GetInstance(Func<Facade> facadeFunc)
        {
            if (instance == null)
                instance = facadeFunc();
            return instance;
        }

        public void SendNotification(INotification notification)
        {
            Func<ICommand> commandFunc;
            if (commandMap.TryGetValue(notification.Name, out commandFunc))
            {
                commandFunc().Execute(notification);
            }
            view.NotifyObservers(notification);
        }

        /// <summary>
        /// A proxy registered under a name already in use replaces the old one, which is removed.
        /// </summary>
        public void RegisterProxy(Proxy proxy)
        {
            RemoveProxy(proxy.ProxyName);
            proxyMap[proxy.ProxyName] = proxy;
            proxy.OnRegister();
        }

        public Proxy RetrieveProxy(string proxyName)
        {
            Proxy proxy;
            return proxyMap.TryGetValue(proxyName, out proxy) ? proxy : null;
        }

        public Proxy RemoveProxy(string proxyName)
        {
            Proxy proxy;
            if (proxyMap.TryGetValue(proxyName, out proxy))
            {
                proxyMap.Remove(proxyName);
                proxy.OnRemove();
            }
            return proxy;
        }

        public void RemoveAllProxy()
        {
            foreach (string name in new List<string>(proxyMap.Keys))
            {
                RemoveProxy(name);
            }
        }

        public void RegisterCommand(string notificationName, Func<ICommand> commandFunc)
        {
            commandMap[notificationName] = commandFunc;
        }

        public void RemoveCommand(string notificationName)
        {
            commandMap.Remove(notificationName);
        }

        public void RemoveAllCommand()
        {
            commandMap.Clear();
        }

        public void RegisterMediator(IMediator mediator)
        {
            view.RegisterMediator(mediator);
        }

        public IMediator RetrieveMediator(string mediatorName)
        {
            return view.RetrieveMediator(mediatorName);
        }

        public IMediator RemoveMediator(string mediatorName)
        {
            return view.RemoveMediator(mediatorName);
        }

        public bool HasMediator(string mediatorName)
        {
            return view.HasMediator(mediatorName);
        }

        public void RemoveAllMediator()
        {
            view.Clear();
        }
    }
}
