/// <summary>
/// Server reply to 13135, as the client reads it.
/// </summary>
public class SingleMessageVO : GKServerVO
{
    public ApiMessageVO message;
}
