/// <summary>
/// Kind of a map merchant's offer (MerchantGDS.PIC): ordinary, good value, or limited in count.
/// </summary>
public enum MapMerchantBuyType
{
    COMMON = 0,
    GREAT_VALUE = 1,
    COUNT_LIMIT = 2,
}
