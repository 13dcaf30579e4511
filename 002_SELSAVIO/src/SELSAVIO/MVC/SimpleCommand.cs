/*
 * Command base whose Execute does nothing until a subclass overrides it.
 */
namespace SELSAVIO.MVC
{
    public class SimpleCommand : Notifier, ICommand
    {
        public SimpleCommand()
        {
        }

        public virtual void Execute(INotification notification)
        {
        }
    }
}
