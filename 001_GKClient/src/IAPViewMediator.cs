/*
 * Opens the IAP shop view and keeps it in step with PaymentProxy. OnCreate reads the view type and
 * class, then builds the view right away when cached offers allow it; otherwise it only stores the
 * type. It then either starts store setup with a polling indicator, or requests a list refresh
 * when the cache lacked the wanted offers. Store notifications later rebuild the view only when
 * offers changed, or schedule a refresh after a purchase.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GKClient;
using Spine.Unity;
using SELSAVIO.MVC;
using SELSAVIO;
using System;

public class IAPViewMediator : GKContentMediator
{
    public new const string NAME = "IAPViewMediator";
    private IAPViewTypeConstants type;
    private int iapClass;

    private IAPView IAPView { get { return m_viewComponent as IAPView; } }

    public IAPViewMediator(object view)
        : base(NAME, view)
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
        // The opening data is an int array: the view type at [0] and the offer class at [1].
        int[] dataArr = (int[])data;
        type = (IAPViewTypeConstants)dataArr[0];
        iapClass = dataArr[1];
        // GIFT and FUNCTION views get an empty window title because IAPView shows its own page
        // title for them. Other types show the localized get-gold text.
        this.SetTitle(type == IAPViewTypeConstants.GIFT || type == IAPViewTypeConstants.FUNCTION ? string.Empty : SELSAVIO.I18N.I18n.T("common.get_gold"));

        List<GKClient.IapVO> oldIapList = PaymentProxy.Instance.getIapList(type);
        GKClient.IapVO functionIapVO = null; 
        // A FUNCTION view is built only when the cached list holds an offer of the requested
        // class. Other types are built when the proxy's iapList is not empty. Otherwise setType
        // keeps the type and class for the later refresh.
        if (type == IAPViewTypeConstants.FUNCTION)
        {
            functionIapVO = oldIapList.Find(i => i.IapGDS.iap_class == iapClass);
            if (functionIapVO != null)
            {
                this.IAPView.clearData();
                this.IAPView.initData(type, iapClass);
            }
            else
            {
                this.IAPView.setType(type, iapClass);
            }
        }
        else
        {
            if (PaymentProxy.Instance.iapList.Count > 0)
            {
                this.IAPView.clearData();
                this.IAPView.initData(type, iapClass);
            }
            else
            {
                this.IAPView.setType(type, iapClass);
            }
        }
        // Until the store is initialized, the view shows its indicator and polls checkIAPInitializ
        // every 0.1 s, starting at once.
        if (!PaymentProxy.Instance.isIAPInitialized())
        {
            this.IAPView.ShowDialogIndicator();
            PaymentProxy.Instance.InitIAPForLogic();
            this.IAPView.InvokeRepeating("checkIAPInitializ", 0, 0.1f);
        }
        else
        {
            if (type == IAPViewTypeConstants.FUNCTION)
            {
                if (functionIapVO == null)
                {
                    UpdateIapList();
                }
            }
            else
            {
                if (oldIapList == null || oldIapList.Count <= 0)
                {
                    UpdateIapList();
                }
            }
        }
    }

    public override System.Collections.Generic.IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>
        {
            {"purchaseUIInitialzed", InitIapList},
            {"PURCHASE_COMPLETE", UpdateIapList}
        };
    }

    private void InitIapList(INotification noti = null)
    {
        if (IAPView != null)
        {
            List<GKClient.IapVO> iapVOs = PaymentProxy.Instance.getIapList(type);
            // The view is rebuilt if the offer count differs from preIDList, or if an offer is new
            // or has a different LimitLeft. With the same count, one limit dropping from 3 to 2
            // still triggers a rebuild.
            bool isChanged = this.IAPView.preIDList.Count != iapVOs.Count;
            if (!isChanged)
            {
                foreach (var vo in iapVOs)
                {
                    if (!this.IAPView.preIDList.ContainsKey(vo.Id) || this.IAPView.preIDList[vo.Id] != vo.LimitLeft)
                    {
                        isChanged = true;
                        break;
                    }
                }
            }
            if (isChanged)
            {
                IAPView.clearData();
                IAPView.initData(type, iapClass);
            }
        }
    }

    private void UpdateIapList(INotification noti = null)
    {
        if (IAPView != null)
        {
            // The refresh is deferred by 0.1 s and runs on the view, which passes its own stored
            // type and class.
            IAPView.Invoke("timeRefreshIapList", 0.1f);
        }
    }
}
