using System.Collections.Generic;

/// <summary>
/// Server reply to 16023, as the client reads it.
/// </summary>
public class PlayerAllianceAppliedResponseVO : GKServerVO
{
    public Dictionary<string, long> list;
}
