using SELSAVIO.MVC;

/// <summary>
/// A player left the alliance.
/// </summary>
public class ExitAllianceNotication : Notification
{
    public const string EXIT_ALLIANCE = "exitAllianceNotication";

    public int playerId;

    public ExitAllianceNotication(int playerId) : base(EXIT_ALLIANCE)
    {
        this.playerId = playerId;
    }
}
