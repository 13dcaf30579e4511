/*
 * Mediator for ScoutSingleDialog. It sets the share title, requests the report whose id is in
 * data[0], and passes the result to the view as ScoutContent.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


using GKClient;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N;

public class ScoutSingleDialogMediator : GKContentMediator
{
    public const string NAME = "ScoutSingleDialogMediator";

    public ScoutSingleDialog Report { get { return this.ViewComponent as ScoutSingleDialog; } }

    public string[] valueList;

    public ScoutSingleDialogMediator(System.Object viewComponent) : base(NAME, viewComponent) { }

    protected override void OnCreate(System.Object data)
    {
        this.SetTitle(I18N.I18n.T("dialogs.message.scoutreport.share.title"));
        valueList = data as string[];
        // data must be a string array; only the first entry is read.
        NetProxy.Instance.GetReportById(valueList[0], CallBack);
    }

    private void CallBack(GKClient.MessageContentVO vo)
    {
        if(Report != null)
        {
            // If the result is not a ScoutContent, the view receives null; if the view is already
            // gone, the result is dropped.
            Report.SetData(vo as ScoutContent);
        }
    }


    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>>();
    }
}
