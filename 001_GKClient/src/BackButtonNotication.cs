using SELSAVIO.MVC;

/// <summary>
/// The device's back key (BackButtonManager): GKFrameMediator steps back in or closes the open
/// window, and runs action when no window took the key.
/// </summary>
public class BackButtonNotication : Notification
{
    public System.Action action;

    public BackButtonNotication(string name, System.Action action) : base(name)
    {
        this.action = action;
    }
}
