/// <summary>
/// Pages that the payment view can jump to.
/// </summary>
public enum IAPIDConstants
{
    QUEUE = 1,
}
