/// <summary>
/// Which offers the payment view lists: any, the gold packs, the gift packs or the function
/// packs (the last asks the server for iap list type 11).
/// </summary>
public enum IAPViewTypeConstants
{
    ANY = 0,
    NORMAL = 1,
    GIFT = 2,
    FUNCTION = 3,
}
