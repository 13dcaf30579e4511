/// <summary>
/// What a map merchant's goods are paid with (MerchantGDS.EXCHANGE_TYPE).
/// </summary>
public enum MapMerchantCoinType
{
    GOLD = 1,
    RES = 2,
    ITEM = 3,
}
