/// <summary>
/// Kinds of market merchants.
/// </summary>
public enum MerchantItemType
{
    MERCHANT_ITEM_ELITE = 2,
}
