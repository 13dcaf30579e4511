namespace GKClient
{
    /// <summary>
    /// Ranks of alliance members (PlayerProxy.alliancePos): R5 leads, R4 officers rank above R3
    /// members.
    /// </summary>
    public enum AlliancePosition
    {
        R3 = 3,
        R4 = 4,
        R5 = 5,
    }
}
