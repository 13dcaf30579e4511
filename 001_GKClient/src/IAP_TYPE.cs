/// <summary>
/// Offer types of activities (IapGDS.iap_type).
/// </summary>
public enum IAP_TYPE
{
    CASTLE_LEVEL_ACHIEVE = 13,
}
