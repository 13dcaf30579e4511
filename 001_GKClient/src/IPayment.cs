using System.Collections.Generic;
using GKClient;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store side of a purchase: it sets the store up with the game's products, starts a purchase,
/// and hands the store's receipt to the game server, which credits the player; the purchase is
/// confirmed to the store only once the server has accepted it, and then the purchase is told
/// (PURCHASE_COMPLETE).
/// </summary>
public abstract class IPayment : IStoreListener
{
	/// <summary>
	/// The store's price tiers; a product id is ProductPrefix followed by the tier.
	/// </summary>
	private static readonly string[] PRICE_TIERS = { "0.99", "4.99", "9.99", "19.99", "49.99", "99.99" };

	protected IStoreController controller;
	protected IExtensionProvider extensions;
	/// <summary>
	/// Product id to the iap id of the purchase under way for it.
	/// </summary>
	protected Dictionary<string, int> pendingIapDic = new Dictionary<string, int>();

	public abstract string ProductPrefix { get; }

	public abstract void BuyProductID(string productID, int iap_id, IapVO iapVO);

	public void InitIAPForLogic()
	{
		if (isIAPInitialized())
		{
			return;
		}
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (string tier in PRICE_TIERS)
		{
			builder.AddProduct(ProductPrefix + tier, ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public bool isIAPInitialized()
	{
		return controller != null && extensions != null;
	}

	protected Product getProduct(string productID)
	{
		return controller == null ? null : controller.products.WithID(productID);
	}

	public string localizedPriceString(string productID)
	{
		Product product = getProduct(productID);
		return product == null ? string.Empty : product.metadata.localizedPriceString;
	}

	/// <summary>
	/// The price before the offer: the store's price times percent (1.5 for 150%), or empty when the
	/// store doesn't know the product.
	/// </summary>
	public string originalPriceString(string productID, float percent)
	{
		Product product = getProduct(productID);
		if (product == null || string.IsNullOrEmpty(product.metadata.localizedPriceString))
		{
			return string.Empty;
		}
		return product.metadata.isoCurrencyCode + " " + (product.metadata.localizedPrice * (decimal)percent).ToString("0.00");
	}

	public void ClearPendingIapDic()
	{
		pendingIapDic.Clear();
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;
		this.extensions = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("$$$ IAP initialize failed: " + error);
	}

	/// <summary>
	/// The iap id comes from the purchase under way, else from the one saved before the purchase
	/// started, else from the product's default.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Product product = e.purchasedProduct;
		string productID = product.definition.id;
		int iap_id;
		if (!pendingIapDic.TryGetValue(productID, out iap_id) || iap_id == 0)
		{
			iap_id = PaymentProxy.Instance.getIapIDFromPlayerPrefs(productID);
		}
		if (iap_id == 0)
		{
			iap_id = PaymentProxy.Instance.getDefaultIapID(productID);
		}
		NetProxy.Instance.OnPayment(product.receipt, iap_id, product.transactionID, (IapGDS iap) => {
			PaymentProxy.Instance.deletePurchasePlayerPrefs(productID);
			pendingIapDic.Remove(productID);
			PaymentProxy.Instance.hideScreenIndicator();
			controller.ConfirmPendingPurchase(product);
			SELSAVIO.MVC.Facade.Instance.SendNotification(new IAPCompletedNotication(iap));
		}, (int error) => {
			pendingIapDic.Remove(productID);
			PaymentProxy.Instance.hideScreenIndicator();
		});
		return PurchaseProcessingResult.Pending;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("$$$ IAP purchase failed: " + product.definition.id + ", " + failureReason);
		pendingIapDic.Remove(product.definition.id);
		PaymentProxy.Instance.deletePurchasePlayerPrefs(product.definition.id);
		PaymentProxy.Instance.hideScreenIndicator();
	}
}
