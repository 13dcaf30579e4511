using System.Collections.Generic;
using SELSAVIO.MVC;

/// <summary>
/// Mediator of the obtained-items dialog; its payload is the ObtainViewVO to show.
/// </summary>
public class ObtainViewMediator : GKContentMediator {
	public const string NAME = "ObtainViewMediator";

	public ObtainViewMediator(object viewComponent) : base(NAME, viewComponent) {
	}

	protected override void OnCreate(object data) {
		ObtainView.InitUI(data as GKView.ObtainViewVO);
	}

	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests() {
		return new Dictionary<string, System.Action<INotification>>();
	}

	public ObtainView ObtainView {
		get { return ViewComponent as ObtainView; }
	}
}
