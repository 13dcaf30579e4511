/*
 * Opens the gem picker. OnCreate clears the title and unpacks a long array holding equipment id,
 * gem shape and hole position, in that order, into the view's setData. It listens to no
 * notifications, and OnRegister and OnRemove only call the base.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;

public class GemSelectViewMediator : GKContentMediator {

	public const string NAME = "GemSelectViewMediator";
	
	public GemSelectViewMediator (object viewComponent)
			: base(NAME, viewComponent) {
	}
	
	public GemSelectView View
	{
		get { return ViewComponent as GemSelectView; }
	}
	
	public override void OnRegister()
	{
		base.OnRegister ();
	}
	
	public override void OnRemove() {
		base.OnRemove ();
	}
	
	protected override void OnCreate(object data)
	{
		SetTitle(string.Empty);

		var param = (long[])data;
		long equip_id = param [0];
		int shape = (int)param [1];
		int hole_pos = (int)param [2];

		View.setData (equip_id, shape, hole_pos);
	}
	
	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests() {

		return new Dictionary<string, System.Action<INotification>>();
	}
}
