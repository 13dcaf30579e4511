/// <summary>
/// Offer types: IapGDS.iap_type. FUNCTION is 11, the list type the function view asks for.
/// </summary>
public enum IAPTypeConstants
{
    SPECIAL = 2,
    ADVANCE = 3,
    WEEK_CARD = 4,
    MONTH_CARD = 5,
    QUARTER_CARD = 6,
    YEAR_CARD = 7,
    RANDOM = 10,
    FUNCTION = 11,
    DRAGON_SEVEN_DAYS = 12,
}
