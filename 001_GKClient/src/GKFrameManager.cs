/*
 * Registered MVC proxy that opens and closes framed windows by sending show and hide
 * notifications, and answers whether any window is open by asking the frame view owned by the
 * frame mediator. That mediator must be registered before HaveOpenWindow or GKFrame is read.
 */
using SELSAVIO;

public class GKFrameManager : SELSAVIO.MVC.Proxy
{
    public new const string NAME = "GKFrameManager";
    public GKFrameManager() : base(NAME) { }

    private GKFrame _gkFrame = null;

	#region override method
	public override void OnRemove()
    {

    }

    public override void OnRegister()
    {
		
    }
	#endregion

    public static GKFrameManager Instance
    {
        get { return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as GKFrameManager; }
    }

    public void Show(string id, string contentId, object data = null, string styleId = "popwindow")
    {
        SendNotification(new ShowFrameNotication(id, contentId, data, styleId));
    }

    public void Hide(string id)
    {
        SendNotification(new HideFrameNotication(id));
    }

    public bool HaveOpenWindow
    {
        get { return GKFrame.HaveOpenWindows; }
    }

    public GKFrame GKFrame
    {
        get
        {
            // A null cast result is not cached, so if the mediator's view is not a GKFrame the
            // lookup runs again on every read.
            if (_gkFrame == null)
            {
                _gkFrame = (Facade.RetrieveMediator(GKFrameMediator.NAME) as GKFrameMediator).ViewComponent as GKFrame;
            }
            return _gkFrame;
        }
    }
}
