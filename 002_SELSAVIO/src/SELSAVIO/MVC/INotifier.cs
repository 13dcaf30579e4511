/*
 * Facade's SendNotification runs the name's command first, then notifies observers.
 */
namespace SELSAVIO.MVC
{
    public interface INotifier
    {
        void SendNotification(INotification notification);
    }
}
