/// <summary>
/// Server reply to 16024, as the client reads it.
/// </summary>
public class CancelAllianceAppliedResponseVO : GKServerVO
{
    public PlayerApply player_apply;

    public class PlayerApply
    {
        public long id;
    }
}
