// Stand-in for the engine's in-app purchasing plug-in (UnityEngine.Purchasing), not the plug-in:
// a store that knows the products the game adds and answers unpaid. No purchase succeeds unless a
// test sets UnityPurchasing.testPurchasesApproved itself.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>
        /// Only a test's own call sets this; the game and its start never do.
        /// </summary>
        public static bool testPurchasesApproved;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StandInStoreController(listener, builder.products);
            listener.OnInitialized(controller, controller);
        }
    }

    class StandInStoreController : IStoreController, IExtensionProvider
    {
        readonly IStoreListener m_Listener;

        public StandInStoreController(IStoreListener listener, List<ProductDefinition> definitions)
        {
            m_Listener = listener;
            var all = new List<Product>();
            foreach (ProductDefinition definition in definitions)
                all.Add(new Product(definition));
            products = new ProductCollection(all);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            if (!UnityPurchasing.testPurchasesApproved)
            {
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + product.definition.id + "\"}";
            m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public void ConfirmPendingPurchase(Product product)
        {
            product.receipt = null;
        }
    }
}
