/// <summary>
/// How an offer's time is limited (IapGDS.time_type).
/// </summary>
public enum IAPTimeTypeConstants
{
    ONLY_THIS_TIME = 1,
    NIGHT = 2,
    PEM = 3,
}
