/*
 * Connects the AllianceHelp view to AllianceHelpProxy. OnRegister subscribes to the view's help
 * and help-all callbacks. OnCreate sets the title, shows a network indicator on the list and loads
 * the help list into the view. Each help action disables its button and sends the help. It then
 * fetches the list again, pushes it into the view through SetData, refreshes the tip list and
 * enables the button again. The "update_notice_tip" notification triggers the same fetch without
 * touching any button.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.I18N;

public class AllianceHelpMediator : GKContentMediator
{
    public new const string NAME = "AllianceHelpMediator";

    /// <summary>
    /// Typed as AllianceHelp, so the null checks in the callbacks use Unity's equality, which is
    /// also true once the view object has been destroyed.
    /// </summary>
    private AllianceHelp AllianceHelp
    {
        get
        {
            return ViewComponent as AllianceHelp;
        }
    }

    public AllianceHelpMediator(object viewComponent) : base(NAME, viewComponent)
    { }

    public override void OnRegister()
    {
        base.OnRegister();

        // The view's Action fields are combined with += here, so the view's clicks reach these two
        // handlers.
        AllianceHelp.helpHandler += HelpHandler;
        AllianceHelp.helpAllHandler += HelpAllHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        base.OnCreate(data);
        SetTitle(I18n.T("dialogs.alliancehelp.title"));

        NetIndicatorVO indicatorvo = new NetIndicatorVO();
        indicatorvo.trigger = AllianceHelp.listView.gameObject;
        indicatorvo.POS = INDICATOR_POS.LIST;
        indicatorvo.Mask = true;
        // The indicator is tied to the list view's game object and placed at the list position
        // with a mask while the request is pending.
        NetIndicatorManager.Instance.ShowIndicator(16064, indicatorvo);
        AllianceHelpProxy.Instance.GetAllianceHelpList(delegate (ReceiveAllianceHelpListVO receive)
        {
            // The response can arrive after the view is gone, so the data is applied only while it
            // still exists.
            if (AllianceHelp != null)
            {
                var helps = AllianceHelpProxy.Instance.GetHelps(receive.list);
                AllianceHelp.SetData(receive.cur_point, receive.max_point, helps);
            }
        });
    }

    private void HelpHandler(long workerId, UIButton btnHelp)
    {
        // The button stays disabled from the click until the fetched list has been applied, so it
        // cannot be clicked again while the request runs. If the view no longer exists, it is not
        // enabled again.
        btnHelp.disabledButton();
        AllianceHelpProxy.Instance.HelpMembers(workerId, delegate ()
        {
            AllianceHelpProxy.Instance.GetAllianceHelpList(delegate (ReceiveAllianceHelpListVO receive)
            {
                if (AllianceHelp != null)
                {
                    var helps = AllianceHelpProxy.Instance.GetHelps(receive.list);
                    AllianceHelp.SetData(receive.cur_point, receive.max_point, helps);
                    // Helping also refreshes the tip list through AllianceTipProxy after the help
                    // list is updated.
                    AllianceTipProxy.Instance.GetTipList();
                    btnHelp.enabledButton();
                }
            });
        });
    }

    private void HelpAllHandler()
    {
        // Same pattern as HelpHandler, but applied to the shared help-all button instead of a row
        // button.
        AllianceHelp.btnHelpAll.disabledButton();
        AllianceHelpProxy.Instance.HelpAll(delegate ()
        {
            AllianceHelpProxy.Instance.GetAllianceHelpList(delegate (ReceiveAllianceHelpListVO receive)
            {
                if (AllianceHelp != null)
                {
                    var helps = AllianceHelpProxy.Instance.GetHelps(receive.list);
                    AllianceHelp.SetData(receive.cur_point, receive.max_point, helps);
                    AllianceTipProxy.Instance.GetTipList();
                    AllianceHelp.btnHelpAll.enabledButton();
                }
            });
        });
    }

    /// <summary>
    /// Extends the base notification map so the "update_notice_tip" notification refetches the
    /// list.
    /// </summary>
    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        var it = base.ListNotificationInterests();
        it.Add("update_notice_tip", RefreshHelpList);
        return it;
    }

    private void RefreshHelpList(INotification obj)
    {
        AllianceHelpProxy.Instance.GetAllianceHelpList(delegate (ReceiveAllianceHelpListVO receive)
        {
            if (AllianceHelp != null)
            {
                var helps = AllianceHelpProxy.Instance.GetHelps(receive.list);
                AllianceHelp.SetData(receive.cur_point, receive.max_point, helps);
            }
        });
    }
}
