/*
 * Mediator for ReportSingleDialog. It sets the dialog title, requests the report whose id is in
 * data[0], and passes the result to the view with the viewer flag taken from data[2].
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


using GKClient;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N;

public class ReportSingleDialogMediator : GKContentMediator
{
    public const string NAME = "ReportSingleDialogMediator";

    public ReportSingleDialog Report { get { return this.ViewComponent as ReportSingleDialog; } }

    public string[] valueList;

    public ReportSingleDialogMediator(System.Object viewComponent) : base(NAME, viewComponent) { }

    protected override void OnCreate(System.Object data)
    {
        this.SetTitle(I18N.I18n.T("dialogs.message.battlereport.share.title"));
        valueList = data as string[];
        // data must be a string array with at least three entries; only entries 0 and 2 are read.
        NetProxy.Instance.GetReportById(valueList[0], CallBack);
    }

    private void CallBack(GKClient.MessageContentVO vo)
    {
        if(Report != null)
        {
            // "0" means false and any other string means true. If the view is already gone, the
            // fetched report is dropped.
            Report.SetData(vo as ReportContent , valueList[2] == "0" ? false : true);
        }
    }

    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        // An empty map means this mediator handles no notifications.
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>>();
    }
}
