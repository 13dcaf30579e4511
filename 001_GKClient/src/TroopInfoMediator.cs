/*
 * Opens the troop info view and listens to no notifications. OnCreate expects data as a dictionary
 * holding a troop list under "troops" and a start index under "index", and hands both to
 * TroopInfo.SetData.
 */
using System;
using System.Collections.Generic;

public class TroopInfoMediator : GKContentMediator
{
	public new const string NAME = "TroopInfoMediator";

	public TroopInfoMediator (object viewComponent) : base(NAME, viewComponent)
	{
	}

	/// <summary>
	/// Raises the register event.
	/// </summary>
	public override void OnRegister ()
	{
		base.OnRegister ();
	}

	/// <summary>
	/// Raises the remove event.
	/// </summary>
	public override void OnRemove ()
	{
		base.OnRemove ();
	}

	protected override void OnCreate (object data)
	{
		Dictionary<string, object> dict = data as Dictionary<string, object>;
		List<GKClient.TroopVO> troops	= dict["troops"] as List<GKClient.TroopVO>;
		// Convert.ToInt32 accepts any boxed integer type or numeric string, so the caller may
		// store the index as int or long.
		int index						= Convert.ToInt32(dict["index"]);
		this.TroopInfo.SetData(troops, index);
	}

	public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<SELSAVIO.MVC.INotification>>();
	}

	private TroopInfo TroopInfo
	{
		get { return this.ViewComponent as TroopInfo;}
	}
}
