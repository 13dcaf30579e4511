/*
 * The mediator registry by name that Facade delegates to, plus notification dispatch.
 */
namespace SELSAVIO.MVC
{
    public interface IView
    {
        void RegisterMediator(IMediator mediator);
        IMediator RetrieveMediator(string mediatorName);
        IMediator RemoveMediator(string mediatorName);
        bool HasMediator(string mediatorName);
        /// <summary>
        /// Facade calls this after any command registered for the name has run.
        /// </summary>
        void NotifyObservers(INotification notification);
        void Clear();
    }
}
