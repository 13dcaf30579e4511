/*
 * Name picks the command and observers; Obj carries the payload.
 */
namespace SELSAVIO.MVC
{
    public interface INotification
    {
        string Name { get; }
        object Obj { get; }
    }
}
