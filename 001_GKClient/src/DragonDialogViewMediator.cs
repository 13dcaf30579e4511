/*
 * Connects the dragon info dialog to the dragon, payment and item services. OnRegister subscribes
 * handlers to the view's call, travel, stroke, feed, talk and property events, and OnRemove
 * unsubscribes them before the base removal. OnCreate fills the view from the passed dragon only
 * when the view holds none yet. Stroke and talk disable their button until the service answers,
 * then re-enable it and, on success, fly a heart from the button to the love label. An
 * "update_dragon_status" notification refreshes the view through UpdateData.
 */
using SELSAVIO;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

/// <summary>
/// 巨龙信息界面接界面
/// </summary>
public class DragonDialogViewMediator : GKContentMediator
{
	public const string NAME = "DragonDialogViewMediator";

	public DragonDialogViewMediator( object viewComponent )
		: base(NAME, viewComponent )
	{

	}

	public override void OnRegister()
	{
		base.OnRegister();
		View.OnCallDragonHandler += OnCallDragon;
		View.OnTravalHandler += OnTravalDragon;
		View.OnStrokeHandler += OnStrokeHandler;
		View.OnFeedHandler += OnFeedHandler;
		View.OnTalkHandler += OnTalkHandler;
		View.OnOpenDragonPropHandler += OnOpenDragonPropHandler;
	}

	public override void OnRemove()
	{
		View.OnCallDragonHandler -= OnCallDragon;
		View.OnTravalHandler -= OnTravalDragon;
		View.OnStrokeHandler -= OnStrokeHandler;
		View.OnFeedHandler -= OnFeedHandler;
		View.OnTalkHandler -= OnTalkHandler; 
		View.OnOpenDragonPropHandler -= OnOpenDragonPropHandler;
		base.OnRemove();
	}
	
	protected override void OnCreate(object data )
	{	
		SetTitle(I18n.T("dialogs.dragon.title"));
		// A view that already holds a dragon is redisplayed with it and data is ignored; otherwise
		// data must be a DragonVO or the cast throws.
		if (View.dragon == null)
		{
			View.SetData((DragonVO)data);
		}
		else
		{
			View.SetData(View.dragon);
		}
		Utils.resumeHNavigationWindowPaper(View.window);
		// Relies on SetData having set View.dragon; the small-dragon tutorial notification is sent
		// only for a dragon in the IsDragon state.
		if (View.dragon.IsDragon)
		{
			SendNotification(new DefaultNotication("OPEN_SMALL_DRAGON_FTE"));
		}
	}
	#region 巨龙召唤/孵化
	/// <summary>
	/// The checks run in order and the first match wins. A not-open dragon shows the condition
	/// window; an egg closes this dialog and opens the gift purchase; an IsPrePare dragon asks the
	/// service to open the egg, then broadcasts the refreshed gift data as "update_dragon_gift".
	/// Any other state does nothing.
	/// </summary>
	private void OnCallDragon(DragonVO dragon)
	{
		if (dragon.IsNotOpen)
		{	
			QuickWindow.instance.Show("dragon_condition", dragon);
		} else if (dragon.IsEgg)
		{
			View.window.CloseWindow();
			PaymentProxy.Instance.OpenDragonGift(dragon);
		}else if(dragon.IsPrePare)
		{
			DragonProxy.Instance.OpenDragonEgg(dragon.DragonType,()=>
			{
				DragonGiftVO vo = DragonProxy.Instance.getDragonGiftVOByType(dragon.DragonType);
				SendNotification(new DragonUpgradeNotication(vo, "update_dragon_gift"));
			});
		}
	}
	#endregion
	#region 巨龙旅行
	private void OnTravalDragon(DragonVO dragon)
	{
		DragonProxy.Instance.OpenDragonTraval(dragon);
	}
	#endregion

	private void OnStrokeHandler(DragonVO dragon)
	{
		// The button stays disabled while the request is pending, so repeated taps send no second
		// stroke; both callbacks re-enable it.
		Utils.disabledButton(View.btnStroke);
		DragonProxy.Instance.Stroke(
			dragon.DragonType, 
			() => {
				// The view may be gone when the reply arrives, hence the null check before
				// touching its widgets.
				if(View != null)
				{
					Utils.enabledButton(View.btnStroke);
					var fromPoint = View.btnStroke.transform.position;
					var toPoint = View.lblLoveTitle.transform.parent.position;
					Utils.collectionLove(fromPoint,toPoint,"red_heart");
				}
			}, 
			() =>{
				if(View != null)
				{
					Utils.enabledButton(View.btnStroke);
				}
			}
		);
	}

	private void OnFeedHandler(DragonVO dragon)
	{
		// The item window gets two callbacks. One redisplays the dragon after each use and hides
		// the window once love is full. The other reports whether love is full.
		QuickWindow.instance.Show("getanduse_item_content", ItemProxy.Instance.getAddDragonLoveData(dragon,
			() =>{
				if(View != null && View.gameObject != null)
				{
					View.SetData(dragon);
					if(dragon.LoveFull)
					{
						QuickWindow.instance.Hide();
					}
				}
			},
			() => {
				return dragon.LoveFull;
			}
		));
	}

	private void OnTalkHandler(DragonVO dragon)
	{
		Utils.disabledButton(View.btnTalkTime);
		DragonProxy.Instance.Talk(
			dragon.DragonType, 
			() => 
			{
				if(View != null)
				{
					Utils.enabledButton(View.btnTalkTime);
					var fromPoint = View.btnTalkTime.transform.position;
					var toPoint = View.lblLoveTitle.transform.parent.position;
					Utils.collectionLove(fromPoint,toPoint,"red_heart");
				}
			}, 
			() => 
			{
				if(View != null)
				{
					Utils.enabledButton(View.btnTalkTime);
				}
			}
		);
	}

	private void OnOpenDragonPropHandler(DragonVO dragon, DRAGON_PROP propType)
	{
		View.window.ShowContent("dragon_prop_content", new Dictionary<string, object>{{"dragon", dragon}, {"type", propType}});
	}

	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string,System.Action<INotification>>{
			{"update_dragon_status", UpdateData}
		};
	}

	/// <summary>
	/// With no dragon in the view, any dragon in the notification is shown. Otherwise the
	/// notification's dragon replaces it only when the types match, and the current dragon is
	/// redisplayed if not. The cast expects every "update_dragon_status" notification to be a
	/// DragonUpgradeNotication.
	/// </summary>
	private void UpdateData(INotification noti)
	{
		if(View == null)
		{
			return;
		}
		var data = (DragonUpgradeNotication)noti;
		if(View.dragon == null)
		{
			if(data.dragon != null)
			{
				View.SetData(data.dragon);
			}
		}
		else
		{
			if(data.dragon != null && View.dragon.DragonType == data.dragon.DragonType)
			{
				View.SetData(data.dragon);
			}
			else
			{
				View.SetData(View.dragon);
			}
		}
	}
	/// <summary>
	/// Null when the view component is not a DragonDialog; UpdateData checks for this.
	/// </summary>
	public DragonDialog View
	{
		get
		{
			return ViewComponent as DragonDialog;
		}
	}
}
