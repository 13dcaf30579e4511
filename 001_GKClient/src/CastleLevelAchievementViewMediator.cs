/*
 * Drives the growth fund view. On creation it sets the title, builds the layout with no rows, then
 * requests the castle achievement list and rebuilds the view from the reply. A PURCHASE_COMPLETE
 * notification repeats that request. If the rebuilt view shows the banner while purchasing is not
 * ready, it shows a wait indicator, starts initialization and has the view poll checkIAPInitializ
 * every 0.1 s.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.AssetBundles;

public class CastleLevelAchievementViewMediator : GKContentMediator {
    public const string NAME = "CastleLevelAchievementViewMediator";

    public CastleLevelAchievementViewMediator(object viewComponent) : base(NAME, viewComponent)
	{
		
	}

    public override void OnRegister()
    {
        base.OnRegister();
    }
		
	public override void OnRemove()
    {
		base.OnRemove();
	}

	protected override void OnCreate(object data)
    {
		SetTitle(I18n.T("iap.name.growthfund"));

		View.updateCastleAchievementList (null);
		UpdateGlowthFund ();
	}

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        var interests = new Dictionary<string, Action<INotification>>
		{
			{"PURCHASE_COMPLETE", UpdateGlowthFund}
		};
		return interests;
	}

	void UpdateGlowthFund(INotification noti = null){
		NetProxy.Instance.getCastleAchievementList((receive) => {
			// The reply can arrive after the view has been destroyed, so nothing is touched in
			// that case.
			if (View == null) {
				return;
			}

			View.updateCastleAchievementList(receive);

			if (View.isShowBanner) {
				if (!PaymentProxy.Instance.isIAPInitialized ()) {
					View.ShowDialogIndicator ();
					PaymentProxy.Instance.InitIAPForLogic ();
					View.InvokeRepeating ("checkIAPInitializ", 0f, 0.1f);
				}
			}
		});
	}

    public CastleLevelAchievementView View
    {
        get { return (ViewComponent as CastleLevelAchievementView); }
    }
}
