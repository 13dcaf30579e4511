using System.Collections.Generic;

/// <summary>
/// Server reply to 13131, as the client reads it.
/// </summary>
public class ReceiveMessageVO : GKServerVO
{
    public List<ApiMessageVO> list;
    public long max_id;
}
