namespace SELSAVIO.MVC
{
    /// <summary>
    /// The model: a named holder of the game's state, registered with the Facade.
    /// </summary>
    public class Proxy : Notifier
    {
        public const string NAME = "Proxy";

        public Proxy(string proxyName, object data = null)
        {
            ProxyName = proxyName ?? NAME;
            Data = data;
        }

        public string ProxyName { get; private set; }

        public object Data { get; set; }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }
}
