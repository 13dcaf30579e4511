using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO;

/// <summary>
/// Therefore this Mediator class defines  "GKFrameView" notes it is interested in, and provides a method for the 
/// View to retrieve references to these interests.  The Mediator also implements <c>HandleNotification</c>
/// which is how the Framework passes notifications that the Mediator has registered an interest in when
/// a Notification ( <c>INotification</c> ) it has an interest in becomes broadcast.  
/// </summary>
public class GKFrameMediator : Mediator
{
    /// <summary>
    /// new hides the base Mediator NAME, and this is the key the mediator registers under.
    /// </summary>
    public new const string NAME = "GKFrameMediator";

    /// <summary>
    /// The GKFrame viewComponent
    /// </summary>
    /// <value>The GKFrame object.</value>
    private GKFrame GKFrame
    {
        get { return ViewComponent as GKFrame; }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public GKFrameMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    /// <summary>
    /// Called when the Mediator is registered with the Framework.
    /// </summary>
    public override void OnRegister()
    {
        // Each subscription here is matched by one in OnRemove; a handler added without its
        // removal would keep this mediator alive and fire twice after re-registering.
        GKFrame.updateWindowDepthHandler += updateWindowDepthHandler;
        GKFrame.onCloseWindowHandler += onCloseWindowHandler;

        GKFrame.OnGKWindowTransitionComplete += OnGKWindowTransitionComplete;
    }

    public override void OnRemove()
    {
        GKFrame.updateWindowDepthHandler -= updateWindowDepthHandler;
        GKFrame.onCloseWindowHandler -= onCloseWindowHandler;

        GKFrame.OnGKWindowTransitionComplete -= OnGKWindowTransitionComplete;
    }

    /// <summary>
    /// The frame mediator is interested in the following.
    /// </summary>
    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>{
           {"ShowFrameNotication", ShowWindow},
           {"HideFrameNotication", HideWindow},
           {"update_chrome_depth_Notification", UpdateChromeDepth},
           {"android_key_back", OnBack}
        };
    }

    private void OnBack(INotification obj)
    {
        // Only result 3, meaning no window handled back, runs the caller's action, such as
        // quitting the game.
        if (GKFrame.OnBack() == 3)
        {
            BackButtonNotication backButtonNotication = (BackButtonNotication)obj;
            if (backButtonNotication.action != null)
            {
                backButtonNotication.action();
            }
        }
    }

    private void ShowWindow(INotification obj)
    {
        ShowFrameNotication back = obj as ShowFrameNotication;
        // The ids come straight from the notification; a notification of any other type is null
        // after the as-cast and throws here.
        this.GKFrame.OpenWindow(back.ID, back.StyleID).Show(back.ContentId, back.Data);
        // set up chrome and titlebar ui blur according to window type
        GKWindow window = this.GKFrame.getOpenWindow(back.ID);
        // Blur is set up after Show, so the window is already active and registered when its
        // transform is kept clear.
        GKScreen.Instance.showWindowBlur(window);
    }

    private void HideWindow(INotification obj)
    {
        HideFrameNotication hide = obj as HideFrameNotication;
        // Blur state is not reset here; hiding it is left to GKScreen.HideMask, which runs when
        // the last window closes.
        this.GKFrame.CloseWindow(hide.ID);

        // we won't update the depth blur enable config here because of the animation of the closing window
    }

    private void UpdateChromeDepth(INotification obj)
    {
        this.GKFrame.UpdateChrome();
    }

    private void onCloseWindowHandler(string id)
    {
        // This turns the frame's C# event into a framework notification that other mediators can
        // receive.
        this.SendNotification(new CloseWindowNotication(id));
    }

    private void OnGKWindowTransitionComplete(object sender, System.EventArgs e)
    {
        // Raised after a window's transition reaches GKFrame through SendMessageUpwards.
        this.SendNotification(new DefaultNotication("gkWindowTranstionComplete"));
    }

    private void updateWindowDepthHandler()
    {
        this.SendNotification(new DefaultNotication("update_window_depth_Notification"));
    }
}
