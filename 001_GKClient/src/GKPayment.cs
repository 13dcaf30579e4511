/*
 * Handles in-app purchases through Unity Purchasing on top of the IPayment base, exposed as a
 * lazily created singleton. BuyProductID allows at most one pending purchase per product ID. It
 * records the product and iap_id in pendingIapDic and in saved prefs, shows a screen indicator,
 * and only then starts the store purchase. Each refusal shows a localized notice instead.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;
using UnityEngine.Purchasing;

public class GKPayment : IPayment
{
    protected static volatile GKPayment m_instance;
    protected static readonly object m_staticSyncRoot = new object();

    /// <summary>
    /// Fixed prefix for this app's store product IDs.
    /// </summary>
    public override string ProductPrefix
    {
        get
        {
            return "com.elvaza.rok.";
        }
    }

    public override void BuyProductID(string productID, int iap_id, GKClient.IapVO iapVO)
    {
        if (isIAPInitialized())
        {
            Product product = getProduct(productID);

            if (product != null && product.availableToPurchase)
            {
                // A product that is already in pendingIapDic is refused with a notice, so two
                // purchases of the same product can never be in flight. Its entry must be removed
                // before it can be bought again.
                if (!pendingIapDic.ContainsKey(productID))
                {
                    Debug.Log(string.Format("$$$ IAP Buy Product: '{0}'", product.definition.id));

					// The pending entry and saved prefs are written before InitiatePurchase, so
					// they already exist when the store reports its result.
					pendingIapDic.Add(productID, iap_id);
					PaymentProxy.Instance.savePurchasePlayerPrefs(iap_id, productID);
					PaymentProxy.Instance.showScreenIndicator();
					controller.InitiatePurchase(product);
                }
                else
				{
					GKAlert.Show(I18n.T("alert.notice.purchase.previous_not_completed"),I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE);
                }
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				GKAlert.Show(I18n.T("alert.notice.purchase.not_available"),I18n.T("common.notice"),GKClient.ALERT_LEVEL.NOTICE);
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
			GKAlert.Show (I18n.T ("alert.notice.purchase.order_to_purchase"), I18n.T ("common.notice"), GKClient.ALERT_LEVEL.NOTICE);
        }
    }

    public static GKPayment Instance
    {
        get
        {
            // Double-checked locking. The outer check keeps the common path free of the lock. The
            // inner check stops two threads that both saw null from creating two instances.
            // Because the field is volatile, the new reference is visible to other threads.
            if (m_instance == null)
            {
                lock (m_staticSyncRoot)
                {
                    if (m_instance == null)
                    {
                        m_instance = new GKPayment();
                    }
                }
            }

            return m_instance;
        }
    }


}
