/*
 * On creation, prepares the market view's slots and then requests the peddler items. The items are
 * handed over only if the view still exists, and a masking indicator is shown on the view's
 * indicator object while the request runs.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;

public class CityWhiteMarketMediator : GKContentMediator {
	public const string NAME = "CityWhiteMarketMediator";
	
	public CityWhiteMarketMediator(object viewComponent) : base(NAME, viewComponent) {}
	
	public override void OnRegister() {
        base.OnRegister();
    }

    public override void OnRemove() {
        base.OnRemove();
    }
	
	public CityWhiteMarket View {
        get { return ViewComponent as CityWhiteMarket; }
    }
	
	protected override void OnCreate( object data ) {
        View.initUI();
		NetProxy.Instance.GetPeddlerItems(delegate(GetPeddlerItemsVO receive) {
			if (View != null) {
				View.SetData(receive);
			}
		}, null, new NetIndicatorVO(){Mask = true,trigger = View.indicator,POS = INDICATOR_POS.CUSTOM});
	}
	
	public override IDictionary<string,System.Action<INotification>> ListNotificationInterests() {
        // An empty map means this mediator reacts to no notifications.
        return new Dictionary<string, System.Action<INotification>>();
    }
}
