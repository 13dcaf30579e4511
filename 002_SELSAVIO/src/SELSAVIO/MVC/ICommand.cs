/*
 * Facade builds one anew per notification of its name, then calls Execute.
 */
namespace SELSAVIO.MVC
{
    public interface ICommand
    {
        void Execute(INotification notification);
    }
}
