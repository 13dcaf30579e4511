/*
 * Registers itself with the facade under a fixed name and offers a static lookup of that
 * registration; registering does nothing, and removal only logs the name.
 */
using SELSAVIO.MVC;
public class MapResideProxy : SELSAVIO.MVC.Proxy
{
    public new const string NAME = "MapResideProxy";

    public MapResideProxy() : base(NAME)
    {
    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
        UnityEngine.Debug.Log(NAME);
    }

    public static MapResideProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as MapResideProxy;
        }
    }
}
