/*
 * Fixed name-plus-payload message; observers are looked up by Name, and Obj defaults to null.
 */
namespace SELSAVIO.MVC
{
    public class Notification : INotification
    {
        public Notification(string name, object obj = null)
        {
            this.Name = name;
            this.Obj = obj;
        }

        public virtual string Name { get; }
        public virtual object Obj { get; }
    }
}
