/*
 * The framework's one entry point, as Facade implements it: proxies kept by name, command
 * factories by notification name, mediators passed on to the view.
 */
using System;

namespace SELSAVIO.MVC
{
    public interface IFacade : INotifier
    {
        /// <summary>
        /// Facade first removes any proxy of the same name, calling its OnRemove.
        /// </summary>
        void RegisterProxy(Proxy proxy);
        Proxy RetrieveProxy(string proxyName);
        Proxy RemoveProxy(string proxyName);
        void RemoveAllProxy();

        void RegisterCommand(string notificationName, Func<ICommand> commandFunc);
        void RemoveCommand(string notificationName);
        void RemoveAllCommand();

        void RegisterMediator(IMediator mediator);
        IMediator RetrieveMediator(string mediatorName);
        IMediator RemoveMediator(string mediatorName);
        bool HasMediator(string mediatorName);
        void RemoveAllMediator();
    }
}
