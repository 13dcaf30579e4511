/// <summary>
/// Offer types of the castle level achievement (IapGDS.iap_type).
/// </summary>
public enum IAPCfgType
{
    GBOWTH = 14,
}
