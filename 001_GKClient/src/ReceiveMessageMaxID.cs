using System.Collections.Generic;

/// <summary>
/// Server reply to 13130, as the client reads it.
/// </summary>
public class ReceiveMessageMaxID : GKServerVO
{
    public Dictionary<string, long> channel_max;
}
