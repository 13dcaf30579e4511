/*
 * Mediator for ThroneInfo. OnCreate sets the title, subscribes the view's tab handlers and selects
 * the info tab, which triggers the first fetch. Each handler asks ThroneBattleProxy for data and
 * pushes the ThroneVO for GKGameVO.CurrentKid into its pane. On "update_map_data" it refetches
 * whichever of the info or king panes is active.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using SELSAVIO.I18N;
using GKServer;

/// <summary>
/// Throne Info Mediator
/// </summary>
public class ThroneInfoMediator : GKContentMediator 
{
    public new const string NAME = "ThroneInfoMediator";

    public ThroneInfo ThroneInfo { get { return ViewComponent as ThroneInfo; } }

	/// <summary>
	/// Constructor
	/// </summary>
	public ThroneInfoMediator(object viewComponent)
		: base(NAME, viewComponent)
	{
	}

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("dialogs.throneinfo.title"));

        // Handlers must be attached before OnSelectThroneInfo, which invokes the throne handler
        // directly.
        this.ThroneInfo.OnClickThroneHandler += OnClickThroneHandler;
        this.ThroneInfo.OnClickKingsHandler += OnClickKingsHandler;
        this.ThroneInfo.OnClickThroneHelpHandler += OnClickThroneHelpHandler;

        this.ThroneInfo.OnSelectThroneInfo();
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>()
		{
            {"update_map_data",UpdateInfo}
        };
    }

    private void UpdateInfo(INotification noti)
    {
        // Only active panes are refetched; the help pane has no server data.
        if (this.ThroneInfo != null
             && this.ThroneInfo.info != null
             && this.ThroneInfo.info.gameObject.activeInHierarchy)
        {
            OnClickThroneHandler();
        }

        if (this.ThroneInfo != null
            && this.ThroneInfo.kings != null
            && this.ThroneInfo.kings.gameObject.activeInHierarchy)
        {
            OnClickKingsHandler();
        }
    }

    private void OnClickThroneHandler()
    {
        ThroneBattleProxy.Instance.GetThroneInfo(() =>
        {
            // The view may have closed before the reply arrives.
            if (this.ThroneInfo != null)
            {
                this.ThroneInfo.info.SetData(ThroneBattleProxy.Instance.GetThroneInfoByKid(GKGameVO.CurrentKid));
            }
        });
    }

    private void OnClickKingsHandler()
    {
        NetIndicatorVO indicatorVO = null;
        // A list indicator appears only before the first load; later refreshes pass null and show
        // none.
        if (!this.ThroneInfo.kings.isInit)
        {
            indicatorVO = new NetIndicatorVO
            {
                Mask = false,
                trigger = this.ThroneInfo.kings.listView.gameObject,
                POS = INDICATOR_POS.LIST
            };
        }
    
        ThroneBattleProxy.Instance.GetKingList(() =>
        {
            if (this.ThroneInfo != null)
            {
                this.ThroneInfo.kings.SetData(ThroneBattleProxy.Instance.GetThroneInfoByKid(GKGameVO.CurrentKid));
            }
        }, indicatorVO);
    }

    private void OnClickThroneHelpHandler()
    {
        // The help text is set from the localized string each time the tab is selected.
        this.ThroneInfo.help.SetContent(I18n.T("thronecontest.help.content"));
    }
}
